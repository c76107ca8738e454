/*
 * Holds one application entry from the update XML, with every field kept as a string.
 */
namespace every_back.ixmeren.xml {
    /// <summary>
    /// 更新情報XMLのアプリケーション1件分
    /// </summary>
    class XmlContents {
        internal string Name { get; set; }
        internal string Version { get; set; }
        internal string Date { get; set; }
        internal string ContentsUrl { get; set; }
        internal string ProductsUrl { get; set; }
    }
}
