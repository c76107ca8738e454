using every_back.ixmeren.controls;
using every_back.ixmeren.controls.button;
using every_back.ixmeren.mode;
using every_back.ixmeren.task;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace every_back
{
    public partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private NotifyIcon notifyIcon;
        private StatusStrip statusbar;
        private ToolStrip toolStrip1;
        private ToolStripTextBox textBoxTagGroup;
        private ToolStripButton btnTagSearch;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnTopMost;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnSetting;
        private ToolStripButton btnInfo;
        private ToolStripSeparator toolStripSeparator4;
        private ToolTip toolTip1;
        private ToolStripStatusLabel statuslabelLastCheckDate;
        private ToolStripSplitButton statusTaskInfo;
        private ToolStripMenuItem taskInfoNormal;
        private ToolStripMenuItem taskInfoStandby;
        private ToolStripMenuItem taskInfoValidate;
        private ToolStripMenuItem taskInfoWarning;
        private ToolStripMenuItem taskInfoError;
        private ToolStripMenuItem taskInfoPause;
        private ToolStripButton btnHelp;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem taskInfoAll;
        private ToolStripMenuItem taskInfoBackup;
        private ToolStripMenuItem taskInfoRestore;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.textBoxTagGroup = new System.Windows.Forms.ToolStripTextBox();
            this.btnTagSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnTopMost = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnInfo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSetting = new System.Windows.Forms.ToolStripButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusbar = new System.Windows.Forms.StatusStrip();
            this.statusTaskInfo = new System.Windows.Forms.ToolStripSplitButton();
            this.taskInfoNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.taskInfoStandby = new System.Windows.Forms.ToolStripMenuItem();
            this.taskInfoPause = new System.Windows.Forms.ToolStripMenuItem();
            this.taskInfoValidate = new System.Windows.Forms.ToolStripMenuItem();
            this.taskInfoBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.taskInfoRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.taskInfoWarning = new System.Windows.Forms.ToolStripMenuItem();
            this.taskInfoError = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.taskInfoAll = new System.Windows.Forms.ToolStripMenuItem();
            this.statuslabelLastCheckDate = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            this.statusbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "every back";
            this.notifyIcon.Visible = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Font = new System.Drawing.Font("メイリオ", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.textBoxTagGroup,
            this.btnTagSearch,
            this.toolStripSeparator1,
            this.btnTopMost,
            this.toolStripSeparator3,
            this.btnHelp,
            this.toolStripSeparator5,
            this.btnInfo,
            this.toolStripSeparator4,
            this.btnSetting});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(575, 31);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // textBoxTagGroup
            // 
            this.textBoxTagGroup.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textBoxTagGroup.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBoxTagGroup.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBoxTagGroup.ForeColor = System.Drawing.SystemColors.GrayText;
            this.textBoxTagGroup.Name = "textBoxTagGroup";
            this.textBoxTagGroup.Size = new System.Drawing.Size(160, 31);
            this.textBoxTagGroup.Text = "グループ検索...";
            this.textBoxTagGroup.ToolTipText = "グループ検索";
            this.textBoxTagGroup.Enter += new System.EventHandler(this.textBoxTag_Enter);
            this.textBoxTagGroup.Leave += new System.EventHandler(this.textBoxTag_Leave);
            this.textBoxTagGroup.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxTag_KeyDown);
            // 
            // btnTagSearch
            // 
            this.btnTagSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTagSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnTagSearch.Image")));
            this.btnTagSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTagSearch.Name = "btnTagSearch";
            this.btnTagSearch.Size = new System.Drawing.Size(28, 28);
            this.btnTagSearch.Text = "検索";
            this.btnTagSearch.ToolTipText = "登録タスクのグループ名を検索";
            this.btnTagSearch.Click += new System.EventHandler(this.backupListSearch);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // btnTopMost
            // 
            this.btnTopMost.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTopMost.Image = ((System.Drawing.Image)(resources.GetObject("btnTopMost.Image")));
            this.btnTopMost.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTopMost.Name = "btnTopMost";
            this.btnTopMost.Size = new System.Drawing.Size(28, 28);
            this.btnTopMost.Text = "最前面表示にする";
            this.btnTopMost.ToolTipText = "ウィンドウを最前面に強制表示";
            this.btnTopMost.Click += new System.EventHandler(this.btnTopMost_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 31);
            // 
            // btnHelp
            // 
            this.btnHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnHelp.Image = global::every_back.Properties.Resources.Help;
            this.btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(28, 28);
            this.btnHelp.Text = "HELP";
            this.btnHelp.ToolTipText = "ヘルプ";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 31);
            // 
            // btnInfo
            // 
            this.btnInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInfo.Image = ((System.Drawing.Image)(resources.GetObject("btnInfo.Image")));
            this.btnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(28, 28);
            this.btnInfo.Text = "ヘルプ";
            this.btnInfo.ToolTipText = "アプリケーションのヘルプ画面を表示します";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 31);
            // 
            // btnSetting
            // 
            this.btnSetting.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSetting.Image = ((System.Drawing.Image)(resources.GetObject("btnSetting.Image")));
            this.btnSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(28, 28);
            this.btnSetting.Text = "環境設定";
            this.btnSetting.ToolTipText = "このアプリケーションの設定画面の表示";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // statusbar
            // 
            this.statusbar.BackgroundImage = global::every_back.Properties.Resources.statusbg;
            this.statusbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusTaskInfo,
            this.statuslabelLastCheckDate});
            this.statusbar.Location = new System.Drawing.Point(0, 392);
            this.statusbar.Name = "statusbar";
            this.statusbar.Size = new System.Drawing.Size(575, 24);
            this.statusbar.TabIndex = 2;
            this.statusbar.Text = "statusStrip1";
            // 
            // statusTaskInfo
            // 
            this.statusTaskInfo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.taskInfoNormal,
            this.taskInfoStandby,
            this.taskInfoPause,
            this.taskInfoValidate,
            this.taskInfoBackup,
            this.taskInfoRestore,
            this.taskInfoWarning,
            this.taskInfoError,
            this.toolStripSeparator7,
            this.taskInfoAll});
            this.statusTaskInfo.Image = global::every_back.Properties.Resources.StatusTask;
            this.statusTaskInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.statusTaskInfo.Name = "statusTaskInfo";
            this.statusTaskInfo.Size = new System.Drawing.Size(100, 22);
            this.statusTaskInfo.Text = "タスク状況";
            // 
            // taskInfoNormal
            // 
            this.taskInfoNormal.Image = global::every_back.Properties.Resources.StatusNormal16;
            this.taskInfoNormal.Name = "taskInfoNormal";
            this.taskInfoNormal.ShowShortcutKeys = false;
            this.taskInfoNormal.Size = new System.Drawing.Size(160, 22);
            this.taskInfoNormal.Text = "監視中";
            this.taskInfoNormal.Visible = false;
            // 
            // taskInfoStandby
            // 
            this.taskInfoStandby.Image = global::every_back.Properties.Resources.StatusStandBy16;
            this.taskInfoStandby.Name = "taskInfoStandby";
            this.taskInfoStandby.ShowShortcutKeys = false;
            this.taskInfoStandby.Size = new System.Drawing.Size(160, 22);
            this.taskInfoStandby.Text = "待機中";
            this.taskInfoStandby.Visible = false;
            // 
            // taskInfoPause
            // 
            this.taskInfoPause.Image = global::every_back.Properties.Resources.StatusPause16;
            this.taskInfoPause.Name = "taskInfoPause";
            this.taskInfoPause.ShowShortcutKeys = false;
            this.taskInfoPause.Size = new System.Drawing.Size(160, 22);
            this.taskInfoPause.Text = "停止中";
            this.taskInfoPause.Visible = false;
            // 
            // taskInfoValidate
            // 
            this.taskInfoValidate.Image = global::every_back.Properties.Resources.StatusValidate16;
            this.taskInfoValidate.Name = "taskInfoValidate";
            this.taskInfoValidate.ShowShortcutKeys = false;
            this.taskInfoValidate.Size = new System.Drawing.Size(160, 22);
            this.taskInfoValidate.Text = "更新チェック中";
            this.taskInfoValidate.Visible = false;
            // 
            // taskInfoBackup
            // 
            this.taskInfoBackup.Image = global::every_back.Properties.Resources.StatusBusy16;
            this.taskInfoBackup.Name = "taskInfoBackup";
            this.taskInfoBackup.Size = new System.Drawing.Size(160, 22);
            this.taskInfoBackup.Text = "バックアップ中";
            // 
            // taskInfoRestore
            // 
            this.taskInfoRestore.Image = global::every_back.Properties.Resources.StatusRestore16;
            this.taskInfoRestore.Name = "taskInfoRestore";
            this.taskInfoRestore.Size = new System.Drawing.Size(160, 22);
            this.taskInfoRestore.Text = "復元中";
            // 
            // taskInfoWarning
            // 
            this.taskInfoWarning.Image = global::every_back.Properties.Resources.StatusWarning16;
            this.taskInfoWarning.Name = "taskInfoWarning";
            this.taskInfoWarning.ShowShortcutKeys = false;
            this.taskInfoWarning.Size = new System.Drawing.Size(160, 22);
            this.taskInfoWarning.Text = "警告";
            this.taskInfoWarning.Visible = false;
            // 
            // taskInfoError
            // 
            this.taskInfoError.Image = global::every_back.Properties.Resources.StatusError16;
            this.taskInfoError.Name = "taskInfoError";
            this.taskInfoError.ShowShortcutKeys = false;
            this.taskInfoError.Size = new System.Drawing.Size(160, 22);
            this.taskInfoError.Text = "エラー";
            this.taskInfoError.Visible = false;
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(157, 6);
            // 
            // taskInfoAll
            // 
            this.taskInfoAll.Image = global::every_back.Properties.Resources.StatusTask;
            this.taskInfoAll.Name = "taskInfoAll";
            this.taskInfoAll.Size = new System.Drawing.Size(160, 22);
            this.taskInfoAll.Text = "全タスク";
            // 
            // statuslabelLastCheckDate
            // 
            this.statuslabelLastCheckDate.Margin = new System.Windows.Forms.Padding(20, 3, 0, 2);
            this.statuslabelLastCheckDate.Name = "statuslabelLastCheckDate";
            this.statuslabelLastCheckDate.Size = new System.Drawing.Size(20, 19);
            this.statuslabelLastCheckDate.Text = "　";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(575, 416);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusbar);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(235, 218);
            this.Name = "FormMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.VisibleChanged += new System.EventHandler(this.FormMain_VisibleChanged);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusbar.ResumeLayout(false);
            this.statusbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
