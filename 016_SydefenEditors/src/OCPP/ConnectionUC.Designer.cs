namespace Sydefen.Editors.OCPP
{
    partial class ConnectionUC
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraTab.XtraTabControl tabCrtlService;
        private DevExpress.XtraTab.XtraTabPage tabPage_Common;
        private DevExpress.XtraEditors.TextEdit textEdit_CertificatePassword;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.TextEdit textEdit_Certificate;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl_url;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.TextEdit textEdit_BaseUrl;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SpinEdit spinEdit_PortSecure;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Port;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SecureWebsocket;
        private DevExpress.XtraEditors.TextEdit textEdit_Server;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SpinEdit spinEditTimeout;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraTab.XtraTabPage tabPage_Proxy;
        private DevExpress.XtraEditors.TextEdit textEdit_Proxy_Url;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ProxyMode;
        private DevExpress.XtraEditors.TextEdit textEdit_Proxy_Password;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.TextEdit textEdit_Proxy_User;
        private DevExpress.XtraEditors.LabelControl labelControl13;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUC));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.tabCrtlService = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_Common = new DevExpress.XtraTab.XtraTabPage();
            this.textEdit_CertificatePassword = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Certificate = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl_url = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_BaseUrl = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_PortSecure = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
            this.checkEdit_SecureWebsocket = new DevExpress.XtraEditors.CheckEdit();
            this.textEdit_Server = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditTimeout = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_Proxy = new DevExpress.XtraTab.XtraTabPage();
            this.textEdit_Proxy_Password = new DevExpress.XtraEditors.TextEdit();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Proxy_User = new DevExpress.XtraEditors.TextEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Proxy_Url = new DevExpress.XtraEditors.TextEdit();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_ProxyMode = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).BeginInit();
            this.tabCrtlService.SuspendLayout();
            this.tabPage_Common.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_CertificatePassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Certificate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_BaseUrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PortSecure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SecureWebsocket.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).BeginInit();
            this.tabPage_Proxy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Proxy_Password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Proxy_User.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Proxy_Url.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ProxyMode.Properties)).BeginInit();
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
            // tabCrtlService
            // 
            resources.ApplyResources(this.tabCrtlService, "tabCrtlService");
            this.tabCrtlService.Name = "tabCrtlService";
            this.tabCrtlService.SelectedTabPage = this.tabPage_Common;
            this.tabCrtlService.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_Common,
            this.tabPage_Proxy});
            // 
            // tabPage_Common
            // 
            resources.ApplyResources(this.tabPage_Common, "tabPage_Common");
            this.tabPage_Common.Controls.Add(this.textEdit_CertificatePassword);
            this.tabPage_Common.Controls.Add(this.labelControl8);
            this.tabPage_Common.Controls.Add(this.textEdit_Certificate);
            this.tabPage_Common.Controls.Add(this.labelControl7);
            this.tabPage_Common.Controls.Add(this.labelControl_url);
            this.tabPage_Common.Controls.Add(this.labelControl6);
            this.tabPage_Common.Controls.Add(this.textEdit_BaseUrl);
            this.tabPage_Common.Controls.Add(this.labelControl5);
            this.tabPage_Common.Controls.Add(this.labelControl4);
            this.tabPage_Common.Controls.Add(this.spinEdit_PortSecure);
            this.tabPage_Common.Controls.Add(this.labelControl1);
            this.tabPage_Common.Controls.Add(this.spinEdit_Port);
            this.tabPage_Common.Controls.Add(this.checkEdit_SecureWebsocket);
            this.tabPage_Common.Controls.Add(this.textEdit_Server);
            this.tabPage_Common.Controls.Add(this.labelControl2);
            this.tabPage_Common.Controls.Add(this.labelControl3);
            this.tabPage_Common.Controls.Add(this.spinEditTimeout);
            this.tabPage_Common.Controls.Add(this.labelControl9);
            this.tabPage_Common.Name = "tabPage_Common";
            // 
            // textEdit_CertificatePassword
            // 
            resources.ApplyResources(this.textEdit_CertificatePassword, "textEdit_CertificatePassword");
            this.textEdit_CertificatePassword.Name = "textEdit_CertificatePassword";
            this.textEdit_CertificatePassword.Properties.PasswordChar = '*';
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // textEdit_Certificate
            // 
            resources.ApplyResources(this.textEdit_Certificate, "textEdit_Certificate");
            this.textEdit_Certificate.Name = "textEdit_Certificate";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl_url
            // 
            resources.ApplyResources(this.labelControl_url, "labelControl_url");
            this.labelControl_url.Name = "labelControl_url";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // textEdit_BaseUrl
            // 
            resources.ApplyResources(this.textEdit_BaseUrl, "textEdit_BaseUrl");
            this.textEdit_BaseUrl.Name = "textEdit_BaseUrl";
            this.textEdit_BaseUrl.EditValueChanged += new System.EventHandler(this.EditValueChanged);
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // spinEdit_PortSecure
            // 
            resources.ApplyResources(this.spinEdit_PortSecure, "spinEdit_PortSecure");
            this.spinEdit_PortSecure.Name = "spinEdit_PortSecure";
            this.spinEdit_PortSecure.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEdit_PortSecure.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinEdit_PortSecure.EditValueChanged += new System.EventHandler(this.EditValueChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // spinEdit_Port
            // 
            resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
            this.spinEdit_Port.Name = "spinEdit_Port";
            this.spinEdit_Port.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEdit_Port.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinEdit_Port.EditValueChanged += new System.EventHandler(this.EditValueChanged);
            // 
            // checkEdit_SecureWebsocket
            // 
            resources.ApplyResources(this.checkEdit_SecureWebsocket, "checkEdit_SecureWebsocket");
            this.checkEdit_SecureWebsocket.Name = "checkEdit_SecureWebsocket";
            this.checkEdit_SecureWebsocket.Properties.Caption = resources.GetString("checkEdit_SecureWebsocket.Properties.Caption");
            this.checkEdit_SecureWebsocket.Properties.DisplayValueChecked = resources.GetString("checkEdit_SecureWebsocket.Properties.DisplayValueChecked");
            this.checkEdit_SecureWebsocket.Properties.DisplayValueGrayed = resources.GetString("checkEdit_SecureWebsocket.Properties.DisplayValueGrayed");
            this.checkEdit_SecureWebsocket.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_SecureWebsocket.Properties.DisplayValueUnchecked");
            this.checkEdit_SecureWebsocket.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_SecureWebsocket.Properties.GlyphVerticalAlignment")));
            this.checkEdit_SecureWebsocket.CheckedChanged += new System.EventHandler(this.EditValueChanged);
            // 
            // textEdit_Server
            // 
            resources.ApplyResources(this.textEdit_Server, "textEdit_Server");
            this.textEdit_Server.Name = "textEdit_Server";
            this.textEdit_Server.EditValueChanged += new System.EventHandler(this.EditValueChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // spinEditTimeout
            // 
            resources.ApplyResources(this.spinEditTimeout, "spinEditTimeout");
            this.spinEditTimeout.Name = "spinEditTimeout";
            this.spinEditTimeout.Properties.MaxValue = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.spinEditTimeout.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // tabPage_Proxy
            // 
            resources.ApplyResources(this.tabPage_Proxy, "tabPage_Proxy");
            this.tabPage_Proxy.Controls.Add(this.textEdit_Proxy_Password);
            this.tabPage_Proxy.Controls.Add(this.labelControl14);
            this.tabPage_Proxy.Controls.Add(this.textEdit_Proxy_User);
            this.tabPage_Proxy.Controls.Add(this.labelControl13);
            this.tabPage_Proxy.Controls.Add(this.textEdit_Proxy_Url);
            this.tabPage_Proxy.Controls.Add(this.labelControl12);
            this.tabPage_Proxy.Controls.Add(this.labelControl10);
            this.tabPage_Proxy.Controls.Add(this.checkEdit_ProxyMode);
            this.tabPage_Proxy.Name = "tabPage_Proxy";
            this.tabPage_Proxy.PageVisible = false;
            // 
            // textEdit_Proxy_Password
            // 
            resources.ApplyResources(this.textEdit_Proxy_Password, "textEdit_Proxy_Password");
            this.textEdit_Proxy_Password.Name = "textEdit_Proxy_Password";
            this.textEdit_Proxy_Password.Properties.PasswordChar = '*';
            // 
            // labelControl14
            // 
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // textEdit_Proxy_User
            // 
            resources.ApplyResources(this.textEdit_Proxy_User, "textEdit_Proxy_User");
            this.textEdit_Proxy_User.Name = "textEdit_Proxy_User";
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // textEdit_Proxy_Url
            // 
            resources.ApplyResources(this.textEdit_Proxy_Url, "textEdit_Proxy_Url");
            this.textEdit_Proxy_Url.Name = "textEdit_Proxy_Url";
            // 
            // labelControl12
            // 
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // checkEdit_ProxyMode
            // 
            resources.ApplyResources(this.checkEdit_ProxyMode, "checkEdit_ProxyMode");
            this.checkEdit_ProxyMode.Name = "checkEdit_ProxyMode";
            this.checkEdit_ProxyMode.Properties.Caption = resources.GetString("checkEdit_ProxyMode.Properties.Caption");
            this.checkEdit_ProxyMode.Properties.DisplayValueChecked = resources.GetString("checkEdit_ProxyMode.Properties.DisplayValueChecked");
            this.checkEdit_ProxyMode.Properties.DisplayValueGrayed = resources.GetString("checkEdit_ProxyMode.Properties.DisplayValueGrayed");
            this.checkEdit_ProxyMode.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_ProxyMode.Properties.DisplayValueUnchecked");
            this.checkEdit_ProxyMode.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_ProxyMode.Properties.GlyphVerticalAlignment")));
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabCrtlService);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "ConnectionUC";
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).EndInit();
            this.tabCrtlService.ResumeLayout(false);
            this.tabPage_Common.ResumeLayout(false);
            this.tabPage_Common.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_CertificatePassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Certificate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_BaseUrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PortSecure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SecureWebsocket.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).EndInit();
            this.tabPage_Proxy.ResumeLayout(false);
            this.tabPage_Proxy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Proxy_Password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Proxy_User.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Proxy_Url.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ProxyMode.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
