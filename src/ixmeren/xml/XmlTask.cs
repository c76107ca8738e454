/*
 * Keeps the list of task configurations in a tasks.xml file in the user settings folder. Write
 * builds a new document with one task element per config, each field as a child element holding
 * text, and overwrites the file. Read turns those task elements back into new TaskConfig objects
 * in document order. Enums are stored by member name, flags and dates go through the DataCasts
 * string conversions, and numbers through ToString and Parse, so each field's write and read
 * format must stay paired.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using every_back.ixmeren.setting;
using every_back.ixmeren.task;
using every_back.ixmeren.utils;

namespace every_back.ixmeren.xml {
    /// <summary>
    /// タスク設定一覧をXMLファイル（profile.binと同じフォルダ）に保存・読込みします
    /// </summary>
    public class XmlTask {
        private static string _fileName = "tasks.xml";

        /// <summary>
        /// タスク設定一覧のファイルパス
        /// </summary>
        private static string FilePath {
            get {
                // The folder comes from UserSettingsManager.ConfigPath and is read again on every
                // access.
                return UserSettingsManager.ConfigPath + Path.DirectorySeparatorChar + _fileName;
            }
        }

        /// <summary>
        /// タスク設定一覧を読込みます（ファイルが無い時は空の一覧）
        /// </summary>
        public static List<TaskConfig> Read() {
            List<TaskConfig> list = new List<TaskConfig>();
            // A missing file yields an empty list, not an exception.
            if (!File.Exists(FilePath)) {
                return list;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(FilePath);
            // GetElementsByTagName matches task elements at any depth under the root, not only
            // direct children.
            foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("task")) {
                TaskConfig c = new TaskConfig();
                // Value returns an empty string for an absent field, so a missing Id, PollingTime,
                // BackupSizeLimiter or BackupGenerationLimit makes Parse throw FormatException and
                // the whole read fails, while string fields simply come back empty.
                c.Id = int.Parse(Value(e, "Id"));
                c.Name = Value(e, "Name");
                c.TagGroup = Value(e, "TagGroup");
                c.MonitorPath = Value(e, "MonitorPath");
                c.BackupPath = Value(e, "BackupPath");
                c.Polling = (PollingTypes)Enum.Parse(typeof(PollingTypes), Value(e, "Polling"));
                c.PollingTime = short.Parse(Value(e, "PollingTime"));
                c.IsDiffToSaved = DataCasts.StringToBool(Value(e, "IsDiffToSaved"));
                c.IsCurrentDirectory = DataCasts.StringToBool(Value(e, "IsCurrentDirectory"));
                c.IsCompressionSaving = DataCasts.StringToBool(Value(e, "IsCompressionSaving"));
                c.BackupSizeLimiter = long.Parse(Value(e, "BackupSizeLimiter"));
                c.StorageTerm = (StorageTerms)Enum.Parse(typeof(StorageTerms), Value(e, "StorageTerm"));
                // The element name StrorageTermCheckDate must match the one Write uses exactly, or
                // saved values are not found.
                c.StorageTermCheckDate = DataCasts.StringToDate(Value(e, "StrorageTermCheckDate"));
                c.BackupGenerationLimit = int.Parse(Value(e, "BackupGenerationLimit"));
                c.LastCheckDate = DataCasts.StringToDate(Value(e, "LastCheckDate"));
                c.LastModifyName = Value(e, "LastModifyName");
                list.Add(c);
            }
            return list;
        }

        /// <summary>
        /// タスク設定一覧を保存します
        /// </summary>
        public static void Write(List<TaskConfig> configs) {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("tasks");
            doc.AppendChild(root);
            foreach (TaskConfig c in configs) {
                XmlElement e = doc.CreateElement("task");
                Append(e, "Id", c.Id.ToString());
                Append(e, "Name", c.Name);
                Append(e, "TagGroup", c.TagGroup);
                Append(e, "MonitorPath", c.MonitorPath);
                Append(e, "BackupPath", c.BackupPath);
                Append(e, "Polling", c.Polling.ToString());
                Append(e, "PollingTime", c.PollingTime.ToString());
                Append(e, "IsDiffToSaved", DataCasts.BoolToString(c.IsDiffToSaved));
                Append(e, "IsCurrentDirectory", DataCasts.BoolToString(c.IsCurrentDirectory));
                Append(e, "IsCompressionSaving", DataCasts.BoolToString(c.IsCompressionSaving));
                Append(e, "BackupSizeLimiter", c.BackupSizeLimiter.ToString());
                Append(e, "StorageTerm", c.StorageTerm.ToString());
                Append(e, "StrorageTermCheckDate", DataCasts.DateToString(c.StorageTermCheckDate));
                Append(e, "BackupGenerationLimit", c.BackupGenerationLimit.ToString());
                Append(e, "LastCheckDate", DataCasts.DateToString(c.LastCheckDate));
                Append(e, "LastModifyName", c.LastModifyName);
                root.AppendChild(e);
            }
            doc.Save(FilePath);
        }

        private static string Value(XmlElement e, string name) {
            // The indexer returns the first child element with that name, so any later duplicates
            // are ignored.
            XmlNode node = e[name];
            return node != null ? node.InnerText : "";
        }

        private static void Append(XmlElement e, string name, string value) {
            XmlElement child = e.OwnerDocument.CreateElement(name);
            child.InnerText = value;
            e.AppendChild(child);
        }
    }
}
