/*
 * Edits one backup task's settings and runs actions on it: save, delete, back up now, cancel,
 * restore a chosen generation and compare a generation. The constructor looks the task up in
 * TaskManager.Configs by the button's Id, falling back to a new config when none matches; an Id of
 * -1 is treated throughout as a task not yet saved. It then fills the choice lists, shows the
 * stored values, loads the history list and applies the current run state. Saving builds a fresh
 * config from the inputs and tells the owning main form to add, update or remove its button.
 * Backup and restore run on worker threads that then post a history reload to the UI thread, while
 * run-state changes from other threads arrive through MonitorStat.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using every_back.ixmeren;
using every_back.ixmeren.controls.button;
using every_back.ixmeren.history;
using every_back.ixmeren.mode;
using every_back.ixmeren.task;
using every_back.ixmeren.utils;

namespace every_back
{
    /// <summary>
    /// タスク設定画面（追加・編集・削除、即時バックアップ、履歴、復元、比較）
    /// </summary>
    public class FormTask : Form
    {
        /// <summary>
        /// Main form that owns the task buttons; it is told about adds, updates and removals, and
        /// it is used to show error boxes from worker threads.
        /// </summary>
        private FormMain owner;
        /// <summary>
        /// For an existing task this is the instance found in TaskManager.Configs, and the force,
        /// restore and cancel flags are set on it before jobs run; after a save it is replaced by
        /// the newly built config.
        /// </summary>
        private TaskConfig conf;
        /// <summary>
        /// Last state shown by SetMonitorStat; it is compared with the next state to spot the end
        /// of a run.
        /// </summary>
        private TaskModes monitorStat = TaskModes.None;
        /// <summary>
        /// Kept in the same order as the rows of listHistory, so a selected row index can be used
        /// directly as an index into this list.
        /// </summary>
        private List<History> histories = new List<History>();

        public FormTask(FormMain owner, TaskButton button, AutoCompleteStringCollection tagCompleteCollection)
        {
            InitializeComponent();

            this.owner = owner;
            // When no config has the button's Id, an empty config is used, and the form then
            // behaves as for a new task.
            this.conf = TaskManager.Configs.Find(c => c.Id == button.Id) ?? new TaskConfig();
            this.textTagGroup.AutoCompleteCustomSource = tagCompleteCollection;

            // Layout is suspended while the combo boxes are filled and values selected, so the
            // controls are laid out once afterwards.
            SuspendLayout();
            // Choice lists must exist before InitializeValues, which selects stored values by
            // looking them up in each list's data table.
            InitializeSelections();
            InitializeValues();
            ResumeLayout();

            // History and state come after the values so labelStatus can show the task message and
            // the buttons match the task's current mode.
            RefreshHistory();
            SetMonitorStat(this.conf.TaskMode);
        }

        /// <summary>
        /// 表示中のタスクID（新規追加は-1）
        /// </summary>
        public int Id
        {
            get { return this.conf.Id; }
        }

        /// <summary>
        /// タスクの実行状態（他スレッドから設定可）
        /// </summary>
        public TaskModes MonitorStat
        {
            get { return this.monitorStat; }
            set
            {
                // BeginInvoke cannot be used before the form has a window handle, so a state set
                // that early is dropped and the getter keeps returning the previous state.
                // Otherwise the update is queued because this setter may be called from a worker
                // thread.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new MethodInvoker(() => this.SetMonitorStat(value)));
                }
            }
        }

        /// <summary>
        /// ウィンドウ表示する座標を指定
        /// </summary>
        public void SetLocation(Point pt)
        {
            this.Left = pt.X;
            this.Top = pt.Y;
        }

        /// <summary>
        /// 実行間隔・保持期間の選択肢を初期化
        /// </summary>
        private void InitializeSelections()
        {
            PollingTable polling = new PollingTable();
            // Every PollingTypes member becomes one row in declaration order, with its display
            // text and the enum value itself in the Type column.
            foreach (PollingTypes type in Enum.GetValues(typeof(PollingTypes)))
            {
                polling.Rows.Add(PollingName(type), type);
            }
            this.comboPolling.DisplayMember = "Name";
            this.comboPolling.ValueMember = "Type";
            this.comboPolling.DataSource = polling;

            StorageTermTable terms = new StorageTermTable();
            terms.Rows.Add("無期限", StorageTerms.None);
            terms.Rows.Add("1日", StorageTerms.Days);
            terms.Rows.Add("1週間", StorageTerms.Week);
            terms.Rows.Add("1ヶ月", StorageTerms.Month);
            terms.Rows.Add("半年", StorageTerms.YearHalf);
            terms.Rows.Add("1年", StorageTerms.Year);
            this.comboStorageTerm.DisplayMember = "Name";
            this.comboStorageTerm.ValueMember = "Type";
            this.comboStorageTerm.DataSource = terms;
        }

        /// <summary>
        /// 実行間隔の表示名
        /// </summary>
        private static string PollingName(PollingTypes type)
        {
            // A throwaway config is used only to ask which group the interval value falls in; the
            // enum value itself is read as a count of minutes.
            TaskConfig check = new TaskConfig();
            check.Polling = type;
            int minutes = (int)type;
            // For a value of 30 in the minute group the result is 30分毎, and for 120 it is 2時間毎
            // (120 / 60). A value of 2880 in the day group gives 2日毎 (2880 / 1440). Integer
            // division drops any remainder.
            if (check.IsOrderByMinute)
                return minutes < 60 ? String.Format("{0}分毎", minutes) : String.Format("{0}時間毎", minutes / 60);
            if (check.IsOrderByDays)
                return String.Format("{0}日毎", minutes / 1440);
            // The weekly group indexes the seven-character weekday string by the value minus
            // 10080, so 10080 gives 日 and 10083 gives 水.
            if (check.IsOrderByWeeks)
                return String.Format("毎週{0}曜日", "日月火水木金土"[minutes - 10080]);
            // Monthly values are divided by 44640, so 44640 gives 1ヶ月毎 and 89280 gives 2ヶ月毎.
            if (check.IsOrderByMonthly)
                return String.Format("{0}ヶ月毎", minutes / 44640);
            // Values in none of the groups show as 停止.
            return "停止";
        }

        /// <summary>
        /// 実行時刻の選択肢を実行間隔に合わせて詰め直す（日・週は時、月は日、それ以外はなし）
        /// </summary>
        private void comboPolling_SelectedIndexChanged(object sender, EventArgs e)
        {
            TaskConfig check = new TaskConfig();
            // SelectedValue returns 0 while nothing is selected, and the time list is rebuilt from
            // scratch on every interval change.
            check.Polling = (PollingTypes)SelectedValue(this.comboPolling);

            PollingTimeTable times = new PollingTimeTable();
            // Day and weekly intervals offer hours 0 to 23; monthly intervals offer days 1 to 28,
            // which exist in every month, plus 末日 stored as 0.
            if (check.IsOrderByDays || check.IsOrderByWeeks)
            {
                for (short h = 0; h <= 23; h++)
                    times.Rows.Add(String.Format("{0}時", h), h);
            }
            else if (check.IsOrderByMonthly)
            {
                for (short d = 1; d <= 28; d++)
                    times.Rows.Add(String.Format("{0}日", d), d);
                times.Rows.Add("末日", (short)0);
            }
            this.comboPollingTime.DisplayMember = "Name";
            this.comboPollingTime.ValueMember = "Type";
            this.comboPollingTime.DataSource = times;
            // For other intervals the time list stays empty and disabled, and SelectedValue then
            // yields 0 for PollingTime.
            this.comboPollingTime.Enabled = 0 < times.Rows.Count;
        }

        /// <summary>
        /// 選択肢の値を選ぶ（表の値は列挙型のまま、または数値で保持されるため数値で比べる）
        /// </summary>
        private static void SelectValue(ComboBox combo, int value)
        {
            // Only works on combos bound to a DataTable with a Type column, as set up in
            // InitializeSelections and comboPolling_SelectedIndexChanged.
            DataTable table = (DataTable)combo.DataSource;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Convert.ToInt32 lets an enum cell and a short cell both compare with the int
                // argument. Every row is checked, so the last match wins; with no match, the
                // current selection is left as it was.
                if (Convert.ToInt32(table.Rows[i]["Type"]) == value)
                    combo.SelectedIndex = i;
            }
        }

        /// <summary>
        /// 選択中の値（未選択は0）
        /// </summary>
        private static int SelectedValue(ComboBox combo)
        {
            return combo.SelectedIndex < 0 ? 0 : Convert.ToInt32(combo.SelectedValue);
        }

        /// <summary>
        /// 保存済みの設定値を表示
        /// </summary>
        private void InitializeValues()
        {
            this.textName.Text = this.conf.Name;
            this.textTagGroup.Text = this.conf.TagGroup;
            this.textMonitorPath.Text = this.conf.MonitorPath;
            this.textBackupPath.Text = this.conf.BackupPath;
            // The interval must be selected before the time, because changing comboPolling's
            // selection rebuilds comboPollingTime and would discard a time picked earlier.
            SelectValue(this.comboPolling, (int)this.conf.Polling);
            SelectValue(this.comboPollingTime, this.conf.PollingTime);
            this.checkDiffToSaved.Checked = this.conf.IsDiffToSaved;
            this.checkCurrentDirectory.Checked = this.conf.IsCurrentDirectory;
            this.checkCompressionSaving.Checked = this.conf.IsCompressionSaving;
            // NumericUpDown.Value throws if the stored number lies outside the control's Minimum
            // and Maximum.
            this.numericSizeLimiter.Value = this.conf.BackupSizeLimiter;
            SelectValue(this.comboStorageTerm, (int)this.conf.StorageTerm);
            this.numericGenerationLimit.Value = this.conf.BackupGenerationLimit;
            this.Text = this.conf.Id == -1 ? "タスクの追加" : "タスクの設定 - " + this.conf.Name;
        }

        /// <summary>
        /// 実行状態の表示と操作可否の更新
        /// </summary>
        private void SetMonitorStat(TaskModes mode)
        {
            // Both busy flags are taken before monitorStat is overwritten so that a busy-to-idle
            // change can be detected.
            bool wasBusy = IsBusy(this.monitorStat);
            bool busy = IsBusy(mode);
            bool exists = this.conf.Id != -1;
            this.monitorStat = mode;

            // A new task has no state to report, so its status line is blank.
            this.labelStatus.Text = exists ? String.Format("{0}  {1}", ModeMessage.ToMessage(mode), this.conf.Message) : "";
            // While a run is active, only cancel and compare stay usable. Delete, backup and
            // restore also need a saved task, and save works for a new task too.
            this.btnSave.Enabled = !busy;
            this.btnDelete.Enabled = exists && !busy;
            this.btnBackup.Enabled = exists && !busy;
            this.btnRestore.Enabled = exists && !busy;
            this.btnCompare.Enabled = exists;
            this.btnCancel.Enabled = busy;

            // History is reloaded only when a validate, backup or restore run finishes.
            if (wasBusy && !busy)
            {
                RefreshHistory();
            }
        }

        private static bool IsBusy(TaskModes mode)
        {
            // Validate, Backup and Restore are the running states; every other mode counts as
            // idle.
            return mode == TaskModes.Validate || mode == TaskModes.Backup || mode == TaskModes.Restore;
        }

        /// <summary>
        /// 履歴（世代）一覧の更新
        /// </summary>
        private void RefreshHistory()
        {
            // The list is reset first so a failed read leaves it empty rather than holding the
            // previous generations.
            this.histories = new List<History>();
            if (this.conf.Id != -1)
            {
                HistoryManager hm = new HistoryManager(this.conf.BackupPath, this.conf.Id);
                try
                {
                    hm.Read();
                    this.histories = hm.List;
                }
                catch (Exception ex)
                {
                    // Read errors go to the status line instead of a dialog, and the list is then
                    // shown empty.
                    this.labelStatus.Text = ex.Message;
                }
                // Dispose is reached on success and failure alike, because the catch handles every
                // exception.
                hm.Dispose();
            }

            this.listHistory.BeginUpdate();
            this.listHistory.Items.Clear();
            foreach (History h in this.histories)
            {
                // Rows are added in list order, keeping each row index equal to its histories
                // index.
                this.listHistory.Items.Add(new ListViewItem(new string[] { h.DateString, h.Name, h.Memo }));
            }
            this.listHistory.EndUpdate();
        }

        /// <summary>
        /// 入力値を検査してタスク設定を作る（不正な入力は例外）
        /// </summary>
        private TaskConfig CreateConfig()
        {
            string name = this.textName.Text.Trim();
            // Trailing separators are removed so a path is stored the same with or without one:
            // C:\data\ becomes C:\data.
            string monitor = this.textMonitorPath.Text.Trim().TrimEnd(Path.DirectorySeparatorChar);
            string backup = this.textBackupPath.Text.Trim().TrimEnd(Path.DirectorySeparatorChar);

            // Checks run in this order and the first failure throws; its message is what
            // btnSave_Click shows.
            if (name == "")
                throw new Exception("タスク名を入力してください。");
            if (FileProcessManager.InvalidFileName(name))
                throw new Exception("タスク名に使用できない文字が含まれています。");
            // The duplicate check is skipped when the name is unchanged, so an existing task can
            // be saved under its own name.
            if (name != this.conf.Name && TaskManager.IsNameExists(name))
                throw new Exception(String.Format("タスク名「{0}」は既に登録されています。", name));
            if (monitor == "" || backup == "")
                throw new Exception("監視先フォルダとバックアップ先フォルダを指定してください。");
            if (FileProcessManager.InvalidFilePath(monitor) || FileProcessManager.InvalidFilePath(backup))
                throw new Exception("フォルダのパスに使用できない文字が含まれています。");
            if (FileProcessManager.IsIncludedPath(monitor, backup))
                throw new Exception("バックアップ先フォルダが監視先フォルダの中にあります。");

            // A new object is built rather than editing conf, so a failed check leaves conf
            // untouched. Fields not set here keep TaskConfig's defaults; for existing tasks,
            // btnSave_Click copies them over.
            TaskConfig c = new TaskConfig();
            c.Id = this.conf.Id;
            c.Name = name;
            c.TagGroup = this.textTagGroup.Text.Trim();
            c.MonitorPath = monitor;
            c.BackupPath = backup;
            c.Polling = (PollingTypes)SelectedValue(this.comboPolling);
            c.PollingTime = (short)SelectedValue(this.comboPollingTime);
            c.IsDiffToSaved = this.checkDiffToSaved.Checked;
            c.IsCurrentDirectory = this.checkCurrentDirectory.Checked;
            c.IsCompressionSaving = this.checkCompressionSaving.Checked;
            c.BackupSizeLimiter = (long)this.numericSizeLimiter.Value;
            c.StorageTerm = (StorageTerms)SelectedValue(this.comboStorageTerm);
            c.BackupGenerationLimit = (int)this.numericGenerationLimit.Value;
            // An interval of Nothing saves the task paused; any other interval saves it in normal
            // mode.
            c.TaskMode = (c.Polling == PollingTypes.Nothing ? TaskModes.Pause : TaskModes.Normal);
            return c;
        }

        #region ボタン操作
        /// <summary>
        /// 保存ボタンクリック
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            TaskConfig c;
            try
            {
                c = CreateConfig();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // An Id of -1 means the task has never been saved.
            if (c.Id == -1)
            {
                TaskManager.Add(c);
                this.owner.TaskButtonSetting(c, TaskButtonSettingTypes.Add);
            }
            else
            {
                // These run records are not among the inputs, so they are carried over from the
                // old config; otherwise the update would reset them.
                c.LastCheckDate = this.conf.LastCheckDate;
                c.LastModifyName = this.conf.LastModifyName;
                c.StorageTermCheckDate = this.conf.StorageTermCheckDate;
                TaskManager.Update(c, true);
                this.owner.TaskButtonSetting(c, TaskButtonSettingTypes.Update);
            }
            // conf is pointed at the saved object before the form closes.
            this.conf = c;
            this.Close();
        }

        /// <summary>
        /// 削除ボタンクリック
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            var ret = MessageBox.Show(String.Format("タスク「{0}」を削除しますか？\r\n（バックアップ先のフォルダは削除されません）", this.conf.Name),
                                      "削除確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (ret == DialogResult.Yes)
            {
                DeleteTask();
                this.Close();
            }
        }

        /// <summary>
        /// タスクと履歴ログを削除する
        /// </summary>
        private void DeleteTask()
        {
            try
            {
                // If removal or history deletion throws, the error is shown, but the owner is
                // still told below to remove the button.
                TaskManager.Remove(this.conf);
                new HistoryManager(this.conf.BackupPath, this.conf.Id).Remove();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.owner.TaskButtonSetting(this.conf, TaskButtonSettingTypes.Remove);
        }

        /// <summary>
        /// 今すぐバックアップボタンクリック
        /// </summary>
        private void btnBackup_Click(object sender, EventArgs e)
        {
            // The flag is set on conf before the job starts, because DoBackup receives this same
            // object.
            this.conf.ForceBackupEnabled = true;
            RunTask(TaskManager.DoBackup);
        }

        /// <summary>
        /// 中断ボタンクリック
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The mode on conf is checked, not the displayed monitorStat. Cancelling only sets a
            // flag on the config; nothing here stops the worker thread.
            if (IsBusy(this.conf.TaskMode))
            {
                this.conf.IsCancel = true;
            }
        }

        /// <summary>
        /// 復元ボタンクリック
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            // A row must be chosen first; MultiSelect is off, so the first selected index is the
            // only one.
            if (this.listHistory.SelectedIndices.Count == 0)
            {
                MessageBox.Show("復元する世代を選択してください。", "復元", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "復元先のフォルダを選択してください。";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The selected row index picks the generation directly from histories, relying
                    // on both staying in the same order.
                    Restore(this.histories[this.listHistory.SelectedIndices[0]], dialog.SelectedPath);
                }
            }
        }

        /// <summary>
        /// 世代を復元先へ復元する
        /// </summary>
        private void Restore(History history, string destination)
        {
            this.conf.RestoreFileName = history.Name;
            // For a backup path D:\bk and a generation named gen1, the source becomes D:\bk\gen1.
            this.conf.RestoreFilePath = this.conf.BackupPath + Path.DirectorySeparatorChar + history.Name;
            this.conf.RestoreDestination = destination;
            this.conf.ForceRestoreEnabled = true;
            // All restore inputs are placed on the config before DoRestore starts.
            RunTask(TaskManager.DoRestore);
        }

        /// <summary>
        /// 比較ボタンクリック
        /// </summary>
        private void btnCompare_Click(object sender, EventArgs e)
        {
            if (this.listHistory.SelectedIndices.Count == 0)
            {
                MessageBox.Show("比較する世代を選択してください。", "比較", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The compare dialog receives the whole list plus the selected index, and the using
            // block disposes it once it closes.
            using (FormCompare formCompare = new FormCompare(this.conf.MonitorPath, this.conf.BackupPath, this.histories, this.listHistory.SelectedIndices[0]))
            {
                formCompare.StartPosition = FormStartPosition.Manual;
                // The position is requested from FormMain using the dialog's designer size and
                // location.
                formCompare.SetLocation(FormMain.Location_Request(formCompare.Size, formCompare.Location));
                // TopMost follows this form so the modal dialog is not hidden behind it.
                formCompare.TopMost = this.TopMost;
                formCompare.ShowDialog(this);
            }
        }

        /// <summary>
        /// バックアップ・復元を別スレッドで実行する
        /// </summary>
        private void RunTask(Action<TaskConfig> job)
        {
            // conf is captured once, so a later save that replaces conf does not change which
            // object the running job uses.
            TaskConfig target = this.conf;
            Thread t = new Thread(() =>
            {
                try
                {
                    job(target);
                }
                catch (Exception ex)
                {
                    // Errors are shown on the owner's thread, since this form may already be
                    // closed when the job fails.
                    this.owner.BeginInvoke(new MethodInvoker(() =>
                    {
                        MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
                // History is reloaded after success and failure alike.
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    try
                    {
                        this.BeginInvoke(new MethodInvoker(this.RefreshHistory));
                    }
                    catch (InvalidOperationException)
                    {
                        // 確認の直後に閉じられた画面は更新しない
                    }
                }
            });
            // A background thread lets the application exit while a job is still running.
            t.IsBackground = true;
            t.Start();
        }

        private void btnMonitorPath_Click(object sender, EventArgs e)
        {
            SelectFolder(this.textMonitorPath, "監視先フォルダを選択してください。");
        }

        private void btnBackupPath_Click(object sender, EventArgs e)
        {
            SelectFolder(this.textBackupPath, "バックアップ先フォルダを選択してください。");
        }

        private void SelectFolder(TextBox box, string description)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = description;
                // The dialog opens at the folder already typed; on cancel, the text box keeps its
                // value.
                dialog.SelectedPath = box.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    box.Text = dialog.SelectedPath;
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region アプリケーション生成コード
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true、破棄しない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupSetting = new System.Windows.Forms.GroupBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textName = new System.Windows.Forms.TextBox();
            this.labelTagGroup = new System.Windows.Forms.Label();
            this.textTagGroup = new System.Windows.Forms.TextBox();
            this.labelMonitorPath = new System.Windows.Forms.Label();
            this.textMonitorPath = new System.Windows.Forms.TextBox();
            this.btnMonitorPath = new System.Windows.Forms.Button();
            this.labelBackupPath = new System.Windows.Forms.Label();
            this.textBackupPath = new System.Windows.Forms.TextBox();
            this.btnBackupPath = new System.Windows.Forms.Button();
            this.labelPolling = new System.Windows.Forms.Label();
            this.comboPolling = new System.Windows.Forms.ComboBox();
            this.comboPollingTime = new System.Windows.Forms.ComboBox();
            this.checkDiffToSaved = new System.Windows.Forms.CheckBox();
            this.checkCurrentDirectory = new System.Windows.Forms.CheckBox();
            this.checkCompressionSaving = new System.Windows.Forms.CheckBox();
            this.labelSizeLimiter = new System.Windows.Forms.Label();
            this.numericSizeLimiter = new System.Windows.Forms.NumericUpDown();
            this.labelStorageTerm = new System.Windows.Forms.Label();
            this.comboStorageTerm = new System.Windows.Forms.ComboBox();
            this.labelGenerationLimit = new System.Windows.Forms.Label();
            this.numericGenerationLimit = new System.Windows.Forms.NumericUpDown();
            this.labelStatus = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnBackup = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupHistory = new System.Windows.Forms.GroupBox();
            this.listHistory = new System.Windows.Forms.ListView();
            this.columnDate = new System.Windows.Forms.ColumnHeader();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnMemo = new System.Windows.Forms.ColumnHeader();
            this.btnRestore = new System.Windows.Forms.Button();
            this.btnCompare = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.groupSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericSizeLimiter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericGenerationLimit)).BeginInit();
            this.groupHistory.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupSetting
            // 
            this.groupSetting.Controls.Add(this.labelName);
            this.groupSetting.Controls.Add(this.textName);
            this.groupSetting.Controls.Add(this.labelTagGroup);
            this.groupSetting.Controls.Add(this.textTagGroup);
            this.groupSetting.Controls.Add(this.labelMonitorPath);
            this.groupSetting.Controls.Add(this.textMonitorPath);
            this.groupSetting.Controls.Add(this.btnMonitorPath);
            this.groupSetting.Controls.Add(this.labelBackupPath);
            this.groupSetting.Controls.Add(this.textBackupPath);
            this.groupSetting.Controls.Add(this.btnBackupPath);
            this.groupSetting.Controls.Add(this.labelPolling);
            this.groupSetting.Controls.Add(this.comboPolling);
            this.groupSetting.Controls.Add(this.comboPollingTime);
            this.groupSetting.Controls.Add(this.checkDiffToSaved);
            this.groupSetting.Controls.Add(this.checkCurrentDirectory);
            this.groupSetting.Controls.Add(this.checkCompressionSaving);
            this.groupSetting.Controls.Add(this.labelSizeLimiter);
            this.groupSetting.Controls.Add(this.numericSizeLimiter);
            this.groupSetting.Controls.Add(this.labelStorageTerm);
            this.groupSetting.Controls.Add(this.comboStorageTerm);
            this.groupSetting.Controls.Add(this.labelGenerationLimit);
            this.groupSetting.Controls.Add(this.numericGenerationLimit);
            this.groupSetting.Location = new System.Drawing.Point(8, 8);
            this.groupSetting.Name = "groupSetting";
            this.groupSetting.Size = new System.Drawing.Size(464, 262);
            this.groupSetting.TabIndex = 0;
            this.groupSetting.TabStop = false;
            this.groupSetting.Text = "タスク設定";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(10, 24);
            this.labelName.Name = "labelName";
            this.labelName.Text = "タスク名";
            // 
            // textName
            // 
            this.textName.Location = new System.Drawing.Point(110, 20);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(340, 19);
            this.textName.TabIndex = 0;
            // 
            // labelTagGroup
            // 
            this.labelTagGroup.AutoSize = true;
            this.labelTagGroup.Location = new System.Drawing.Point(10, 50);
            this.labelTagGroup.Name = "labelTagGroup";
            this.labelTagGroup.Text = "グループ";
            // 
            // textTagGroup
            // 
            this.textTagGroup.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textTagGroup.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textTagGroup.Location = new System.Drawing.Point(110, 46);
            this.textTagGroup.Name = "textTagGroup";
            this.textTagGroup.Size = new System.Drawing.Size(340, 19);
            this.textTagGroup.TabIndex = 1;
            // 
            // labelMonitorPath
            // 
            this.labelMonitorPath.AutoSize = true;
            this.labelMonitorPath.Location = new System.Drawing.Point(10, 76);
            this.labelMonitorPath.Name = "labelMonitorPath";
            this.labelMonitorPath.Text = "監視先フォルダ";
            // 
            // textMonitorPath
            // 
            this.textMonitorPath.Location = new System.Drawing.Point(110, 72);
            this.textMonitorPath.Name = "textMonitorPath";
            this.textMonitorPath.Size = new System.Drawing.Size(300, 19);
            this.textMonitorPath.TabIndex = 2;
            // 
            // btnMonitorPath
            // 
            this.btnMonitorPath.Location = new System.Drawing.Point(416, 70);
            this.btnMonitorPath.Name = "btnMonitorPath";
            this.btnMonitorPath.Size = new System.Drawing.Size(34, 23);
            this.btnMonitorPath.TabIndex = 3;
            this.btnMonitorPath.Text = "...";
            this.btnMonitorPath.Click += new System.EventHandler(this.btnMonitorPath_Click);
            // 
            // labelBackupPath
            // 
            this.labelBackupPath.AutoSize = true;
            this.labelBackupPath.Location = new System.Drawing.Point(10, 102);
            this.labelBackupPath.Name = "labelBackupPath";
            this.labelBackupPath.Text = "バックアップ先";
            // 
            // textBackupPath
            // 
            this.textBackupPath.Location = new System.Drawing.Point(110, 98);
            this.textBackupPath.Name = "textBackupPath";
            this.textBackupPath.Size = new System.Drawing.Size(300, 19);
            this.textBackupPath.TabIndex = 4;
            // 
            // btnBackupPath
            // 
            this.btnBackupPath.Location = new System.Drawing.Point(416, 96);
            this.btnBackupPath.Name = "btnBackupPath";
            this.btnBackupPath.Size = new System.Drawing.Size(34, 23);
            this.btnBackupPath.TabIndex = 5;
            this.btnBackupPath.Text = "...";
            this.btnBackupPath.Click += new System.EventHandler(this.btnBackupPath_Click);
            // 
            // labelPolling
            // 
            this.labelPolling.AutoSize = true;
            this.labelPolling.Location = new System.Drawing.Point(10, 128);
            this.labelPolling.Name = "labelPolling";
            this.labelPolling.Text = "実行間隔";
            // 
            // comboPolling
            // 
            this.comboPolling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPolling.Location = new System.Drawing.Point(110, 124);
            this.comboPolling.Name = "comboPolling";
            this.comboPolling.Size = new System.Drawing.Size(160, 20);
            this.comboPolling.TabIndex = 6;
            this.comboPolling.SelectedIndexChanged += new System.EventHandler(this.comboPolling_SelectedIndexChanged);
            // 
            // comboPollingTime
            // 
            this.comboPollingTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPollingTime.Location = new System.Drawing.Point(280, 124);
            this.comboPollingTime.Name = "comboPollingTime";
            this.comboPollingTime.Size = new System.Drawing.Size(100, 20);
            this.comboPollingTime.TabIndex = 7;
            // 
            // checkDiffToSaved
            // 
            this.checkDiffToSaved.AutoSize = true;
            this.checkDiffToSaved.Location = new System.Drawing.Point(12, 152);
            this.checkDiffToSaved.Name = "checkDiffToSaved";
            this.checkDiffToSaved.TabIndex = 8;
            this.checkDiffToSaved.Text = "更新があった時のみバックアップする";
            // 
            // checkCurrentDirectory
            // 
            this.checkCurrentDirectory.AutoSize = true;
            this.checkCurrentDirectory.Location = new System.Drawing.Point(12, 174);
            this.checkCurrentDirectory.Name = "checkCurrentDirectory";
            this.checkCurrentDirectory.TabIndex = 9;
            this.checkCurrentDirectory.Text = "下位フォルダを含めない";
            // 
            // checkCompressionSaving
            // 
            this.checkCompressionSaving.AutoSize = true;
            this.checkCompressionSaving.Location = new System.Drawing.Point(12, 196);
            this.checkCompressionSaving.Name = "checkCompressionSaving";
            this.checkCompressionSaving.TabIndex = 10;
            this.checkCompressionSaving.Text = "圧縮して保存する";
            // 
            // labelSizeLimiter
            // 
            this.labelSizeLimiter.AutoSize = true;
            this.labelSizeLimiter.Location = new System.Drawing.Point(250, 154);
            this.labelSizeLimiter.Name = "labelSizeLimiter";
            this.labelSizeLimiter.Text = "容量制限(KB)";
            // 
            // numericSizeLimiter
            // 
            this.numericSizeLimiter.Location = new System.Drawing.Point(350, 150);
            this.numericSizeLimiter.Maximum = new decimal(new int[] {
            -1,
            2147483647,
            0,
            0});
            this.numericSizeLimiter.Name = "numericSizeLimiter";
            this.numericSizeLimiter.Size = new System.Drawing.Size(100, 19);
            this.numericSizeLimiter.TabIndex = 11;
            // 
            // labelStorageTerm
            // 
            this.labelStorageTerm.AutoSize = true;
            this.labelStorageTerm.Location = new System.Drawing.Point(250, 180);
            this.labelStorageTerm.Name = "labelStorageTerm";
            this.labelStorageTerm.Text = "保持期間";
            // 
            // comboStorageTerm
            // 
            this.comboStorageTerm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStorageTerm.Location = new System.Drawing.Point(350, 176);
            this.comboStorageTerm.Name = "comboStorageTerm";
            this.comboStorageTerm.Size = new System.Drawing.Size(100, 20);
            this.comboStorageTerm.TabIndex = 12;
            // 
            // labelGenerationLimit
            // 
            this.labelGenerationLimit.AutoSize = true;
            this.labelGenerationLimit.Location = new System.Drawing.Point(250, 206);
            this.labelGenerationLimit.Name = "labelGenerationLimit";
            this.labelGenerationLimit.Text = "世代数上限";
            // 
            // numericGenerationLimit
            // 
            this.numericGenerationLimit.Location = new System.Drawing.Point(350, 202);
            this.numericGenerationLimit.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericGenerationLimit.Name = "numericGenerationLimit";
            this.numericGenerationLimit.Size = new System.Drawing.Size(100, 19);
            this.numericGenerationLimit.TabIndex = 13;
            // 
            // labelStatus
            // 
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelStatus.Location = new System.Drawing.Point(8, 276);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(464, 36);
            this.labelStatus.Text = "";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(8, 318);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(104, 318);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(90, 23);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "削除";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnBackup
            // 
            this.btnBackup.Location = new System.Drawing.Point(286, 318);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(120, 23);
            this.btnBackup.TabIndex = 3;
            this.btnBackup.Text = "今すぐバックアップ";
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(412, 318);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "中断";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupHistory
            // 
            this.groupHistory.Controls.Add(this.listHistory);
            this.groupHistory.Controls.Add(this.btnRestore);
            this.groupHistory.Controls.Add(this.btnCompare);
            this.groupHistory.Location = new System.Drawing.Point(8, 350);
            this.groupHistory.Name = "groupHistory";
            this.groupHistory.Size = new System.Drawing.Size(464, 200);
            this.groupHistory.TabIndex = 5;
            this.groupHistory.TabStop = false;
            this.groupHistory.Text = "履歴";
            // 
            // listHistory
            // 
            this.listHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnDate,
            this.columnName,
            this.columnMemo});
            this.listHistory.FullRowSelect = true;
            this.listHistory.HideSelection = false;
            this.listHistory.Location = new System.Drawing.Point(10, 18);
            this.listHistory.MultiSelect = false;
            this.listHistory.Name = "listHistory";
            this.listHistory.Size = new System.Drawing.Size(444, 144);
            this.listHistory.TabIndex = 0;
            this.listHistory.View = System.Windows.Forms.View.Details;
            // 
            // columnDate
            // 
            this.columnDate.Text = "日時";
            this.columnDate.Width = 130;
            // 
            // columnName
            // 
            this.columnName.Text = "名前";
            this.columnName.Width = 200;
            // 
            // columnMemo
            // 
            this.columnMemo.Text = "メモ";
            this.columnMemo.Width = 100;
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(10, 168);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(90, 23);
            this.btnRestore.TabIndex = 1;
            this.btnRestore.Text = "復元";
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnCompare
            // 
            this.btnCompare.Location = new System.Drawing.Point(106, 168);
            this.btnCompare.Name = "btnCompare";
            this.btnCompare.Size = new System.Drawing.Size(90, 23);
            this.btnCompare.TabIndex = 2;
            this.btnCompare.Text = "比較";
            this.btnCompare.Click += new System.EventHandler(this.btnCompare_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(382, 558);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "閉じる";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormTask
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 590);
            this.Controls.Add(this.groupSetting);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnBackup);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupHistory);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTask";
            this.ShowInTaskbar = false;
            this.Text = "タスクの設定";
            this.groupSetting.ResumeLayout(false);
            this.groupSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericSizeLimiter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericGenerationLimit)).EndInit();
            this.groupHistory.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox groupSetting;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textName;
        private System.Windows.Forms.Label labelTagGroup;
        private System.Windows.Forms.TextBox textTagGroup;
        private System.Windows.Forms.Label labelMonitorPath;
        private System.Windows.Forms.TextBox textMonitorPath;
        private System.Windows.Forms.Button btnMonitorPath;
        private System.Windows.Forms.Label labelBackupPath;
        private System.Windows.Forms.TextBox textBackupPath;
        private System.Windows.Forms.Button btnBackupPath;
        private System.Windows.Forms.Label labelPolling;
        private System.Windows.Forms.ComboBox comboPolling;
        private System.Windows.Forms.ComboBox comboPollingTime;
        private System.Windows.Forms.CheckBox checkDiffToSaved;
        private System.Windows.Forms.CheckBox checkCurrentDirectory;
        private System.Windows.Forms.CheckBox checkCompressionSaving;
        private System.Windows.Forms.Label labelSizeLimiter;
        private System.Windows.Forms.NumericUpDown numericSizeLimiter;
        private System.Windows.Forms.Label labelStorageTerm;
        private System.Windows.Forms.ComboBox comboStorageTerm;
        private System.Windows.Forms.Label labelGenerationLimit;
        private System.Windows.Forms.NumericUpDown numericGenerationLimit;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnBackup;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupHistory;
        /// <summary>
        /// Its rows mirror histories by index, and RefreshHistory is the only method that fills it.
        /// </summary>
        private System.Windows.Forms.ListView listHistory;
        private System.Windows.Forms.ColumnHeader columnDate;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnMemo;
        private System.Windows.Forms.Button btnRestore;
        private System.Windows.Forms.Button btnCompare;
        private System.Windows.Forms.Button btnClose;
        #endregion
    }
}
