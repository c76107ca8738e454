/*
 * Reads an XML document from a URL or local path as a forward-only stream and adds one XmlContents
 * to ContentsList for each app element. All the work happens in the constructor, so the list is
 * filled once, at creation.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace every_back.ixmeren.xml {
    class UpdateInfoXml {
        internal List<XmlContents> ContentsList = new List<XmlContents>();

        /// <summary>
        /// バージョンのデータを取得します。
        /// </summary>
        /// <param name="url">データのあるURL(あるいはローカルアドレス)</param>
        internal UpdateInfoXml(string url) {
            XmlTextReader r = null;
            try {
                r = new XmlTextReader(url);
                // With Ignore, a DOCTYPE is skipped instead of processed, and it does not raise an
                // error.
                r.DtdProcessing = DtdProcessing.Ignore;

                XmlContents c = null;
                while(r.Read()) {
                    if(r.NodeType == XmlNodeType.Element) {
                        // Each app start tag begins a new record that the following child elements
                        // fill in. A child element that appears before any app tag finds c null,
                        // and the resulting exception goes to the catch below.
                        if(r.Name == "app") {
                            c = new XmlContents();
                        }
                        if(r.Name == "name") {
                            c.Name = r.ReadString();
                        }
                        if(r.Name == "version") {
                            c.Version = r.ReadString();
                        }
                        if(r.Name == "date") {
                            c.Date = r.ReadString();
                        }
                        if(r.Name == "contents") {
                            c.ContentsUrl = r.ReadString();
                        }
                        if(r.Name == "products") {
                            c.ProductsUrl = r.ReadString();
                        }
                    }
                    if(r.NodeType == XmlNodeType.EndElement) {
                        // A record is added only when its app end tag is read, and c is then
                        // cleared for the next one.
                        if(r.Name == "app" && c != null) {
                            this.ContentsList.Add(c);
                            c = null;
                        }
                    }
                }
            } catch( Exception e ) {
                // Any read or parse error is replaced by this single message.
                throw new Exception("バージョンの取得に失敗しました。");
            } finally {
                if(r != null) {
                    r.Close();
                }
            }
        }
    }
}
