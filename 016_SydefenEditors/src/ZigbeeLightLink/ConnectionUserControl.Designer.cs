namespace Sydefen.Editors.ZigbeeLightLink
{
    partial class ConnectionUserControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.chkDeRfUsb = new DevExpress.XtraEditors.CheckEdit();
            this.chkDeConz = new DevExpress.XtraEditors.CheckEdit();
            this.tabCrtlService = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_deConz = new DevExpress.XtraTab.XtraTabPage();
            this.cmbEdit_deConzServer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_deConzUser = new DevExpress.XtraEditors.TextEdit();
            this.spinEdit_deConzPort = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton_deConzDiscover = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_deConzGetUserKey = new DevExpress.XtraEditors.SimpleButton();
            this.spinEditTimeout = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_deConzUserKey = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeRfUsb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeConz.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).BeginInit();
            this.tabCrtlService.SuspendLayout();
            this.tabPage_deConz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEdit_deConzServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_deConzUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_deConzPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_deConzUserKey.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkDeRfUsb);
            this.groupBox1.Controls.Add(this.chkDeConz);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            // 
            // chkDeRfUsb
            // 
            resources.ApplyResources(this.chkDeRfUsb, "chkDeRfUsb");
            this.chkDeRfUsb.Name = "chkDeRfUsb";
            this.chkDeRfUsb.Properties.Caption = resources.GetString("chkDeRfUsb.Properties.Caption");
            this.chkDeRfUsb.CheckedChanged += new System.EventHandler(this.chkPushover_CheckedChanged);
            // 
            // chkDeConz
            // 
            resources.ApplyResources(this.chkDeConz, "chkDeConz");
            this.chkDeConz.Name = "chkDeConz";
            this.chkDeConz.Properties.Caption = resources.GetString("chkDeConz.Properties.Caption");
            this.chkDeConz.CheckedChanged += new System.EventHandler(this.chkProwl_CheckedChanged);
            // 
            // tabCrtlService
            // 
            resources.ApplyResources(this.tabCrtlService, "tabCrtlService");
            this.tabCrtlService.Name = "tabCrtlService";
            this.tabCrtlService.SelectedTabPage = this.tabPage_deConz;
            this.tabCrtlService.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_deConz});
            // 
            // tabPage_deConz
            // 
            this.tabPage_deConz.Controls.Add(this.cmbEdit_deConzServer);
            this.tabPage_deConz.Controls.Add(this.labelControl5);
            this.tabPage_deConz.Controls.Add(this.textEdit_deConzUser);
            this.tabPage_deConz.Controls.Add(this.spinEdit_deConzPort);
            this.tabPage_deConz.Controls.Add(this.labelControl4);
            this.tabPage_deConz.Controls.Add(this.simpleButton_deConzDiscover);
            this.tabPage_deConz.Controls.Add(this.simpleButton_deConzGetUserKey);
            this.tabPage_deConz.Controls.Add(this.spinEditTimeout);
            this.tabPage_deConz.Controls.Add(this.labelControl3);
            this.tabPage_deConz.Controls.Add(this.labelControl1);
            this.tabPage_deConz.Controls.Add(this.textEdit_deConzUserKey);
            this.tabPage_deConz.Controls.Add(this.labelControl2);
            this.tabPage_deConz.Name = "tabPage_deConz";
            resources.ApplyResources(this.tabPage_deConz, "tabPage_deConz");
            // 
            // cmbEdit_deConzServer
            // 
            resources.ApplyResources(this.cmbEdit_deConzServer, "cmbEdit_deConzServer");
            this.cmbEdit_deConzServer.Name = "cmbEdit_deConzServer";
            this.cmbEdit_deConzServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbEdit_deConzServer.Properties.Buttons"))))});
            this.cmbEdit_deConzServer.SelectedIndexChanged += new System.EventHandler(this.cmbEdit_deConzServer_SelectedIndexChanged);
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // textEdit_deConzUser
            // 
            resources.ApplyResources(this.textEdit_deConzUser, "textEdit_deConzUser");
            this.textEdit_deConzUser.Name = "textEdit_deConzUser";
            // 
            // spinEdit_deConzPort
            // 
            resources.ApplyResources(this.spinEdit_deConzPort, "spinEdit_deConzPort");
            this.spinEdit_deConzPort.Name = "spinEdit_deConzPort";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // simpleButton_deConzDiscover
            // 
            resources.ApplyResources(this.simpleButton_deConzDiscover, "simpleButton_deConzDiscover");
            this.simpleButton_deConzDiscover.Name = "simpleButton_deConzDiscover";
            this.simpleButton_deConzDiscover.Click += new System.EventHandler(this.simpleButton_deConzDiscover_Click);
            // 
            // simpleButton_deConzGetUserKey
            // 
            resources.ApplyResources(this.simpleButton_deConzGetUserKey, "simpleButton_deConzGetUserKey");
            this.simpleButton_deConzGetUserKey.Name = "simpleButton_deConzGetUserKey";
            this.simpleButton_deConzGetUserKey.Click += new System.EventHandler(this.simpleButton_deConzGetUserKey_Click);
            // 
            // spinEditTimeout
            // 
            resources.ApplyResources(this.spinEditTimeout, "spinEditTimeout");
            this.spinEditTimeout.Name = "spinEditTimeout";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // textEdit_deConzUserKey
            // 
            resources.ApplyResources(this.textEdit_deConzUserKey, "textEdit_deConzUserKey");
            this.textEdit_deConzUserKey.Name = "textEdit_deConzUserKey";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // ConnectionUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabCrtlService);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "ConnectionUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkDeRfUsb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeConz.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).EndInit();
            this.tabCrtlService.ResumeLayout(false);
            this.tabPage_deConz.ResumeLayout(false);
            this.tabPage_deConz.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEdit_deConzServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_deConzUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_deConzPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_deConzUserKey.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit chkDeRfUsb;
        private DevExpress.XtraEditors.CheckEdit chkDeConz;
        private DevExpress.XtraTab.XtraTabControl tabCrtlService;
        private DevExpress.XtraTab.XtraTabPage tabPage_deConz;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit textEdit_deConzUserKey;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButton_deConzGetUserKey;
        private DevExpress.XtraEditors.SimpleButton simpleButton_deConzDiscover;
        private DevExpress.XtraEditors.SpinEdit spinEdit_deConzPort;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SpinEdit spinEditTimeout;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEdit_deConzUser;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.ComboBoxEdit cmbEdit_deConzServer;
    }
}
