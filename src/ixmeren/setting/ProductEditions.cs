namespace every_back.ixmeren.setting {
    /// <summary>
    /// 製品エディション（値はタスク登録数のシステム上限）
    /// </summary>
    public enum ProductEditions {
        Trial = 3   // トライアル版
    }
}
