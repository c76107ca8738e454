/*
 * Holds one item found while comparing two folders: its path, the root it was found under, its
 * DifferenceTypes kind, and the bare file name taken from the path.
 */
using System;
using System.IO;
using System.Windows.Forms;

// <!--
// フォルダ比較の結果格納用
// 差分情報保持用
// -->
namespace every_back.ixmeren.diff {
    /// <summary>
    /// ファイル差分情報リスト
    /// </summary>
    internal class Difference {
        internal string Path { get; set; }  // パス
        private string _name = "";          // ファイル名

        internal string Root { get; set; }  // ルート
        internal DifferenceTypes Type { get; set; }  // 種類

        /// <summary>
        /// Set only by the constructor. "a\b\c.txt" gives "c.txt"; if GetFileName throws, the name
        /// becomes empty instead.
        /// </summary>
        internal string Name {
            get { return _name; }
            private set {
                try {
                    _name = System.IO.Path.GetFileName(value);
                } catch {
                    _name = "";
                }
            }
        }
        internal Difference(string path, string root, DifferenceTypes type) {
            this.Path = path;
            this.Root = root;
            this.Type = type;
            this.Name = path;
        }
    }
}
