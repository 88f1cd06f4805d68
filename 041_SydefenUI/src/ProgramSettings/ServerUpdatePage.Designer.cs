namespace Sydefen.UI.ProgramSettings {
partial class ServerUpdatePage {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
        if(disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerUpdatePage));
        this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
        this.marqueeProgressBarControl1 = new DevExpress.XtraEditors.MarqueeProgressBarControl();
        this.peInidactor = new DevExpress.XtraEditors.PictureEdit();
        this.lbLocalVersion = new DevExpress.XtraEditors.LabelControl();
        this.lbPresentVersionText = new DevExpress.XtraEditors.LabelControl();
        this.lbPresentVersion = new DevExpress.XtraEditors.LabelControl();
        this.btnCheckForUpdates = new DevExpress.XtraEditors.SimpleButton();
        this.lblMessage = new System.Windows.Forms.Label();
        this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
        this.btnInstall = new DevExpress.XtraEditors.SimpleButton();
        this.btnShowChangelog = new DevExpress.XtraEditors.SimpleButton();
        this.btnDownloadUpdate = new DevExpress.XtraEditors.SimpleButton();
        this.peUpdateAvailableSymbol = new DevExpress.XtraEditors.PictureEdit();
        this.lbUpdateAvailableText = new DevExpress.XtraEditors.LabelControl();
        this.lbServerVersionText = new DevExpress.XtraEditors.LabelControl();
        this.lbUpdateAvailable = new DevExpress.XtraEditors.LabelControl();
        this.lbServerVersion = new DevExpress.XtraEditors.LabelControl();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
        this.groupControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.peInidactor.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.peUpdateAvailableSymbol.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // groupControl1
        // 
        this.groupControl1.Controls.Add(this.marqueeProgressBarControl1);
        this.groupControl1.Controls.Add(this.peInidactor);
        this.groupControl1.Controls.Add(this.lbLocalVersion);
        this.groupControl1.Controls.Add(this.lbPresentVersionText);
        this.groupControl1.Controls.Add(this.lbPresentVersion);
        this.groupControl1.Controls.Add(this.btnCheckForUpdates);
        this.groupControl1.Controls.Add(this.lblMessage);
        this.groupControl1.Controls.Add(this.progressBarControl1);
        this.groupControl1.Controls.Add(this.btnInstall);
        this.groupControl1.Controls.Add(this.btnShowChangelog);
        this.groupControl1.Controls.Add(this.btnDownloadUpdate);
        this.groupControl1.Controls.Add(this.peUpdateAvailableSymbol);
        this.groupControl1.Controls.Add(this.lbUpdateAvailableText);
        this.groupControl1.Controls.Add(this.lbServerVersionText);
        this.groupControl1.Controls.Add(this.lbUpdateAvailable);
        this.groupControl1.Controls.Add(this.lbServerVersion);
        resources.ApplyResources(this.groupControl1, "groupControl1");
        this.groupControl1.Name = "groupControl1";
        // 
        // marqueeProgressBarControl1
        // 
        resources.ApplyResources(this.marqueeProgressBarControl1, "marqueeProgressBarControl1");
        this.marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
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
        // lbPresentVersionText
        // 
        resources.ApplyResources(this.lbPresentVersionText, "lbPresentVersionText");
        this.lbPresentVersionText.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbPresentVersionText.Appearance.Font")));
        this.lbPresentVersionText.Appearance.Options.UseFont = true;
        this.lbPresentVersionText.Appearance.Options.UseTextOptions = true;
        this.lbPresentVersionText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.lbPresentVersionText.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
        this.lbPresentVersionText.Name = "lbPresentVersionText";
        // 
        // lbPresentVersion
        // 
        this.lbPresentVersion.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbPresentVersion.Appearance.Font")));
        this.lbPresentVersion.Appearance.Options.UseFont = true;
        resources.ApplyResources(this.lbPresentVersion, "lbPresentVersion");
        this.lbPresentVersion.Name = "lbPresentVersion";
        // 
        // btnCheckForUpdates
        // 
        resources.ApplyResources(this.btnCheckForUpdates, "btnCheckForUpdates");
        this.btnCheckForUpdates.Name = "btnCheckForUpdates";
        this.btnCheckForUpdates.Click += new System.EventHandler(this.btnCheckForUpdates_Click);
        // 
        // lblMessage
        // 
        resources.ApplyResources(this.lblMessage, "lblMessage");
        this.lblMessage.Name = "lblMessage";
        // 
        // progressBarControl1
        // 
        resources.ApplyResources(this.progressBarControl1, "progressBarControl1");
        this.progressBarControl1.Name = "progressBarControl1";
        // 
        // btnInstall
        // 
        resources.ApplyResources(this.btnInstall, "btnInstall");
        this.btnInstall.Name = "btnInstall";
        this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
        // 
        // btnShowChangelog
        // 
        resources.ApplyResources(this.btnShowChangelog, "btnShowChangelog");
        this.btnShowChangelog.Name = "btnShowChangelog";
        this.btnShowChangelog.Click += new System.EventHandler(this.btnShowChangelog_Click);
        // 
        // btnDownloadUpdate
        // 
        resources.ApplyResources(this.btnDownloadUpdate, "btnDownloadUpdate");
        this.btnDownloadUpdate.Name = "btnDownloadUpdate";
        this.btnDownloadUpdate.Click += new System.EventHandler(this.btnDownloadUpdate_Click);
        // 
        // peUpdateAvailableSymbol
        // 
        resources.ApplyResources(this.peUpdateAvailableSymbol, "peUpdateAvailableSymbol");
        this.peUpdateAvailableSymbol.EditValue = Sydefen.UI.Properties.Resources.Flag_48;
        this.peUpdateAvailableSymbol.Name = "peUpdateAvailableSymbol";
        this.peUpdateAvailableSymbol.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("peUpdateAvailableSymbol.Properties.Appearance.BackColor")));
        this.peUpdateAvailableSymbol.Properties.Appearance.Options.UseBackColor = true;
        this.peUpdateAvailableSymbol.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.peUpdateAvailableSymbol.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
        this.peUpdateAvailableSymbol.Properties.ZoomAccelerationFactor = 1D;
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
        // ServerUpdatePage
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.groupControl1);
        this.Name = "ServerUpdatePage";
        ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
        this.groupControl1.ResumeLayout(false);
        this.groupControl1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.peInidactor.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.peUpdateAvailableSymbol.Properties)).EndInit();
        this.ResumeLayout(false);
    }

    #endregion

    private DevExpress.XtraEditors.GroupControl groupControl1;
    private DevExpress.XtraEditors.LabelControl lbUpdateAvailable;
    private DevExpress.XtraEditors.LabelControl lbServerVersion;
    private DevExpress.XtraEditors.LabelControl lbUpdateAvailableText;
    private DevExpress.XtraEditors.LabelControl lbServerVersionText;
    private DevExpress.XtraEditors.PictureEdit peUpdateAvailableSymbol;
    private DevExpress.XtraEditors.SimpleButton btnDownloadUpdate;
    private DevExpress.XtraEditors.SimpleButton btnShowChangelog;
    private System.Windows.Forms.Label lblMessage;
    private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
    private DevExpress.XtraEditors.SimpleButton btnInstall;
    private DevExpress.XtraEditors.SimpleButton btnCheckForUpdates;
    private DevExpress.XtraEditors.LabelControl lbPresentVersionText;
    private DevExpress.XtraEditors.LabelControl lbPresentVersion;
    private DevExpress.XtraEditors.PictureEdit peInidactor;
    private DevExpress.XtraEditors.LabelControl lbLocalVersion;
    private DevExpress.XtraEditors.MarqueeProgressBarControl marqueeProgressBarControl1;
}
}
