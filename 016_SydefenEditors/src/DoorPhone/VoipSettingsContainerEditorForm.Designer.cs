namespace Sydefen.Editors.DoorPhone
{
    partial class VoipSettingsContainerEditorForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoipSettingsContainerEditorForm));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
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
            this.chkAudioCallOnly = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl33 = new DevExpress.XtraEditors.LabelControl();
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
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barAddNode = new DevExpress.XtraBars.BarButtonItem();
            this.barDeleteNode = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnAdd = new DevExpress.XtraBars.BarButtonItem();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnEdit = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barEditNode = new DevExpress.XtraBars.BarButtonItem();
            this.btnImport = new DevExpress.XtraEditors.SimpleButton();
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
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
            ((System.ComponentModel.ISupportInitialize)(this.chkAudioCallOnly.Properties)).BeginInit();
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
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.TabStop = false;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabStop = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabEffect
            // 
            resources.ApplyResources(this.tabEffect, "tabEffect");
            this.tabEffect.Name = "tabEffect";
            this.tabEffect.SelectedTabPage = this.tabSipAccount;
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
            resources.ApplyResources(this.tabSipAccount, "tabSipAccount");
            // 
            // spinEditDomainPort
            // 
            resources.ApplyResources(this.spinEditDomainPort, "spinEditDomainPort");
            this.spinEditDomainPort.Name = "spinEditDomainPort";
            this.spinEditDomainPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditDomainPort.Properties.Buttons"))), resources.GetString("spinEditDomainPort.Properties.Buttons1"), ((int)(resources.GetObject("spinEditDomainPort.Properties.Buttons2"))), ((bool)(resources.GetObject("spinEditDomainPort.Properties.Buttons3"))), ((bool)(resources.GetObject("spinEditDomainPort.Properties.Buttons4"))), ((bool)(resources.GetObject("spinEditDomainPort.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("spinEditDomainPort.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("spinEditDomainPort.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("spinEditDomainPort.Properties.Buttons8"), resources.GetObject("spinEditDomainPort.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spinEditDomainPort.Properties.Buttons10"))), ((bool)(resources.GetObject("spinEditDomainPort.Properties.Buttons11"))))});
            this.spinEditDomainPort.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditDomainPort.Properties.Mask.EditMask = resources.GetString("spinEditDomainPort.Properties.Mask.EditMask");
            this.spinEditDomainPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtUserName.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtUserName.Properties.Mask.IgnoreMaskBlank")));
            this.txtUserName.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtUserName.Properties.Mask.ShowPlaceHolders")));
            // 
            // txtRegisterName
            // 
            resources.ApplyResources(this.txtRegisterName, "txtRegisterName");
            this.txtRegisterName.Name = "txtRegisterName";
            this.txtRegisterName.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtRegisterName.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtRegisterName.Properties.Mask.IgnoreMaskBlank")));
            this.txtRegisterName.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtRegisterName.Properties.Mask.ShowPlaceHolders")));
            // 
            // txtOutboundProxy
            // 
            resources.ApplyResources(this.txtOutboundProxy, "txtOutboundProxy");
            this.txtOutboundProxy.Name = "txtOutboundProxy";
            this.txtOutboundProxy.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtOutboundProxy.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtOutboundProxy.Properties.Mask.IgnoreMaskBlank")));
            this.txtOutboundProxy.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtOutboundProxy.Properties.Mask.ShowPlaceHolders")));
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtPassword.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtPassword.Properties.Mask.IgnoreMaskBlank")));
            this.txtPassword.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtPassword.Properties.Mask.ShowPlaceHolders")));
            this.txtPassword.Properties.PasswordChar = '*';
            // 
            // txtDomain
            // 
            resources.ApplyResources(this.txtDomain, "txtDomain");
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtDomain.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtDomain.Properties.Mask.IgnoreMaskBlank")));
            this.txtDomain.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtDomain.Properties.Mask.ShowPlaceHolders")));
            this.txtDomain.EditValueChanged += new System.EventHandler(this.txtDomain_EditValueChanged);
            // 
            // txtDisplayName
            // 
            resources.ApplyResources(this.txtDisplayName, "txtDisplayName");
            this.txtDisplayName.Name = "txtDisplayName";
            this.txtDisplayName.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtDisplayName.Properties.Mask.IgnoreMaskBlank")));
            this.txtDisplayName.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtDisplayName.Properties.Mask.ShowPlaceHolders")));
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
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
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // lblGlowBlurRadius
            // 
            resources.ApplyResources(this.lblGlowBlurRadius, "lblGlowBlurRadius");
            this.lblGlowBlurRadius.Name = "lblGlowBlurRadius";
            // 
            // chkRegistrationRequired
            // 
            resources.ApplyResources(this.chkRegistrationRequired, "chkRegistrationRequired");
            this.chkRegistrationRequired.Name = "chkRegistrationRequired";
            this.chkRegistrationRequired.Properties.Caption = resources.GetString("chkRegistrationRequired.Properties.Caption");
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // tabPhoneLine
            // 
            this.tabPhoneLine.Controls.Add(this.chkAudioCallOnly);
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
            resources.ApplyResources(this.tabPhoneLine, "tabPhoneLine");
            // 
            // chkAudioCallOnly
            // 
            resources.ApplyResources(this.chkAudioCallOnly, "chkAudioCallOnly");
            this.chkAudioCallOnly.Name = "chkAudioCallOnly";
            this.chkAudioCallOnly.Properties.Caption = resources.GetString("chkAudioCallOnly.Properties.Caption");
            // 
            // labelControl33
            // 
            resources.ApplyResources(this.labelControl33, "labelControl33");
            this.labelControl33.Name = "labelControl33";
            // 
            // labelControl32
            // 
            resources.ApplyResources(this.labelControl32, "labelControl32");
            this.labelControl32.Name = "labelControl32";
            // 
            // chkRingToneOn
            // 
            resources.ApplyResources(this.chkRingToneOn, "chkRingToneOn");
            this.chkRingToneOn.Name = "chkRingToneOn";
            this.chkRingToneOn.Properties.Caption = resources.GetString("chkRingToneOn.Properties.Caption");
            // 
            // btnPlayRingToneBack
            // 
            resources.ApplyResources(this.btnPlayRingToneBack, "btnPlayRingToneBack");
            this.btnPlayRingToneBack.Name = "btnPlayRingToneBack";
            this.btnPlayRingToneBack.TabStop = false;
            this.btnPlayRingToneBack.Click += new System.EventHandler(this.btnPlayRingToneBack_Click);
            // 
            // btnPlayRingTone
            // 
            resources.ApplyResources(this.btnPlayRingTone, "btnPlayRingTone");
            this.btnPlayRingTone.Name = "btnPlayRingTone";
            this.btnPlayRingTone.TabStop = false;
            this.btnPlayRingTone.Click += new System.EventHandler(this.btnPlayRingTone_Click);
            // 
            // cmbRingtoneBack
            // 
            resources.ApplyResources(this.cmbRingtoneBack, "cmbRingtoneBack");
            this.cmbRingtoneBack.Name = "cmbRingtoneBack";
            this.cmbRingtoneBack.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbRingtoneBack.Properties.Buttons"))))});
            this.cmbRingtoneBack.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // cmbRingtone
            // 
            resources.ApplyResources(this.cmbRingtone, "cmbRingtone");
            this.cmbRingtone.Name = "cmbRingtone";
            this.cmbRingtone.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbRingtone.Properties.Buttons"))))});
            this.cmbRingtone.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // labelControl31
            // 
            resources.ApplyResources(this.labelControl31, "labelControl31");
            this.labelControl31.Name = "labelControl31";
            // 
            // labelControl30
            // 
            resources.ApplyResources(this.labelControl30, "labelControl30");
            this.labelControl30.Name = "labelControl30";
            // 
            // spinEditKeepAliveInterval
            // 
            resources.ApplyResources(this.spinEditKeepAliveInterval, "spinEditKeepAliveInterval");
            this.spinEditKeepAliveInterval.Name = "spinEditKeepAliveInterval";
            this.spinEditKeepAliveInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditKeepAliveInterval.Properties.Buttons"))), resources.GetString("spinEditKeepAliveInterval.Properties.Buttons1"), ((int)(resources.GetObject("spinEditKeepAliveInterval.Properties.Buttons2"))), ((bool)(resources.GetObject("spinEditKeepAliveInterval.Properties.Buttons3"))), ((bool)(resources.GetObject("spinEditKeepAliveInterval.Properties.Buttons4"))), ((bool)(resources.GetObject("spinEditKeepAliveInterval.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("spinEditKeepAliveInterval.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("spinEditKeepAliveInterval.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("spinEditKeepAliveInterval.Properties.Buttons8"), resources.GetObject("spinEditKeepAliveInterval.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spinEditKeepAliveInterval.Properties.Buttons10"))), ((bool)(resources.GetObject("spinEditKeepAliveInterval.Properties.Buttons11"))))});
            this.spinEditKeepAliveInterval.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditKeepAliveInterval.Properties.Mask.EditMask = resources.GetString("spinEditKeepAliveInterval.Properties.Mask.EditMask");
            this.spinEditKeepAliveInterval.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spinEditKeepAliveInterval.EditValueChanged += new System.EventHandler(this.spinEditKeepAliveInterval_EditValueChanged);
            // 
            // chkAutoAnswer
            // 
            resources.ApplyResources(this.chkAutoAnswer, "chkAutoAnswer");
            this.chkAutoAnswer.Name = "chkAutoAnswer";
            this.chkAutoAnswer.Properties.Caption = resources.GetString("chkAutoAnswer.Properties.Caption");
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // cmbKeepAliveMode
            // 
            resources.ApplyResources(this.cmbKeepAliveMode, "cmbKeepAliveMode");
            this.cmbKeepAliveMode.Name = "cmbKeepAliveMode";
            this.cmbKeepAliveMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbKeepAliveMode.Properties.Buttons"))))});
            this.cmbKeepAliveMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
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
            resources.ApplyResources(this.tabNetwork, "tabNetwork");
            // 
            // chkAutoDetectNat
            // 
            resources.ApplyResources(this.chkAutoDetectNat, "chkAutoDetectNat");
            this.chkAutoDetectNat.Name = "chkAutoDetectNat";
            this.chkAutoDetectNat.Properties.Caption = resources.GetString("chkAutoDetectNat.Properties.Caption");
            // 
            // cmbTransportType
            // 
            resources.ApplyResources(this.cmbTransportType, "cmbTransportType");
            this.cmbTransportType.Name = "cmbTransportType";
            this.cmbTransportType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbTransportType.Properties.Buttons"))))});
            this.cmbTransportType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // cmbSRTPMode
            // 
            resources.ApplyResources(this.cmbSRTPMode, "cmbSRTPMode");
            this.cmbSRTPMode.Name = "cmbSRTPMode";
            this.cmbSRTPMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbSRTPMode.Properties.Buttons"))))});
            this.cmbSRTPMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // cmbLocalIP
            // 
            resources.ApplyResources(this.cmbLocalIP, "cmbLocalIP");
            this.cmbLocalIP.Name = "cmbLocalIP";
            this.cmbLocalIP.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbLocalIP.Properties.Buttons"))))});
            this.cmbLocalIP.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // labelControl14
            // 
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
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
            resources.ApplyResources(this.tabCodecs, "tabCodecs");
            // 
            // labelControl29
            // 
            resources.ApplyResources(this.labelControl29, "labelControl29");
            this.labelControl29.Name = "labelControl29";
            // 
            // labelControl28
            // 
            resources.ApplyResources(this.labelControl28, "labelControl28");
            this.labelControl28.Name = "labelControl28";
            // 
            // labelControl27
            // 
            resources.ApplyResources(this.labelControl27, "labelControl27");
            this.labelControl27.Name = "labelControl27";
            // 
            // cmbVideoQuality
            // 
            resources.ApplyResources(this.cmbVideoQuality, "cmbVideoQuality");
            this.cmbVideoQuality.Name = "cmbVideoQuality";
            this.cmbVideoQuality.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbVideoQuality.Properties.Buttons"))))});
            this.cmbVideoQuality.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // treeListVideoCodecs
            // 
            resources.ApplyResources(this.treeListVideoCodecs, "treeListVideoCodecs");
            this.treeListVideoCodecs.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2});
            this.treeListVideoCodecs.Name = "treeListVideoCodecs";
            this.treeListVideoCodecs.OptionsBehavior.PopulateServiceColumns = true;
            this.treeListVideoCodecs.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit3,
            this.repositoryItemCheckEdit2});
            this.treeListVideoCodecs.TabStop = false;
            // 
            // treeListColumn1
            // 
            resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
            this.treeListColumn1.ColumnEdit = this.repositoryItemTextEdit3;
            this.treeListColumn1.FieldName = "Name";
            this.treeListColumn1.Name = "treeListColumn1";
            // 
            // repositoryItemTextEdit3
            // 
            this.repositoryItemTextEdit3.AllowFocused = false;
            resources.ApplyResources(this.repositoryItemTextEdit3, "repositoryItemTextEdit3");
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            this.repositoryItemTextEdit3.ReadOnly = true;
            // 
            // treeListColumn2
            // 
            resources.ApplyResources(this.treeListColumn2, "treeListColumn2");
            this.treeListColumn2.ColumnEdit = this.repositoryItemCheckEdit2;
            this.treeListColumn2.FieldName = "Selected";
            this.treeListColumn2.Name = "treeListColumn2";
            // 
            // repositoryItemCheckEdit2
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // treeListAudioCodecs
            // 
            resources.ApplyResources(this.treeListAudioCodecs, "treeListAudioCodecs");
            this.treeListAudioCodecs.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcSelected});
            this.treeListAudioCodecs.Name = "treeListAudioCodecs";
            this.treeListAudioCodecs.OptionsBehavior.PopulateServiceColumns = true;
            this.treeListAudioCodecs.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit2,
            this.repositoryItemCheckEdit1});
            this.treeListAudioCodecs.TabStop = false;
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit2;
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AllowFocused = false;
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.HideSelection = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEdit2.ReadOnly = true;
            // 
            // tcSelected
            // 
            resources.ApplyResources(this.tcSelected, "tcSelected");
            this.tcSelected.ColumnEdit = this.repositoryItemCheckEdit1;
            this.tcSelected.FieldName = "Selected";
            this.tcSelected.Name = "tcSelected";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // btnVideoCodecMoveDown
            // 
            resources.ApplyResources(this.btnVideoCodecMoveDown, "btnVideoCodecMoveDown");
            this.btnVideoCodecMoveDown.Name = "btnVideoCodecMoveDown";
            this.btnVideoCodecMoveDown.TabStop = false;
            this.btnVideoCodecMoveDown.Click += new System.EventHandler(this.btnVideoCodecMoveDown_Click);
            // 
            // btnVideoCodecMoveUp
            // 
            resources.ApplyResources(this.btnVideoCodecMoveUp, "btnVideoCodecMoveUp");
            this.btnVideoCodecMoveUp.Name = "btnVideoCodecMoveUp";
            this.btnVideoCodecMoveUp.TabStop = false;
            this.btnVideoCodecMoveUp.Click += new System.EventHandler(this.btnVideoCodecMoveUp_Click);
            // 
            // btnAudioCodecMoveDown
            // 
            resources.ApplyResources(this.btnAudioCodecMoveDown, "btnAudioCodecMoveDown");
            this.btnAudioCodecMoveDown.Name = "btnAudioCodecMoveDown";
            this.btnAudioCodecMoveDown.TabStop = false;
            this.btnAudioCodecMoveDown.Click += new System.EventHandler(this.btnAudioCodecMoveDown_Click);
            // 
            // btnAudioCodecMoveUp
            // 
            resources.ApplyResources(this.btnAudioCodecMoveUp, "btnAudioCodecMoveUp");
            this.btnAudioCodecMoveUp.Name = "btnAudioCodecMoveUp";
            this.btnAudioCodecMoveUp.TabStop = false;
            this.btnAudioCodecMoveUp.Click += new System.EventHandler(this.btnAudioCodecMoveUp_Click);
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
            resources.ApplyResources(this.tabVoiceQuality, "tabVoiceQuality");
            // 
            // cmbNoiseReductionLevel
            // 
            resources.ApplyResources(this.cmbNoiseReductionLevel, "cmbNoiseReductionLevel");
            this.cmbNoiseReductionLevel.Name = "cmbNoiseReductionLevel";
            this.cmbNoiseReductionLevel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbNoiseReductionLevel.Properties.Buttons"))))});
            this.cmbNoiseReductionLevel.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // spinEditMaxGain
            // 
            resources.ApplyResources(this.spinEditMaxGain, "spinEditMaxGain");
            this.spinEditMaxGain.Name = "spinEditMaxGain";
            this.spinEditMaxGain.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditMaxGain.Properties.Buttons"))), resources.GetString("spinEditMaxGain.Properties.Buttons1"), ((int)(resources.GetObject("spinEditMaxGain.Properties.Buttons2"))), ((bool)(resources.GetObject("spinEditMaxGain.Properties.Buttons3"))), ((bool)(resources.GetObject("spinEditMaxGain.Properties.Buttons4"))), ((bool)(resources.GetObject("spinEditMaxGain.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("spinEditMaxGain.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("spinEditMaxGain.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("spinEditMaxGain.Properties.Buttons8"), resources.GetObject("spinEditMaxGain.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spinEditMaxGain.Properties.Buttons10"))), ((bool)(resources.GetObject("spinEditMaxGain.Properties.Buttons11"))))});
            this.spinEditMaxGain.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditMaxGain.Properties.Mask.EditMask = resources.GetString("spinEditMaxGain.Properties.Mask.EditMask");
            this.spinEditMaxGain.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            // 
            // spinEditEchoDelay
            // 
            resources.ApplyResources(this.spinEditEchoDelay, "spinEditEchoDelay");
            this.spinEditEchoDelay.Name = "spinEditEchoDelay";
            this.spinEditEchoDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditEchoDelay.Properties.Buttons"))), resources.GetString("spinEditEchoDelay.Properties.Buttons1"), ((int)(resources.GetObject("spinEditEchoDelay.Properties.Buttons2"))), ((bool)(resources.GetObject("spinEditEchoDelay.Properties.Buttons3"))), ((bool)(resources.GetObject("spinEditEchoDelay.Properties.Buttons4"))), ((bool)(resources.GetObject("spinEditEchoDelay.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("spinEditEchoDelay.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("spinEditEchoDelay.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, resources.GetString("spinEditEchoDelay.Properties.Buttons8"), resources.GetObject("spinEditEchoDelay.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spinEditEchoDelay.Properties.Buttons10"))), ((bool)(resources.GetObject("spinEditEchoDelay.Properties.Buttons11"))))});
            this.spinEditEchoDelay.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditEchoDelay.Properties.Mask.EditMask = resources.GetString("spinEditEchoDelay.Properties.Mask.EditMask");
            this.spinEditEchoDelay.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            // 
            // chkEchoCancellation
            // 
            resources.ApplyResources(this.chkEchoCancellation, "chkEchoCancellation");
            this.chkEchoCancellation.Name = "chkEchoCancellation";
            this.chkEchoCancellation.Properties.Caption = resources.GetString("chkEchoCancellation.Properties.Caption");
            // 
            // chkAutoGainControl
            // 
            resources.ApplyResources(this.chkAutoGainControl, "chkAutoGainControl");
            this.chkAutoGainControl.Name = "chkAutoGainControl";
            this.chkAutoGainControl.Properties.Caption = resources.GetString("chkAutoGainControl.Properties.Caption");
            // 
            // labelControl19
            // 
            resources.ApplyResources(this.labelControl19, "labelControl19");
            this.labelControl19.Name = "labelControl19";
            // 
            // labelControl18
            // 
            resources.ApplyResources(this.labelControl18, "labelControl18");
            this.labelControl18.Name = "labelControl18";
            // 
            // labelControl17
            // 
            resources.ApplyResources(this.labelControl17, "labelControl17");
            this.labelControl17.Name = "labelControl17";
            // 
            // labelControl16
            // 
            resources.ApplyResources(this.labelControl16, "labelControl16");
            this.labelControl16.Name = "labelControl16";
            // 
            // labelControl15
            // 
            resources.ApplyResources(this.labelControl15, "labelControl15");
            this.labelControl15.Name = "labelControl15";
            // 
            // tabDoorphone
            // 
            this.tabDoorphone.Controls.Add(this.treeListDoorphoneProperties);
            this.tabDoorphone.Controls.Add(this.barDockControlLeft);
            this.tabDoorphone.Controls.Add(this.barDockControlRight);
            this.tabDoorphone.Controls.Add(this.barDockControlBottom);
            this.tabDoorphone.Controls.Add(this.barDockControlTop);
            this.tabDoorphone.Name = "tabDoorphone";
            resources.ApplyResources(this.tabDoorphone, "tabDoorphone");
            // 
            // treeListDoorphoneProperties
            // 
            resources.ApplyResources(this.treeListDoorphoneProperties, "treeListDoorphoneProperties");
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
            this.treeListDoorphoneProperties.Cursor = System.Windows.Forms.Cursors.Default;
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
            this.treeListDoorphoneProperties.TabStop = false;
            // 
            // tcDisplayName
            // 
            resources.ApplyResources(this.tcDisplayName, "tcDisplayName");
            this.tcDisplayName.ColumnEdit = this.repItemTxtCameraPassword;
            this.tcDisplayName.FieldName = "Name";
            this.tcDisplayName.Name = "tcDisplayName";
            // 
            // repItemTxtCameraPassword
            // 
            resources.ApplyResources(this.repItemTxtCameraPassword, "repItemTxtCameraPassword");
            this.repItemTxtCameraPassword.Name = "repItemTxtCameraPassword";
            // 
            // tcSIPAddress
            // 
            resources.ApplyResources(this.tcSIPAddress, "tcSIPAddress");
            this.tcSIPAddress.ColumnEdit = this.repItemTxtSIPAddress;
            this.tcSIPAddress.FieldName = "SIP Address";
            this.tcSIPAddress.Name = "tcSIPAddress";
            // 
            // repItemTxtSIPAddress
            // 
            resources.ApplyResources(this.repItemTxtSIPAddress, "repItemTxtSIPAddress");
            this.repItemTxtSIPAddress.Name = "repItemTxtSIPAddress";
            // 
            // tcOpenToken
            // 
            resources.ApplyResources(this.tcOpenToken, "tcOpenToken");
            this.tcOpenToken.ColumnEdit = this.repItemTxtOpenToken;
            this.tcOpenToken.FieldName = "Open Token";
            this.tcOpenToken.Name = "tcOpenToken";
            // 
            // repItemTxtOpenToken
            // 
            resources.ApplyResources(this.repItemTxtOpenToken, "repItemTxtOpenToken");
            this.repItemTxtOpenToken.Name = "repItemTxtOpenToken";
            // 
            // tcLightSwitchToken
            // 
            resources.ApplyResources(this.tcLightSwitchToken, "tcLightSwitchToken");
            this.tcLightSwitchToken.ColumnEdit = this.repItemTxtLightSwitchToken;
            this.tcLightSwitchToken.FieldName = "Light Switch Token";
            this.tcLightSwitchToken.Name = "tcLightSwitchToken";
            // 
            // repItemTxtLightSwitchToken
            // 
            resources.ApplyResources(this.repItemTxtLightSwitchToken, "repItemTxtLightSwitchToken");
            this.repItemTxtLightSwitchToken.Name = "repItemTxtLightSwitchToken";
            // 
            // tcSignalIP
            // 
            resources.ApplyResources(this.tcSignalIP, "tcSignalIP");
            this.tcSignalIP.ColumnEdit = this.repItemTxtSignalIP;
            this.tcSignalIP.FieldName = "Signal IP";
            this.tcSignalIP.Name = "tcSignalIP";
            // 
            // repItemTxtSignalIP
            // 
            resources.ApplyResources(this.repItemTxtSignalIP, "repItemTxtSignalIP");
            this.repItemTxtSignalIP.Name = "repItemTxtSignalIP";
            // 
            // tcSignalPort
            // 
            resources.ApplyResources(this.tcSignalPort, "tcSignalPort");
            this.tcSignalPort.ColumnEdit = this.repItemSpinEditSignalPort;
            this.tcSignalPort.FieldName = "Signal Port";
            this.tcSignalPort.Name = "tcSignalPort";
            // 
            // repItemSpinEditSignalPort
            // 
            resources.ApplyResources(this.repItemSpinEditSignalPort, "repItemSpinEditSignalPort");
            this.repItemSpinEditSignalPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemSpinEditSignalPort.Mask.EditMask = resources.GetString("repItemSpinEditSignalPort.Mask.EditMask");
            this.repItemSpinEditSignalPort.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repItemSpinEditSignalPort.Mask.MaskType")));
            this.repItemSpinEditSignalPort.Name = "repItemSpinEditSignalPort";
            // 
            // tcCameraIP
            // 
            resources.ApplyResources(this.tcCameraIP, "tcCameraIP");
            this.tcCameraIP.ColumnEdit = this.repItemTxtCameraIP;
            this.tcCameraIP.FieldName = "Camera IP";
            this.tcCameraIP.Name = "tcCameraIP";
            // 
            // repItemTxtCameraIP
            // 
            resources.ApplyResources(this.repItemTxtCameraIP, "repItemTxtCameraIP");
            this.repItemTxtCameraIP.Name = "repItemTxtCameraIP";
            // 
            // tcCameraPort
            // 
            resources.ApplyResources(this.tcCameraPort, "tcCameraPort");
            this.tcCameraPort.ColumnEdit = this.repItemSpinEditCameraPort;
            this.tcCameraPort.FieldName = "Camera Port";
            this.tcCameraPort.Name = "tcCameraPort";
            // 
            // repItemSpinEditCameraPort
            // 
            resources.ApplyResources(this.repItemSpinEditCameraPort, "repItemSpinEditCameraPort");
            this.repItemSpinEditCameraPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemSpinEditCameraPort.Mask.EditMask = resources.GetString("repItemSpinEditCameraPort.Mask.EditMask");
            this.repItemSpinEditCameraPort.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repItemSpinEditCameraPort.Mask.MaskType")));
            this.repItemSpinEditCameraPort.Name = "repItemSpinEditCameraPort";
            // 
            // tcCameraUserName
            // 
            resources.ApplyResources(this.tcCameraUserName, "tcCameraUserName");
            this.tcCameraUserName.ColumnEdit = this.repItemTxtCameraUsername;
            this.tcCameraUserName.FieldName = "Camera Username";
            this.tcCameraUserName.Name = "tcCameraUserName";
            // 
            // repItemTxtCameraUsername
            // 
            resources.ApplyResources(this.repItemTxtCameraUsername, "repItemTxtCameraUsername");
            this.repItemTxtCameraUsername.Name = "repItemTxtCameraUsername";
            // 
            // tcCameraPassword
            // 
            resources.ApplyResources(this.tcCameraPassword, "tcCameraPassword");
            this.tcCameraPassword.ColumnEdit = this.repositoryItemTextEdit1;
            this.tcCameraPassword.FieldName = "Camera Password";
            this.tcCameraPassword.Name = "tcCameraPassword";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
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
            resources.ApplyResources(this.tabDoorphoneDefault, "tabDoorphoneDefault");
            // 
            // txtDtmfLight
            // 
            resources.ApplyResources(this.txtDtmfLight, "txtDtmfLight");
            this.txtDtmfLight.Name = "txtDtmfLight";
            this.txtDtmfLight.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtDtmfLight.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtDtmfLight.Properties.Mask.IgnoreMaskBlank")));
            this.txtDtmfLight.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtDtmfLight.Properties.Mask.ShowPlaceHolders")));
            // 
            // txtDtmfKey
            // 
            resources.ApplyResources(this.txtDtmfKey, "txtDtmfKey");
            this.txtDtmfKey.Name = "txtDtmfKey";
            this.txtDtmfKey.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtDtmfKey.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtDtmfKey.Properties.Mask.IgnoreMaskBlank")));
            this.txtDtmfKey.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtDtmfKey.Properties.Mask.ShowPlaceHolders")));
            // 
            // txtNumber
            // 
            resources.ApplyResources(this.txtNumber, "txtNumber");
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtNumber.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtNumber.Properties.Mask.IgnoreMaskBlank")));
            this.txtNumber.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtNumber.Properties.Mask.ShowPlaceHolders")));
            // 
            // labelControl22
            // 
            resources.ApplyResources(this.labelControl22, "labelControl22");
            this.labelControl22.Name = "labelControl22";
            // 
            // labelControl21
            // 
            resources.ApplyResources(this.labelControl21, "labelControl21");
            this.labelControl21.Name = "labelControl21";
            // 
            // labelControl20
            // 
            resources.ApplyResources(this.labelControl20, "labelControl20");
            this.labelControl20.Name = "labelControl20";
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
            resources.ApplyResources(this.tabIPCamera, "tabIPCamera");
            // 
            // spinEditFramesPerSecond
            // 
            resources.ApplyResources(this.spinEditFramesPerSecond, "spinEditFramesPerSecond");
            this.spinEditFramesPerSecond.Name = "spinEditFramesPerSecond";
            this.spinEditFramesPerSecond.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditFramesPerSecond.Properties.Buttons"))), resources.GetString("spinEditFramesPerSecond.Properties.Buttons1"), ((int)(resources.GetObject("spinEditFramesPerSecond.Properties.Buttons2"))), ((bool)(resources.GetObject("spinEditFramesPerSecond.Properties.Buttons3"))), ((bool)(resources.GetObject("spinEditFramesPerSecond.Properties.Buttons4"))), ((bool)(resources.GetObject("spinEditFramesPerSecond.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("spinEditFramesPerSecond.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("spinEditFramesPerSecond.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, resources.GetString("spinEditFramesPerSecond.Properties.Buttons8"), resources.GetObject("spinEditFramesPerSecond.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spinEditFramesPerSecond.Properties.Buttons10"))), ((bool)(resources.GetObject("spinEditFramesPerSecond.Properties.Buttons11"))))});
            this.spinEditFramesPerSecond.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditFramesPerSecond.Properties.Mask.EditMask = resources.GetString("spinEditFramesPerSecond.Properties.Mask.EditMask");
            this.spinEditFramesPerSecond.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditFramesPerSecond.Properties.Mask.MaskType")));
            this.spinEditFramesPerSecond.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinEditFramesPerSecond.Properties.Mask.ShowPlaceHolders")));
            this.spinEditFramesPerSecond.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            // 
            // txtUrl
            // 
            resources.ApplyResources(this.txtUrl, "txtUrl");
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtUrl.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtUrl.Properties.Mask.IgnoreMaskBlank")));
            this.txtUrl.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtUrl.Properties.Mask.ShowPlaceHolders")));
            // 
            // txtIPCamPassword
            // 
            resources.ApplyResources(this.txtIPCamPassword, "txtIPCamPassword");
            this.txtIPCamPassword.Name = "txtIPCamPassword";
            this.txtIPCamPassword.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtIPCamPassword.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtIPCamPassword.Properties.Mask.IgnoreMaskBlank")));
            this.txtIPCamPassword.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtIPCamPassword.Properties.Mask.ShowPlaceHolders")));
            // 
            // txtIPCamUserName
            // 
            resources.ApplyResources(this.txtIPCamUserName, "txtIPCamUserName");
            this.txtIPCamUserName.Name = "txtIPCamUserName";
            this.txtIPCamUserName.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtIPCamUserName.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("txtIPCamUserName.Properties.Mask.IgnoreMaskBlank")));
            this.txtIPCamUserName.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("txtIPCamUserName.Properties.Mask.ShowPlaceHolders")));
            // 
            // labelControl26
            // 
            resources.ApplyResources(this.labelControl26, "labelControl26");
            this.labelControl26.Name = "labelControl26";
            // 
            // labelControl25
            // 
            resources.ApplyResources(this.labelControl25, "labelControl25");
            this.labelControl25.Name = "labelControl25";
            // 
            // labelControl24
            // 
            resources.ApplyResources(this.labelControl24, "labelControl24");
            this.labelControl24.Name = "labelControl24";
            // 
            // labelControl23
            // 
            resources.ApplyResources(this.labelControl23, "labelControl23");
            this.labelControl23.Name = "labelControl23";
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barBtnAdd,
            this.btnNew,
            this.barBtnEdit,
            this.barBtnDelete,
            this.barAddNode,
            this.barEditNode,
            this.barDeleteNode});
            this.barManager1.MaxItemId = 15;
            // 
            // bar1
            // 
            this.bar1.BarName = "DpPropToolbar";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barAddNode),
            new DevExpress.XtraBars.LinkPersistInfo(this.barDeleteNode)});
            this.bar1.OptionsBar.AllowRename = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // barAddNode
            // 
            resources.ApplyResources(this.barAddNode, "barAddNode");
            this.barAddNode.Id = 12;
            this.barAddNode.Name = "barAddNode";
            this.barAddNode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barAddNode_ItemClick);
            // 
            // barDeleteNode
            // 
            resources.ApplyResources(this.barDeleteNode, "barDeleteNode");
            this.barDeleteNode.Id = 14;
            this.barDeleteNode.Name = "barDeleteNode";
            this.barDeleteNode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barDeleteNode_ItemClick);
            // 
            // barBtnAdd
            // 
            resources.ApplyResources(this.barBtnAdd, "barBtnAdd");
            this.barBtnAdd.Id = 9;
            this.barBtnAdd.Name = "barBtnAdd";
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Glyph = ((System.Drawing.Image)(resources.GetObject("btnNew.Glyph")));
            this.btnNew.Id = 0;
            this.btnNew.Name = "btnNew";
            // 
            // barBtnEdit
            // 
            resources.ApplyResources(this.barBtnEdit, "barBtnEdit");
            this.barBtnEdit.Id = 10;
            this.barBtnEdit.Name = "barBtnEdit";
            // 
            // barBtnDelete
            // 
            resources.ApplyResources(this.barBtnDelete, "barBtnDelete");
            this.barBtnDelete.Id = 11;
            this.barBtnDelete.Name = "barBtnDelete";
            // 
            // barEditNode
            // 
            resources.ApplyResources(this.barEditNode, "barEditNode");
            this.barEditNode.Id = 13;
            this.barEditNode.Name = "barEditNode";
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.TabStop = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.TabStop = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // VoipSettingsContainerEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.tabEffect);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "VoipSettingsContainerEditorForm";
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
            ((System.ComponentModel.ISupportInitialize)(this.chkAudioCallOnly.Properties)).EndInit();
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
            this.tabDoorphone.PerformLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraTab.XtraTabControl tabEffect;
        private DevExpress.XtraTab.XtraTabPage tabSipAccount;
        private DevExpress.XtraEditors.LabelControl lblGlowBlurRadius;
        private DevExpress.XtraEditors.CheckEdit chkRegistrationRequired;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraTab.XtraTabPage tabPhoneLine;
        private DevExpress.XtraTab.XtraTabPage tabNetwork;
        private DevExpress.XtraTab.XtraTabPage tabCodecs;
        private DevExpress.XtraTab.XtraTabPage tabVoiceQuality;
        private DevExpress.XtraTab.XtraTabPage tabDoorphone;
        private DevExpress.XtraTab.XtraTabPage tabDoorphoneDefault;
        private DevExpress.XtraTab.XtraTabPage tabIPCamera;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit txtUserName;
        private DevExpress.XtraEditors.TextEdit txtRegisterName;
        private DevExpress.XtraEditors.TextEdit txtOutboundProxy;
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private DevExpress.XtraEditors.TextEdit txtDomain;
        private DevExpress.XtraEditors.TextEdit txtDisplayName;
        private DevExpress.XtraEditors.CheckEdit chkAutoAnswer;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit cmbKeepAliveMode;
        private DevExpress.XtraEditors.SpinEdit spinEditKeepAliveInterval;
        private DevExpress.XtraEditors.SpinEdit spinEditDomainPort;
        private DevExpress.XtraEditors.CheckEdit chkAutoDetectNat;
        private DevExpress.XtraEditors.ComboBoxEdit cmbTransportType;
        private DevExpress.XtraEditors.ComboBoxEdit cmbSRTPMode;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLocalIP;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl11;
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
        private DevExpress.XtraEditors.TextEdit txtNumber;
        private DevExpress.XtraEditors.LabelControl labelControl22;
        private DevExpress.XtraEditors.LabelControl labelControl21;
        private DevExpress.XtraEditors.LabelControl labelControl20;
        private DevExpress.XtraEditors.SpinEdit spinEditFramesPerSecond;
        private DevExpress.XtraEditors.TextEdit txtUrl;
        private DevExpress.XtraEditors.TextEdit txtIPCamPassword;
        private DevExpress.XtraEditors.TextEdit txtIPCamUserName;
        private DevExpress.XtraEditors.LabelControl labelControl26;
        private DevExpress.XtraEditors.LabelControl labelControl25;
        private DevExpress.XtraEditors.LabelControl labelControl24;
        private DevExpress.XtraEditors.LabelControl labelControl23;
        private DevExpress.XtraTreeList.TreeList treeListDoorphoneProperties;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDisplayName;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarButtonItem barBtnAdd;
        private DevExpress.XtraBars.BarButtonItem barBtnEdit;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSIPAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcOpenToken;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLightSwitchToken;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSignalIP;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSignalPort;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCameraIP;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCameraPort;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCameraUserName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCameraPassword;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtCameraPassword;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtSIPAddress;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtOpenToken;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtLightSwitchToken;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtSignalIP;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditSignalPort;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtCameraIP;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditCameraPort;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTxtCameraUsername;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarButtonItem barBtnDelete;
        private DevExpress.XtraEditors.SimpleButton btnExport;
        private DevExpress.XtraEditors.SimpleButton btnImport;
        private DevExpress.XtraEditors.SimpleButton btnVideoCodecMoveDown;
        private DevExpress.XtraEditors.SimpleButton btnVideoCodecMoveUp;
        private DevExpress.XtraEditors.SimpleButton btnAudioCodecMoveDown;
        private DevExpress.XtraEditors.SimpleButton btnAudioCodecMoveUp;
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
        private DevExpress.XtraEditors.TextEdit txtDtmfLight;
        private DevExpress.XtraEditors.TextEdit txtDtmfKey;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barAddNode;
        private DevExpress.XtraBars.BarButtonItem barEditNode;
        private DevExpress.XtraBars.BarButtonItem barDeleteNode;
        private DevExpress.XtraEditors.LabelControl labelControl27;
        private DevExpress.XtraEditors.ComboBoxEdit cmbVideoQuality;
        private DevExpress.XtraEditors.LabelControl labelControl29;
        private DevExpress.XtraEditors.LabelControl labelControl28;
        private DevExpress.XtraEditors.ComboBoxEdit cmbRingtoneBack;
        private DevExpress.XtraEditors.ComboBoxEdit cmbRingtone;
        private DevExpress.XtraEditors.LabelControl labelControl31;
        private DevExpress.XtraEditors.LabelControl labelControl30;
        private DevExpress.XtraEditors.SimpleButton btnPlayRingToneBack;
        private DevExpress.XtraEditors.SimpleButton btnPlayRingTone;
        private DevExpress.XtraEditors.LabelControl labelControl32;
        private DevExpress.XtraEditors.CheckEdit chkRingToneOn;
        private DevExpress.XtraEditors.CheckEdit chkAudioCallOnly;
        private DevExpress.XtraEditors.LabelControl labelControl33;
    }
}
