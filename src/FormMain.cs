/*
 * Runs the main window of a task-monitoring app that lives in the notification area. The
 * constructor loads the stored settings and tasks, builds one TaskButton per task plus an add
 * button, and starts TaskManager and a one-second timer. Each tick, callbackProcessReport runs on
 * the UI thread; it tallies button modes into the status bar drop-down and makes busy buttons
 * blink. Worker threads reach the form only through the static EventListener and Location_Request,
 * so a FormMain must exist before either is called. Searching by group text or by status-bar mode
 * toggles button visibility, and closing either hides to the tray or saves state and stops tasks.
 */
using every_back.ixmeren;
using every_back.ixmeren.controls;
using every_back.ixmeren.controls.button;
using every_back.ixmeren.mode;
using every_back.ixmeren.setting;
using every_back.ixmeren.task;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace every_back
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Relative path, so File.Exists and ShowHelp resolve it against the process's current
        /// directory rather than the executable's folder.
        /// </summary>
        private const String HELP_PATH = "help.chm";

        /// <summary>
        /// The static event lets code without a form reference push a TaskConfig or DateTime into
        /// the window; it is null until the constructor subscribes, so EventListener throws if
        /// called earlier.
        /// </summary>
        public delegate void ExternalEventHandler(object sender);
        private static event ExternalEventHandler _externalEvent;

        /// <summary>
        /// Static hook through which other forms ask where to place themselves; like _externalEvent
        /// it holds no handler until a FormMain has been constructed.
        /// </summary>
        public delegate Point LocationHandler(Size s, Point pt);
        private static event LocationHandler _locationListener;

        /// <summary>
        /// Delegate types used only to wrap lambdas for Control.Invoke, which needs a concrete
        /// delegate type.
        /// </summary>
        private delegate void BackupButtonChange(TaskModes status);
        private delegate void CallbackRequest();

        /// <summary>
        /// Value of the Windows WM_QUERYENDSESSION message, sent when the session is ending;
        /// WndProc watches for it.
        /// </summary>
        private static int WM_QUERYENDSESSION = 17;
        /// <summary>
        /// Set by WndProc on session end so FormClosing skips hide-to-tray and does a real
        /// shutdown.
        /// </summary>
        private static bool IsSystemShutdown = false;

        /// <summary>
        /// Thread-pool timer driving callbackProcessReport; StartReport replaces it and StopReport
        /// disposes it.
        /// </summary>
        private System.Threading.Timer _btnProcessReporter;

        private FormSetting formSetting;
        /// <summary>
        /// Non-null only while BackupButton_Click shows its modal dialog; the report tick uses it
        /// to relay the live mode to that dialog.
        /// </summary>
        private FormTask formTask;
        private FormInfo formInfo;

        private TaskFlowLayout taskPanel;
        /// <summary>
        /// Button for adding a new task; it sits in taskPanel with the task buttons but is hidden
        /// once the task count reaches the user limit.
        /// </summary>
        private TaskButton _addBtn;

        private Rectangle WindowRectangle;
        /// <summary>
        /// Status filter chosen from the status-bar menu; None means no status filter and makes the
        /// bar mirror no particular item.
        /// </summary>
        private TaskModes SelectedTaskMode = TaskModes.None;
        /// <summary>
        /// Shared by the search box's autocomplete and each FormTask; holds each distinct non-empty
        /// group name in use.
        /// </summary>
        private AutoCompleteStringCollection tagCompleteCollection = new AutoCompleteStringCollection();

        /// <summary>
        /// The order matters: settings and tasks must be read before InitializeLayoutPanel walks
        /// TaskManager.Configs, and TaskManager.Start comes last so worker events only arrive after
        /// the buttons and subscriptions exist.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();

            WindowRectangle = Screen.GetWorkingArea(this);

            try
            {
                // Both reads sit in one try, so if UserSettingsManager.Read throws,
                // TaskManager.Read is skipped and the form is built from whatever those managers
                // hold.
                UserSettingsManager.Read();
                TaskManager.Read();
            }
            catch (Exception ex)
            {
                // A read failure is reported and startup continues rather than aborting.
                MessageBox.Show(ex.Message, "監視設定読込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.SuspendLayout();

            this.Text = Application.ProductName;

            InitializeNotify();
            InitializeLayoutPanel();
            InitializeStatusbar();
            InitializeToolbar();

            this.ResumeLayout(true);

            //クラス内イベントの登録
            _externalEvent += new ExternalEventHandler(ExternalEvent);
            // Subscribed to the static events; the += adds another handler for each FormMain
            // constructed.
            _locationListener += new LocationHandler(Location_Listener);
            // Return runs the same search as the search button; this handler runs alongside
            // textBoxTag_KeyDown, which only handles Ctrl+A.
            textBoxTagGroup.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    backupListSearch(sender, EventArgs.Empty);
                }
            };

            // StartReport begins the one-second status refresh once the tasks are running.
            TaskManager.Start();
            StartReport();
        }

        /// <summary>
        /// ウィンドウ読込み時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMain_Load(object sender, EventArgs e)
        {

            // Size is restored here, not in the constructor; position is set later in
            // FormMain_VisibleChanged whenever the form becomes visible.
            this.Size = UserSettingsManager.GetWindowSize(this);
            this.btnTopMost.Checked = UserSettingsManager.IsTopMost;
            // btnTopMost_Click flips the state based on the button's Text, which starts as the
            // "not topmost" caption, so one simulated click turns top-most on.
            if (UserSettingsManager.IsTopMost)
            {
                btnTopMost_Click(this.btnTopMost, EventArgs.Empty); //保存された最前面表示を戻す
            }
            // A minimised start is turned into a hidden normal window, so the app starts in the
            // tray and reopens at normal size.
            if (this.WindowState == FormWindowState.Minimized)
            {
                //起動時最小が起動する場合面倒なので
                this.WindowState = FormWindowState.Normal;
                this.Hide();
            }
            // Example: with 3 configs and a limit of 3, 3 < 3 is false and the add button stays
            // hidden.
            _addBtn.Visible = TaskManager.Configs.Count < UserSettingsManager.TaskEntryUserLimiter;
        }

        /// <summary>
        /// ウィンドウ終了時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing only hides the window while the tray icon is visible, the setting asks for
            // it and no session end is pending; the tray's exit item clears notifyIcon.Visible
            // first to force the real shutdown path.
            if (notifyIcon.Visible && UserSettingsManager.IsClosedTask && !IsSystemShutdown)
            {
                e.Cancel = true;
                this.Hide();
            }
            else
            {
                // Closing with busy tasks asks the user first, because TaskManager.Stop below
                // interrupts them.
                if (TaskManager.IsBusy)
                {
                    var ret = MessageBox.Show("現在処理中のタスクが存在します。\r\nそれらを強制的に中断して、プログラムを終了しますか？",
                                            String.Format("[{0}]終了確認", Application.ProductName),
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question);
                    if ((ret != DialogResult.Yes))
                    {
                        // On "No" the close is cancelled and the shutdown flag and tray icon,
                        // which the exit menu hid, are restored so the app keeps running normally.
                        IsSystemShutdown = false;
                        e.Cancel = true;
                        this.notifyIcon.Visible = true;
                        return;
                    }
                }

                // 位置情報保存
                if (UserSettingsManager.PlaceType == WindowPlaceTypes.LastPosition)
                {
                    // Position is stored only in last-position mode; size and top-most state are
                    // always stored.
                    UserSettingsManager.WindowLocation = this.Location;
                }
                UserSettingsManager.WindowSize = this.Size;
                UserSettingsManager.IsTopMost = btnTopMost.Checked;

                //終了処理（強制終了の確認後も同じ）
                TaskManager.Stop();
                // Stop the tasks and the refresh timer before writing, so the saved task state is
                // the one after Stop.
                StopReport();

                TaskManager.Write();
                UserSettingsManager.Write();
            }
        }

        /// <summary>
        /// ウィンドウ表示時に綺麗な位置に表示する
        /// (ウィンドウを隠してから表示するとウィンドウの位置が変わるため)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FormMain_VisibleChanged(object sender, EventArgs e)
        {
            // Each show places the window with UserSettingsManager.GetWindowLocation, since hiding
            // and reshowing can otherwise move it.
            if (this.Visible)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Location = UserSettingsManager.GetWindowLocation(this);
            }
            else
            {
                // Hiding records the position so the next show in last-position mode returns to
                // the same spot.
                if (UserSettingsManager.PlaceType == WindowPlaceTypes.LastPosition)
                {
                    UserSettingsManager.WindowLocation = this.Location;
                }
            }
        }

        /// <summary>
        /// Entry point for worker threads; it raises the static event, which reaches ExternalEvent
        /// on each subscribed form.
        /// </summary>
        public static void EventListener(Object sender)
        {
            _externalEvent.Invoke(sender);
        }

        /// <summary>
        /// Re-posts itself to the UI thread, since taskPanel.Controls may only be touched there;
        /// other sender types are ignored.
        /// </summary>
        private void ExternalEvent(Object sender)
        {
            // ボタンの一覧はUIスレッドで参照する
            if (this.InvokeRequired)
            {
                this.Invoke(new ExternalEventHandler(this.ExternalEvent), sender);
                return;
            }

            // A TaskConfig updates the mode of the one button with the same Id; the loop stops at
            // the first match, and no match leaves everything unchanged.
            if (sender is TaskConfig)
            {
                var btnConfig = (TaskConfig)sender;
                // 他処理スレッドのUI操作
                foreach (TaskButton btn in taskPanel.Controls)
                {
                    if (btn.Id == btnConfig.Id)
                    {
                        // Already on the UI thread here, so btn.Invoke runs the lambda directly
                        // with the config's mode as its argument.
                        btn.Invoke(new BackupButtonChange((TaskModes s) =>
                        {
                            btn.TaskMode = s;
                        }), btnConfig.TaskMode);
                        break;
                    }
                }
            }
            else if (sender is DateTime)
            {
                // 他処理スレッドのUI操作
                this.Invoke(new CallbackRequest(() =>
                {
                    // A DateTime is shown as the last check time, formatted as year/month/day and
                    // 24-hour time.
                    statuslabelLastCheckDate.Text = String.Format("最終チェック：{0:yyyy/MM/dd HH:mm:ss}", (DateTime)sender);
                }));
            }
        }

        /*
        *
        * クッソカオスやが他に実装方法を思いつかないので仕方がない
        * （ほんとは全機能をFormMainクラスに集中させるしかない）
        *
        */
        public static Point Location_Request(Size s, Point pt)
        {
            // Used by other forms to centre themselves on the main window; throws if no FormMain
            // has subscribed yet.
            return _locationListener.Invoke(s, pt);
        }

        /// <summary>
        /// Centres a box of size s on this form; pt is ignored. Example: Left 100, Width 575,
        /// s.Width 300 gives 100 + 275/2 = 237, integer division dropping the half pixel.
        /// </summary>
        private Point Location_Listener(Size s, Point pt)
        {
            int left = this.Left + (this.Width - s.Width) / 2;
            int top = this.Top + (this.Height - s.Height) / 2;
            return new Point(left, top);
        }

        /// <summary>
        /// Disposes any earlier timer first so repeated calls keep a single running timer.
        /// </summary>
        private void StartReport()
        {
            // 2回以上
            if (_btnProcessReporter != null)
            {
                _btnProcessReporter.Dispose();
            }
            // First tick after 1000 ms, then every 1000 ms, on a thread-pool thread.
            this._btnProcessReporter = new System.Threading.Timer(new TimerCallback(this.callbackProcessReport), null, 1000, 1000);
        }

        /// <summary>
        /// Disposing stops further ticks; the field still points at the disposed timer, and
        /// StartReport replaces it.
        /// </summary>
        private void StopReport()
        {
            // 終了処理
            if (_btnProcessReporter != null)
            {
                _btnProcessReporter.Dispose();
            }
        }

        /// <summary>
        /// Runs once per timer tick; Invoke blocks the timer thread until the UI thread has run the
        /// whole refresh.
        /// </summary>
        private void callbackProcessReport(object status)
        {
            // ボタンの一覧と表示中の設定画面はUIスレッドで参照する
            if (this.InvokeRequired)
            {
                // Re-enters on the UI thread with the same state argument, then the off-thread
                // call returns.
                this.Invoke(new TimerCallback(this.callbackProcessReport), status);
                return;
            }

            //-----
            //ステータスバーの更新
            //-----
            int normal = 0;    //更新監視中
            int standby = 0;    //待機中
            int pause = 0;    //設定済み停止中
            int valid = 0;    //テスト実行中
            int backup = 0;    //バックアップ中
            int restore = 0;    //復元中
            int warning = 0;    //警告
            int error = 0;    //エラー

            // 他処理スレッドのUI操作
            foreach (TaskButton btn in taskPanel.Controls)
            {
                // Only visible buttons in Validate, Backup or Restore mode get Blinked set, so
                // buttons hidden by a search stay still.
                if (btn.TaskMode == TaskModes.Validate ||
                    btn.TaskMode == TaskModes.Backup ||
                    btn.TaskMode == TaskModes.Restore)
                {
                    if (btn.Visible)
                    {
                        btn.Invoke(new CallbackRequest(() =>
                        {
                            btn.Blinked = true;
                        }));
                    }
                }

                // The add button's Add mode has no case, so it is never counted; every other
                // TaskModes value not listed is skipped too.
                switch (btn.TaskMode)
                {
                    case TaskModes.Normal: normal++; break;
                    case TaskModes.StandBy: standby++; break;
                    case TaskModes.Pause: pause++; break;
                    case TaskModes.Validate: valid++; break;
                    case TaskModes.Backup: backup++; break;
                    case TaskModes.Restore: restore++; break;
                    case TaskModes.Warning: warning++; break;
                    case TaskModes.Error: error++; break;
                }

                //FormTasksの表示さていれば表示中の中身に実行状態を中継させる
                if (this.formTask != null)
                {
                    // Keeps the open task dialog's status in step with its button's mode on each
                    // tick.
                    if (this.formTask.Id == btn.Id)
                    {
                        this.formTask.MonitorStat = btn.TaskMode;
                    }
                }
            }

            // 他処理スレッドのUI操作
            this.Invoke(new CallbackRequest(() =>
            {
                // The counts are pushed to the status bar after the loop, so one tick reflects one
                // snapshot of the panel.
                UpdateStatusbar(normal, standby, pause, valid, backup, restore, warning, error);
            }));
        }

        /*------------------------------------------------------------*/

        private void InitializeNotify()
        {
            // Builds the tray icon's right-click menu; "-" entries become separators.
            ContextMenu cm = new ContextMenu();

            // Restoring the window is refused while the settings dialog is open, since that dialog
            // is modal only to the main window's input and a restored main window could be used
            // alongside it.
            MenuItem popNormal = new MenuItem("ウィンドウを起動", (sender, e) =>
            {
                //モードレスの設定画面を開いてウィンドウを復元すると、設定ウィンドウとメインウィンドウどちらも操作出来るので処理で禁止する
                if (formSetting != null)
                {
                    MessageBox.Show("設定画面を閉じてください");
                    return;
                }

                this.Show();
                Activate();
            });
            MenuItem popHide = new MenuItem("ウィンドウを閉じる", (sender, e) =>
            {
                this.Hide();
            });
            MenuItem popSetting = new MenuItem("環境設定", (sender, e) =>
            {
                CommonSettingLoading();
            });
            MenuItem popHelper = new MenuItem("ヘルプ", (sender, e) =>
            {
                btnHelp_Click(sender, e);
            });
            // Clearing Visible first makes FormClosing take the full shutdown path instead of
            // hiding to the tray.
            MenuItem popExit = new MenuItem("プログラムの終了", (sender, e) =>
            {
                this.notifyIcon.Visible = false;
                this.Close();
            });
            cm.MenuItems.Add(popNormal);
            cm.MenuItems.Add(popHide);
            cm.MenuItems.Add("-");
            cm.MenuItems.Add(popSetting);
            cm.MenuItems.Add("-");
            cm.MenuItems.Add(popHelper);
            cm.MenuItems.Add("-");
            cm.MenuItems.Add(popExit);
            //メニューを通知アイコンに関連付ける
            this.notifyIcon.ContextMenu = cm;

            // 通知アイコンのダブルクリック
            this.notifyIcon.DoubleClick += (sender, e) =>
            {
                // Double-click on the tray icon follows the same rule as the "open window" menu
                // item.
                if (formSetting != null)
                {
                    MessageBox.Show("設定画面を閉じてください");
                    return;
                }
                this.Show();
                Activate();
            };
        }

        /// <summary>
        /// Every child of taskPanel must be a TaskButton, because the loops elsewhere cast each
        /// control to TaskButton.
        /// </summary>
        private void InitializeLayoutPanel()
        {
            //FlowLayout部品
            this.taskPanel = new TaskFlowLayout();
            this.Controls.Add(this.taskPanel);

            //バックアップ新規追加部品
            this._addBtn = new TaskButton();
            // Id -1 keeps the add button out of lookups by config Id as long as no config uses -1;
            // it is added first, so it stays first in the flow layout.
            this._addBtn.Id = -1;
            this._addBtn.TaskMode = TaskModes.Add;
            this._addBtn.Click += BackupButton_Click;
            taskPanel.Controls.Add(_addBtn);

            //バックアップ設定部品の追加
            foreach (var config in TaskManager.Configs)
            {
                // Each loaded config's mode is reset at startup: polling type Nothing starts
                // paused, every other type starts as Normal.
                config.TaskMode = (config.Polling == PollingTypes.Nothing ? TaskModes.Pause : TaskModes.Normal);
                var btn = new TaskButton();
                btn.Id = config.Id;
                btn.Name = config.Name;
                btn.TagGroup = config.TagGroup;
                btn.TaskMode = config.TaskMode;
                btn.Click += BackupButton_Click;
                this.taskPanel.Controls.Add(btn);

                //タグの登録
                this.AddTagAutoComplete(config.TagGroup);
            }
        }

        /// <summary>
        /// Keeps the panel in step with a config that was added, updated or removed; the add
        /// button's visibility is recomputed afterwards in every case.
        /// </summary>
        public void TaskButtonSetting(TaskConfig conf, TaskButtonSettingTypes type)
        {
            if (type == TaskButtonSettingTypes.Add)
            {
                var btn = new TaskButton();
                btn.Id = conf.Id;
                btn.Name = conf.Name;
                btn.TagGroup = conf.TagGroup;
                btn.TaskMode = conf.TaskMode;
                btn.Click += BackupButton_Click;
                this.taskPanel.Controls.Add(btn);

                this.AddTagAutoComplete(conf.TagGroup); //タグの登録
            }
            else if (type == TaskButtonSettingTypes.Update)
            {
                // Update refreshes the name, group and mode of the first button with the same Id;
                // an old group name stays in the autocomplete list.
                foreach (TaskButton btn in this.taskPanel.Controls)
                {
                    if (btn.Id == conf.Id)
                    {
                        btn.Name = conf.Name;
                        btn.TagGroup = conf.TagGroup;
                        btn.TaskMode = conf.TaskMode;
                        this.AddTagAutoComplete(conf.TagGroup); //タグの登録
                        break;
                    }
                }
            }
            else if (type == TaskButtonSettingTypes.Remove)
            {
                // Remove finds the button first and changes Controls only after the loop, since
                // removing during the foreach would break the enumeration.
                TaskButton btn = null;
                foreach (TaskButton t in this.taskPanel.Controls)
                {
                    if (t.Id == conf.Id)
                    {
                        btn = t;
                        break;
                    }
                }
                if (btn != null)
                {
                    this.taskPanel.Controls.Remove(btn);
                    // The tag is dropped only when no config in TaskManager.Configs still has it,
                    // so the removed config must already be gone from that list for its tag to
                    // leave.
                    this.RemoveTagAutoComplete(btn.TagGroup); //タグの削除
                }
            }


            // Uses TaskManager.Configs.Count, so it reflects the list as it stands when this
            // method runs.
            _addBtn.Visible = TaskManager.Configs.Count < UserSettingsManager.TaskEntryUserLimiter;
        }


        private void BackupButton_Click(object sender, EventArgs e)
        {
            // Used for both task buttons and the add button; FormTask receives the button itself,
            // including Id -1 for a new task.
            TaskButton BackupButton = (TaskButton)sender;

            //バックアップタスクの設定をモーダルで開く
            formTask = new FormTask(this, BackupButton, tagCompleteCollection);
            formTask.StartPosition = FormStartPosition.Manual;
            // Centres the dialog on the main window through the static location hook.
            formTask.SetLocation(FormMain.Location_Request(formTask.Size, formTask.Location));
            formTask.TopMost = this.TopMost;
            // Blocks here until the dialog closes; formTask stays set meanwhile so the report tick
            // can relay live status to it.
            formTask.ShowDialog();
            formTask.Dispose();
            formTask = null;
        }

        /// <summary>
        /// ステータスバー
        /// </summary>
        private void InitializeStatusbar()
        {

            //ステータスバーの初期背景色を作っておく
            this.statusTaskInfo.BackColor = Color.FromArgb(0, Color.White);
            this.taskInfoAll.BackColor = Color.FromArgb(0, Color.White);
            // Alpha 0 makes the main item, the total item and the date label transparent; 120 of
            // 255 gives each status item a half-strength tint of its mode colour.
            this.taskInfoNormal.BackColor = Color.FromArgb(120, ModeColor.Normal);
            this.taskInfoStandby.BackColor = Color.FromArgb(120, ModeColor.StandBy);
            this.taskInfoPause.BackColor = Color.FromArgb(120, ModeColor.Pause);
            this.taskInfoValidate.BackColor = Color.FromArgb(120, ModeColor.Validate);
            this.taskInfoBackup.BackColor = Color.FromArgb(120, ModeColor.Backup);
            this.taskInfoRestore.BackColor = Color.FromArgb(120, ModeColor.Restore);
            this.taskInfoWarning.BackColor = Color.FromArgb(120, ModeColor.Warning);
            this.taskInfoError.BackColor = Color.FromArgb(120, ModeColor.Error);
            this.statuslabelLastCheckDate.BackColor = Color.FromArgb(0, Color.White);

            //メニュークリックによって表示されている部品を強制的に操作させる
            this.taskInfoAll.Click += new EventHandler(this.TaskInfo_Clicked);
            // Every status item, including the total, shares one handler that sets the filter and
            // runs the search.
            this.taskInfoNormal.Click += new EventHandler(this.TaskInfo_Clicked);
            this.taskInfoStandby.Click += new EventHandler(this.TaskInfo_Clicked);
            this.taskInfoPause.Click += new EventHandler(this.TaskInfo_Clicked);
            this.taskInfoValidate.Click += new EventHandler(this.TaskInfo_Clicked);
            this.taskInfoBackup.Click += new EventHandler(this.TaskInfo_Clicked);
            this.taskInfoRestore.Click += new EventHandler(this.TaskInfo_Clicked);
            this.taskInfoWarning.Click += new EventHandler(this.TaskInfo_Clicked);
            this.taskInfoError.Click += new EventHandler(this.TaskInfo_Clicked);

            this.statusbar.Update();
        }

        /// <summary>
        /// ステータスバーメニュー操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TaskInfo_Clicked(object sender, EventArgs e)
        {
            // Matches on the item's Name; any item without a listed name, taskInfoAll among them,
            // clears the status filter to None.
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            if (tsmi.Name == "taskInfoNormal")
            {
                this.SelectedTaskMode = TaskModes.Normal;
            }
            else if (tsmi.Name == "taskInfoStandby")
            {
                this.SelectedTaskMode = TaskModes.StandBy;
            }
            else if (tsmi.Name == "taskInfoPause")
            {
                this.SelectedTaskMode = TaskModes.Pause;
            }
            else if (tsmi.Name == "taskInfoValidate")
            {
                this.SelectedTaskMode = TaskModes.Validate;
            }
            else if (tsmi.Name == "taskInfoBackup")
            {
                this.SelectedTaskMode = TaskModes.Backup;
            }
            else if (tsmi.Name == "taskInfoRestore")
            {
                this.SelectedTaskMode = TaskModes.Restore;
            }
            else if (tsmi.Name == "taskInfoWarning")
            {
                this.SelectedTaskMode = TaskModes.Warning;
            }
            else if (tsmi.Name == "taskInfoError")
            {
                this.SelectedTaskMode = TaskModes.Error;
            }
            else
            {
                // Example: choosing the total item sets None, so the search then filters by group
                // text alone.
                this.SelectedTaskMode = TaskModes.None;
            }
            //ステータスバーのタスクボタンを擬態させる
            this.statusTaskInfo.Text = tsmi.Text;

            //グループ検索を強制的に走らせる
            backupListSearch(sender, e);
        }

        /// <summary>
        /// ステータスバーの更新
        /// </summary>
        /// <param name="standby">待機中の数</param>
        /// <param name="valid">更新チェック中の数</param>
        private void UpdateStatusbar(int normal, int standby, int pause, int valid, int backup, int restore, int warning, int error)
        {
            //トータルカウントの更新
            this.taskInfoAll.Text = String.Format("全タスク：{0}件", TaskManager.Configs.Count);

            //実行状態の件数がゼロのとき非表示にする
            this.taskInfoNormal.Visible = 0 < normal;
            // An item is hidden when its count is zero; its text is only rewritten when the count
            // is non-zero, so a hidden item keeps its last text.
            this.taskInfoStandby.Visible = 0 < standby;
            this.taskInfoPause.Visible = 0 < pause;
            this.taskInfoValidate.Visible = 0 < valid;
            this.taskInfoBackup.Visible = 0 < backup;
            this.taskInfoRestore.Visible = 0 < restore;
            this.taskInfoWarning.Visible = 0 < warning;
            this.taskInfoError.Visible = 0 < error;

            // Example: normal = 4 gives the Normal message followed by ":4件".
            if (0 < normal)
            {
                this.taskInfoNormal.Text = String.Format("{0}：{1}件", ModeMessage.Normal, normal);
            }

            if (0 < standby)
            {
                this.taskInfoStandby.Text = String.Format("{0}：{1}件", ModeMessage.StandBy, standby);
            }

            if (0 < pause)
            {
                this.taskInfoPause.Text = String.Format("{0}：{1}件", ModeMessage.Pause, pause);
            }

            if (0 < valid)
            {
                this.taskInfoValidate.Text = String.Format("{0}：{1}件", ModeMessage.Validate, valid);
            }

            if (0 < backup)
            {
                this.taskInfoBackup.Text = String.Format("{0}：{1}件", ModeMessage.Backup, backup);
            }

            if (0 < restore)
            {
                this.taskInfoRestore.Text = String.Format("{0}：{1}件", ModeMessage.Restore, restore);
            }

            if (0 < warning)
            {
                this.taskInfoWarning.Text = String.Format("{0}：{1}件", ModeMessage.Warning, warning);
            }

            if (0 < error)
            {
                this.taskInfoError.Text = String.Format("{0}：{1}件", ModeMessage.Error, error);
            }

            // The split button mirrors the selected item's text; with None it keeps whatever text
            // it has, such as the one set by TaskInfo_Clicked.
            if (this.SelectedTaskMode == TaskModes.Normal)
            {
                this.statusTaskInfo.Text = this.taskInfoNormal.Text;
            }
            else if (this.SelectedTaskMode == TaskModes.StandBy)
            {
                this.statusTaskInfo.Text = this.taskInfoStandby.Text;
            }
            else if (this.SelectedTaskMode == TaskModes.Pause)
            {
                this.statusTaskInfo.Text = this.taskInfoPause.Text;
            }
            else if (this.SelectedTaskMode == TaskModes.Validate)
            {
                this.statusTaskInfo.Text = this.taskInfoValidate.Text;
            }
            else if (this.SelectedTaskMode == TaskModes.Backup)
            {
                this.statusTaskInfo.Text = this.taskInfoBackup.Text;
            }
            else if (this.SelectedTaskMode == TaskModes.Restore)
            {
                this.statusTaskInfo.Text = this.taskInfoRestore.Text;
            }
            else if (this.SelectedTaskMode == TaskModes.Warning)
            {
                this.statusTaskInfo.Text = this.taskInfoWarning.Text;
            }
            else if (this.SelectedTaskMode == TaskModes.Error)
            {
                this.statusTaskInfo.Text = this.taskInfoError.Text;
            }

            this.statusbar.Update();
        }

        private void InitializeToolbar()
        {
            // The search box suggests from the same collection that AddTagAutoComplete and
            // RemoveTagAutoComplete keep current.
            textBoxTagGroup.AutoCompleteCustomSource = this.tagCompleteCollection;
        }

        private void AddTagAutoComplete(String word)
        {
            // Null or empty groups are skipped and duplicates are not added, so each name appears
            // once.
            if (!String.IsNullOrEmpty(word))
            {
                if (!this.tagCompleteCollection.Contains(word))
                {
                    this.tagCompleteCollection.Add(word);
                }
            }
        }

        /// <summary>
        /// Removal depends on TaskManager.Configs, not on the buttons; a name still used by any
        /// config is kept.
        /// </summary>
        private void RemoveTagAutoComplete(String word)
        {
            //他のタスクが使っているタグは残す
            if (this.tagCompleteCollection.Contains(word) && !TaskManager.Configs.Exists(c => c.TagGroup == word))
            {
                this.tagCompleteCollection.Remove(word);
            }
        }

        /// <summary>
        /// textBoxTagGroupのKeyDown値
        /// Crtl＋Aで全選択にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxTag_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects the whole box.
            if (e.Control && e.KeyCode == Keys.A)
            {
                ((ToolStripTextBox)sender).SelectAll();
            }
        }

        /// <summary>
        /// textBoxTagGroupのEntered値（薄くしたテキストを帰す）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxTag_Enter(object sender, EventArgs e)
        {
            // Entering the box clears the grey placeholder so the user types into an empty field.
            if ((textBoxTagGroup.Text == "グループ検索...") || (textBoxTagGroup.Text == ""))
            {
                textBoxTagGroup.Text = "";
                textBoxTagGroup.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// textBoxTagGroupのLeaved値（薄くしたテキストをセットする）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxTag_Leave(object sender, EventArgs e)
        {
            // Leaving an empty box puts the grey placeholder back.
            if ((textBoxTagGroup.Text == "グループ検索...") || (textBoxTagGroup.Text == ""))
            {
                textBoxTagGroup.Text = "グループ検索...";
                textBoxTagGroup.ForeColor = System.Drawing.SystemColors.GrayText;
            }
        }

        /// <summary>
        /// タスクリストを検索する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backupListSearch(object sender, EventArgs e)
        {
            // The placeholder counts as no group filter; any other text must equal a button's
            // TagGroup exactly, with case preserved.
            var tag = textBoxTagGroup.Text == "グループ検索..." ? "" : textBoxTagGroup.Text;
            // Unfiltered means no status filter and no group text; only then is every button
            // shown.
            var isAllSearch = this.SelectedTaskMode == TaskModes.None && tag == "";

            //操作ブロック
            this.Cursor = Cursors.WaitCursor;
            // The periodic refresh is paused while visibility changes and restarted afterwards,
            // which also restarts its one-second schedule.
            this.StopReport();

            this.SuspendLayout();
            // A filtered search also tests the add button, which has mode Add, so any status
            // filter hides it.
            foreach (TaskButton btn in this.taskPanel.Controls)
            {
                if (isAllSearch)
                {
                    //全選択
                    btn.Visible = true;
                }
                else
                {
                    //実行中のもの
                    btn.Visible = (tag == "" || btn.TagGroup == tag)
                                     && (this.SelectedTaskMode == TaskModes.None || btn.TaskMode == this.SelectedTaskMode);
                }
            }
            //バックアップ新規追加ボタンの条件を一時的に変更する
            if (isAllSearch)
            {
                // After an unfiltered search the add button goes back to depending on the task
                // limit.
                _addBtn.Visible = TaskManager.Configs.Count < UserSettingsManager.TaskEntryUserLimiter;
            }
            this.ResumeLayout(true);

            //Tabキーの操作を先頭に戻す
            taskPanel.Focus();
            // Focus goes to the panel so Tab starts from the first button.
            this.StartReport(); //進捗を再開する

            //操作解除
            this.Cursor = Cursors.Default;
        }

        private void btnTopMost_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;

            // The caption is the toggle state: the "make topmost" caption means topmost is off and
            // this click turns it on.
            if (button.Text == "最前面表示にする")
            {
                //最前面
                button.Text = "最前面表示を解除する";
                this.btnTopMost.Image = every_back.Properties.Resources.TopMostOn;
                button.ToolTipText = "ウィンドウの最前面表示を解除する";
                this.TopMost = true;
            }
            else
            {
                //最背面
                button.Text = "最前面表示にする";
                this.btnTopMost.Image = every_back.Properties.Resources.TopMostOff;
                button.ToolTipText = "ウィンドウを最前面に表示する";
                this.TopMost = false;
            }
            // Checked mirrors TopMost and is what FormClosing saves as the top-most setting.
            button.Checked = this.TopMost; //終了時に保存する状態
        }

        ////////////////////////
        //メインメニューのイベント//
        ////////////////////////
        private void btnSetting_Click(object sender, EventArgs e)
        {
            this.CommonSettingLoading();
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            // Only one info window at a time; a second click just activates the existing one.
            if (this.formInfo == null)
            {
                this.formInfo = new FormInfo();
                this.formInfo.FormClosed += new FormClosedEventHandler(this.formInfo_FormClosed);
                this.formInfo.StartPosition = FormStartPosition.Manual;
                this.formInfo.SetLocation(FormMain.Location_Request(this.formInfo.Size, this.formInfo.Location));
                this.formInfo.Show();
            }
            this.formInfo.Activate();
        }

        void formInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing the field lets the next click create a new info window.
            this.formInfo.Dispose();
            this.formInfo = null;
        }

        /// <summary>
        /// ヘルプ表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Missing help file shows an error box instead of calling ShowHelp.
            if (File.Exists(FormMain.HELP_PATH))
            {
                Help.ShowHelp(this, FormMain.HELP_PATH, HelpNavigator.Topic);
            }
            else
            {
                MessageBox.Show("ヘルプが見つかりません", "ヘルプ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CommonSettingLoading()
        {
            // Returns at once if a settings dialog is already open, for example when reached from
            // both the toolbar and the tray menu.
            if (this.formSetting != null)
            {
                return;
            }

            this.formSetting = new FormSetting();
            this.formSetting.TopMost = this.TopMost;
            // Blocks until the settings dialog closes; formSetting stays non-null meanwhile, which
            // is what the tray handlers check.
            this.formSetting.ShowDialog();

            //グループ検索を擬態させる
            var tag = textBoxTagGroup.Text == "グループ検索..." ? "" : textBoxTagGroup.Text;
            // Mirrors the unfiltered check in backupListSearch so the add button follows the task
            // limit after settings change, without hiding filtered results.
            var isAllSearch = this.SelectedTaskMode == TaskModes.None && tag == "";
            if (isAllSearch)
            {
                _addBtn.Visible = TaskManager.Configs.Count < UserSettingsManager.TaskEntryUserLimiter;
            }
            this.formSetting.Dispose();
            this.formSetting = null;
        }

        /// <summary>
        /// システム終了を検知する
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Only the flag is set; the message still goes to base.WndProc so default handling of
            // the session end is unchanged.
            if (m.Msg == WM_QUERYENDSESSION)
            {
                IsSystemShutdown = true;
            }
            base.WndProc(ref m);
        }
    }
}
