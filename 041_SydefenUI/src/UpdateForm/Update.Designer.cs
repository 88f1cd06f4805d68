namespace Sydefen.UI.UpdateForm
{
    partial class Update
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Update));
            this.btnCheckForUpdates = new DevExpress.XtraEditors.SimpleButton();
            this.btnDownloadUpdate = new DevExpress.XtraEditors.SimpleButton();
            this.btnInstall = new DevExpress.XtraEditors.SimpleButton();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.btnShowChangeSet = new DevExpress.XtraEditors.SimpleButton();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lbUpdateAvailable = new DevExpress.XtraEditors.LabelControl();
            this.lbServerVersion = new DevExpress.XtraEditors.LabelControl();
            this.lbServerVersionText = new DevExpress.XtraEditors.LabelControl();
            this.lbLocalVersion = new DevExpress.XtraEditors.LabelControl();
            this.lbUpdateAvailableText = new DevExpress.XtraEditors.LabelControl();
            this.peUpdateAvailableSymbol = new DevExpress.XtraEditors.PictureEdit();
            this.peInidactor = new DevExpress.XtraEditors.PictureEdit();
            this.mPBar = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.peUpdateAvailableSymbol.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.peInidactor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPBar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCheckForUpdates
            // 
            resources.ApplyResources(this.btnCheckForUpdates, "btnCheckForUpdates");
            this.btnCheckForUpdates.Name = "btnCheckForUpdates";
            this.btnCheckForUpdates.Click += new System.EventHandler(this.btnCheckForUpdates_Click);
            // 
            // btnDownloadUpdate
            // 
            resources.ApplyResources(this.btnDownloadUpdate, "btnDownloadUpdate");
            this.btnDownloadUpdate.Name = "btnDownloadUpdate";
            this.btnDownloadUpdate.Click += new System.EventHandler(this.btnDownloadUpdate_Click);
            // 
            // btnInstall
            // 
            resources.ApplyResources(this.btnInstall, "btnInstall");
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // progressBarControl1
            // 
            resources.ApplyResources(this.progressBarControl1, "progressBarControl1");
            this.progressBarControl1.Name = "progressBarControl1";
            // 
            // btnShowChangeSet
            // 
            resources.ApplyResources(this.btnShowChangeSet, "btnShowChangeSet");
            this.btnShowChangeSet.Name = "btnShowChangeSet";
            this.btnShowChangeSet.Click += new System.EventHandler(this.btnShowChangeSet_Click);
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // lbUpdateAvailable
            // 
            this.lbUpdateAvailable.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbUpdateAvailable.Appearance.Font")));
            this.lbUpdateAvailable.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbUpdateAvailable, "lbUpdateAvailable");
            this.lbUpdateAvailable.Name = "lbUpdateAvailable";
            // 
            // lbServerVersion
            // 
            resources.ApplyResources(this.lbServerVersion, "lbServerVersion");
            this.lbServerVersion.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbServerVersion.Appearance.Font")));
            this.lbServerVersion.Appearance.Options.UseFont = true;
            this.lbServerVersion.Name = "lbServerVersion";
            // 
            // lbServerVersionText
            // 
            resources.ApplyResources(this.lbServerVersionText, "lbServerVersionText");
            this.lbServerVersionText.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbServerVersionText.Appearance.Font")));
            this.lbServerVersionText.Appearance.Options.UseFont = true;
            this.lbServerVersionText.Appearance.Options.UseTextOptions = true;
            this.lbServerVersionText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lbServerVersionText.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.lbServerVersionText.Name = "lbServerVersionText";
            // 
            // lbLocalVersion
            // 
            this.lbLocalVersion.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbLocalVersion.Appearance.Font")));
            this.lbLocalVersion.Appearance.Options.UseFont = true;
            this.lbLocalVersion.Appearance.Options.UseTextOptions = true;
            this.lbLocalVersion.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.lbLocalVersion, "lbLocalVersion");
            this.lbLocalVersion.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.lbLocalVersion.Name = "lbLocalVersion";
            // 
            // lbUpdateAvailableText
            // 
            resources.ApplyResources(this.lbUpdateAvailableText, "lbUpdateAvailableText");
            this.lbUpdateAvailableText.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbUpdateAvailableText.Appearance.Font")));
            this.lbUpdateAvailableText.Appearance.Options.UseFont = true;
            this.lbUpdateAvailableText.Appearance.Options.UseTextOptions = true;
            this.lbUpdateAvailableText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lbUpdateAvailableText.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.lbUpdateAvailableText.Name = "lbUpdateAvailableText";
            // 
            // peUpdateAvailableSymbol
            // 
            resources.ApplyResources(this.peUpdateAvailableSymbol, "peUpdateAvailableSymbol");
            this.peUpdateAvailableSymbol.Cursor = System.Windows.Forms.Cursors.Default;
            this.peUpdateAvailableSymbol.EditValue = global::Sydefen.UI.Properties.Resources.Flag_48;
            this.peUpdateAvailableSymbol.Name = "peUpdateAvailableSymbol";
            this.peUpdateAvailableSymbol.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("peUpdateAvailableSymbol.Properties.Appearance.BackColor")));
            this.peUpdateAvailableSymbol.Properties.Appearance.Options.UseBackColor = true;
            this.peUpdateAvailableSymbol.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.peUpdateAvailableSymbol.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.peUpdateAvailableSymbol.Properties.ZoomAccelerationFactor = 1D;
            // 
            // peInidactor
            // 
            this.peInidactor.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.peInidactor, "peInidactor");
            this.peInidactor.Name = "peInidactor";
            this.peInidactor.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("peInidactor.Properties.Appearance.BackColor")));
            this.peInidactor.Properties.Appearance.Options.UseBackColor = true;
            this.peInidactor.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.peInidactor.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.peInidactor.Properties.ZoomAccelerationFactor = 1D;
            // 
            // mPBar
            // 
            resources.ApplyResources(this.mPBar, "mPBar");
            this.mPBar.Name = "mPBar";
            // 
            // Update
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mPBar);
            this.Controls.Add(this.peInidactor);
            this.Controls.Add(this.peUpdateAvailableSymbol);
            this.Controls.Add(this.lbUpdateAvailableText);
            this.Controls.Add(this.lbLocalVersion);
            this.Controls.Add(this.lbServerVersionText);
            this.Controls.Add(this.lbServerVersion);
            this.Controls.Add(this.lbUpdateAvailable);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnShowChangeSet);
            this.Controls.Add(this.progressBarControl1);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.btnDownloadUpdate);
            this.Controls.Add(this.btnCheckForUpdates);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "Update";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.peUpdateAvailableSymbol.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.peInidactor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPBar.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnCheckForUpdates;
        private DevExpress.XtraEditors.SimpleButton btnDownloadUpdate;
        private DevExpress.XtraEditors.SimpleButton btnInstall;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.SimpleButton btnShowChangeSet;
        private System.Windows.Forms.Label lblMessage;
        private DevExpress.XtraEditors.LabelControl lbUpdateAvailable;
        private DevExpress.XtraEditors.LabelControl lbServerVersion;
        private DevExpress.XtraEditors.LabelControl lbServerVersionText;
        private DevExpress.XtraEditors.LabelControl lbLocalVersion;
        private DevExpress.XtraEditors.LabelControl lbUpdateAvailableText;
        private DevExpress.XtraEditors.PictureEdit peUpdateAvailableSymbol;
        private DevExpress.XtraEditors.PictureEdit peInidactor;
        private DevExpress.XtraEditors.MarqueeProgressBarControl mPBar;
    }
}
