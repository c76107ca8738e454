namespace every_back.ixmeren.mode {
    /// <summary>
    /// タスクの動作モード
    /// </summary>
    public enum TaskModes {
        None,       // 未設定
        Add,        // 新規追加
        Normal,     // 監視中
        StandBy,    // 待機中
        Pause,      // 停止中
        Validate,   // 更新チェック中
        Backup,     // バックアップ中
        Restore,    // 復元中
        Warning,    // 警告
        Error,      // エラー
        Watch = Normal  // 監視中（TaskManagerでの呼び名）
    }
}
