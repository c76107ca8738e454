namespace every_back.ixmeren.diff {
    /// <summary>
    /// 差分の種類
    /// </summary>
    public enum DifferenceTypes {
        None,   // 変更なし
        Change, // 変更
        Add,    // 追加
        Remove  // 削除
    }
}
