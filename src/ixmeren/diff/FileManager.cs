/*
 * Builds one file-list row from a path and its difference type, reading size, type text and
 * modification time from disk while the path still exists.
 */
using System;
using System.IO;
using every_back.ixmeren.disk;

namespace every_back.ixmeren.diff {
    /// <summary>
    /// ファイルリストの1行分のファイル情報
    /// </summary>
    internal class FileManager {
        internal string Name { get; private set; }          // 名前
        internal string Size { get; private set; }          // サイズ（表示用）
        internal long FullSize { get; private set; }        // サイズ（バイト）
        internal string Type { get; private set; }          // 種類（表示用）
        internal DateTime LastModified { get; private set; }// 更新日時
        internal string FullPath { get; private set; }      // パス
        internal DifferenceTypes Difference { get; private set; }  // 差分の種類

        internal FileManager(string path, DifferenceTypes diff) {
            this.FullPath = path;
            this.Difference = diff;
            this.Name = System.IO.Path.GetFileName(path);
            // These defaults stay for a path that is neither a file nor a folder, such as a
            // removed entry: empty size and type text, zero FullSize and a default LastModified.
            this.Size = "";
            this.Type = "";

            if (File.Exists(path)) {
                FileInfo info = new FileInfo(path);
                this.FullSize = info.Length;
                this.Size = DiskInfo.GetFormatSizeString(info.Length);
                // Extension includes the dot, so ".txt" gives "TXT ファイル". An empty extension gives
                // plain "ファイル".
                this.Type = (info.Extension.Length > 1) ? info.Extension.Substring(1).ToUpper() + " ファイル" : "ファイル";
                this.LastModified = info.LastWriteTime;
            }
            else if (Directory.Exists(path)) {
                this.Type = "ファイル フォルダー";
                this.LastModified = Directory.GetLastWriteTime(path);
            }
        }
    }
}
