namespace every_back.ixmeren.setting {
    /// <summary>
    /// ウインドウ配置の種類
    /// </summary>
    public enum WindowPlaceTypes {
        FixedLeftTop,       // 左上
        FixedLeftBottom,    // 左下
        FixedRightTop,      // 右上
        FixedRightBottom,   // 右下
        FixedCenter,        // 中央
        LastPosition,       // 終了時の位置
        Custom,             // カスタム
        PreviousPlace = LastPosition    // 終了時の位置（GetWindowLocationでの呼び名）
    }
}
