namespace every_back.ixmeren.utils {
    /// <summary>
    /// ショートカット起動時のウインドウ状態（WindowStyleの値）
    /// </summary>
    public class WindowState {
        public const int NORMAL_1 = 1;      // 通常
        public const int MAXIMIZED_3 = 3;   // 最大化
        public const int MINIMIZED_7 = 7;   // 最小化
    }
}
