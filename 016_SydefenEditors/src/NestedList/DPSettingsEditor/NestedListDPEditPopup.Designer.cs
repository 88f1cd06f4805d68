namespace Sydefen.Editors.NestedList.DPSettingsEditor
{
    partial class NestedListDPEditPopup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            this.tabEffect = new DevExpress.XtraTab.XtraTabControl();
            this.tabSipAccount = new DevExpress.XtraTab.XtraTabPage();
            this.spinEditDomainPort = new DevExpress.XtraEditors.SpinEdit();
            this.txtUserName = new DevExpress.XtraEditors.TextEdit();
            this.txtRegisterName = new DevExpress.XtraEditors.TextEdit();
            this.txtOutboundProxy = new DevExpress.XtraEditors.TextEdit();
            this.txtPassword = new DevExpress.XtraEditors.TextEdit();
            this.txtDomain = new DevExpress.XtraEditors.TextEdit();
            this.txtDisplayName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.lblGlowBlurRadius = new DevExpress.XtraEditors.LabelControl();
            this.chkRegistrationRequired = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.tabPhoneLine = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl32 = new DevExpress.XtraEditors.LabelControl();
            this.chkRingToneOn = new DevExpress.XtraEditors.CheckEdit();
            this.btnPlayRingToneBack = new DevExpress.XtraEditors.SimpleButton();
            this.btnPlayRingTone = new DevExpress.XtraEditors.SimpleButton();
            this.cmbRingtoneBack = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbRingtone = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl31 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl30 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditKeepAliveInterval = new DevExpress.XtraEditors.SpinEdit();
            this.chkAutoAnswer = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cmbKeepAliveMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tabNetwork = new DevExpress.XtraTab.XtraTabPage();
            this.chkAutoDetectNat = new DevExpress.XtraEditors.CheckEdit();
            this.cmbTransportType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbSRTPMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbLocalIP = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.tabCodecs = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl29 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl28 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl27 = new DevExpress.XtraEditors.LabelControl();
            this.cmbVideoQuality = new DevExpress.XtraEditors.ComboBoxEdit();
            this.treeListVideoCodecs = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.treeListAudioCodecs = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcSelected = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.btnVideoCodecMoveDown = new DevExpress.XtraEditors.SimpleButton();
            this.btnVideoCodecMoveUp = new DevExpress.XtraEditors.SimpleButton();
            this.btnAudioCodecMoveDown = new DevExpress.XtraEditors.SimpleButton();
            this.btnAudioCodecMoveUp = new DevExpress.XtraEditors.SimpleButton();
            this.tabVoiceQuality = new DevExpress.XtraTab.XtraTabPage();
            this.cmbNoiseReductionLevel = new DevExpress.XtraEditors.ComboBoxEdit();
            this.spinEditMaxGain = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditEchoDelay = new DevExpress.XtraEditors.SpinEdit();
            this.chkEchoCancellation = new DevExpress.XtraEditors.CheckEdit();
            this.chkAutoGainControl = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.tabDoorphone = new DevExpress.XtraTab.XtraTabPage();
            this.treeListDoorphoneProperties = new DevExpress.XtraTreeList.TreeList();
            this.tcDisplayName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTxtCameraPassword = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcSIPAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTxtSIPAddress = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcOpenToken = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTxtOpenToken = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcLightSwitchToken = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTxtLightSwitchToken = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcSignalIP = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTxtSignalIP = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcSignalPort = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemSpinEditSignalPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcCameraIP = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTxtCameraIP = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcCameraPort = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemSpinEditCameraPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcCameraUserName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTxtCameraUsername = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcCameraPassword = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.tabDoorphoneDefault = new DevExpress.XtraTab.XtraTabPage();
            this.txtDtmfLight = new DevExpress.XtraEditors.TextEdit();
            this.txtDtmfKey = new DevExpress.XtraEditors.TextEdit();
            this.txtNumber = new DevExpress.XtraEditors.TextEdit();
            this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
            this.tabIPCamera = new DevExpress.XtraTab.XtraTabPage();
            this.spinEditFramesPerSecond = new DevExpress.XtraEditors.SpinEdit();
            this.txtUrl = new DevExpress.XtraEditors.TextEdit();
            this.txtIPCamPassword = new DevExpress.XtraEditors.TextEdit();
            this.txtIPCamUserName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl26 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl24 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.chkAudioCall = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl33 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabEffect)).BeginInit();
            this.tabEffect.SuspendLayout();
            this.tabSipAccount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDomainPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRegisterName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutboundProxy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDomain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisplayName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRegistrationRequired.Properties)).BeginInit();
            this.tabPhoneLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRingToneOn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRingtoneBack.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRingtone.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditKeepAliveInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoAnswer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbKeepAliveMode.Properties)).BeginInit();
            this.tabNetwork.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoDetectNat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTransportType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSRTPMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLocalIP.Properties)).BeginInit();
            this.tabCodecs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbVideoQuality.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListVideoCodecs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListAudioCodecs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.tabVoiceQuality.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbNoiseReductionLevel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMaxGain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditEchoDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEchoCancellation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoGainControl.Properties)).BeginInit();
            this.tabDoorphone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListDoorphoneProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtCameraPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtSIPAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtOpenToken)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtLightSwitchToken)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtSignalIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditSignalPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtCameraIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditCameraPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtCameraUsername)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.tabDoorphoneDefault.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDtmfLight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDtmfKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumber.Properties)).BeginInit();
            this.tabIPCamera.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditFramesPerSecond.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIPCamPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIPCamUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAudioCall.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tabEffect
            // 
            this.tabEffect.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
            this.tabEffect.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabEffect.Location = new System.Drawing.Point(3, 3);
            this.tabEffect.Name = "tabEffect";
            this.tabEffect.SelectedTabPage = this.tabSipAccount;
            this.tabEffect.Size = new System.Drawing.Size(591, 312);
            this.tabEffect.TabIndex = 10;
            this.tabEffect.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabSipAccount,
            this.tabPhoneLine,
            this.tabNetwork,
            this.tabCodecs,
            this.tabVoiceQuality,
            this.tabDoorphone,
            this.tabDoorphoneDefault,
            this.tabIPCamera});
            // 
            // tabSipAccount
            // 
            this.tabSipAccount.Controls.Add(this.spinEditDomainPort);
            this.tabSipAccount.Controls.Add(this.txtUserName);
            this.tabSipAccount.Controls.Add(this.txtRegisterName);
            this.tabSipAccount.Controls.Add(this.txtOutboundProxy);
            this.tabSipAccount.Controls.Add(this.txtPassword);
            this.tabSipAccount.Controls.Add(this.txtDomain);
            this.tabSipAccount.Controls.Add(this.txtDisplayName);
            this.tabSipAccount.Controls.Add(this.labelControl8);
            this.tabSipAccount.Controls.Add(this.labelControl7);
            this.tabSipAccount.Controls.Add(this.labelControl6);
            this.tabSipAccount.Controls.Add(this.labelControl5);
            this.tabSipAccount.Controls.Add(this.labelControl4);
            this.tabSipAccount.Controls.Add(this.labelControl3);
            this.tabSipAccount.Controls.Add(this.lblGlowBlurRadius);
            this.tabSipAccount.Controls.Add(this.chkRegistrationRequired);
            this.tabSipAccount.Controls.Add(this.labelControl2);
            this.tabSipAccount.Name = "tabSipAccount";
            this.tabSipAccount.Size = new System.Drawing.Size(472, 306);
            this.tabSipAccount.Text = "SIP Account";
            // 
            // spinEditDomainPort
            // 
            this.spinEditDomainPort.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditDomainPort.Location = new System.Drawing.Point(230, 178);
            this.spinEditDomainPort.Name = "spinEditDomainPort";
            this.spinEditDomainPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "0", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, false)});
            this.spinEditDomainPort.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditDomainPort.Properties.Mask.EditMask = "d";
            this.spinEditDomainPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEditDomainPort.Size = new System.Drawing.Size(112, 20);
            this.spinEditDomainPort.TabIndex = 5;
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtUserName.Location = new System.Drawing.Point(230, 47);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtUserName.Properties.Mask.IgnoreMaskBlank = false;
            this.txtUserName.Properties.Mask.ShowPlaceHolders = false;
            this.txtUserName.Size = new System.Drawing.Size(124, 20);
            this.txtUserName.TabIndex = 1;
            // 
            // txtRegisterName
            // 
            this.txtRegisterName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtRegisterName.Location = new System.Drawing.Point(230, 79);
            this.txtRegisterName.Name = "txtRegisterName";
            this.txtRegisterName.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtRegisterName.Properties.Mask.IgnoreMaskBlank = false;
            this.txtRegisterName.Properties.Mask.ShowPlaceHolders = false;
            this.txtRegisterName.Size = new System.Drawing.Size(124, 20);
            this.txtRegisterName.TabIndex = 2;
            // 
            // txtOutboundProxy
            // 
            this.txtOutboundProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtOutboundProxy.Location = new System.Drawing.Point(230, 208);
            this.txtOutboundProxy.Name = "txtOutboundProxy";
            this.txtOutboundProxy.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtOutboundProxy.Properties.Mask.IgnoreMaskBlank = false;
            this.txtOutboundProxy.Properties.Mask.ShowPlaceHolders = false;
            this.txtOutboundProxy.Size = new System.Drawing.Size(124, 20);
            this.txtOutboundProxy.TabIndex = 6;
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtPassword.Location = new System.Drawing.Point(230, 111);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtPassword.Properties.Mask.IgnoreMaskBlank = false;
            this.txtPassword.Properties.Mask.ShowPlaceHolders = false;
            this.txtPassword.Properties.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(124, 20);
            this.txtPassword.TabIndex = 3;
            // 
            // txtDomain
            // 
            this.txtDomain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDomain.Location = new System.Drawing.Point(230, 141);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtDomain.Properties.Mask.IgnoreMaskBlank = false;
            this.txtDomain.Properties.Mask.ShowPlaceHolders = false;
            this.txtDomain.Size = new System.Drawing.Size(124, 20);
            this.txtDomain.TabIndex = 4;
            // 
            // txtDisplayName
            // 
            this.txtDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDisplayName.Location = new System.Drawing.Point(230, 17);
            this.txtDisplayName.Name = "txtDisplayName";
            this.txtDisplayName.Properties.Mask.IgnoreMaskBlank = false;
            this.txtDisplayName.Properties.Mask.ShowPlaceHolders = false;
            this.txtDisplayName.Size = new System.Drawing.Size(124, 20);
            this.txtDisplayName.TabIndex = 0;
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(51, 153);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(35, 13);
            this.labelControl8.TabIndex = 36;
            this.labelControl8.Text = "Domain";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(51, 119);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(46, 13);
            this.labelControl7.TabIndex = 35;
            this.labelControl7.Text = "Password";
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(51, 91);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(70, 13);
            this.labelControl6.TabIndex = 34;
            this.labelControl6.Text = "Register Name";
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(51, 185);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(58, 13);
            this.labelControl5.TabIndex = 33;
            this.labelControl5.Text = "Domain Port";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(51, 59);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(52, 13);
            this.labelControl4.TabIndex = 32;
            this.labelControl4.Text = "User Name";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(51, 220);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(79, 13);
            this.labelControl3.TabIndex = 31;
            this.labelControl3.Text = "Outbound Proxy";
            // 
            // lblGlowBlurRadius
            // 
            this.lblGlowBlurRadius.Location = new System.Drawing.Point(51, 29);
            this.lblGlowBlurRadius.Name = "lblGlowBlurRadius";
            this.lblGlowBlurRadius.Size = new System.Drawing.Size(61, 13);
            this.lblGlowBlurRadius.TabIndex = 30;
            this.lblGlowBlurRadius.Text = "DisplayName";
            // 
            // chkRegistrationRequired
            // 
            this.chkRegistrationRequired.Location = new System.Drawing.Point(228, 246);
            this.chkRegistrationRequired.Name = "chkRegistrationRequired";
            this.chkRegistrationRequired.Properties.Caption = "";
            this.chkRegistrationRequired.Size = new System.Drawing.Size(75, 19);
            this.chkRegistrationRequired.TabIndex = 7;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(51, 252);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(104, 13);
            this.labelControl2.TabIndex = 28;
            this.labelControl2.Text = "Registration Required";
            // 
            // tabPhoneLine
            // 
            this.tabPhoneLine.Controls.Add(this.chkAudioCall);
            this.tabPhoneLine.Controls.Add(this.labelControl33);
            this.tabPhoneLine.Controls.Add(this.labelControl32);
            this.tabPhoneLine.Controls.Add(this.chkRingToneOn);
            this.tabPhoneLine.Controls.Add(this.btnPlayRingToneBack);
            this.tabPhoneLine.Controls.Add(this.btnPlayRingTone);
            this.tabPhoneLine.Controls.Add(this.cmbRingtoneBack);
            this.tabPhoneLine.Controls.Add(this.cmbRingtone);
            this.tabPhoneLine.Controls.Add(this.labelControl31);
            this.tabPhoneLine.Controls.Add(this.labelControl30);
            this.tabPhoneLine.Controls.Add(this.spinEditKeepAliveInterval);
            this.tabPhoneLine.Controls.Add(this.chkAutoAnswer);
            this.tabPhoneLine.Controls.Add(this.labelControl10);
            this.tabPhoneLine.Controls.Add(this.labelControl9);
            this.tabPhoneLine.Controls.Add(this.labelControl1);
            this.tabPhoneLine.Controls.Add(this.cmbKeepAliveMode);
            this.tabPhoneLine.Name = "tabPhoneLine";
            this.tabPhoneLine.Size = new System.Drawing.Size(472, 306);
            this.tabPhoneLine.Text = "Phoneline";
            // 
            // labelControl32
            // 
            this.labelControl32.Location = new System.Drawing.Point(65, 239);
            this.labelControl32.Name = "labelControl32";
            this.labelControl32.Size = new System.Drawing.Size(60, 13);
            this.labelControl32.TabIndex = 41;
            this.labelControl32.Text = "Ringtone On";
            // 
            // chkRingToneOn
            // 
            this.chkRingToneOn.Location = new System.Drawing.Point(159, 237);
            this.chkRingToneOn.Name = "chkRingToneOn";
            this.chkRingToneOn.Properties.Caption = "";
            this.chkRingToneOn.Size = new System.Drawing.Size(75, 19);
            this.chkRingToneOn.TabIndex = 40;
            // 
            // btnPlayRingToneBack
            // 
            this.btnPlayRingToneBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPlayRingToneBack.Location = new System.Drawing.Point(409, 212);
            this.btnPlayRingToneBack.Name = "btnPlayRingToneBack";
            this.btnPlayRingToneBack.Size = new System.Drawing.Size(56, 17);
            this.btnPlayRingToneBack.TabIndex = 39;
            this.btnPlayRingToneBack.TabStop = false;
            this.btnPlayRingToneBack.Text = "Play";
            // 
            // btnPlayRingTone
            // 
            this.btnPlayRingTone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPlayRingTone.Location = new System.Drawing.Point(409, 188);
            this.btnPlayRingTone.Name = "btnPlayRingTone";
            this.btnPlayRingTone.Size = new System.Drawing.Size(56, 17);
            this.btnPlayRingTone.TabIndex = 38;
            this.btnPlayRingTone.TabStop = false;
            this.btnPlayRingTone.Text = "Play";
            // 
            // cmbRingtoneBack
            // 
            this.cmbRingtoneBack.Location = new System.Drawing.Point(161, 211);
            this.cmbRingtoneBack.Name = "cmbRingtoneBack";
            this.cmbRingtoneBack.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbRingtoneBack.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbRingtoneBack.Size = new System.Drawing.Size(242, 20);
            this.cmbRingtoneBack.TabIndex = 37;
            // 
            // cmbRingtone
            // 
            this.cmbRingtone.Location = new System.Drawing.Point(161, 185);
            this.cmbRingtone.Name = "cmbRingtone";
            this.cmbRingtone.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbRingtone.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbRingtone.Size = new System.Drawing.Size(242, 20);
            this.cmbRingtone.TabIndex = 36;
            // 
            // labelControl31
            // 
            this.labelControl31.Location = new System.Drawing.Point(65, 214);
            this.labelControl31.Name = "labelControl31";
            this.labelControl31.Size = new System.Drawing.Size(68, 13);
            this.labelControl31.TabIndex = 35;
            this.labelControl31.Text = "Ringtone Back";
            // 
            // labelControl30
            // 
            this.labelControl30.Location = new System.Drawing.Point(65, 188);
            this.labelControl30.Name = "labelControl30";
            this.labelControl30.Size = new System.Drawing.Size(43, 13);
            this.labelControl30.TabIndex = 34;
            this.labelControl30.Text = "Ringtone";
            // 
            // spinEditKeepAliveInterval
            // 
            this.spinEditKeepAliveInterval.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditKeepAliveInterval.Location = new System.Drawing.Point(267, 78);
            this.spinEditKeepAliveInterval.Name = "spinEditKeepAliveInterval";
            this.spinEditKeepAliveInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "0", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", null, null, false)});
            this.spinEditKeepAliveInterval.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditKeepAliveInterval.Properties.Mask.EditMask = "d";
            this.spinEditKeepAliveInterval.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spinEditKeepAliveInterval.Size = new System.Drawing.Size(112, 20);
            this.spinEditKeepAliveInterval.TabIndex = 9;
            // 
            // chkAutoAnswer
            // 
            this.chkAutoAnswer.Location = new System.Drawing.Point(265, 123);
            this.chkAutoAnswer.Name = "chkAutoAnswer";
            this.chkAutoAnswer.Properties.Caption = "";
            this.chkAutoAnswer.Size = new System.Drawing.Size(75, 19);
            this.chkAutoAnswer.TabIndex = 10;
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(65, 125);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(62, 13);
            this.labelControl10.TabIndex = 33;
            this.labelControl10.Text = "Auto Answer";
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(65, 81);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(118, 13);
            this.labelControl9.TabIndex = 32;
            this.labelControl9.Text = "Keep Alive Interval (sec)";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(65, 39);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(79, 13);
            this.labelControl1.TabIndex = 31;
            this.labelControl1.Text = "Keep Alive Mode";
            // 
            // cmbKeepAliveMode
            // 
            this.cmbKeepAliveMode.Location = new System.Drawing.Point(267, 32);
            this.cmbKeepAliveMode.Name = "cmbKeepAliveMode";
            this.cmbKeepAliveMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbKeepAliveMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbKeepAliveMode.Size = new System.Drawing.Size(136, 20);
            this.cmbKeepAliveMode.TabIndex = 8;
            // 
            // tabNetwork
            // 
            this.tabNetwork.Controls.Add(this.chkAutoDetectNat);
            this.tabNetwork.Controls.Add(this.cmbTransportType);
            this.tabNetwork.Controls.Add(this.cmbSRTPMode);
            this.tabNetwork.Controls.Add(this.cmbLocalIP);
            this.tabNetwork.Controls.Add(this.labelControl14);
            this.tabNetwork.Controls.Add(this.labelControl13);
            this.tabNetwork.Controls.Add(this.labelControl12);
            this.tabNetwork.Controls.Add(this.labelControl11);
            this.tabNetwork.Name = "tabNetwork";
            this.tabNetwork.PageVisible = false;
            this.tabNetwork.Size = new System.Drawing.Size(472, 306);
            this.tabNetwork.Text = "Network";
            // 
            // chkAutoDetectNat
            // 
            this.chkAutoDetectNat.Location = new System.Drawing.Point(249, 161);
            this.chkAutoDetectNat.Name = "chkAutoDetectNat";
            this.chkAutoDetectNat.Properties.Caption = "";
            this.chkAutoDetectNat.Size = new System.Drawing.Size(75, 19);
            this.chkAutoDetectNat.TabIndex = 14;
            // 
            // cmbTransportType
            // 
            this.cmbTransportType.Location = new System.Drawing.Point(251, 81);
            this.cmbTransportType.Name = "cmbTransportType";
            this.cmbTransportType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTransportType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbTransportType.Size = new System.Drawing.Size(136, 20);
            this.cmbTransportType.TabIndex = 12;
            // 
            // cmbSRTPMode
            // 
            this.cmbSRTPMode.Location = new System.Drawing.Point(251, 119);
            this.cmbSRTPMode.Name = "cmbSRTPMode";
            this.cmbSRTPMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbSRTPMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbSRTPMode.Size = new System.Drawing.Size(136, 20);
            this.cmbSRTPMode.TabIndex = 13;
            // 
            // cmbLocalIP
            // 
            this.cmbLocalIP.Location = new System.Drawing.Point(251, 45);
            this.cmbLocalIP.Name = "cmbLocalIP";
            this.cmbLocalIP.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLocalIP.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbLocalIP.Size = new System.Drawing.Size(136, 20);
            this.cmbLocalIP.TabIndex = 11;
            // 
            // labelControl14
            // 
            this.labelControl14.Location = new System.Drawing.Point(66, 88);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Size = new System.Drawing.Size(69, 13);
            this.labelControl14.TabIndex = 35;
            this.labelControl14.Text = "Transporttype";
            // 
            // labelControl13
            // 
            this.labelControl13.Location = new System.Drawing.Point(66, 126);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(51, 13);
            this.labelControl13.TabIndex = 34;
            this.labelControl13.Text = "SRTPMode";
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(66, 167);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(81, 13);
            this.labelControl12.TabIndex = 33;
            this.labelControl12.Text = "Auto Detect NAT";
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(66, 52);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(37, 13);
            this.labelControl11.TabIndex = 32;
            this.labelControl11.Text = "Local IP";
            // 
            // tabCodecs
            // 
            this.tabCodecs.Controls.Add(this.labelControl29);
            this.tabCodecs.Controls.Add(this.labelControl28);
            this.tabCodecs.Controls.Add(this.labelControl27);
            this.tabCodecs.Controls.Add(this.cmbVideoQuality);
            this.tabCodecs.Controls.Add(this.treeListVideoCodecs);
            this.tabCodecs.Controls.Add(this.treeListAudioCodecs);
            this.tabCodecs.Controls.Add(this.btnVideoCodecMoveDown);
            this.tabCodecs.Controls.Add(this.btnVideoCodecMoveUp);
            this.tabCodecs.Controls.Add(this.btnAudioCodecMoveDown);
            this.tabCodecs.Controls.Add(this.btnAudioCodecMoveUp);
            this.tabCodecs.Name = "tabCodecs";
            this.tabCodecs.PageVisible = false;
            this.tabCodecs.Size = new System.Drawing.Size(472, 306);
            this.tabCodecs.Text = "Codecs";
            // 
            // labelControl29
            // 
            this.labelControl29.Location = new System.Drawing.Point(267, 24);
            this.labelControl29.Name = "labelControl29";
            this.labelControl29.Size = new System.Drawing.Size(68, 13);
            this.labelControl29.TabIndex = 35;
            this.labelControl29.Text = "Video Codecs:";
            // 
            // labelControl28
            // 
            this.labelControl28.Location = new System.Drawing.Point(19, 24);
            this.labelControl28.Name = "labelControl28";
            this.labelControl28.Size = new System.Drawing.Size(69, 13);
            this.labelControl28.TabIndex = 34;
            this.labelControl28.Text = "Audio Codecs:";
            // 
            // labelControl27
            // 
            this.labelControl27.Location = new System.Drawing.Point(267, 250);
            this.labelControl27.Name = "labelControl27";
            this.labelControl27.Size = new System.Drawing.Size(63, 13);
            this.labelControl27.TabIndex = 33;
            this.labelControl27.Text = "Video Quality";
            // 
            // cmbVideoQuality
            // 
            this.cmbVideoQuality.Location = new System.Drawing.Point(338, 247);
            this.cmbVideoQuality.Name = "cmbVideoQuality";
            this.cmbVideoQuality.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbVideoQuality.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbVideoQuality.Size = new System.Drawing.Size(123, 20);
            this.cmbVideoQuality.TabIndex = 14;
            // 
            // treeListVideoCodecs
            // 
            this.treeListVideoCodecs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListVideoCodecs.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2});
            this.treeListVideoCodecs.Location = new System.Drawing.Point(267, 85);
            this.treeListVideoCodecs.Name = "treeListVideoCodecs";
            this.treeListVideoCodecs.OptionsBehavior.PopulateServiceColumns = true;
            this.treeListVideoCodecs.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit3,
            this.repositoryItemCheckEdit2});
            this.treeListVideoCodecs.Size = new System.Drawing.Size(194, 137);
            this.treeListVideoCodecs.TabIndex = 13;
            this.treeListVideoCodecs.TabStop = false;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Name";
            this.treeListColumn1.ColumnEdit = this.repositoryItemTextEdit3;
            this.treeListColumn1.FieldName = "Name";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 82;
            // 
            // repositoryItemTextEdit3
            // 
            this.repositoryItemTextEdit3.AllowFocused = false;
            this.repositoryItemTextEdit3.AutoHeight = false;
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            this.repositoryItemTextEdit3.ReadOnly = true;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "Selected";
            this.treeListColumn2.ColumnEdit = this.repositoryItemCheckEdit2;
            this.treeListColumn2.FieldName = "Selected";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 1;
            this.treeListColumn2.Width = 94;
            // 
            // repositoryItemCheckEdit2
            // 
            this.repositoryItemCheckEdit2.AutoHeight = false;
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // treeListAudioCodecs
            // 
            this.treeListAudioCodecs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListAudioCodecs.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcSelected});
            this.treeListAudioCodecs.Location = new System.Drawing.Point(13, 85);
            this.treeListAudioCodecs.Name = "treeListAudioCodecs";
            this.treeListAudioCodecs.OptionsBehavior.PopulateServiceColumns = true;
            this.treeListAudioCodecs.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit2,
            this.repositoryItemCheckEdit1});
            this.treeListAudioCodecs.Size = new System.Drawing.Size(194, 213);
            this.treeListAudioCodecs.TabIndex = 12;
            this.treeListAudioCodecs.TabStop = false;
            // 
            // tcName
            // 
            this.tcName.Caption = "Name";
            this.tcName.ColumnEdit = this.repositoryItemTextEdit2;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.Visible = true;
            this.tcName.VisibleIndex = 0;
            this.tcName.Width = 82;
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AllowFocused = false;
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.HideSelection = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEdit2.ReadOnly = true;
            // 
            // tcSelected
            // 
            this.tcSelected.Caption = "Selected";
            this.tcSelected.ColumnEdit = this.repositoryItemCheckEdit1;
            this.tcSelected.FieldName = "Selected";
            this.tcSelected.Name = "tcSelected";
            this.tcSelected.Visible = true;
            this.tcSelected.VisibleIndex = 1;
            this.tcSelected.Width = 94;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // btnVideoCodecMoveDown
            // 
            this.btnVideoCodecMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnVideoCodecMoveDown.Location = new System.Drawing.Point(392, 55);
            this.btnVideoCodecMoveDown.Name = "btnVideoCodecMoveDown";
            this.btnVideoCodecMoveDown.Size = new System.Drawing.Size(69, 24);
            this.btnVideoCodecMoveDown.TabIndex = 11;
            this.btnVideoCodecMoveDown.TabStop = false;
            this.btnVideoCodecMoveDown.Text = "Move Down";
            // 
            // btnVideoCodecMoveUp
            // 
            this.btnVideoCodecMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnVideoCodecMoveUp.Location = new System.Drawing.Point(267, 55);
            this.btnVideoCodecMoveUp.Name = "btnVideoCodecMoveUp";
            this.btnVideoCodecMoveUp.Size = new System.Drawing.Size(69, 24);
            this.btnVideoCodecMoveUp.TabIndex = 10;
            this.btnVideoCodecMoveUp.TabStop = false;
            this.btnVideoCodecMoveUp.Text = "Move Up";
            // 
            // btnAudioCodecMoveDown
            // 
            this.btnAudioCodecMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAudioCodecMoveDown.Location = new System.Drawing.Point(138, 55);
            this.btnAudioCodecMoveDown.Name = "btnAudioCodecMoveDown";
            this.btnAudioCodecMoveDown.Size = new System.Drawing.Size(69, 24);
            this.btnAudioCodecMoveDown.TabIndex = 9;
            this.btnAudioCodecMoveDown.TabStop = false;
            this.btnAudioCodecMoveDown.Text = "Move Down";
            // 
            // btnAudioCodecMoveUp
            // 
            this.btnAudioCodecMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAudioCodecMoveUp.Location = new System.Drawing.Point(13, 55);
            this.btnAudioCodecMoveUp.Name = "btnAudioCodecMoveUp";
            this.btnAudioCodecMoveUp.Size = new System.Drawing.Size(69, 24);
            this.btnAudioCodecMoveUp.TabIndex = 8;
            this.btnAudioCodecMoveUp.TabStop = false;
            this.btnAudioCodecMoveUp.Text = "Move Up";
            // 
            // tabVoiceQuality
            // 
            this.tabVoiceQuality.Controls.Add(this.cmbNoiseReductionLevel);
            this.tabVoiceQuality.Controls.Add(this.spinEditMaxGain);
            this.tabVoiceQuality.Controls.Add(this.spinEditEchoDelay);
            this.tabVoiceQuality.Controls.Add(this.chkEchoCancellation);
            this.tabVoiceQuality.Controls.Add(this.chkAutoGainControl);
            this.tabVoiceQuality.Controls.Add(this.labelControl19);
            this.tabVoiceQuality.Controls.Add(this.labelControl18);
            this.tabVoiceQuality.Controls.Add(this.labelControl17);
            this.tabVoiceQuality.Controls.Add(this.labelControl16);
            this.tabVoiceQuality.Controls.Add(this.labelControl15);
            this.tabVoiceQuality.Name = "tabVoiceQuality";
            this.tabVoiceQuality.PageVisible = false;
            this.tabVoiceQuality.Size = new System.Drawing.Size(472, 306);
            this.tabVoiceQuality.Text = "Voice Quality";
            // 
            // cmbNoiseReductionLevel
            // 
            this.cmbNoiseReductionLevel.Location = new System.Drawing.Point(203, 199);
            this.cmbNoiseReductionLevel.Name = "cmbNoiseReductionLevel";
            this.cmbNoiseReductionLevel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbNoiseReductionLevel.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbNoiseReductionLevel.Size = new System.Drawing.Size(136, 20);
            this.cmbNoiseReductionLevel.TabIndex = 19;
            // 
            // spinEditMaxGain
            // 
            this.spinEditMaxGain.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditMaxGain.Location = new System.Drawing.Point(203, 161);
            this.spinEditMaxGain.Name = "spinEditMaxGain";
            this.spinEditMaxGain.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "0", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "", null, null, false)});
            this.spinEditMaxGain.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditMaxGain.Properties.Mask.EditMask = "d";
            this.spinEditMaxGain.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spinEditMaxGain.Size = new System.Drawing.Size(112, 20);
            this.spinEditMaxGain.TabIndex = 18;
            // 
            // spinEditEchoDelay
            // 
            this.spinEditEchoDelay.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditEchoDelay.Location = new System.Drawing.Point(203, 122);
            this.spinEditEchoDelay.Name = "spinEditEchoDelay";
            this.spinEditEchoDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "0", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, "", null, null, false)});
            this.spinEditEchoDelay.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditEchoDelay.Properties.Mask.EditMask = "d";
            this.spinEditEchoDelay.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spinEditEchoDelay.Size = new System.Drawing.Size(112, 20);
            this.spinEditEchoDelay.TabIndex = 17;
            // 
            // chkEchoCancellation
            // 
            this.chkEchoCancellation.Location = new System.Drawing.Point(201, 54);
            this.chkEchoCancellation.Name = "chkEchoCancellation";
            this.chkEchoCancellation.Properties.Caption = "";
            this.chkEchoCancellation.Size = new System.Drawing.Size(75, 19);
            this.chkEchoCancellation.TabIndex = 15;
            // 
            // chkAutoGainControl
            // 
            this.chkAutoGainControl.Location = new System.Drawing.Point(201, 87);
            this.chkAutoGainControl.Name = "chkAutoGainControl";
            this.chkAutoGainControl.Properties.Caption = "";
            this.chkAutoGainControl.Size = new System.Drawing.Size(75, 19);
            this.chkAutoGainControl.TabIndex = 16;
            // 
            // labelControl19
            // 
            this.labelControl19.Location = new System.Drawing.Point(63, 89);
            this.labelControl19.Name = "labelControl19";
            this.labelControl19.Size = new System.Drawing.Size(85, 13);
            this.labelControl19.TabIndex = 37;
            this.labelControl19.Text = "Auto Gain Control";
            // 
            // labelControl18
            // 
            this.labelControl18.Location = new System.Drawing.Point(63, 129);
            this.labelControl18.Name = "labelControl18";
            this.labelControl18.Size = new System.Drawing.Size(53, 13);
            this.labelControl18.TabIndex = 36;
            this.labelControl18.Text = "Echo Delay";
            // 
            // labelControl17
            // 
            this.labelControl17.Location = new System.Drawing.Point(63, 168);
            this.labelControl17.Name = "labelControl17";
            this.labelControl17.Size = new System.Drawing.Size(44, 13);
            this.labelControl17.TabIndex = 35;
            this.labelControl17.Text = "Max Gain";
            // 
            // labelControl16
            // 
            this.labelControl16.Location = new System.Drawing.Point(63, 206);
            this.labelControl16.Name = "labelControl16";
            this.labelControl16.Size = new System.Drawing.Size(105, 13);
            this.labelControl16.TabIndex = 34;
            this.labelControl16.Text = "Noise Reduction Level";
            // 
            // labelControl15
            // 
            this.labelControl15.Location = new System.Drawing.Point(63, 56);
            this.labelControl15.Name = "labelControl15";
            this.labelControl15.Size = new System.Drawing.Size(84, 13);
            this.labelControl15.TabIndex = 33;
            this.labelControl15.Text = "Echo Cancellation";
            // 
            // tabDoorphone
            // 
            this.tabDoorphone.Controls.Add(this.treeListDoorphoneProperties);
            this.tabDoorphone.Controls.Add(this.barDockControlLeft);
            this.tabDoorphone.Controls.Add(this.barDockControlRight);
            this.tabDoorphone.Controls.Add(this.barDockControlBottom);
            this.tabDoorphone.Controls.Add(this.barDockControlTop);
            this.tabDoorphone.Name = "tabDoorphone";
            this.tabDoorphone.PageVisible = false;
            this.tabDoorphone.Size = new System.Drawing.Size(472, 306);
            this.tabDoorphone.Text = "Doorphone";
            // 
            // treeListDoorphoneProperties
            // 
            this.treeListDoorphoneProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListDoorphoneProperties.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcDisplayName,
            this.tcSIPAddress,
            this.tcOpenToken,
            this.tcLightSwitchToken,
            this.tcSignalIP,
            this.tcSignalPort,
            this.tcCameraIP,
            this.tcCameraPort,
            this.tcCameraUserName,
            this.tcCameraPassword});
            this.treeListDoorphoneProperties.HorzScrollVisibility = DevExpress.XtraTreeList.ScrollVisibility.Always;
            this.treeListDoorphoneProperties.Location = new System.Drawing.Point(3, 27);
            this.treeListDoorphoneProperties.Name = "treeListDoorphoneProperties";
            this.treeListDoorphoneProperties.OptionsBehavior.PopulateServiceColumns = true;
            this.treeListDoorphoneProperties.OptionsView.AutoWidth = false;
            this.treeListDoorphoneProperties.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemTxtCameraPassword,
            this.repItemTxtSIPAddress,
            this.repItemTxtOpenToken,
            this.repItemTxtLightSwitchToken,
            this.repItemTxtSignalIP,
            this.repItemSpinEditSignalPort,
            this.repItemTxtCameraIP,
            this.repItemSpinEditCameraPort,
            this.repItemTxtCameraUsername,
            this.repositoryItemTextEdit1});
            this.treeListDoorphoneProperties.Size = new System.Drawing.Size(470, 278);
            this.treeListDoorphoneProperties.TabIndex = 5;
            this.treeListDoorphoneProperties.TabStop = false;
            // 
            // tcDisplayName
            // 
            this.tcDisplayName.Caption = "Displayname";
            this.tcDisplayName.ColumnEdit = this.repItemTxtCameraPassword;
            this.tcDisplayName.FieldName = "Name";
            this.tcDisplayName.MinWidth = 68;
            this.tcDisplayName.Name = "tcDisplayName";
            this.tcDisplayName.Visible = true;
            this.tcDisplayName.VisibleIndex = 0;
            this.tcDisplayName.Width = 68;
            // 
            // repItemTxtCameraPassword
            // 
            this.repItemTxtCameraPassword.AutoHeight = false;
            this.repItemTxtCameraPassword.Name = "repItemTxtCameraPassword";
            // 
            // tcSIPAddress
            // 
            this.tcSIPAddress.Caption = "SIP Address";
            this.tcSIPAddress.ColumnEdit = this.repItemTxtSIPAddress;
            this.tcSIPAddress.FieldName = "SIP Address";
            this.tcSIPAddress.MinWidth = 68;
            this.tcSIPAddress.Name = "tcSIPAddress";
            this.tcSIPAddress.Visible = true;
            this.tcSIPAddress.VisibleIndex = 1;
            this.tcSIPAddress.Width = 68;
            // 
            // repItemTxtSIPAddress
            // 
            this.repItemTxtSIPAddress.AutoHeight = false;
            this.repItemTxtSIPAddress.Name = "repItemTxtSIPAddress";
            // 
            // tcOpenToken
            // 
            this.tcOpenToken.Caption = "Open Token";
            this.tcOpenToken.ColumnEdit = this.repItemTxtOpenToken;
            this.tcOpenToken.FieldName = "Open Token";
            this.tcOpenToken.MinWidth = 68;
            this.tcOpenToken.Name = "tcOpenToken";
            this.tcOpenToken.Visible = true;
            this.tcOpenToken.VisibleIndex = 2;
            this.tcOpenToken.Width = 68;
            // 
            // repItemTxtOpenToken
            // 
            this.repItemTxtOpenToken.AutoHeight = false;
            this.repItemTxtOpenToken.Name = "repItemTxtOpenToken";
            // 
            // tcLightSwitchToken
            // 
            this.tcLightSwitchToken.Caption = "Light Switch Token";
            this.tcLightSwitchToken.ColumnEdit = this.repItemTxtLightSwitchToken;
            this.tcLightSwitchToken.FieldName = "Light Switch Token";
            this.tcLightSwitchToken.MinWidth = 68;
            this.tcLightSwitchToken.Name = "tcLightSwitchToken";
            this.tcLightSwitchToken.Visible = true;
            this.tcLightSwitchToken.VisibleIndex = 3;
            this.tcLightSwitchToken.Width = 99;
            // 
            // repItemTxtLightSwitchToken
            // 
            this.repItemTxtLightSwitchToken.AutoHeight = false;
            this.repItemTxtLightSwitchToken.Name = "repItemTxtLightSwitchToken";
            // 
            // tcSignalIP
            // 
            this.tcSignalIP.Caption = "Signal IP";
            this.tcSignalIP.ColumnEdit = this.repItemTxtSignalIP;
            this.tcSignalIP.FieldName = "Signal IP";
            this.tcSignalIP.MinWidth = 68;
            this.tcSignalIP.Name = "tcSignalIP";
            this.tcSignalIP.Visible = true;
            this.tcSignalIP.VisibleIndex = 4;
            this.tcSignalIP.Width = 68;
            // 
            // repItemTxtSignalIP
            // 
            this.repItemTxtSignalIP.AutoHeight = false;
            this.repItemTxtSignalIP.Name = "repItemTxtSignalIP";
            // 
            // tcSignalPort
            // 
            this.tcSignalPort.Caption = "Signal Port";
            this.tcSignalPort.ColumnEdit = this.repItemSpinEditSignalPort;
            this.tcSignalPort.FieldName = "Signal Port";
            this.tcSignalPort.MinWidth = 68;
            this.tcSignalPort.Name = "tcSignalPort";
            this.tcSignalPort.Visible = true;
            this.tcSignalPort.VisibleIndex = 5;
            this.tcSignalPort.Width = 68;
            // 
            // repItemSpinEditSignalPort
            // 
            this.repItemSpinEditSignalPort.AutoHeight = false;
            this.repItemSpinEditSignalPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemSpinEditSignalPort.Name = "repItemSpinEditSignalPort";
            // 
            // tcCameraIP
            // 
            this.tcCameraIP.Caption = "Camera IP";
            this.tcCameraIP.ColumnEdit = this.repItemTxtCameraIP;
            this.tcCameraIP.FieldName = "Camera IP";
            this.tcCameraIP.MinWidth = 68;
            this.tcCameraIP.Name = "tcCameraIP";
            this.tcCameraIP.Visible = true;
            this.tcCameraIP.VisibleIndex = 6;
            this.tcCameraIP.Width = 68;
            // 
            // repItemTxtCameraIP
            // 
            this.repItemTxtCameraIP.AutoHeight = false;
            this.repItemTxtCameraIP.Name = "repItemTxtCameraIP";
            // 
            // tcCameraPort
            // 
            this.tcCameraPort.Caption = "Frames Per Second";
            this.tcCameraPort.ColumnEdit = this.repItemSpinEditCameraPort;
            this.tcCameraPort.FieldName = "Camera Port";
            this.tcCameraPort.MinWidth = 68;
            this.tcCameraPort.Name = "tcCameraPort";
            this.tcCameraPort.Visible = true;
            this.tcCameraPort.VisibleIndex = 9;
            this.tcCameraPort.Width = 68;
            // 
            // repItemSpinEditCameraPort
            // 
            this.repItemSpinEditCameraPort.AutoHeight = false;
            this.repItemSpinEditCameraPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemSpinEditCameraPort.Name = "repItemSpinEditCameraPort";
            // 
            // tcCameraUserName
            // 
            this.tcCameraUserName.Caption = "Camera Username";
            this.tcCameraUserName.ColumnEdit = this.repItemTxtCameraUsername;
            this.tcCameraUserName.FieldName = "Camera Username";
            this.tcCameraUserName.MinWidth = 98;
            this.tcCameraUserName.Name = "tcCameraUserName";
            this.tcCameraUserName.Visible = true;
            this.tcCameraUserName.VisibleIndex = 7;
            this.tcCameraUserName.Width = 98;
            // 
            // repItemTxtCameraUsername
            // 
            this.repItemTxtCameraUsername.AutoHeight = false;
            this.repItemTxtCameraUsername.Name = "repItemTxtCameraUsername";
            // 
            // tcCameraPassword
            // 
            this.tcCameraPassword.Caption = "Camera Password";
            this.tcCameraPassword.ColumnEdit = this.repositoryItemTextEdit1;
            this.tcCameraPassword.FieldName = "Camera Password";
            this.tcCameraPassword.MinWidth = 98;
            this.tcCameraPassword.Name = "tcCameraPassword";
            this.tcCameraPassword.Visible = true;
            this.tcCameraPassword.VisibleIndex = 8;
            this.tcCameraPassword.Width = 98;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 277);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(472, 29);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 277);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 306);
            this.barDockControlBottom.Size = new System.Drawing.Size(472, 0);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(472, 29);
            // 
            // tabDoorphoneDefault
            // 
            this.tabDoorphoneDefault.Controls.Add(this.txtDtmfLight);
            this.tabDoorphoneDefault.Controls.Add(this.txtDtmfKey);
            this.tabDoorphoneDefault.Controls.Add(this.txtNumber);
            this.tabDoorphoneDefault.Controls.Add(this.labelControl22);
            this.tabDoorphoneDefault.Controls.Add(this.labelControl21);
            this.tabDoorphoneDefault.Controls.Add(this.labelControl20);
            this.tabDoorphoneDefault.Name = "tabDoorphoneDefault";
            this.tabDoorphoneDefault.Size = new System.Drawing.Size(472, 306);
            this.tabDoorphoneDefault.Text = "Doorphone (Default)";
            // 
            // txtDtmfLight
            // 
            this.txtDtmfLight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDtmfLight.Location = new System.Drawing.Point(224, 153);
            this.txtDtmfLight.Name = "txtDtmfLight";
            this.txtDtmfLight.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtDtmfLight.Properties.Mask.IgnoreMaskBlank = false;
            this.txtDtmfLight.Properties.Mask.ShowPlaceHolders = false;
            this.txtDtmfLight.Size = new System.Drawing.Size(124, 20);
            this.txtDtmfLight.TabIndex = 22;
            // 
            // txtDtmfKey
            // 
            this.txtDtmfKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDtmfKey.Location = new System.Drawing.Point(224, 106);
            this.txtDtmfKey.Name = "txtDtmfKey";
            this.txtDtmfKey.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtDtmfKey.Properties.Mask.IgnoreMaskBlank = false;
            this.txtDtmfKey.Properties.Mask.ShowPlaceHolders = false;
            this.txtDtmfKey.Size = new System.Drawing.Size(124, 20);
            this.txtDtmfKey.TabIndex = 21;
            // 
            // txtNumber
            // 
            this.txtNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtNumber.Location = new System.Drawing.Point(224, 60);
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtNumber.Properties.Mask.IgnoreMaskBlank = false;
            this.txtNumber.Properties.Mask.ShowPlaceHolders = false;
            this.txtNumber.Size = new System.Drawing.Size(124, 20);
            this.txtNumber.TabIndex = 20;
            // 
            // labelControl22
            // 
            this.labelControl22.Location = new System.Drawing.Point(78, 67);
            this.labelControl22.Name = "labelControl22";
            this.labelControl22.Size = new System.Drawing.Size(37, 13);
            this.labelControl22.TabIndex = 39;
            this.labelControl22.Text = "Number";
            // 
            // labelControl21
            // 
            this.labelControl21.Location = new System.Drawing.Point(78, 113);
            this.labelControl21.Name = "labelControl21";
            this.labelControl21.Size = new System.Drawing.Size(44, 13);
            this.labelControl21.TabIndex = 38;
            this.labelControl21.Text = "Dtmf Key";
            // 
            // labelControl20
            // 
            this.labelControl20.Location = new System.Drawing.Point(78, 160);
            this.labelControl20.Name = "labelControl20";
            this.labelControl20.Size = new System.Drawing.Size(49, 13);
            this.labelControl20.TabIndex = 37;
            this.labelControl20.Text = "Dtmf Light";
            // 
            // tabIPCamera
            // 
            this.tabIPCamera.Controls.Add(this.spinEditFramesPerSecond);
            this.tabIPCamera.Controls.Add(this.txtUrl);
            this.tabIPCamera.Controls.Add(this.txtIPCamPassword);
            this.tabIPCamera.Controls.Add(this.txtIPCamUserName);
            this.tabIPCamera.Controls.Add(this.labelControl26);
            this.tabIPCamera.Controls.Add(this.labelControl25);
            this.tabIPCamera.Controls.Add(this.labelControl24);
            this.tabIPCamera.Controls.Add(this.labelControl23);
            this.tabIPCamera.Name = "tabIPCamera";
            this.tabIPCamera.Size = new System.Drawing.Size(472, 306);
            this.tabIPCamera.Text = "IP Camera";
            // 
            // spinEditFramesPerSecond
            // 
            this.spinEditFramesPerSecond.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditFramesPerSecond.Location = new System.Drawing.Point(200, 84);
            this.spinEditFramesPerSecond.Name = "spinEditFramesPerSecond";
            this.spinEditFramesPerSecond.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "0", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, "", null, null, false)});
            this.spinEditFramesPerSecond.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditFramesPerSecond.Properties.Mask.EditMask = "d";
            this.spinEditFramesPerSecond.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spinEditFramesPerSecond.Size = new System.Drawing.Size(124, 20);
            this.spinEditFramesPerSecond.TabIndex = 24;
            // 
            // txtUrl
            // 
            this.txtUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtUrl.Location = new System.Drawing.Point(200, 38);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtUrl.Properties.Mask.IgnoreMaskBlank = false;
            this.txtUrl.Properties.Mask.ShowPlaceHolders = false;
            this.txtUrl.Size = new System.Drawing.Size(124, 20);
            this.txtUrl.TabIndex = 23;
            // 
            // txtIPCamPassword
            // 
            this.txtIPCamPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtIPCamPassword.Location = new System.Drawing.Point(200, 184);
            this.txtIPCamPassword.Name = "txtIPCamPassword";
            this.txtIPCamPassword.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtIPCamPassword.Properties.Mask.IgnoreMaskBlank = false;
            this.txtIPCamPassword.Properties.Mask.ShowPlaceHolders = false;
            this.txtIPCamPassword.Size = new System.Drawing.Size(124, 20);
            this.txtIPCamPassword.TabIndex = 26;
            // 
            // txtIPCamUserName
            // 
            this.txtIPCamUserName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtIPCamUserName.Location = new System.Drawing.Point(200, 133);
            this.txtIPCamUserName.Name = "txtIPCamUserName";
            this.txtIPCamUserName.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtIPCamUserName.Properties.Mask.IgnoreMaskBlank = false;
            this.txtIPCamUserName.Properties.Mask.ShowPlaceHolders = false;
            this.txtIPCamUserName.Size = new System.Drawing.Size(124, 20);
            this.txtIPCamUserName.TabIndex = 25;
            // 
            // labelControl26
            // 
            this.labelControl26.Location = new System.Drawing.Point(66, 45);
            this.labelControl26.Name = "labelControl26";
            this.labelControl26.Size = new System.Drawing.Size(13, 13);
            this.labelControl26.TabIndex = 43;
            this.labelControl26.Text = "Url";
            // 
            // labelControl25
            // 
            this.labelControl25.Location = new System.Drawing.Point(66, 91);
            this.labelControl25.Name = "labelControl25";
            this.labelControl25.Size = new System.Drawing.Size(92, 13);
            this.labelControl25.TabIndex = 42;
            this.labelControl25.Text = "Frames per Second";
            // 
            // labelControl24
            // 
            this.labelControl24.Location = new System.Drawing.Point(66, 140);
            this.labelControl24.Name = "labelControl24";
            this.labelControl24.Size = new System.Drawing.Size(48, 13);
            this.labelControl24.TabIndex = 41;
            this.labelControl24.Text = "Username";
            // 
            // labelControl23
            // 
            this.labelControl23.Location = new System.Drawing.Point(66, 191);
            this.labelControl23.Name = "labelControl23";
            this.labelControl23.Size = new System.Drawing.Size(46, 13);
            this.labelControl23.TabIndex = 40;
            this.labelControl23.Text = "Password";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(514, 321);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btn_Ok
            // 
            this.btn_Ok.Location = new System.Drawing.Point(347, 321);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(75, 23);
            this.btn_Ok.TabIndex = 11;
            this.btn_Ok.Text = "&Ok";
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // chkAudioCall
            // 
            this.chkAudioCall.Location = new System.Drawing.Point(265, 151);
            this.chkAudioCall.Name = "chkAudioCall";
            this.chkAudioCall.Properties.Caption = "";
            this.chkAudioCall.Size = new System.Drawing.Size(75, 19);
            this.chkAudioCall.TabIndex = 42;
            // 
            // labelControl33
            // 
            this.labelControl33.Location = new System.Drawing.Point(65, 153);
            this.labelControl33.Name = "labelControl33";
            this.labelControl33.Size = new System.Drawing.Size(77, 13);
            this.labelControl33.TabIndex = 43;
            this.labelControl33.Text = "Only Audio Calls";
            // 
            // NestedListDPEditPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.tabEffect);
            this.Name = "NestedListDPEditPopup";
            this.Size = new System.Drawing.Size(597, 353);
            ((System.ComponentModel.ISupportInitialize)(this.tabEffect)).EndInit();
            this.tabEffect.ResumeLayout(false);
            this.tabSipAccount.ResumeLayout(false);
            this.tabSipAccount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDomainPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRegisterName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOutboundProxy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDomain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisplayName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRegistrationRequired.Properties)).EndInit();
            this.tabPhoneLine.ResumeLayout(false);
            this.tabPhoneLine.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRingToneOn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRingtoneBack.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRingtone.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditKeepAliveInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoAnswer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbKeepAliveMode.Properties)).EndInit();
            this.tabNetwork.ResumeLayout(false);
            this.tabNetwork.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoDetectNat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTransportType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSRTPMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLocalIP.Properties)).EndInit();
            this.tabCodecs.ResumeLayout(false);
            this.tabCodecs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbVideoQuality.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListVideoCodecs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListAudioCodecs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.tabVoiceQuality.ResumeLayout(false);
            this.tabVoiceQuality.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbNoiseReductionLevel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMaxGain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditEchoDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEchoCancellation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoGainControl.Properties)).EndInit();
            this.tabDoorphone.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListDoorphoneProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtCameraPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtSIPAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtOpenToken)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtLightSwitchToken)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtSignalIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditSignalPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtCameraIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditCameraPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTxtCameraUsername)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.tabDoorphoneDefault.ResumeLayout(false);
            this.tabDoorphoneDefault.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDtmfLight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDtmfKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumber.Properties)).EndInit();
            this.tabIPCamera.ResumeLayout(false);
            this.tabIPCamera.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditFramesPerSecond.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIPCamPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIPCamUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAudioCall.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl tabEffect;
        private DevExpress.XtraTab.XtraTabPage tabSipAccount;
        private DevExpress.XtraEditors.SpinEdit spinEditDomainPort;
        private DevExpress.XtraEditors.TextEdit txtUserName;
        private DevExpress.XtraEditors.TextEdit txtRegisterName;
        private DevExpress.XtraEditors.TextEdit txtOutboundProxy;
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private DevExpress.XtraEditors.TextEdit txtDomain;
        private DevExpress.XtraEditors.TextEdit txtDisplayName;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl lblGlowBlurRadius;
        private DevExpress.XtraEditors.CheckEdit chkRegistrationRequired;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraTab.XtraTabPage tabPhoneLine;
        private DevExpress.XtraEditors.LabelControl labelControl32;
        private DevExpress.XtraEditors.CheckEdit chkRingToneOn;
        private DevExpress.XtraEditors.SimpleButton btnPlayRingToneBack;
        private DevExpress.XtraEditors.SimpleButton btnPlayRingTone;
        private DevExpress.XtraEditors.ComboBoxEdit cmbRingtoneBack;
        private DevExpress.XtraEditors.ComboBoxEdit cmbRingtone;
        private DevExpress.XtraEditors.LabelControl labelControl31;
        private DevExpress.XtraEditors.LabelControl labelControl30;
        private DevExpress.XtraEditors.SpinEdit spinEditKeepAliveInterval;
        private DevExpress.XtraEditors.CheckEdit chkAutoAnswer;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit cmbKeepAliveMode;
        private DevExpress.XtraTab.XtraTabPage tabNetwork;
        private DevExpress.XtraEditors.CheckEdit chkAutoDetectNat;
        private DevExpress.XtraEditors.ComboBoxEdit cmbTransportType;
        private DevExpress.XtraEditors.ComboBoxEdit cmbSRTPMode;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLocalIP;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraTab.XtraTabPage tabCodecs;
        private DevExpress.XtraEditors.LabelControl labelControl29;
        private DevExpress.XtraEditors.LabelControl labelControl28;
        private DevExpress.XtraEditors.LabelControl labelControl27;
        private DevExpress.XtraEditors.ComboBoxEdit cmbVideoQuality;
        private DevExpress.XtraTreeList.TreeList treeListVideoCodecs;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraTreeList.TreeList treeListAudioCodecs;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSelected;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.SimpleButton btnVideoCodecMoveDown;
        private DevExpress.XtraEditors.SimpleButton btnVideoCodecMoveUp;
        private DevExpress.XtraEditors.SimpleButton btnAudioCodecMoveDown;
        private DevExpress.XtraEditors.SimpleButton btnAudioCodecMoveUp;
        private DevExpress.XtraTab.XtraTabPage tabVoiceQuality;
        private DevExpress.XtraEditors.ComboBoxEdit cmbNoiseReductionLevel;
        private DevExpress.XtraEditors.SpinEdit spinEditMaxGain;
        private DevExpress.XtraEditors.SpinEdit spinEditEchoDelay;
        private DevExpress.XtraEditors.CheckEdit chkEchoCancellation;
        private DevExpress.XtraEditors.CheckEdit chkAutoGainControl;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraTab.XtraTabPage tabDoorphone;
        private DevExpress.XtraTreeList.TreeList treeListDoorphoneProperties;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDisplayName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtCameraPassword;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSIPAddress;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtSIPAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcOpenToken;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtOpenToken;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLightSwitchToken;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtLightSwitchToken;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSignalIP;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtSignalIP;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSignalPort;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditSignalPort;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCameraIP;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtCameraIP;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCameraPort;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditCameraPort;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCameraUserName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtCameraUsername;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCameraPassword;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraTab.XtraTabPage tabDoorphoneDefault;
        private DevExpress.XtraEditors.TextEdit txtDtmfLight;
        private DevExpress.XtraEditors.TextEdit txtDtmfKey;
        private DevExpress.XtraEditors.TextEdit txtNumber;
        private DevExpress.XtraEditors.LabelControl labelControl22;
        private DevExpress.XtraEditors.LabelControl labelControl21;
        private DevExpress.XtraEditors.LabelControl labelControl20;
        private DevExpress.XtraTab.XtraTabPage tabIPCamera;
        private DevExpress.XtraEditors.SpinEdit spinEditFramesPerSecond;
        private DevExpress.XtraEditors.TextEdit txtUrl;
        private DevExpress.XtraEditors.TextEdit txtIPCamPassword;
        private DevExpress.XtraEditors.TextEdit txtIPCamUserName;
        private DevExpress.XtraEditors.LabelControl labelControl26;
        private DevExpress.XtraEditors.LabelControl labelControl25;
        private DevExpress.XtraEditors.LabelControl labelControl24;
        private DevExpress.XtraEditors.LabelControl labelControl23;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btn_Ok;
        private DevExpress.XtraEditors.CheckEdit chkAudioCall;
        private DevExpress.XtraEditors.LabelControl labelControl33;
    }
}
