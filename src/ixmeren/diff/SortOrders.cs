/*
 * Columns by which the file list can be sorted.
 */
namespace every_back.ixmeren.diff {
    /// <summary>
    /// ファイルリストの並び順
    /// </summary>
    public enum SortOrders {
        Name,
        Size,
        Type,
        Date,
        Path
    }
}
