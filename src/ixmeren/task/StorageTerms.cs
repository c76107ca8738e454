namespace every_back.ixmeren.task {
    /// <summary>
    /// バックアップ保持期間
    /// </summary>
    public enum StorageTerms {
        None,       // 無期限
        Days,       // 1日
        Week,       // 1週間
        Month,      // 1ヶ月
        YearHalf,   // 半年
        Year,       // 1年
        Nothing = None  // 無期限（TaskManagerでの呼び名）
    }
}
