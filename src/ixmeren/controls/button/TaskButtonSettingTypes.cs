/*
 * The three setting operations for a task button: add, update, remove.
 */
namespace every_back.ixmeren.controls.button {
    /// <summary>
    /// タスクボタンの設定操作
    /// </summary>
    public enum TaskButtonSettingTypes {
        Add,
        Update,
        Remove
    }
}
