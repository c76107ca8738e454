/*
 * Runs a tabbed settings dialog. It loads the current values from UserSettingsManager into its
 * controls when it is built, keeps related controls in step through event handlers, and writes
 * values back only when the apply button is clicked. Applying first checks the task limit against
 * TaskManager.Configs.Count. It then creates or deletes a startup shortcut through ShortcutManager
 * and stores the remaining settings. Any exception thrown during apply is shown in an error box
 * and leaves the form open. The placement radio buttons sit in two different containers, so a
 * shared handler clears the others itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using every_back.ixmeren.setting;
using every_back.ixmeren.task;
using every_back.ixmeren.utils;

namespace every_back
{
	/// <summary>
	/// Modal-style settings window; nothing is persisted until btnApply_Click finishes without
	/// throwing.
	/// </summary>
	public class FormSetting : Form
	{
		public FormSetting()
		{
			// Must run before the Initialize* calls, which read and wire the controls created
			// here.
			InitializeComponent();
			SuspendLayout();
			// Order of the three calls is independent; each fills one tab from UserSettingsManager
			// and attaches its own handlers.
			InitializeActivity();
			InitializePlacement();
			InitializeOthers();
            ResumeLayout();

            // The shortcut is named after the executable, e.g. app.exe gives "<Startup
            // folder>\app.lnk", with logo.ico taken from the executable's folder; only
            // btnApply_Click uses it.
            string lnkFolderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            string lnkFilePath = lnkFolderPath + "\\" + Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".lnk";
            string iconPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + "logo.ico";
            this.shortcutStartup = new ShortcutManager(lnkFilePath, Application.ExecutablePath, iconPath);            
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
        /// 各種動作設定タブ初期化処理
        /// </summary>
        private void InitializeActivity()
        {
            // スタートアップへの登録
            this.checkBoxStartup.Checked = UserSettingsManager.IsStartup;
            // Keeps the startup window-mode group usable only while startup registration is
            // checked.
            this.checkBoxStartup.CheckedChanged += (sender, e) =>
            {
                this.groupStartupWindowMode.Enabled = this.checkBoxStartup.Checked;
            };
            // Checked was set before the handler above was attached, so the initial enabled state
            // is applied by hand.
            this.groupStartupWindowMode.Enabled = this.checkBoxStartup.Checked;

            // 自動実行時の画面表示
            if (UserSettingsManager.StartupWindowMode == every_back.ixmeren.utils.WindowState.MINIMIZED_7)
                this.radioWindowMin_7.Checked = true;
            else if (UserSettingsManager.StartupWindowMode == every_back.ixmeren.utils.WindowState.MAXIMIZED_3)
                this.radioWindowMax_3.Checked = true;
            else
                this.radioWindowNormal_1.Checked = true;
            // Choosing minimized startup forces tray residence on close and disables ending the
            // program; the other modes re-enable that option.
            this.radioWindowMin_7.CheckedChanged += (sender, e) =>
            {
                if (this.radioWindowMin_7.Checked)
                {   // [自動実行時の画面表示]＞[最小画面]を選択時
                    this.radioEndProgram.Enabled = false;   // プログラムの終了を禁止する
                    this.radioEndProgram.Checked = false;
                    this.radioStayTask.Checked = true;      // [閉じるボタン押下時の動作]＞タスクトレイに常駐を選択
                }
                else
                {   // [自動実行時の画面表示]＞[通常モード][最大画面]を選択時
                    this.radioEndProgram.Enabled = true;
                }
            };
            // [自動実行時の画面表示]＞[最小画面]選択時
            if (this.radioWindowMin_7.Checked)
            {
                // Same rule applied once at load, because the radio was checked before this
                // handler existed.
                this.radioEndProgram.Enabled = false;
                this.radioEndProgram.Checked = false;
                this.radioStayTask.Checked = true;
            }
            else
                this.radioEndProgram.Enabled = true;

            // 閉じるボタン押下時の動作
            if (UserSettingsManager.IsClosedTask)
                this.radioStayTask.Checked = true;
            else
                this.radioEndProgram.Checked = true;
        }

        
        /// <summary>
        /// ウィンドウ配置メニュー初期化処理
        /// </summary>
        private void InitializePlacement()
        {
            // ウィンドウ固定配置の選択項目
            if (UserSettingsManager.PlaceType == WindowPlaceTypes.FixedLeftTop)
                this.radioLocationLeftTop.Checked = true;
            else if (UserSettingsManager.PlaceType == WindowPlaceTypes.FixedLeftBottom)
                this.radioLocationLeftBottom.Checked = true;
            else if (UserSettingsManager.PlaceType == WindowPlaceTypes.FixedRightTop)
                this.radioLocationRightTop.Checked = true;
            else if (UserSettingsManager.PlaceType == WindowPlaceTypes.FixedRightBottom)
                this.radioLocationRightBottom.Checked = true;
            else if (UserSettingsManager.PlaceType == WindowPlaceTypes.FixedCenter)
                this.radioLocationCenter.Checked = true;
            else if (UserSettingsManager.PlaceType == WindowPlaceTypes.LastPosition)
                this.radioLocationLast.Checked = true;
            else
                this.radioLocationCustom.Checked = true;

            // [ウィンドウ画面位置]＞[カスタム]選択時のトラックバーを初期化
            Rectangle workingArea = Screen.GetWorkingArea(this);
            // The range is set from the screen's working area, e.g. 1920x1040 gives X 0..1910 and
            // Y 0..1030.
            this.trackLocationX.Minimum = 0;
            this.trackLocationY.Minimum = 0;
            this.trackLocationX.Maximum = workingArea.Width - 10;
            this.trackLocationY.Maximum = workingArea.Height - 10;
            // Stays 0 unless the stored type is Custom and the stored coordinate is not above the
            // new Maximum.
            int posX = 0;   // カスタム=非選択時のデフォルト位置
            int posY = 0;
            if (UserSettingsManager.PlaceType == WindowPlaceTypes.Custom)
            {   // カスタム選択時の位置
                this.trackLocationX.Enabled = true;
                this.trackLocationY.Enabled = true;
                if (UserSettingsManager.WindowLocation.X <= this.trackLocationX.Maximum)
                    posX = UserSettingsManager.WindowLocation.X;
                if (UserSettingsManager.WindowLocation.Y <= this.trackLocationY.Maximum)
                    posY = UserSettingsManager.WindowLocation.Y;
            }
            else
            {   // カスタム=非選択
                this.trackLocationX.Enabled = false;
                this.trackLocationY.Enabled = false;
            }
            // Set before the ValueChanged handlers are attached, so labels are refreshed
            // explicitly at the end.
            this.trackLocationX.Value = posX;
            this.trackLocationY.Value = posY;

            // [ウィンドウ画面位置]＞カスタム位置のラベルの更新
            this.trackLocationX.EnabledChanged += (sender, e) =>
            {
                this.SetLocationTrackLabel((TrackBar)sender);
            };
            this.trackLocationY.EnabledChanged += (sender, e) =>
            {
                this.SetLocationTrackLabel((TrackBar)sender);
            };
            this.trackLocationX.ValueChanged += (sender, e) =>
            {
                this.SetLocationTrackLabel((TrackBar)sender);
            };
            this.trackLocationY.ValueChanged += (sender, e) =>
            {
                this.SetLocationTrackLabel((TrackBar)sender);
            };
            // Initial label text, since no handler fired for the values set above.
            this.SetLocationTrackLabel(this.trackLocationX);
            this.SetLocationTrackLabel(this.trackLocationY);
        }

        /// <summary>
        /// ウィンドウ表示座標位置のラベルを更新
        /// </summary>
        /// <param name="bar"></param>
        private void SetLocationTrackLabel(TrackBar bar)
        {
            // Bars are told apart by Name string, so any name other than "trackLocationX" is
            // treated as Y; e.g. X enabled at 1234 gives "X座標" plus a new line and "(1,234)",
            // disabled gives only "X座標".
            string title = bar.Name == "trackLocationX" ? "X座標" : "Y座標";
            string value = "";
            Label label = bar.Name == "trackLocationX" ? this.labelLocationX : this.labelLocationY;
            if (bar.Enabled)
                value = String.Format("\r\n({0:#,0})", bar.Value);
            label.Text = title + value;
        }

        /// <summary>
        /// その他タブ初期化処理
        /// </summary>
        private void InitializeOthers()
        {
            // タスク登録数の上限
            this.numericTaskEntryLimit.Minimum = 1;
            // Maximum is set before Value because a Value outside Minimum..Maximum would throw.
            this.numericTaskEntryLimit.Maximum = UserSettingsManager.TaskEntrySystemLimiter;
            int taskEntryLimit = UserSettingsManager.TaskEntryUserLimiter;
            // The stored user limit is used only if it is within 1..system limit; e.g. system 100
            // with user 0 or 150 gives 1.
            if (UserSettingsManager.TaskEntrySystemLimiter >= taskEntryLimit && taskEntryLimit > 0)
                this.numericTaskEntryLimit.Value = taskEntryLimit;
            else
                this.numericTaskEntryLimit.Value = 1; // テーブル行数は1以上に制限
            // Shows the system cap next to the input.
            this.labelTaskEntryLimit.Text = String.Format("(システムの登録上限数：{0:#,0})", UserSettingsManager.TaskEntrySystemLimiter);
        }

        #region タスク設定フォーム
        /// <summary>
        /// 適用ボタンクリック
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Every failure below ends in the catch block, which reports ex.Message and keeps the
            // dialog open.
            try
            {
                // その他入力チェック
                int taskEntryInput = (int)this.numericTaskEntryLimit.Value;
                // A limit below the number of tasks already registered is rejected, e.g. 3 tasks
                // with input 2; nothing has been written yet at this point. The Others tab is
                // selected and the field focused first so the user sees the input.
                if (taskEntryInput < TaskManager.Configs.Count)
                {
                    this.tabControl1.SelectedTab = this.tabOthers;
                    this.numericTaskEntryLimit.Focus();
                    throw new System.Exception(string.Format("タスク登録数の上限を{0}としましたが、既に{1}のタスクが登録されています。", taskEntryInput, TaskManager.Configs.Count));
                }

                // 設定内容を反映
                this.Cursor = Cursors.WaitCursor;

                // 各種動作設定
                {
                    // スタートアップへの登録
                    if (this.checkBoxStartup.Checked) // 登録する場合
                    {
                        // 自動実行時の画面表示
                        if (this.radioWindowMin_7.Checked)
                            UserSettingsManager.StartupWindowMode = every_back.ixmeren.utils.WindowState.MINIMIZED_7;
                        else if (this.radioWindowMax_3.Checked)
                            UserSettingsManager.StartupWindowMode = every_back.ixmeren.utils.WindowState.MAXIMIZED_3;
                        else
                            UserSettingsManager.StartupWindowMode = every_back.ixmeren.utils.WindowState.NORMAL_1;

                        // StartupWindowMode has already been stored at this point, so it stays
                        // changed even if the shortcut call throws.
                        try
                        {
                            this.shortcutStartup.Create(UserSettingsManager.StartupWindowMode);
                        }
                        catch
                        {
                            // Replaces whatever Create threw with a fixed message for the error
                            // box.
                            throw new System.Exception("スタートアップへの登録に失敗しました。");
                        }
                    }
                    else  // 登録解除する場合
                    {
                        // スタートアップからの解除
                        try
                        {                            
                            // ショートカットファイルを削除
                            this.shortcutStartup.Delete();
                        }
                        catch
                        {
                            throw new System.Exception("スタートアップからの解除に失敗しました。");
                        }
                    }
                    // Reached only when Create or Delete did not throw, so IsStartup follows the
                    // shortcut's actual outcome.
                    UserSettingsManager.IsStartup = this.checkBoxStartup.Checked; // 登録・解除に成功した時のみ

                    // 閉じるボタン押下時の動作                    
                    UserSettingsManager.IsClosedTask = this.radioStayTask.Checked;
                }

                // ウィンドウ配置メニュー
                {
                    // ウィンドウ固定配置の選択項目    
                    if (this.radioLocationLeftTop.Checked) 
                        UserSettingsManager.PlaceType = WindowPlaceTypes.FixedLeftTop;
                    else if (this.radioLocationLeftBottom.Checked) 
                        UserSettingsManager.PlaceType = WindowPlaceTypes.FixedLeftBottom;
                    else if (this.radioLocationRightTop.Checked) 
                        UserSettingsManager.PlaceType = WindowPlaceTypes.FixedRightTop;
                    else if (this.radioLocationRightBottom.Checked) 
                        UserSettingsManager.PlaceType = WindowPlaceTypes.FixedRightBottom;
                    else if (this.radioLocationCenter.Checked)
                        UserSettingsManager.PlaceType = WindowPlaceTypes.FixedCenter;
                    else if (this.radioLocationLast.Checked)
                        UserSettingsManager.PlaceType = WindowPlaceTypes.LastPosition;  // 終了時の位置      
                    else
                        UserSettingsManager.PlaceType = WindowPlaceTypes.Custom;    // カスタム選択の場合
                    // WindowLocation is overwritten only for Custom; other placement types keep
                    // the previously stored point.
                    if (UserSettingsManager.PlaceType == WindowPlaceTypes.Custom)
                        UserSettingsManager.WindowLocation = new Point(this.trackLocationX.Value, this.trackLocationY.Value);
                }
                
                // その他メニュー
                UserSettingsManager.TaskEntryUserLimiter = taskEntryInput;
                // Only reached after all settings were written; the form then closes.
                MessageBox.Show("設定を登録しました。");
                this.Cursor = Cursors.Default;
                this.Close();
            }
            catch (Exception ex)
            {
                // Restores the cursor, which may have been switched to the wait cursor before the
                // exception.
                this.Cursor = Cursors.Default;
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// キャンセルボタンクリック
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without writing anything, so edits made in the controls are discarded.
            this.Close();
        }
        #endregion

        /// <summary>
        /// Shared CheckedChanged handler for all seven placement radios, wired in
        /// InitializeComponent.
        /// </summary>
        private void radioLocation_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton r = (RadioButton)sender;

            // カスタム=非選択時にトラックバーを制限できるように
            if (r.Name == "radioLocationCustom")
            {
                // Enabling the bars raises EnabledChanged, which rewrites the coordinate labels.
                this.trackLocationX.Enabled = r.Checked;
                this.trackLocationY.Enabled = r.Checked;
            }

            // ウィンドウ配置は一種類のみ選択
            if (!r.Checked) 
                return;

            // 自分(true)以外をfalseにする
            RadioButton[] Radios = new RadioButton[] { 
                this.radioLocationCenter,
                this.radioLocationCustom,
                this.radioLocationLast,
                this.radioLocationRightBottom,
                this.radioLocationRightTop,
                this.radioLocationLeftBottom,
                this.radioLocationLeftTop,
            };
            // Unchecking each other radio re-enters this handler with Checked false, which only
            // updates the track bars for Custom and then returns early.
            foreach (RadioButton item in Radios)
            {
                if (item.Name != r.Name)
                    item.Checked = false;
            }
        }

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
            // components is null unless the designer adds container-owned components.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSetting));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabActivity = new System.Windows.Forms.TabPage();
            this.groupStartupWindowMode = new System.Windows.Forms.GroupBox();
            this.radioWindowMax_3 = new System.Windows.Forms.RadioButton();
            this.radioWindowNormal_1 = new System.Windows.Forms.RadioButton();
            this.radioWindowMin_7 = new System.Windows.Forms.RadioButton();
            this.groupBoxClosingActivity = new System.Windows.Forms.GroupBox();
            this.radioEndProgram = new System.Windows.Forms.RadioButton();
            this.radioStayTask = new System.Windows.Forms.RadioButton();
            this.checkBoxStartup = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupPlacement = new System.Windows.Forms.GroupBox();
            this.labelLocationY = new System.Windows.Forms.Label();
            this.labelLocationX = new System.Windows.Forms.Label();
            this.trackLocationY = new System.Windows.Forms.TrackBar();
            this.trackLocationX = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.panelLocationFixed = new System.Windows.Forms.Panel();
            this.radioLocationLeftTop = new System.Windows.Forms.RadioButton();
            this.radioLocationLeftBottom = new System.Windows.Forms.RadioButton();
            this.radioLocationRightTop = new System.Windows.Forms.RadioButton();
            this.radioLocationCenter = new System.Windows.Forms.RadioButton();
            this.radioLocationRightBottom = new System.Windows.Forms.RadioButton();
            this.radioLocationCustom = new System.Windows.Forms.RadioButton();
            this.radioLocationLast = new System.Windows.Forms.RadioButton();
            this.tabOthers = new System.Windows.Forms.TabPage();
            this.groupTaskEntryLimit = new System.Windows.Forms.GroupBox();
            this.labelTaskEntryLimit = new System.Windows.Forms.Label();
            this.numericTaskEntryLimit = new System.Windows.Forms.NumericUpDown();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabActivity.SuspendLayout();
            this.groupStartupWindowMode.SuspendLayout();
            this.groupBoxClosingActivity.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupPlacement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackLocationY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackLocationX)).BeginInit();
            this.panelLocationFixed.SuspendLayout();
            this.tabOthers.SuspendLayout();
            this.groupTaskEntryLimit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericTaskEntryLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabControl1.Controls.Add(this.tabActivity);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabOthers);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(272, 266);
            this.tabControl1.TabIndex = 2;
            // 
            // tabActivity
            // 
            this.tabActivity.Controls.Add(this.groupStartupWindowMode);
            this.tabActivity.Controls.Add(this.groupBoxClosingActivity);
            this.tabActivity.Controls.Add(this.checkBoxStartup);
            this.tabActivity.Location = new System.Drawing.Point(4, 25);
            this.tabActivity.Name = "tabActivity";
            this.tabActivity.Padding = new System.Windows.Forms.Padding(3);
            this.tabActivity.Size = new System.Drawing.Size(264, 237);
            this.tabActivity.TabIndex = 0;
            this.tabActivity.Text = "動作設定";
            this.tabActivity.UseVisualStyleBackColor = true;
            // 
            // groupStartupWindowMode
            // 
            this.groupStartupWindowMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupStartupWindowMode.Controls.Add(this.radioWindowMax_3);
            this.groupStartupWindowMode.Controls.Add(this.radioWindowNormal_1);
            this.groupStartupWindowMode.Controls.Add(this.radioWindowMin_7);
            this.groupStartupWindowMode.Location = new System.Drawing.Point(8, 49);
            this.groupStartupWindowMode.Name = "groupStartupWindowMode";
            this.groupStartupWindowMode.Size = new System.Drawing.Size(246, 97);
            this.groupStartupWindowMode.TabIndex = 4;
            this.groupStartupWindowMode.TabStop = false;
            this.groupStartupWindowMode.Text = "自動実行時の画面表示";
            // 
            // radioWindowMax_3
            // 
            this.radioWindowMax_3.AutoSize = true;
            this.radioWindowMax_3.Location = new System.Drawing.Point(6, 68);
            this.radioWindowMax_3.Name = "radioWindowMax_3";
            this.radioWindowMax_3.Size = new System.Drawing.Size(71, 16);
            this.radioWindowMax_3.TabIndex = 2;
            this.radioWindowMax_3.TabStop = true;
            this.radioWindowMax_3.Text = "最大画面";
            this.radioWindowMax_3.UseVisualStyleBackColor = true;
            // 
            // radioWindowNormal_1
            // 
            this.radioWindowNormal_1.AutoSize = true;
            this.radioWindowNormal_1.Location = new System.Drawing.Point(6, 44);
            this.radioWindowNormal_1.Name = "radioWindowNormal_1";
            this.radioWindowNormal_1.Size = new System.Drawing.Size(75, 16);
            this.radioWindowNormal_1.TabIndex = 1;
            this.radioWindowNormal_1.TabStop = true;
            this.radioWindowNormal_1.Text = "通常モード";
            this.radioWindowNormal_1.UseVisualStyleBackColor = true;
            // 
            // radioWindowMin_7
            // 
            this.radioWindowMin_7.AutoSize = true;
            this.radioWindowMin_7.Location = new System.Drawing.Point(6, 20);
            this.radioWindowMin_7.Name = "radioWindowMin_7";
            this.radioWindowMin_7.Size = new System.Drawing.Size(71, 16);
            this.radioWindowMin_7.TabIndex = 0;
            this.radioWindowMin_7.TabStop = true;
            this.radioWindowMin_7.Text = "最小画面";
            this.radioWindowMin_7.UseVisualStyleBackColor = true;
            // 
            // groupBoxClosingActivity
            // 
            this.groupBoxClosingActivity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxClosingActivity.Controls.Add(this.radioEndProgram);
            this.groupBoxClosingActivity.Controls.Add(this.radioStayTask);
            this.groupBoxClosingActivity.Location = new System.Drawing.Point(8, 156);
            this.groupBoxClosingActivity.Name = "groupBoxClosingActivity";
            this.groupBoxClosingActivity.Size = new System.Drawing.Size(246, 74);
            this.groupBoxClosingActivity.TabIndex = 3;
            this.groupBoxClosingActivity.TabStop = false;
            this.groupBoxClosingActivity.Text = "閉じるボタン押下時の動作";
            // 
            // radioEndProgram
            // 
            this.radioEndProgram.AutoSize = true;
            this.radioEndProgram.Location = new System.Drawing.Point(6, 46);
            this.radioEndProgram.Name = "radioEndProgram";
            this.radioEndProgram.Size = new System.Drawing.Size(102, 16);
            this.radioEndProgram.TabIndex = 1;
            this.radioEndProgram.TabStop = true;
            this.radioEndProgram.Text = "プログラムの終了";
            this.radioEndProgram.UseVisualStyleBackColor = true;
            // 
            // radioStayTask
            // 
            this.radioStayTask.AutoSize = true;
            this.radioStayTask.Location = new System.Drawing.Point(6, 20);
            this.radioStayTask.Name = "radioStayTask";
            this.radioStayTask.Size = new System.Drawing.Size(107, 16);
            this.radioStayTask.TabIndex = 0;
            this.radioStayTask.TabStop = true;
            this.radioStayTask.Text = "タスクトレイに常駐";
            this.radioStayTask.UseVisualStyleBackColor = true;
            // 
            // checkBoxStartup
            // 
            this.checkBoxStartup.AutoSize = true;
            this.checkBoxStartup.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxStartup.Location = new System.Drawing.Point(8, 6);
            this.checkBoxStartup.Name = "checkBoxStartup";
            this.checkBoxStartup.Size = new System.Drawing.Size(162, 28);
            this.checkBoxStartup.TabIndex = 2;
            this.checkBoxStartup.Text = "Windows起動時の自動実行\r\n(スタートアップへの登録）";
            this.checkBoxStartup.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupPlacement);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(264, 237);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "配置設定";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupPlacement
            // 
            this.groupPlacement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupPlacement.Controls.Add(this.labelLocationY);
            this.groupPlacement.Controls.Add(this.labelLocationX);
            this.groupPlacement.Controls.Add(this.trackLocationY);
            this.groupPlacement.Controls.Add(this.trackLocationX);
            this.groupPlacement.Controls.Add(this.label1);
            this.groupPlacement.Controls.Add(this.panelLocationFixed);
            this.groupPlacement.Controls.Add(this.radioLocationCustom);
            this.groupPlacement.Controls.Add(this.radioLocationLast);
            this.groupPlacement.Location = new System.Drawing.Point(8, 6);
            this.groupPlacement.Name = "groupPlacement";
            this.groupPlacement.Size = new System.Drawing.Size(245, 226);
            this.groupPlacement.TabIndex = 0;
            this.groupPlacement.TabStop = false;
            this.groupPlacement.Text = "ウィンドウ画面位置";
            // 
            // labelLocationY
            // 
            this.labelLocationY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelLocationY.AutoSize = true;
            this.labelLocationY.Location = new System.Drawing.Point(25, 184);
            this.labelLocationY.Name = "labelLocationY";
            this.labelLocationY.Size = new System.Drawing.Size(36, 12);
            this.labelLocationY.TabIndex = 12;
            this.labelLocationY.Text = "Y座標";
            // 
            // labelLocationX
            // 
            this.labelLocationX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelLocationX.AutoSize = true;
            this.labelLocationX.Location = new System.Drawing.Point(25, 145);
            this.labelLocationX.Name = "labelLocationX";
            this.labelLocationX.Size = new System.Drawing.Size(36, 12);
            this.labelLocationX.TabIndex = 11;
            this.labelLocationX.Text = "X座標";
            // 
            // trackLocationY
            // 
            this.trackLocationY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackLocationY.LargeChange = 10;
            this.trackLocationY.Location = new System.Drawing.Point(79, 178);
            this.trackLocationY.Maximum = 100;
            this.trackLocationY.Name = "trackLocationY";
            this.trackLocationY.Size = new System.Drawing.Size(156, 45);
            this.trackLocationY.TabIndex = 10;
            this.trackLocationY.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // trackLocationX
            // 
            this.trackLocationX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackLocationX.LargeChange = 10;
            this.trackLocationX.Location = new System.Drawing.Point(79, 139);
            this.trackLocationX.Maximum = 100;
            this.trackLocationX.Name = "trackLocationX";
            this.trackLocationX.Size = new System.Drawing.Size(156, 45);
            this.trackLocationX.TabIndex = 9;
            this.trackLocationX.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "固定配置";
            // 
            // panelLocationFixed
            // 
            this.panelLocationFixed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLocationFixed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLocationFixed.Controls.Add(this.radioLocationLeftTop);
            this.panelLocationFixed.Controls.Add(this.radioLocationLeftBottom);
            this.panelLocationFixed.Controls.Add(this.radioLocationRightTop);
            this.panelLocationFixed.Controls.Add(this.radioLocationCenter);
            this.panelLocationFixed.Controls.Add(this.radioLocationRightBottom);
            this.panelLocationFixed.Location = new System.Drawing.Point(6, 35);
            this.panelLocationFixed.Name = "panelLocationFixed";
            this.panelLocationFixed.Size = new System.Drawing.Size(233, 54);
            this.panelLocationFixed.TabIndex = 7;
            // 
            // radioLocationLeftTop
            // 
            this.radioLocationLeftTop.AutoSize = true;
            this.radioLocationLeftTop.Location = new System.Drawing.Point(3, 3);
            this.radioLocationLeftTop.Name = "radioLocationLeftTop";
            this.radioLocationLeftTop.Size = new System.Drawing.Size(47, 16);
            this.radioLocationLeftTop.TabIndex = 1;
            this.radioLocationLeftTop.TabStop = true;
            this.radioLocationLeftTop.Text = "左上";
            this.radioLocationLeftTop.UseVisualStyleBackColor = true;
            this.radioLocationLeftTop.CheckedChanged += new System.EventHandler(this.radioLocation_CheckedChanged);
            // 
            // radioLocationLeftBottom
            // 
            this.radioLocationLeftBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.radioLocationLeftBottom.AutoSize = true;
            this.radioLocationLeftBottom.Location = new System.Drawing.Point(3, 33);
            this.radioLocationLeftBottom.Name = "radioLocationLeftBottom";
            this.radioLocationLeftBottom.Size = new System.Drawing.Size(47, 16);
            this.radioLocationLeftBottom.TabIndex = 2;
            this.radioLocationLeftBottom.TabStop = true;
            this.radioLocationLeftBottom.Text = "左下";
            this.radioLocationLeftBottom.UseVisualStyleBackColor = true;
            this.radioLocationLeftBottom.CheckedChanged += new System.EventHandler(this.radioLocation_CheckedChanged);
            // 
            // radioLocationRightTop
            // 
            this.radioLocationRightTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioLocationRightTop.AutoSize = true;
            this.radioLocationRightTop.Location = new System.Drawing.Point(181, 3);
            this.radioLocationRightTop.Name = "radioLocationRightTop";
            this.radioLocationRightTop.Size = new System.Drawing.Size(47, 16);
            this.radioLocationRightTop.TabIndex = 3;
            this.radioLocationRightTop.TabStop = true;
            this.radioLocationRightTop.Text = "右上";
            this.radioLocationRightTop.UseVisualStyleBackColor = true;
            this.radioLocationRightTop.CheckedChanged += new System.EventHandler(this.radioLocation_CheckedChanged);
            // 
            // radioLocationCenter
            // 
            this.radioLocationCenter.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.radioLocationCenter.Location = new System.Drawing.Point(88, 19);
            this.radioLocationCenter.Name = "radioLocationCenter";
            this.radioLocationCenter.Size = new System.Drawing.Size(47, 16);
            this.radioLocationCenter.TabIndex = 0;
            this.radioLocationCenter.TabStop = true;
            this.radioLocationCenter.Text = "中央";
            this.radioLocationCenter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioLocationCenter.UseVisualStyleBackColor = true;
            this.radioLocationCenter.CheckedChanged += new System.EventHandler(this.radioLocation_CheckedChanged);
            // 
            // radioLocationRightBottom
            // 
            this.radioLocationRightBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radioLocationRightBottom.AutoSize = true;
            this.radioLocationRightBottom.Location = new System.Drawing.Point(181, 33);
            this.radioLocationRightBottom.Name = "radioLocationRightBottom";
            this.radioLocationRightBottom.Size = new System.Drawing.Size(47, 16);
            this.radioLocationRightBottom.TabIndex = 4;
            this.radioLocationRightBottom.TabStop = true;
            this.radioLocationRightBottom.Text = "右下";
            this.radioLocationRightBottom.UseVisualStyleBackColor = true;
            this.radioLocationRightBottom.CheckedChanged += new System.EventHandler(this.radioLocation_CheckedChanged);
            // 
            // radioLocationCustom
            // 
            this.radioLocationCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.radioLocationCustom.AutoSize = true;
            this.radioLocationCustom.Location = new System.Drawing.Point(10, 117);
            this.radioLocationCustom.Name = "radioLocationCustom";
            this.radioLocationCustom.Size = new System.Drawing.Size(59, 16);
            this.radioLocationCustom.TabIndex = 6;
            this.radioLocationCustom.TabStop = true;
            this.radioLocationCustom.Text = "カスタム";
            this.radioLocationCustom.UseVisualStyleBackColor = true;
            this.radioLocationCustom.CheckedChanged += new System.EventHandler(this.radioLocation_CheckedChanged);
            // 
            // radioLocationLast
            // 
            this.radioLocationLast.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.radioLocationLast.AutoSize = true;
            this.radioLocationLast.Location = new System.Drawing.Point(10, 95);
            this.radioLocationLast.Name = "radioLocationLast";
            this.radioLocationLast.Size = new System.Drawing.Size(117, 16);
            this.radioLocationLast.TabIndex = 5;
            this.radioLocationLast.TabStop = true;
            this.radioLocationLast.Text = "終了時の画面位置";
            this.radioLocationLast.UseVisualStyleBackColor = true;
            this.radioLocationLast.CheckedChanged += new System.EventHandler(this.radioLocation_CheckedChanged);
            // 
            // tabOthers
            // 
            this.tabOthers.Controls.Add(this.groupTaskEntryLimit);
            this.tabOthers.Location = new System.Drawing.Point(4, 25);
            this.tabOthers.Name = "tabOthers";
            this.tabOthers.Padding = new System.Windows.Forms.Padding(3);
            this.tabOthers.Size = new System.Drawing.Size(264, 237);
            this.tabOthers.TabIndex = 2;
            this.tabOthers.Text = "その他";
            this.tabOthers.UseVisualStyleBackColor = true;
            // 
            // groupTaskEntryLimit
            // 
            this.groupTaskEntryLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupTaskEntryLimit.Controls.Add(this.labelTaskEntryLimit);
            this.groupTaskEntryLimit.Controls.Add(this.numericTaskEntryLimit);
            this.groupTaskEntryLimit.Location = new System.Drawing.Point(8, 10);
            this.groupTaskEntryLimit.Name = "groupTaskEntryLimit";
            this.groupTaskEntryLimit.Size = new System.Drawing.Size(245, 69);
            this.groupTaskEntryLimit.TabIndex = 1;
            this.groupTaskEntryLimit.TabStop = false;
            this.groupTaskEntryLimit.Text = "タスク登録数の上限";
            // 
            // labelTaskEntryLimit
            // 
            this.labelTaskEntryLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTaskEntryLimit.AutoSize = true;
            this.labelTaskEntryLimit.Location = new System.Drawing.Point(27, 44);
            this.labelTaskEntryLimit.Name = "labelTaskEntryLimit";
            this.labelTaskEntryLimit.Size = new System.Drawing.Size(13, 12);
            this.labelTaskEntryLimit.TabIndex = 1;
            this.labelTaskEntryLimit.Text = "　";
            // 
            // numericTaskEntryLimit
            // 
            this.numericTaskEntryLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numericTaskEntryLimit.Location = new System.Drawing.Point(6, 22);
            this.numericTaskEntryLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericTaskEntryLimit.Name = "numericTaskEntryLimit";
            this.numericTaskEntryLimit.Size = new System.Drawing.Size(141, 19);
            this.numericTaskEntryLimit.TabIndex = 0;
            this.numericTaskEntryLimit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApply.Location = new System.Drawing.Point(101, 272);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "適用";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(182, 272);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "閉じる";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(269, 318);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(256, 329);
            this.Name = "FormSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "環境設定";
            this.tabControl1.ResumeLayout(false);
            this.tabActivity.ResumeLayout(false);
            this.tabActivity.PerformLayout();
            this.groupStartupWindowMode.ResumeLayout(false);
            this.groupStartupWindowMode.PerformLayout();
            this.groupBoxClosingActivity.ResumeLayout(false);
            this.groupBoxClosingActivity.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupPlacement.ResumeLayout(false);
            this.groupPlacement.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackLocationY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackLocationX)).EndInit();
            this.panelLocationFixed.ResumeLayout(false);
            this.panelLocationFixed.PerformLayout();
            this.tabOthers.ResumeLayout(false);
            this.groupTaskEntryLimit.ResumeLayout(false);
            this.groupTaskEntryLimit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericTaskEntryLimit)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabActivity;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox checkBoxStartup;
        private System.Windows.Forms.GroupBox groupBoxClosingActivity;
        private System.Windows.Forms.RadioButton radioStayTask;
        private System.Windows.Forms.RadioButton radioEndProgram;
        private System.Windows.Forms.GroupBox groupStartupWindowMode;
        private System.Windows.Forms.RadioButton radioWindowMax_3;
        private System.Windows.Forms.RadioButton radioWindowNormal_1;
        private System.Windows.Forms.RadioButton radioWindowMin_7;
        private System.Windows.Forms.GroupBox groupPlacement;
        private System.Windows.Forms.RadioButton radioLocationCenter;
        private System.Windows.Forms.RadioButton radioLocationCustom;
        private System.Windows.Forms.RadioButton radioLocationLast;
        private System.Windows.Forms.RadioButton radioLocationRightBottom;
        private System.Windows.Forms.RadioButton radioLocationRightTop;
        private System.Windows.Forms.RadioButton radioLocationLeftBottom;
        private System.Windows.Forms.RadioButton radioLocationLeftTop;
        private System.Windows.Forms.TrackBar trackLocationY;
        private System.Windows.Forms.TrackBar trackLocationX;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelLocationFixed;
        private System.Windows.Forms.Label labelLocationY;
        private System.Windows.Forms.Label labelLocationX;
        private System.Windows.Forms.TabPage tabOthers;
        private System.Windows.Forms.GroupBox groupTaskEntryLimit;
        private System.Windows.Forms.NumericUpDown numericTaskEntryLimit;
        private System.Windows.Forms.Label labelTaskEntryLimit;
        /// <summary>
        /// Created in the constructor after the controls are initialized.
        /// </summary>
        private every_back.ixmeren.utils.ShortcutManager shortcutStartup;
        #endregion
    }
}
