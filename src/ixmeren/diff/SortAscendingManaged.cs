/*
 * Remembers for each file-list column which direction its next sort will use. Name starts false,
 * so the first sort by name is descending; every other column starts ascending.
 */
using System;

namespace every_back.ixmeren.diff {
    /// <summary>
    /// 列ごとの次回ソート方向（trueで昇順）
    /// </summary>
    public class SortAscendingManaged {
        internal bool Name { get; set; }
        internal bool Size { get; set; }
        internal bool Type { get; set; }
        internal bool Date { get; set; }
        internal bool Path { get; set; }

        public SortAscendingManaged() {
            this.Name = false;
            this.Size = true;
            this.Type = true;
            this.Date = true;
            this.Path = true;
        }
    }
}
