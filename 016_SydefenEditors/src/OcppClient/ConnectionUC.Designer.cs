namespace Sydefen.Editors.OcppClient
    {
    partial class ConnectionUC
        {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose (bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose ();
                }
            base.Dispose (disposing);
            }

        private void InitializeComponent ()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (ConnectionUC));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton ();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton ();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl ();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl ();
            this.labelControl_url = new DevExpress.XtraEditors.LabelControl ();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl ();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl ();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl ();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl ();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl ();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl ();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl ();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl ();
            this.textEdit_Password = new DevExpress.XtraEditors.TextEdit ();
            this.textEdit_CertificatePassword = new DevExpress.XtraEditors.TextEdit ();
            this.textEdit_Certificate = new DevExpress.XtraEditors.TextEdit ();
            this.textEdit_BaseUrl = new DevExpress.XtraEditors.TextEdit ();
            this.spinEdit_PortSecure = new DevExpress.XtraEditors.SpinEdit ();
            this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit ();
            this.checkEdit_SecureWebsocket = new DevExpress.XtraEditors.CheckEdit ();
            this.textEdit_Server = new DevExpress.XtraEditors.TextEdit ();
            this.spinEditTimeout = new DevExpress.XtraEditors.SpinEdit ();
            this.checkEdit_Authentication = new DevExpress.XtraEditors.CheckEdit ();
            this.textEdit_User = new DevExpress.XtraEditors.TextEdit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_Password.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_CertificatePassword.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_Certificate.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_BaseUrl.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.spinEdit_PortSecure.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.spinEdit_Port.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.checkEdit_SecureWebsocket.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_Server.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.spinEditTimeout.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.checkEdit_Authentication.Properties)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_User.Properties)).BeginInit ();
            this.SuspendLayout ();
            // 
            // button_OK
            // 
            resources.ApplyResources (this.button_OK, "button_OK");
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler (this.button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources (this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler (this.button_Cancel_Click);
            // 
            // labelControl8
            // 
            resources.ApplyResources (this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl7
            // 
            resources.ApplyResources (this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl_url
            // 
            resources.ApplyResources (this.labelControl_url, "labelControl_url");
            this.labelControl_url.Name = "labelControl_url";
            // 
            // labelControl6
            // 
            resources.ApplyResources (this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControl5
            // 
            resources.ApplyResources (this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl4
            // 
            resources.ApplyResources (this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl1
            // 
            resources.ApplyResources (this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources (this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl3
            // 
            resources.ApplyResources (this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl9
            // 
            resources.ApplyResources (this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // labelControl10
            // 
            resources.ApplyResources (this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // textEdit_Password
            // 
            resources.ApplyResources (this.textEdit_Password, "textEdit_Password");
            this.textEdit_Password.Name = "textEdit_Password";
            // 
            // textEdit_CertificatePassword
            // 
            resources.ApplyResources (this.textEdit_CertificatePassword, "textEdit_CertificatePassword");
            this.textEdit_CertificatePassword.Name = "textEdit_CertificatePassword";
            this.textEdit_CertificatePassword.Properties.PasswordChar = '*';
            // 
            // textEdit_Certificate
            // 
            resources.ApplyResources (this.textEdit_Certificate, "textEdit_Certificate");
            this.textEdit_Certificate.Name = "textEdit_Certificate";
            // 
            // textEdit_BaseUrl
            // 
            resources.ApplyResources (this.textEdit_BaseUrl, "textEdit_BaseUrl");
            this.textEdit_BaseUrl.Name = "textEdit_BaseUrl";
            this.textEdit_BaseUrl.EditValueChanged += new System.EventHandler (this.EditValueChanged);
            // 
            // spinEdit_PortSecure
            // 
            resources.ApplyResources (this.spinEdit_PortSecure, "spinEdit_PortSecure");
            this.spinEdit_PortSecure.Name = "spinEdit_PortSecure";
            this.spinEdit_PortSecure.Properties.MaxValue = new decimal (new int[] { 65535, 0, 0, 0 });
            this.spinEdit_PortSecure.Properties.MinValue = new decimal (new int[] { 1, 0, 0, 0 });
            // 
            // spinEdit_Port
            // 
            resources.ApplyResources (this.spinEdit_Port, "spinEdit_Port");
            this.spinEdit_Port.Name = "spinEdit_Port";
            this.spinEdit_Port.Properties.MaxValue = new decimal (new int[] { 65535, 0, 0, 0 });
            this.spinEdit_Port.Properties.MinValue = new decimal (new int[] { 1, 0, 0, 0 });
            // 
            // checkEdit_SecureWebsocket
            // 
            resources.ApplyResources (this.checkEdit_SecureWebsocket, "checkEdit_SecureWebsocket");
            this.checkEdit_SecureWebsocket.Name = "checkEdit_SecureWebsocket";
            this.checkEdit_SecureWebsocket.Properties.Caption = resources.GetString ("checkEdit_SecureWebsocket.Properties.Caption");
            this.checkEdit_SecureWebsocket.Properties.DisplayValueChecked = resources.GetString ("checkEdit_SecureWebsocket.Properties.DisplayValueChecked");
            this.checkEdit_SecureWebsocket.Properties.DisplayValueGrayed = resources.GetString ("checkEdit_SecureWebsocket.Properties.DisplayValueGrayed");
            this.checkEdit_SecureWebsocket.Properties.DisplayValueUnchecked = resources.GetString ("checkEdit_SecureWebsocket.Properties.DisplayValueUnchecked");
            this.checkEdit_SecureWebsocket.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment) (resources.GetObject ("checkEdit_SecureWebsocket.Properties.GlyphVerticalAlignment")));
            this.checkEdit_SecureWebsocket.CheckedChanged += new System.EventHandler (this.checkEdit_SecureWebsocket_CheckedChanged);
            // 
            // textEdit_Server
            // 
            resources.ApplyResources (this.textEdit_Server, "textEdit_Server");
            this.textEdit_Server.Name = "textEdit_Server";
            this.textEdit_Server.EditValueChanged += new System.EventHandler (this.EditValueChanged);
            // 
            // spinEditTimeout
            // 
            resources.ApplyResources (this.spinEditTimeout, "spinEditTimeout");
            this.spinEditTimeout.Name = "spinEditTimeout";
            this.spinEditTimeout.Properties.MaxValue = new decimal (new int[] { 120, 0, 0, 0 });
            this.spinEditTimeout.Properties.MinValue = new decimal (new int[] { 1, 0, 0, 0 });
            // 
            // checkEdit_Authentication
            // 
            resources.ApplyResources (this.checkEdit_Authentication, "checkEdit_Authentication");
            this.checkEdit_Authentication.Name = "checkEdit_Authentication";
            this.checkEdit_Authentication.Properties.Caption = resources.GetString ("checkEdit_Authentication.Properties.Caption");
            this.checkEdit_Authentication.Properties.DisplayValueChecked = resources.GetString ("checkEdit_Authentication.Properties.DisplayValueChecked");
            this.checkEdit_Authentication.Properties.DisplayValueGrayed = resources.GetString ("checkEdit_Authentication.Properties.DisplayValueGrayed");
            this.checkEdit_Authentication.Properties.DisplayValueUnchecked = resources.GetString ("checkEdit_Authentication.Properties.DisplayValueUnchecked");
            this.checkEdit_Authentication.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment) (resources.GetObject ("checkEdit_Authentication.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Authentication.CheckedChanged += new System.EventHandler (this.checkEdit_Authentication_CheckedChanged);
            // 
            // textEdit_User
            // 
            resources.ApplyResources (this.textEdit_User, "textEdit_User");
            this.textEdit_User.Name = "textEdit_User";
            // 
            // ConnectionUC
            // 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add (this.textEdit_Password);
            this.Controls.Add (this.labelControl10);
            this.Controls.Add (this.textEdit_User);
            this.Controls.Add (this.labelControl9);
            this.Controls.Add (this.checkEdit_Authentication);
            this.Controls.Add (this.textEdit_CertificatePassword);
            this.Controls.Add (this.labelControl8);
            this.Controls.Add (this.textEdit_Certificate);
            this.Controls.Add (this.labelControl7);
            this.Controls.Add (this.labelControl_url);
            this.Controls.Add (this.labelControl6);
            this.Controls.Add (this.textEdit_BaseUrl);
            this.Controls.Add (this.labelControl5);
            this.Controls.Add (this.labelControl4);
            this.Controls.Add (this.spinEdit_PortSecure);
            this.Controls.Add (this.labelControl1);
            this.Controls.Add (this.spinEdit_Port);
            this.Controls.Add (this.checkEdit_SecureWebsocket);
            this.Controls.Add (this.textEdit_Server);
            this.Controls.Add (this.labelControl2);
            this.Controls.Add (this.labelControl3);
            this.Controls.Add (this.spinEditTimeout);
            this.Controls.Add (this.button_OK);
            this.Controls.Add (this.button_Cancel);
            this.Name = "ConnectionUC";
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_Password.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_CertificatePassword.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_Certificate.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_BaseUrl.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.spinEdit_PortSecure.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.spinEdit_Port.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.checkEdit_SecureWebsocket.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_Server.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.spinEditTimeout.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.checkEdit_Authentication.Properties)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.textEdit_User.Properties)).EndInit ();
            this.ResumeLayout (false);
            this.PerformLayout ();
            }

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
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
        private DevExpress.XtraEditors.CheckEdit checkEdit_Authentication;
        private DevExpress.XtraEditors.TextEdit textEdit_User;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.TextEdit textEdit_Password;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        }
    }
