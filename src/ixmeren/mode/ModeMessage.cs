/*
 * Maps each task mode to the Japanese status text that task buttons show below the task name and
 * group.
 */
namespace every_back.ixmeren.mode {
    /// <summary>
    /// 状態メッセージ
    /// </summary>
    public struct ModeMessage {
        public const string Normal = "監視中";
        public const string StandBy = "待機中";
        public const string Pause = "停止中";
        public const string Validate = "更新チェック中";
        public const string Backup = "バックアップ中";
        public const string Restore = "復元中";
        public const string Warning = "警告";
        public const string Error = "エラー";

        /// <summary>
        /// 動作モードの状態メッセージを返します
        /// </summary>
        public static string ToMessage(TaskModes mode) {
            switch (mode) {
                case TaskModes.Normal: return Normal;
                case TaskModes.StandBy: return StandBy;
                case TaskModes.Pause: return Pause;
                case TaskModes.Validate: return Validate;
                case TaskModes.Backup: return Backup;
                case TaskModes.Restore: return Restore;
                case TaskModes.Warning: return Warning;
                case TaskModes.Error: return Error;
            }
            // None and Add have no message and yield an empty string, so a caller that formats
            // them gets a blank line rather than an error. Watch shares Normal's value and so maps
            // to the same text.
            return "";
        }
    }
}
