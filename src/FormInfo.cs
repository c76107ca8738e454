/*
 * Shows the program's name, version and edition with its task limit, then checks for a newer
 * release in the background once the dialog is on screen. The Shown handler reads an update list
 * from the configured URL on a worker thread and looks for the entry whose name equals the product
 * name. It then compares that entry's version with this one. The result is handed back to the UI
 * thread through BeginInvoke: a newer-version notice, an up-to-date notice or an error text. The
 * download link is shown only when a newer version exists, and clicking it opens the link's text.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using every_back.ixmeren.setting;
using every_back.ixmeren.xml;

namespace every_back
{
    /// <summary>
    /// バージョン情報画面（エディション、更新の確認）
    /// </summary>
    public class FormInfo : Form
    {
        /// <summary>
        /// 更新情報XMLのURL（App.config の UpdateInfoUrl）
        /// </summary>
        private string updateInfoUrl = ConfigurationManager.AppSettings["UpdateInfoUrl"];

        public FormInfo()
        {
            // Controls are created here, so every assignment below must come after this call.
            InitializeComponent();

            this.pictureLogo.Image = every_back.Properties.Resources.logo128;
            this.labelProduct.Text = Application.ProductName;
            this.labelVersion.Text = String.Format("バージョン：{0}", Application.ProductVersion);
            // A trial edition shows a fixed Japanese label; any other edition shows its enum name
            // as is, followed by the task count limit.
            this.labelEdition.Text = String.Format("エディション：{0}（タスク登録上限：{1}件）",
                UserSettingsManager.Edition == ProductEditions.Trial ? "トライアル版" : UserSettingsManager.Edition.ToString(),
                UserSettingsManager.TaskEntrySystemLimiter);
        }

        /// <summary>
        /// ウィンドウ表示する座標を指定
        /// </summary>
        public void SetLocation(Point pt)
        {
            // Only the top-left corner in screen coordinates is set; the size is left unchanged.
            this.Left = pt.X;
            this.Top = pt.Y;
        }

        /// <summary>
        /// 表示時に更新の確認を別スレッドで開始する（HttpStatusは最大15秒待つため）
        /// </summary>
        private void FormInfo_Shown(object sender, EventArgs e)
        {
            // The URL is copied into a local so the worker thread reads no form field.
            string url = this.updateInfoUrl;
            Thread t = new Thread(() =>
            {
                string message;
                string link = "";
                try
                {
                    // A failed reachability check is turned into an exception so it takes the same
                    // path as every other failure, and its text becomes the status message.
                    if (!HttpStatus.CheckExists(url))
                        throw new Exception("バージョンの取得に失敗しました。\r\n" + url + " に接続できません。");

                    UpdateInfoXml info = new UpdateInfoXml(url);
                    // Only the entry whose Name exactly equals the product name counts; other
                    // products in the same list are ignored.
                    XmlContents app = info.ContentsList.Find(c => c.Name == Application.ProductName);
                    if (app == null)
                        throw new Exception("更新情報に" + Application.ProductName + "がありません。");

                    // Versions compare field by field as numbers, not as text, so 1.2.10 is newer
                    // than 1.2.9. A version string that cannot be parsed throws, and its message
                    // is shown instead. Equal and older remote versions both count as up to date.
                    if (new Version(app.Version).CompareTo(new Version(Application.ProductVersion)) > 0)
                    {
                        message = String.Format("新しいバージョン {0}（{1}）があります。", app.Version, app.Date);
                        // A non-empty link is what later makes the link label visible.
                        link = app.ProductsUrl;
                    }
                    else
                    {
                        message = "最新のバージョンです。";
                    }
                }
                catch (Exception ex)
                {
                    message = ex.Message;
                }

                // Skips the UI update if the dialog was closed and disposed while the check was
                // running.
                if (!this.IsDisposed)
                {
                    try
                    {
                        // Control updates must run on the UI thread, so the results are posted
                        // there instead of being set from this worker.
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            this.labelUpdate.Text = message;
                            this.linkProducts.Text = link;
                            this.linkProducts.Visible = link != "";
                        }));
                    }
                    catch (InvalidOperationException)
                    {
                        // 確認の直後に閉じられた画面には表示しない
                    }
                }
            });
            // A background thread lets the application exit while a check is still waiting on the
            // network.
            t.IsBackground = true;
            t.Start();
        }

        private void linkProducts_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link's display text is the address handed to the shell; it is only ever set from
            // the update list's product URL.
            Process.Start(this.linkProducts.Text);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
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
            this.pictureLogo = new System.Windows.Forms.PictureBox();
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelEdition = new System.Windows.Forms.Label();
            this.labelUpdate = new System.Windows.Forms.Label();
            this.linkProducts = new System.Windows.Forms.LinkLabel();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureLogo
            // 
            this.pictureLogo.Location = new System.Drawing.Point(12, 12);
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.Size = new System.Drawing.Size(128, 128);
            this.pictureLogo.TabStop = false;
            // 
            // labelProduct
            // 
            this.labelProduct.AutoSize = true;
            this.labelProduct.Font = new System.Drawing.Font("メイリオ", 14F);
            this.labelProduct.Location = new System.Drawing.Point(150, 12);
            this.labelProduct.Name = "labelProduct";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(152, 48);
            this.labelVersion.Name = "labelVersion";
            // 
            // labelEdition
            // 
            this.labelEdition.AutoSize = true;
            this.labelEdition.Location = new System.Drawing.Point(152, 68);
            this.labelEdition.Name = "labelEdition";
            // 
            // labelUpdate
            // 
            this.labelUpdate.Location = new System.Drawing.Point(152, 92);
            this.labelUpdate.Name = "labelUpdate";
            this.labelUpdate.Size = new System.Drawing.Size(280, 36);
            this.labelUpdate.Text = "更新を確認しています...";
            // 
            // linkProducts
            // 
            this.linkProducts.AutoSize = true;
            this.linkProducts.Location = new System.Drawing.Point(152, 130);
            this.linkProducts.Name = "linkProducts";
            this.linkProducts.Visible = false;
            this.linkProducts.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkProducts_LinkClicked);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(357, 152);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "閉じる";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 187);
            this.Controls.Add(this.pictureLogo);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelEdition);
            this.Controls.Add(this.labelUpdate);
            this.Controls.Add(this.linkProducts);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInfo";
            this.ShowInTaskbar = false;
            this.Text = "バージョン情報";
            this.Shown += new System.EventHandler(this.FormInfo_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.PictureBox pictureLogo;
        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelEdition;
        /// <summary>
        /// Starts with the designer's checking message and is overwritten once the worker reports
        /// back.
        /// </summary>
        private System.Windows.Forms.Label labelUpdate;
        private System.Windows.Forms.LinkLabel linkProducts;
        private System.Windows.Forms.Button btnClose;
        #endregion
    }
}
