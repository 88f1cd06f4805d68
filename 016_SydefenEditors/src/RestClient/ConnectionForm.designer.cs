namespace Sydefen.Editors.RestClient
{
    partial class ConnectionForm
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionForm));
            this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage_Specific = new DevExpress.XtraTab.XtraTabPage();
            this.textEdit_TokenEndpoint = new DevExpress.XtraEditors.TextEdit();
            this.labelControl_TokenEndpoint = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_ClientSecret = new DevExpress.XtraEditors.TextEdit();
            this.labelControl_ClientSecret = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_ClientId = new DevExpress.XtraEditors.TextEdit();
            this.labelControl_ClientId = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_RefreshToken = new DevExpress.XtraEditors.TextEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_AccessToken = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton_GetToken = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_AuthorizationEndpoint = new DevExpress.XtraEditors.TextEdit();
            this.labelControl_Authendpoint = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Scopes = new DevExpress.XtraEditors.TextEdit();
            this.labelControl_Scopes = new DevExpress.XtraEditors.LabelControl();
            this.labelControl_OAuthType = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_OAuthType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.xtraTabPage_Common = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_Timeout = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_ApiUrl = new DevExpress.XtraEditors.TextEdit();
            this.memoEdit_Headers = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_OAuth2 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_HttpBasic = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_NoneOrOther = new DevExpress.XtraEditors.CheckEdit();
            this.textEdit_Password = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_User = new DevExpress.XtraEditors.TextEdit();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage_Specific.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_TokenEndpoint.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ClientSecret.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ClientId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_RefreshToken.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AccessToken.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AuthorizationEndpoint.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Scopes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_OAuthType.Properties)).BeginInit();
            this.xtraTabPage_Common.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ApiUrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_Headers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_OAuth2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_HttpBasic.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_NoneOrOther.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton_Cancel
            // 
            resources.ApplyResources(this.simpleButton_Cancel, "simpleButton_Cancel");
            this.simpleButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
            // 
            // simpleButton_Ok
            // 
            resources.ApplyResources(this.simpleButton_Ok, "simpleButton_Ok");
            this.simpleButton_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton_Ok.Name = "simpleButton_Ok";
            this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage_Specific;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage_Common,
            this.xtraTabPage_Specific});
            // 
            // xtraTabPage_Specific
            // 
            this.xtraTabPage_Specific.Controls.Add(this.textEdit_TokenEndpoint);
            this.xtraTabPage_Specific.Controls.Add(this.labelControl_TokenEndpoint);
            this.xtraTabPage_Specific.Controls.Add(this.textEdit_ClientSecret);
            this.xtraTabPage_Specific.Controls.Add(this.labelControl_ClientSecret);
            this.xtraTabPage_Specific.Controls.Add(this.textEdit_ClientId);
            this.xtraTabPage_Specific.Controls.Add(this.labelControl_ClientId);
            this.xtraTabPage_Specific.Controls.Add(this.textEdit_RefreshToken);
            this.xtraTabPage_Specific.Controls.Add(this.labelControl6);
            this.xtraTabPage_Specific.Controls.Add(this.textEdit_AccessToken);
            this.xtraTabPage_Specific.Controls.Add(this.labelControl5);
            this.xtraTabPage_Specific.Controls.Add(this.simpleButton_GetToken);
            this.xtraTabPage_Specific.Controls.Add(this.textEdit_AuthorizationEndpoint);
            this.xtraTabPage_Specific.Controls.Add(this.labelControl_Authendpoint);
            this.xtraTabPage_Specific.Controls.Add(this.textEdit_Scopes);
            this.xtraTabPage_Specific.Controls.Add(this.labelControl_Scopes);
            this.xtraTabPage_Specific.Controls.Add(this.labelControl_OAuthType);
            this.xtraTabPage_Specific.Controls.Add(this.comboBoxEdit_OAuthType);
            this.xtraTabPage_Specific.Name = "xtraTabPage_Specific";
            resources.ApplyResources(this.xtraTabPage_Specific, "xtraTabPage_Specific");
            // 
            // textEdit_TokenEndpoint
            // 
            resources.ApplyResources(this.textEdit_TokenEndpoint, "textEdit_TokenEndpoint");
            this.textEdit_TokenEndpoint.Name = "textEdit_TokenEndpoint";
            this.textEdit_TokenEndpoint.Tag = "URL endpoint e.g. /oauth/token";
            // 
            // labelControl_TokenEndpoint
            // 
            resources.ApplyResources(this.labelControl_TokenEndpoint, "labelControl_TokenEndpoint");
            this.labelControl_TokenEndpoint.Name = "labelControl_TokenEndpoint";
            // 
            // textEdit_ClientSecret
            // 
            resources.ApplyResources(this.textEdit_ClientSecret, "textEdit_ClientSecret");
            this.textEdit_ClientSecret.Name = "textEdit_ClientSecret";
            this.textEdit_ClientSecret.Properties.PasswordChar = '*';
            // 
            // labelControl_ClientSecret
            // 
            resources.ApplyResources(this.labelControl_ClientSecret, "labelControl_ClientSecret");
            this.labelControl_ClientSecret.Name = "labelControl_ClientSecret";
            // 
            // textEdit_ClientId
            // 
            resources.ApplyResources(this.textEdit_ClientId, "textEdit_ClientId");
            this.textEdit_ClientId.Name = "textEdit_ClientId";
            // 
            // labelControl_ClientId
            // 
            resources.ApplyResources(this.labelControl_ClientId, "labelControl_ClientId");
            this.labelControl_ClientId.Name = "labelControl_ClientId";
            // 
            // textEdit_RefreshToken
            // 
            resources.ApplyResources(this.textEdit_RefreshToken, "textEdit_RefreshToken");
            this.textEdit_RefreshToken.Name = "textEdit_RefreshToken";
            this.textEdit_RefreshToken.Properties.PasswordChar = '*';
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // textEdit_AccessToken
            // 
            resources.ApplyResources(this.textEdit_AccessToken, "textEdit_AccessToken");
            this.textEdit_AccessToken.Name = "textEdit_AccessToken";
            this.textEdit_AccessToken.Properties.PasswordChar = '*';
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // simpleButton_GetToken
            // 
            this.simpleButton_GetToken.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButton_GetToken.Appearance.Font")));
            this.simpleButton_GetToken.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.simpleButton_GetToken, "simpleButton_GetToken");
            this.simpleButton_GetToken.Name = "simpleButton_GetToken";
            this.simpleButton_GetToken.Click += new System.EventHandler(this.simpleButton_GetToken_Click);
            // 
            // textEdit_AuthorizationEndpoint
            // 
            resources.ApplyResources(this.textEdit_AuthorizationEndpoint, "textEdit_AuthorizationEndpoint");
            this.textEdit_AuthorizationEndpoint.Name = "textEdit_AuthorizationEndpoint";
            this.textEdit_AuthorizationEndpoint.Tag = "URL endpoint e.g. /oauth/authorize";
            // 
            // labelControl_Authendpoint
            // 
            resources.ApplyResources(this.labelControl_Authendpoint, "labelControl_Authendpoint");
            this.labelControl_Authendpoint.Name = "labelControl_Authendpoint";
            // 
            // textEdit_Scopes
            // 
            resources.ApplyResources(this.textEdit_Scopes, "textEdit_Scopes");
            this.textEdit_Scopes.Name = "textEdit_Scopes";
            this.textEdit_Scopes.Tag = "Seperated by space";
            // 
            // labelControl_Scopes
            // 
            resources.ApplyResources(this.labelControl_Scopes, "labelControl_Scopes");
            this.labelControl_Scopes.Name = "labelControl_Scopes";
            // 
            // labelControl_OAuthType
            // 
            resources.ApplyResources(this.labelControl_OAuthType, "labelControl_OAuthType");
            this.labelControl_OAuthType.Name = "labelControl_OAuthType";
            // 
            // comboBoxEdit_OAuthType
            // 
            resources.ApplyResources(this.comboBoxEdit_OAuthType, "comboBoxEdit_OAuthType");
            this.comboBoxEdit_OAuthType.Name = "comboBoxEdit_OAuthType";
            this.comboBoxEdit_OAuthType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_OAuthType.Properties.Buttons"))))});
            this.comboBoxEdit_OAuthType.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_OAuthType_SelectedIndexChanged);
            // 
            // xtraTabPage_Common
            // 
            this.xtraTabPage_Common.Controls.Add(this.textEdit_Password);
            this.xtraTabPage_Common.Controls.Add(this.textEdit_User);
            this.xtraTabPage_Common.Controls.Add(this.labelControl12);
            this.xtraTabPage_Common.Controls.Add(this.labelControl11);
            this.xtraTabPage_Common.Controls.Add(this.labelControl10);
            this.xtraTabPage_Common.Controls.Add(this.spinEdit_Timeout);
            this.xtraTabPage_Common.Controls.Add(this.labelControl3);
            this.xtraTabPage_Common.Controls.Add(this.textEdit_ApiUrl);
            this.xtraTabPage_Common.Controls.Add(this.memoEdit_Headers);
            this.xtraTabPage_Common.Controls.Add(this.labelControl13);
            this.xtraTabPage_Common.Controls.Add(this.labelControl14);
            this.xtraTabPage_Common.Name = "xtraTabPage_Common";
            resources.ApplyResources(this.xtraTabPage_Common, "xtraTabPage_Common");
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // spinEdit_Timeout
            // 
            resources.ApplyResources(this.spinEdit_Timeout, "spinEdit_Timeout");
            this.spinEdit_Timeout.Name = "spinEdit_Timeout";
            this.spinEdit_Timeout.Properties.MaxValue = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.spinEdit_Timeout.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // textEdit_ApiUrl
            // 
            resources.ApplyResources(this.textEdit_ApiUrl, "textEdit_ApiUrl");
            this.textEdit_ApiUrl.Name = "textEdit_ApiUrl";
            // 
            // memoEdit_Headers
            // 
            resources.ApplyResources(this.memoEdit_Headers, "memoEdit_Headers");
            this.memoEdit_Headers.Name = "memoEdit_Headers";
            this.memoEdit_Headers.Properties.NullValuePrompt = resources.GetString("memoEdit_Headers.Properties.NullValuePrompt");
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // labelControl14
            // 
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // checkEdit_OAuth2
            // 
            resources.ApplyResources(this.checkEdit_OAuth2, "checkEdit_OAuth2");
            this.checkEdit_OAuth2.Name = "checkEdit_OAuth2";
            this.checkEdit_OAuth2.Properties.Caption = resources.GetString("checkEdit_OAuth2.Properties.Caption");
            this.checkEdit_OAuth2.Properties.RadioGroupIndex = 1;
            this.checkEdit_OAuth2.TabStop = false;
            this.checkEdit_OAuth2.CheckedChanged += new System.EventHandler(this.checkEdit_Type_CheckedChanged);
            // 
            // checkEdit_HttpBasic
            // 
            resources.ApplyResources(this.checkEdit_HttpBasic, "checkEdit_HttpBasic");
            this.checkEdit_HttpBasic.Name = "checkEdit_HttpBasic";
            this.checkEdit_HttpBasic.Properties.Caption = resources.GetString("checkEdit_HttpBasic.Properties.Caption");
            this.checkEdit_HttpBasic.Properties.RadioGroupIndex = 1;
            this.checkEdit_HttpBasic.TabStop = false;
            this.checkEdit_HttpBasic.CheckedChanged += new System.EventHandler(this.checkEdit_Type_CheckedChanged);
            // 
            // checkEdit_NoneOrOther
            // 
            resources.ApplyResources(this.checkEdit_NoneOrOther, "checkEdit_NoneOrOther");
            this.checkEdit_NoneOrOther.Name = "checkEdit_NoneOrOther";
            this.checkEdit_NoneOrOther.Properties.Caption = resources.GetString("checkEdit_NoneOrOther.Properties.Caption");
            this.checkEdit_NoneOrOther.Properties.RadioGroupIndex = 1;
            this.checkEdit_NoneOrOther.TabStop = false;
            this.checkEdit_NoneOrOther.CheckedChanged += new System.EventHandler(this.checkEdit_Type_CheckedChanged);
            // 
            // textEdit_Password
            // 
            resources.ApplyResources(this.textEdit_Password, "textEdit_Password");
            this.textEdit_Password.Name = "textEdit_Password";
            this.textEdit_Password.Properties.PasswordChar = '*';
            // 
            // textEdit_User
            // 
            resources.ApplyResources(this.textEdit_User, "textEdit_User");
            this.textEdit_User.Name = "textEdit_User";
            // 
            // labelControl12
            // 
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            // 
            // labelControl11
            // 
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // ConnectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.checkEdit_NoneOrOther);
            this.Controls.Add(this.checkEdit_HttpBasic);
            this.Controls.Add(this.checkEdit_OAuth2);
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.simpleButton_Ok);
            this.Controls.Add(this.simpleButton_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.Name = "ConnectionForm";
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage_Specific.ResumeLayout(false);
            this.xtraTabPage_Specific.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_TokenEndpoint.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ClientSecret.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ClientId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_RefreshToken.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AccessToken.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AuthorizationEndpoint.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Scopes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_OAuthType.Properties)).EndInit();
            this.xtraTabPage_Common.ResumeLayout(false);
            this.xtraTabPage_Common.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ApiUrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_Headers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_OAuth2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_HttpBasic.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_NoneOrOther.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_Specific;
        private DevExpress.XtraEditors.TextEdit textEdit_TokenEndpoint;
        private DevExpress.XtraEditors.LabelControl labelControl_TokenEndpoint;
        private DevExpress.XtraEditors.TextEdit textEdit_ClientSecret;
        private DevExpress.XtraEditors.LabelControl labelControl_ClientSecret;
        private DevExpress.XtraEditors.TextEdit textEdit_ClientId;
        private DevExpress.XtraEditors.LabelControl labelControl_ClientId;
        private DevExpress.XtraEditors.TextEdit textEdit_RefreshToken;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.TextEdit textEdit_AccessToken;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.SimpleButton simpleButton_GetToken;
        private DevExpress.XtraEditors.TextEdit textEdit_AuthorizationEndpoint;
        private DevExpress.XtraEditors.LabelControl labelControl_Authendpoint;
        private DevExpress.XtraEditors.TextEdit textEdit_Scopes;
        private DevExpress.XtraEditors.LabelControl labelControl_Scopes;
        private DevExpress.XtraEditors.LabelControl labelControl_OAuthType;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_OAuthType;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_Common;
        private DevExpress.XtraEditors.CheckEdit checkEdit_OAuth2;
        private DevExpress.XtraEditors.CheckEdit checkEdit_HttpBasic;
        private DevExpress.XtraEditors.CheckEdit checkEdit_NoneOrOther;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Timeout;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEdit_ApiUrl;
        private DevExpress.XtraEditors.MemoEdit memoEdit_Headers;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.TextEdit textEdit_Password;
        private DevExpress.XtraEditors.TextEdit textEdit_User;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl11;
    }
}
