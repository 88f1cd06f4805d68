namespace Sydefen.Editors.EmailAccount
{
    partial class EmailerEmailAccountEditorUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailerEmailAccountEditorUserControl));
            this.tabCrtlEmailAccount = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageIncoming = new DevExpress.XtraTab.XtraTabPage();
            this.btnSetStandardPopPort = new DevExpress.XtraEditors.SimpleButton();
            this.chkPopSSL = new DevExpress.XtraEditors.CheckEdit();
            this.lblIncomingHeadLine = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.chkPopRequiresSecureAuth = new DevExpress.XtraEditors.CheckEdit();
            this.txtPopPassword = new DevExpress.XtraEditors.TextEdit();
            this.txtPopUser = new DevExpress.XtraEditors.TextEdit();
            this.lblPopPort = new DevExpress.XtraEditors.LabelControl();
            this.txtPopPort = new DevExpress.XtraEditors.TextEdit();
            this.txtIncomingServer = new DevExpress.XtraEditors.TextEdit();
            this.lblPopPassword = new DevExpress.XtraEditors.LabelControl();
            this.lblPopUser = new DevExpress.XtraEditors.LabelControl();
            this.lblIncomingMailServer = new DevExpress.XtraEditors.LabelControl();
            this.tabPageOutgoing = new DevExpress.XtraTab.XtraTabPage();
            this.btnSetSMTPStandardPort = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.txtOutgoingPwd = new DevExpress.XtraEditors.TextEdit();
            this.txtOutgoingUser = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.chkRegisterPopBeforeSend = new DevExpress.XtraEditors.CheckEdit();
            this.chkSameSettingsAsPop = new DevExpress.XtraEditors.CheckEdit();
            this.chkOutgoingSSL = new DevExpress.XtraEditors.CheckEdit();
            this.txtOutgoingPort = new DevExpress.XtraEditors.TextEdit();
            this.txtOutgoingServer = new DevExpress.XtraEditors.TextEdit();
            this.lblOutgoingServer = new DevExpress.XtraEditors.LabelControl();
            this.lblOutgoingHeadLine = new DevExpress.XtraEditors.LabelControl();
            this.chkOutgoingRequiresAuth = new DevExpress.XtraEditors.CheckEdit();
            this.tabPageOptions = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.textEditFetchLastDays = new DevExpress.XtraEditors.TextEdit();
            this.checkEdit_FetchOnlyLatest = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.txtReceiverPollingIntervall = new DevExpress.XtraEditors.TextEdit();
            this.lblReceiverIntervall = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.txtRemoveAfterDays = new DevExpress.XtraEditors.TextEdit();
            this.chkRemoveAfterGivenDays = new DevExpress.XtraEditors.CheckEdit();
            this.chkLeaveCopyOnServer = new DevExpress.XtraEditors.CheckEdit();
            this.lblOptionsHeadLine = new DevExpress.XtraEditors.LabelControl();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.txtYourName = new DevExpress.XtraEditors.TextEdit();
            this.lblYourName = new DevExpress.XtraEditors.LabelControl();
            this.lblEmailAddress = new DevExpress.XtraEditors.LabelControl();
            this.txtEmailAddress = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlEmailAccount)).BeginInit();
            this.tabCrtlEmailAccount.SuspendLayout();
            this.tabPageIncoming.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkPopSSL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPopRequiresSecureAuth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPopPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPopUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPopPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIncomingServer.Properties)).BeginInit();
            this.tabPageOutgoing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutgoingPwd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutgoingUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRegisterPopBeforeSend.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSameSettingsAsPop.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOutgoingSSL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutgoingPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutgoingServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOutgoingRequiresAuth.Properties)).BeginInit();
            this.tabPageOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFetchLastDays.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_FetchOnlyLatest.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReceiverPollingIntervall.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRemoveAfterDays.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRemoveAfterGivenDays.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLeaveCopyOnServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtYourName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmailAddress.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tabCrtlEmailAccount
            // 
            resources.ApplyResources(this.tabCrtlEmailAccount, "tabCrtlEmailAccount");
            this.tabCrtlEmailAccount.Name = "tabCrtlEmailAccount";
            this.tabCrtlEmailAccount.SelectedTabPage = this.tabPageIncoming;
            this.tabCrtlEmailAccount.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageIncoming,
            this.tabPageOutgoing,
            this.tabPageOptions});
            // 
            // tabPageIncoming
            // 
            this.tabPageIncoming.Controls.Add(this.btnSetStandardPopPort);
            this.tabPageIncoming.Controls.Add(this.chkPopSSL);
            this.tabPageIncoming.Controls.Add(this.lblIncomingHeadLine);
            this.tabPageIncoming.Controls.Add(this.labelControl1);
            this.tabPageIncoming.Controls.Add(this.chkPopRequiresSecureAuth);
            this.tabPageIncoming.Controls.Add(this.txtPopPassword);
            this.tabPageIncoming.Controls.Add(this.txtPopUser);
            this.tabPageIncoming.Controls.Add(this.lblPopPort);
            this.tabPageIncoming.Controls.Add(this.txtPopPort);
            this.tabPageIncoming.Controls.Add(this.txtIncomingServer);
            this.tabPageIncoming.Controls.Add(this.lblPopPassword);
            this.tabPageIncoming.Controls.Add(this.lblPopUser);
            this.tabPageIncoming.Controls.Add(this.lblIncomingMailServer);
            this.tabPageIncoming.Name = "tabPageIncoming";
            resources.ApplyResources(this.tabPageIncoming, "tabPageIncoming");
            // 
            // btnSetStandardPopPort
            // 
            resources.ApplyResources(this.btnSetStandardPopPort, "btnSetStandardPopPort");
            this.btnSetStandardPopPort.Name = "btnSetStandardPopPort";
            this.btnSetStandardPopPort.Click += new System.EventHandler(this.btnSetStandardPopPort_Click);
            // 
            // chkPopSSL
            // 
            resources.ApplyResources(this.chkPopSSL, "chkPopSSL");
            this.chkPopSSL.Name = "chkPopSSL";
            this.chkPopSSL.Properties.Caption = resources.GetString("chkPopSSL.Properties.Caption");
            this.chkPopSSL.CheckedChanged += new System.EventHandler(this.chkPopSSL_CheckedChanged);
            // 
            // lblIncomingHeadLine
            // 
            this.lblIncomingHeadLine.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblIncomingHeadLine.Appearance.Font")));
            this.lblIncomingHeadLine.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblIncomingHeadLine, "lblIncomingHeadLine");
            this.lblIncomingHeadLine.Name = "lblIncomingHeadLine";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // chkPopRequiresSecureAuth
            // 
            resources.ApplyResources(this.chkPopRequiresSecureAuth, "chkPopRequiresSecureAuth");
            this.chkPopRequiresSecureAuth.Name = "chkPopRequiresSecureAuth";
            this.chkPopRequiresSecureAuth.Properties.Caption = resources.GetString("chkPopRequiresSecureAuth.Properties.Caption");
            this.chkPopRequiresSecureAuth.CheckedChanged += new System.EventHandler(this.chkPopRequiresSecureAuth_CheckedChanged);
            // 
            // txtPopPassword
            // 
            resources.ApplyResources(this.txtPopPassword, "txtPopPassword");
            this.txtPopPassword.Name = "txtPopPassword";
            this.txtPopPassword.Properties.PasswordChar = '*';
            this.txtPopPassword.EditValueChanged += new System.EventHandler(this.txtPopPassword_EditValueChanged);
            // 
            // txtPopUser
            // 
            resources.ApplyResources(this.txtPopUser, "txtPopUser");
            this.txtPopUser.Name = "txtPopUser";
            this.txtPopUser.EditValueChanged += new System.EventHandler(this.txtPopUser_EditValueChanged);
            // 
            // lblPopPort
            // 
            resources.ApplyResources(this.lblPopPort, "lblPopPort");
            this.lblPopPort.Name = "lblPopPort";
            // 
            // txtPopPort
            // 
            resources.ApplyResources(this.txtPopPort, "txtPopPort");
            this.txtPopPort.Name = "txtPopPort";
            this.txtPopPort.Properties.Mask.EditMask = resources.GetString("txtPopPort.Properties.Mask.EditMask");
            this.txtPopPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtPopPort.Properties.Mask.MaskType")));
            this.txtPopPort.EditValueChanged += new System.EventHandler(this.txtPopPort_EditValueChanged);
            // 
            // txtIncomingServer
            // 
            resources.ApplyResources(this.txtIncomingServer, "txtIncomingServer");
            this.txtIncomingServer.Name = "txtIncomingServer";
            this.txtIncomingServer.EditValueChanged += new System.EventHandler(this.txtIncomingServer_EditValueChanged);
            // 
            // lblPopPassword
            // 
            resources.ApplyResources(this.lblPopPassword, "lblPopPassword");
            this.lblPopPassword.Name = "lblPopPassword";
            // 
            // lblPopUser
            // 
            resources.ApplyResources(this.lblPopUser, "lblPopUser");
            this.lblPopUser.Name = "lblPopUser";
            // 
            // lblIncomingMailServer
            // 
            resources.ApplyResources(this.lblIncomingMailServer, "lblIncomingMailServer");
            this.lblIncomingMailServer.Name = "lblIncomingMailServer";
            // 
            // tabPageOutgoing
            // 
            this.tabPageOutgoing.Controls.Add(this.btnSetSMTPStandardPort);
            this.tabPageOutgoing.Controls.Add(this.labelControl6);
            this.tabPageOutgoing.Controls.Add(this.labelControl2);
            this.tabPageOutgoing.Controls.Add(this.txtOutgoingPwd);
            this.tabPageOutgoing.Controls.Add(this.txtOutgoingUser);
            this.tabPageOutgoing.Controls.Add(this.labelControl3);
            this.tabPageOutgoing.Controls.Add(this.labelControl4);
            this.tabPageOutgoing.Controls.Add(this.chkRegisterPopBeforeSend);
            this.tabPageOutgoing.Controls.Add(this.chkSameSettingsAsPop);
            this.tabPageOutgoing.Controls.Add(this.chkOutgoingSSL);
            this.tabPageOutgoing.Controls.Add(this.txtOutgoingPort);
            this.tabPageOutgoing.Controls.Add(this.txtOutgoingServer);
            this.tabPageOutgoing.Controls.Add(this.lblOutgoingServer);
            this.tabPageOutgoing.Controls.Add(this.lblOutgoingHeadLine);
            this.tabPageOutgoing.Controls.Add(this.chkOutgoingRequiresAuth);
            this.tabPageOutgoing.Name = "tabPageOutgoing";
            resources.ApplyResources(this.tabPageOutgoing, "tabPageOutgoing");
            // 
            // btnSetSMTPStandardPort
            // 
            resources.ApplyResources(this.btnSetSMTPStandardPort, "btnSetSMTPStandardPort");
            this.btnSetSMTPStandardPort.Name = "btnSetSMTPStandardPort";
            this.btnSetSMTPStandardPort.Click += new System.EventHandler(this.btnSetSMTPStandardPort_Click);
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // txtOutgoingPwd
            // 
            resources.ApplyResources(this.txtOutgoingPwd, "txtOutgoingPwd");
            this.txtOutgoingPwd.Name = "txtOutgoingPwd";
            this.txtOutgoingPwd.Properties.PasswordChar = '*';
            this.txtOutgoingPwd.EditValueChanged += new System.EventHandler(this.txtOutgoingPwd_EditValueChanged);
            // 
            // txtOutgoingUser
            // 
            resources.ApplyResources(this.txtOutgoingUser, "txtOutgoingUser");
            this.txtOutgoingUser.Name = "txtOutgoingUser";
            this.txtOutgoingUser.EditValueChanged += new System.EventHandler(this.txtOutgoingUser_EditValueChanged);
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // chkRegisterPopBeforeSend
            // 
            resources.ApplyResources(this.chkRegisterPopBeforeSend, "chkRegisterPopBeforeSend");
            this.chkRegisterPopBeforeSend.Name = "chkRegisterPopBeforeSend";
            this.chkRegisterPopBeforeSend.Properties.Caption = resources.GetString("chkRegisterPopBeforeSend.Properties.Caption");
            this.chkRegisterPopBeforeSend.CheckedChanged += new System.EventHandler(this.chkRegisterPopBeforeSend_CheckedChanged);
            // 
            // chkSameSettingsAsPop
            // 
            resources.ApplyResources(this.chkSameSettingsAsPop, "chkSameSettingsAsPop");
            this.chkSameSettingsAsPop.Name = "chkSameSettingsAsPop";
            this.chkSameSettingsAsPop.Properties.Caption = resources.GetString("chkSameSettingsAsPop.Properties.Caption");
            this.chkSameSettingsAsPop.CheckedChanged += new System.EventHandler(this.chkSameSettingsAsPop_CheckedChanged);
            // 
            // chkOutgoingSSL
            // 
            resources.ApplyResources(this.chkOutgoingSSL, "chkOutgoingSSL");
            this.chkOutgoingSSL.Name = "chkOutgoingSSL";
            this.chkOutgoingSSL.Properties.Caption = resources.GetString("chkOutgoingSSL.Properties.Caption");
            this.chkOutgoingSSL.CheckedChanged += new System.EventHandler(this.chkOutgoingSSL_CheckedChanged);
            // 
            // txtOutgoingPort
            // 
            resources.ApplyResources(this.txtOutgoingPort, "txtOutgoingPort");
            this.txtOutgoingPort.Name = "txtOutgoingPort";
            this.txtOutgoingPort.Properties.Mask.EditMask = resources.GetString("txtOutgoingPort.Properties.Mask.EditMask");
            this.txtOutgoingPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtOutgoingPort.Properties.Mask.MaskType")));
            this.txtOutgoingPort.EditValueChanged += new System.EventHandler(this.txtOutgoingPort_EditValueChanged);
            // 
            // txtOutgoingServer
            // 
            resources.ApplyResources(this.txtOutgoingServer, "txtOutgoingServer");
            this.txtOutgoingServer.Name = "txtOutgoingServer";
            this.txtOutgoingServer.EditValueChanged += new System.EventHandler(this.txtOutgoingServer_EditValueChanged);
            // 
            // lblOutgoingServer
            // 
            resources.ApplyResources(this.lblOutgoingServer, "lblOutgoingServer");
            this.lblOutgoingServer.Name = "lblOutgoingServer";
            // 
            // lblOutgoingHeadLine
            // 
            this.lblOutgoingHeadLine.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblOutgoingHeadLine.Appearance.Font")));
            this.lblOutgoingHeadLine.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblOutgoingHeadLine, "lblOutgoingHeadLine");
            this.lblOutgoingHeadLine.Name = "lblOutgoingHeadLine";
            // 
            // chkOutgoingRequiresAuth
            // 
            resources.ApplyResources(this.chkOutgoingRequiresAuth, "chkOutgoingRequiresAuth");
            this.chkOutgoingRequiresAuth.Name = "chkOutgoingRequiresAuth";
            this.chkOutgoingRequiresAuth.Properties.Caption = resources.GetString("chkOutgoingRequiresAuth.Properties.Caption");
            this.chkOutgoingRequiresAuth.CheckedChanged += new System.EventHandler(this.chkOutgoingRequiresAuth_CheckedChanged);
            // 
            // tabPageOptions
            // 
            this.tabPageOptions.Controls.Add(this.labelControl8);
            this.tabPageOptions.Controls.Add(this.textEditFetchLastDays);
            this.tabPageOptions.Controls.Add(this.checkEdit_FetchOnlyLatest);
            this.tabPageOptions.Controls.Add(this.labelControl7);
            this.tabPageOptions.Controls.Add(this.txtReceiverPollingIntervall);
            this.tabPageOptions.Controls.Add(this.lblReceiverIntervall);
            this.tabPageOptions.Controls.Add(this.labelControl5);
            this.tabPageOptions.Controls.Add(this.txtRemoveAfterDays);
            this.tabPageOptions.Controls.Add(this.chkRemoveAfterGivenDays);
            this.tabPageOptions.Controls.Add(this.chkLeaveCopyOnServer);
            this.tabPageOptions.Controls.Add(this.lblOptionsHeadLine);
            this.tabPageOptions.Name = "tabPageOptions";
            resources.ApplyResources(this.tabPageOptions, "tabPageOptions");
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // textEditFetchLastDays
            // 
            resources.ApplyResources(this.textEditFetchLastDays, "textEditFetchLastDays");
            this.textEditFetchLastDays.Name = "textEditFetchLastDays";
            this.textEditFetchLastDays.Properties.Mask.EditMask = resources.GetString("textEditFetchLastDays.Properties.Mask.EditMask");
            this.textEditFetchLastDays.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditFetchLastDays.Properties.Mask.MaskType")));
            this.textEditFetchLastDays.EditValueChanged += new System.EventHandler(this.txtLastDaysToFetch_EditValueChanged);
            // 
            // checkEdit_FetchOnlyLatest
            // 
            resources.ApplyResources(this.checkEdit_FetchOnlyLatest, "checkEdit_FetchOnlyLatest");
            this.checkEdit_FetchOnlyLatest.Name = "checkEdit_FetchOnlyLatest";
            this.checkEdit_FetchOnlyLatest.Properties.Caption = resources.GetString("checkEdit_FetchOnlyLatest.Properties.Caption");
            this.checkEdit_FetchOnlyLatest.CheckedChanged += new System.EventHandler(this.checkEdit_RestrictFetchToLastDays_CheckedChanged);
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // txtReceiverPollingIntervall
            // 
            resources.ApplyResources(this.txtReceiverPollingIntervall, "txtReceiverPollingIntervall");
            this.txtReceiverPollingIntervall.Name = "txtReceiverPollingIntervall";
            this.txtReceiverPollingIntervall.EditValueChanged += new System.EventHandler(this.txtReceiverPollingIntervall_EditValueChanged);
            // 
            // lblReceiverIntervall
            // 
            resources.ApplyResources(this.lblReceiverIntervall, "lblReceiverIntervall");
            this.lblReceiverIntervall.Name = "lblReceiverIntervall";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // txtRemoveAfterDays
            // 
            resources.ApplyResources(this.txtRemoveAfterDays, "txtRemoveAfterDays");
            this.txtRemoveAfterDays.Name = "txtRemoveAfterDays";
            this.txtRemoveAfterDays.Properties.Mask.EditMask = resources.GetString("txtRemoveAfterDays.Properties.Mask.EditMask");
            this.txtRemoveAfterDays.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtRemoveAfterDays.Properties.Mask.MaskType")));
            this.txtRemoveAfterDays.EditValueChanged += new System.EventHandler(this.txtRemoveAfterDays_EditValueChanged);
            // 
            // chkRemoveAfterGivenDays
            // 
            resources.ApplyResources(this.chkRemoveAfterGivenDays, "chkRemoveAfterGivenDays");
            this.chkRemoveAfterGivenDays.Name = "chkRemoveAfterGivenDays";
            this.chkRemoveAfterGivenDays.Properties.Caption = resources.GetString("chkRemoveAfterGivenDays.Properties.Caption");
            this.chkRemoveAfterGivenDays.CheckedChanged += new System.EventHandler(this.chkRemoveAfterGivenDays_CheckedChanged);
            // 
            // chkLeaveCopyOnServer
            // 
            resources.ApplyResources(this.chkLeaveCopyOnServer, "chkLeaveCopyOnServer");
            this.chkLeaveCopyOnServer.Name = "chkLeaveCopyOnServer";
            this.chkLeaveCopyOnServer.Properties.Caption = resources.GetString("chkLeaveCopyOnServer.Properties.Caption");
            this.chkLeaveCopyOnServer.CheckedChanged += new System.EventHandler(this.chkLeaveCopyOnServer_CheckedChanged);
            // 
            // lblOptionsHeadLine
            // 
            this.lblOptionsHeadLine.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblOptionsHeadLine.Appearance.Font")));
            this.lblOptionsHeadLine.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblOptionsHeadLine, "lblOptionsHeadLine");
            this.lblOptionsHeadLine.Name = "lblOptionsHeadLine";
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtYourName);
            this.groupBox1.Controls.Add(this.lblYourName);
            this.groupBox1.Controls.Add(this.lblEmailAddress);
            this.groupBox1.Controls.Add(this.txtEmailAddress);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            // 
            // txtYourName
            // 
            resources.ApplyResources(this.txtYourName, "txtYourName");
            this.txtYourName.Name = "txtYourName";
            this.txtYourName.EditValueChanged += new System.EventHandler(this.txtYourName_EditValueChanged);
            // 
            // lblYourName
            // 
            resources.ApplyResources(this.lblYourName, "lblYourName");
            this.lblYourName.Name = "lblYourName";
            // 
            // lblEmailAddress
            // 
            resources.ApplyResources(this.lblEmailAddress, "lblEmailAddress");
            this.lblEmailAddress.Name = "lblEmailAddress";
            // 
            // txtEmailAddress
            // 
            resources.ApplyResources(this.txtEmailAddress, "txtEmailAddress");
            this.txtEmailAddress.Name = "txtEmailAddress";
            this.txtEmailAddress.Properties.Mask.EditMask = resources.GetString("txtEmailAddress.Properties.Mask.EditMask");
            this.txtEmailAddress.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("txtEmailAddress.Properties.Mask.MaskType")));
            this.txtEmailAddress.EditValueChanged += new System.EventHandler(this.txtEmailAddress_EditValueChanged);
            // 
            // EmailerEmailAccountEditorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.tabCrtlEmailAccount);
            this.Name = "EmailerEmailAccountEditorUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlEmailAccount)).EndInit();
            this.tabCrtlEmailAccount.ResumeLayout(false);
            this.tabPageIncoming.ResumeLayout(false);
            this.tabPageIncoming.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkPopSSL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPopRequiresSecureAuth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPopPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPopUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPopPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIncomingServer.Properties)).EndInit();
            this.tabPageOutgoing.ResumeLayout(false);
            this.tabPageOutgoing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutgoingPwd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutgoingUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRegisterPopBeforeSend.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSameSettingsAsPop.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOutgoingSSL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutgoingPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutgoingServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOutgoingRequiresAuth.Properties)).EndInit();
            this.tabPageOptions.ResumeLayout(false);
            this.tabPageOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFetchLastDays.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_FetchOnlyLatest.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReceiverPollingIntervall.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRemoveAfterDays.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRemoveAfterGivenDays.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLeaveCopyOnServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtYourName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmailAddress.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraTab.XtraTabControl tabCrtlEmailAccount;
        private DevExpress.XtraTab.XtraTabPage tabPageIncoming;
        private DevExpress.XtraTab.XtraTabPage tabPageOutgoing;
        private DevExpress.XtraTab.XtraTabPage tabPageOptions;
        private DevExpress.XtraEditors.SimpleButton btnApply;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl lblIncomingMailServer;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit chkPopRequiresSecureAuth;
        private DevExpress.XtraEditors.TextEdit txtPopPassword;
        private DevExpress.XtraEditors.TextEdit txtPopUser;
        private DevExpress.XtraEditors.LabelControl lblPopPort;
        private DevExpress.XtraEditors.TextEdit txtPopPort;
        private DevExpress.XtraEditors.TextEdit txtIncomingServer;
        private DevExpress.XtraEditors.LabelControl lblPopPassword;
        private DevExpress.XtraEditors.LabelControl lblPopUser;
        private DevExpress.XtraEditors.CheckEdit chkPopSSL;
        private DevExpress.XtraEditors.LabelControl lblIncomingHeadLine;
        private DevExpress.XtraEditors.CheckEdit chkOutgoingSSL;
        private DevExpress.XtraEditors.TextEdit txtOutgoingPort;
        private DevExpress.XtraEditors.TextEdit txtOutgoingServer;
        private DevExpress.XtraEditors.LabelControl lblOutgoingServer;
        private DevExpress.XtraEditors.LabelControl lblOutgoingHeadLine;
        private DevExpress.XtraEditors.CheckEdit chkOutgoingRequiresAuth;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit txtOutgoingPwd;
        private DevExpress.XtraEditors.TextEdit txtOutgoingUser;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.CheckEdit chkRegisterPopBeforeSend;
        private DevExpress.XtraEditors.CheckEdit chkSameSettingsAsPop;
        private DevExpress.XtraEditors.TextEdit txtReceiverPollingIntervall;
        private DevExpress.XtraEditors.LabelControl lblReceiverIntervall;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit txtRemoveAfterDays;
        private DevExpress.XtraEditors.CheckEdit chkRemoveAfterGivenDays;
        private DevExpress.XtraEditors.CheckEdit chkLeaveCopyOnServer;
        private DevExpress.XtraEditors.LabelControl lblOptionsHeadLine;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
        private Sydefen.Definitions.Mailer.EmailAccountData _EmailData;
        private Sydefen.Definitions.Mailer.EmailAccountData _EmailAccountDataTmp;
        private DevExpress.XtraEditors.SimpleButton btnSetSMTPStandardPort;
        private DevExpress.XtraEditors.SimpleButton btnSetStandardPopPort;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        public Definitions.Mailer.EmailAccountData EditValue
        {
            set
            {
                if (value != null)
                {
                    _EmailData = (Definitions.Mailer.EmailAccountData)value.Clone();
                }
                else
                {
                    _EmailData = new Definitions.Mailer.EmailAccountData();
                }
                _EmailAccountDataTmp = _EmailData;
                FillControl(_EmailData);
            }
            get 
            {
                _EmailData = _EmailAccountDataTmp;
                return _EmailData; 
            }
        }
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.TextEdit txtYourName;
        private DevExpress.XtraEditors.LabelControl lblYourName;
        private DevExpress.XtraEditors.LabelControl lblEmailAddress;
        private DevExpress.XtraEditors.TextEdit txtEmailAddress;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.TextEdit textEditFetchLastDays;
        private DevExpress.XtraEditors.CheckEdit checkEdit_FetchOnlyLatest;
    }
}
