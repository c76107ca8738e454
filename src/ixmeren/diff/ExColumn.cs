/*
 * A ListView column header built with its caption, width and alignment in one call; the
 * two-argument constructor defaults to left alignment.
 */
using System.Windows.Forms;

namespace every_back.ixmeren.diff {
    /// <summary>
    /// 列情報（追加項目は全チェックコンテンツおよび全プロパティを追加すること）
    /// </summary>
    internal class ExColumn : ColumnHeader {
        internal ExColumn(string name, int width) : this(name, width, HorizontalAlignment.Left) {}
        internal ExColumn(string name, int width, HorizontalAlignment align) {
            this.Text = name;
            this.Width = width;
            this.TextAlign = align;
        }
    }
}
