/*
 * Shows one task as a flat button whose background colour, image and three-line caption all follow
 * the task's mode. Setting Name, TagGroup or TaskMode stores the value and rebuilds the whole view
 * through UpdateView, so the order in which they are set does not matter. Blinked is a separate
 * per-tick toggle that changes only the background colour. Setting TaskMode clears that toggle, so
 * a new mode starts unlit. The Add mode shows a fixed caption instead of the task's own text.
 */
using System.Drawing;
using System.Windows.Forms;
using every_back.ixmeren.mode;
using every_back.Properties;

namespace every_back.ixmeren.controls.button {
    /// <summary>
    /// タスク1件分のボタン（名前・グループ・状態を表示し、状態の色と画像で表します）
    /// </summary>
    public class TaskButton : Button {
        private string _name = "";
        private string _tagGroup = "";
        private TaskModes _taskMode = TaskModes.None;
        private bool _blinked = false;

        public TaskButton() {
            this.Size = new Size(130, 90);
            this.Margin = new Padding(6);
            this.FlatStyle = FlatStyle.Flat;
            this.TextImageRelation = TextImageRelation.ImageAboveText;
            this.Font = new Font("メイリオ", 9F);
        }

        /// <summary>
        /// タスクID（新規追加ボタンは-1）
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// タスク名称
        /// </summary>
        public new string Name {
            get { return _name; }
            set {
                _name = value;
                UpdateView();
            }
        }

        /// <summary>
        /// タスクのグループ
        /// </summary>
        public string TagGroup {
            get { return _tagGroup; }
            set {
                _tagGroup = value;
                UpdateView();
            }
        }

        /// <summary>
        /// タスクの動作モード
        /// </summary>
        public TaskModes TaskMode {
            get { return _taskMode; }
            set {
                _taskMode = value;
                // Reset so a new mode always starts from its plain colour, and the next Blinked =
                // true lights it.
                _blinked = false;
                UpdateView();
            }
        }

        /// <summary>
        /// 点滅（処理中に毎秒trueが設定され、その度に色が切り替わります）
        /// </summary>
        public bool Blinked {
            get { return _blinked; }
            set {
                // Setting true flips the state, so repeated true values alternate: unlit, then
                // lit, then unlit again. Setting false always ends unlit.
                _blinked = value && !_blinked;
                // The lit state uses a very light tint of the mode colour; the caption and image
                // are left as they are.
                this.BackColor = _blinked ? ControlPaint.LightLight(ModeBackColor) : ModeBackColor;
            }
        }

        /// <summary>
        /// 動作モードの色
        /// </summary>
        private Color ModeBackColor {
            get {
                switch (_taskMode) {
                    case TaskModes.Add: return ModeColor.Add;
                    case TaskModes.Normal: return ModeColor.Normal;
                    case TaskModes.StandBy: return ModeColor.StandBy;
                    case TaskModes.Pause: return ModeColor.Pause;
                    case TaskModes.Validate: return ModeColor.Validate;
                    case TaskModes.Backup: return ModeColor.Backup;
                    case TaskModes.Restore: return ModeColor.Restore;
                    case TaskModes.Warning: return ModeColor.Warning;
                    case TaskModes.Error: return ModeColor.Error;
                }
                // None, and any value outside the listed modes, falls back to the system control
                // colour.
                return SystemColors.Control;
            }
        }

        /// <summary>
        /// 動作モードの画像
        /// </summary>
        private Image ModeImage {
            get {
                switch (_taskMode) {
                    case TaskModes.Add: return Resources.StatusAdd;
                    case TaskModes.Normal: return Resources.StatusNormal;
                    case TaskModes.StandBy: return Resources.StatusStandBy;
                    case TaskModes.Pause: return Resources.StatusPause;
                    case TaskModes.Validate: return Resources.StatusValidate;
                    case TaskModes.Backup: return Resources.StatusBusy;
                    case TaskModes.Restore: return Resources.StatusRestore;
                    case TaskModes.Warning: return Resources.StatusWarning;
                    case TaskModes.Error: return Resources.StatusError;
                }
                // With no mode image, the button shows its text only.
                return null;
            }
        }

        /// <summary>
        /// 表示内容の更新
        /// </summary>
        private void UpdateView() {
            this.BackColor = ModeBackColor;
            this.Image = ModeImage;
            if (_taskMode == TaskModes.Add) {
                this.Text = "新規タスク追加";
            }
            else {
                // The caption lines are name, group and status message. For None the message is
                // empty, which leaves a blank third line.
                this.Text = string.Format("{0}\r\n{1}\r\n{2}", _name, _tagGroup, ModeMessage.ToMessage(_taskMode));
            }
        }
    }
}
