namespace Sydefen.CYTEZA.Configuration
{
    partial class CYTEZAConfigurationDataEditorUserControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CYTEZAConfigurationDataEditorUserControl));
            this.backstageViewButtonItem1 = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
            this.backstageViewTabItem1 = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
            this.backstageViewItemSeparator1 = new DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator();
            this.tcCYTEZAConfigurationData = new DevExpress.XtraTab.XtraTabControl();
            this.xtraCommon = new DevExpress.XtraTab.XtraTabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.txtGrpAddress = new DevExpress.XtraEditors.TextEdit();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.spinHeartbeatInterval = new DevExpress.XtraEditors.SpinEdit();
            this.xtratpCYTEZANetIP = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl29 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl28 = new DevExpress.XtraEditors.LabelControl();
            this.spinSwitchToFallback = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl26 = new DevExpress.XtraEditors.LabelControl();
            this.btnClear = new DevExpress.XtraEditors.SimpleButton();
            this.tabTunnelingConfig = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageTunnelingDefault = new DevExpress.XtraTab.XtraTabPage();
            this.btnTunnelCheckConnect = new DevExpress.XtraEditors.SimpleButton();
            this.btnScanTunneling = new DevExpress.XtraEditors.SimpleButton();
            this.chkUseNAT = new DevExpress.XtraEditors.CheckEdit();
            this.chkTunnelUseFalcon = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.spinKNNetIPPort = new DevExpress.XtraEditors.SpinEdit();
            this.txtIndividualAddress = new DevExpress.XtraEditors.TextEdit();
            this.teIPAddress = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.tabPageTunnelingFallBack = new DevExpress.XtraTab.XtraTabPage();
            this.btnTunneling_2CheckConnection = new DevExpress.XtraEditors.SimpleButton();
            this.btnScanTunneling_2 = new DevExpress.XtraEditors.SimpleButton();
            this.chkUseNAT_2 = new DevExpress.XtraEditors.CheckEdit();
            this.chkTunnelUseFalcon_2 = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
            this.spinKNNetIPPort_2 = new DevExpress.XtraEditors.SpinEdit();
            this.txtIndividualAddress_2 = new DevExpress.XtraEditors.TextEdit();
            this.teIPAddress_2 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl24 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.txtTunnelingExportPassword = new DevExpress.XtraEditors.TextEdit();
            this.btnTunnelShowKeyring = new DevExpress.XtraEditors.SimpleButton();
            this.btnTunnelKeyringLoad = new DevExpress.XtraEditors.SimpleButton();
            this.xtratpCYTEZANetIPRouting = new DevExpress.XtraTab.XtraTabPage();
            this.btnRoutingSecurityKeyClear = new DevExpress.XtraEditors.SimpleButton();
            this.txtLocalIP = new DevExpress.XtraEditors.TextEdit();
            this.labelControl27 = new DevExpress.XtraEditors.LabelControl();
            this.btnScanIPRouting = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.txtRoutingExportPassword = new DevExpress.XtraEditors.TextEdit();
            this.btnRoutingShowKeyring = new DevExpress.XtraEditors.SimpleButton();
            this.btnRoutingKeyRingLoad = new DevExpress.XtraEditors.SimpleButton();
            this.btnRoutingCheckConnection = new DevExpress.XtraEditors.SimpleButton();
            this.chkRouteUseFalcon = new DevExpress.XtraEditors.CheckEdit();
            this.txtRouteBackboneKey = new DevExpress.XtraEditors.TextEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.btnResetToDefault = new DevExpress.XtraEditors.SimpleButton();
            this.spinRoutingPort = new DevExpress.XtraEditors.SpinEdit();
            this.teRoutingCYTEZAAddress = new DevExpress.XtraEditors.TextEdit();
            this.teRoutingIPAddress = new DevExpress.XtraEditors.TextEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.xtratpUSB = new DevExpress.XtraTab.XtraTabPage();
            this.btnUsbClear = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
            this.txtUSBExportPwd = new DevExpress.XtraEditors.TextEdit();
            this.btnUsbKeyringFileShow = new DevExpress.XtraEditors.SimpleButton();
            this.btnUSBKeyRingLoad = new DevExpress.XtraEditors.SimpleButton();
            this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
            this.listBoxFalconUsbConnectorParams = new DevExpress.XtraEditors.ListBoxControl();
            this.chkUsbUseFalcon = new DevExpress.XtraEditors.CheckEdit();
            this.btnScanForUSBDevices = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.lbUSBDevices = new DevExpress.XtraEditors.ListBoxControl();
            this.xtratpIGS = new DevExpress.XtraTab.XtraTabPage();
            this.spinProjectID = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tcCYTEZAConfigurationData)).BeginInit();
            this.tcCYTEZAConfigurationData.SuspendLayout();
            this.xtraCommon.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtGrpAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHeartbeatInterval.Properties)).BeginInit();
            this.xtratpCYTEZANetIP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinSwitchToFallback.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabTunnelingConfig)).BeginInit();
            this.tabTunnelingConfig.SuspendLayout();
            this.tabPageTunnelingDefault.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseNAT.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTunnelUseFalcon.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinKNNetIPPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIndividualAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teIPAddress.Properties)).BeginInit();
            this.tabPageTunnelingFallBack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseNAT_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTunnelUseFalcon_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinKNNetIPPort_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIndividualAddress_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teIPAddress_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTunnelingExportPassword.Properties)).BeginInit();
            this.xtratpCYTEZANetIPRouting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalIP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRoutingExportPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRouteUseFalcon.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRouteBackboneKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRoutingPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRoutingCYTEZAAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRoutingIPAddress.Properties)).BeginInit();
            this.xtratpUSB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUSBExportPwd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxFalconUsbConnectorParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUsbUseFalcon.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbUSBDevices)).BeginInit();
            this.xtratpIGS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinProjectID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // backstageViewButtonItem1
            // 
            resources.ApplyResources(this.backstageViewButtonItem1, "backstageViewButtonItem1");
            this.backstageViewButtonItem1.Name = "backstageViewButtonItem1";
            // 
            // backstageViewTabItem1
            // 
            resources.ApplyResources(this.backstageViewTabItem1, "backstageViewTabItem1");
            this.backstageViewTabItem1.Name = "backstageViewTabItem1";
            // 
            // backstageViewItemSeparator1
            // 
            this.backstageViewItemSeparator1.Name = "backstageViewItemSeparator1";
            // 
            // tcCYTEZAConfigurationData
            // 
            resources.ApplyResources(this.tcCYTEZAConfigurationData, "tcCYTEZAConfigurationData");
            this.tcCYTEZAConfigurationData.Name = "tcCYTEZAConfigurationData";
            this.tcCYTEZAConfigurationData.SelectedTabPage = this.xtraCommon;
            this.tcCYTEZAConfigurationData.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtratpCYTEZANetIP,
            this.xtratpCYTEZANetIPRouting,
            this.xtratpUSB,
            this.xtratpIGS,
            this.xtraCommon});
            this.tcCYTEZAConfigurationData.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tcCYTEZAConfigurationData_SelectedPageChanged);
            // 
            // xtraCommon
            // 
            this.xtraCommon.Controls.Add(this.groupBox1);
            this.xtraCommon.Name = "xtraCommon";
            resources.ApplyResources(this.xtraCommon, "xtraCommon");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelControl19);
            this.groupBox1.Controls.Add(this.labelControl18);
            this.groupBox1.Controls.Add(this.txtGrpAddress);
            this.groupBox1.Controls.Add(this.labelControl17);
            this.groupBox1.Controls.Add(this.labelControl16);
            this.groupBox1.Controls.Add(this.spinHeartbeatInterval);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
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
            // txtGrpAddress
            // 
            resources.ApplyResources(this.txtGrpAddress, "txtGrpAddress");
            this.txtGrpAddress.Name = "txtGrpAddress";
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
            // spinHeartbeatInterval
            // 
            resources.ApplyResources(this.spinHeartbeatInterval, "spinHeartbeatInterval");
            this.spinHeartbeatInterval.Name = "spinHeartbeatInterval";
            this.spinHeartbeatInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinHeartbeatInterval.Properties.IsFloatValue = false;
            this.spinHeartbeatInterval.Properties.MaskSettings.Set("mask", "N00");
            this.spinHeartbeatInterval.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // xtratpCYTEZANetIP
            // 
            this.xtratpCYTEZANetIP.Controls.Add(this.labelControl29);
            this.xtratpCYTEZANetIP.Controls.Add(this.labelControl28);
            this.xtratpCYTEZANetIP.Controls.Add(this.spinSwitchToFallback);
            this.xtratpCYTEZANetIP.Controls.Add(this.labelControl26);
            this.xtratpCYTEZANetIP.Controls.Add(this.btnClear);
            this.xtratpCYTEZANetIP.Controls.Add(this.tabTunnelingConfig);
            this.xtratpCYTEZANetIP.Controls.Add(this.labelControl13);
            this.xtratpCYTEZANetIP.Controls.Add(this.txtTunnelingExportPassword);
            this.xtratpCYTEZANetIP.Controls.Add(this.btnTunnelShowKeyring);
            this.xtratpCYTEZANetIP.Controls.Add(this.btnTunnelKeyringLoad);
            this.xtratpCYTEZANetIP.Name = "xtratpCYTEZANetIP";
            resources.ApplyResources(this.xtratpCYTEZANetIP, "xtratpCYTEZANetIP");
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
            // spinSwitchToFallback
            // 
            resources.ApplyResources(this.spinSwitchToFallback, "spinSwitchToFallback");
            this.spinSwitchToFallback.Name = "spinSwitchToFallback";
            this.spinSwitchToFallback.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinSwitchToFallback.Properties.IsFloatValue = false;
            this.spinSwitchToFallback.Properties.MaskSettings.Set("mask", "N00");
            this.spinSwitchToFallback.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // labelControl26
            // 
            resources.ApplyResources(this.labelControl26, "labelControl26");
            this.labelControl26.Name = "labelControl26";
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // tabTunnelingConfig
            // 
            resources.ApplyResources(this.tabTunnelingConfig, "tabTunnelingConfig");
            this.tabTunnelingConfig.Name = "tabTunnelingConfig";
            this.tabTunnelingConfig.SelectedTabPage = this.tabPageTunnelingDefault;
            this.tabTunnelingConfig.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageTunnelingDefault,
            this.tabPageTunnelingFallBack});
            this.tabTunnelingConfig.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabTunnelingConfig_SelectedPageChanged);
            // 
            // tabPageTunnelingDefault
            // 
            this.tabPageTunnelingDefault.Controls.Add(this.btnTunnelCheckConnect);
            this.tabPageTunnelingDefault.Controls.Add(this.btnScanTunneling);
            this.tabPageTunnelingDefault.Controls.Add(this.chkUseNAT);
            this.tabPageTunnelingDefault.Controls.Add(this.chkTunnelUseFalcon);
            this.tabPageTunnelingDefault.Controls.Add(this.labelControl12);
            this.tabPageTunnelingDefault.Controls.Add(this.labelControl11);
            this.tabPageTunnelingDefault.Controls.Add(this.spinKNNetIPPort);
            this.tabPageTunnelingDefault.Controls.Add(this.txtIndividualAddress);
            this.tabPageTunnelingDefault.Controls.Add(this.teIPAddress);
            this.tabPageTunnelingDefault.Controls.Add(this.labelControl3);
            this.tabPageTunnelingDefault.Controls.Add(this.labelControl2);
            this.tabPageTunnelingDefault.Controls.Add(this.labelControl1);
            this.tabPageTunnelingDefault.Name = "tabPageTunnelingDefault";
            resources.ApplyResources(this.tabPageTunnelingDefault, "tabPageTunnelingDefault");
            // 
            // btnTunnelCheckConnect
            // 
            resources.ApplyResources(this.btnTunnelCheckConnect, "btnTunnelCheckConnect");
            this.btnTunnelCheckConnect.Name = "btnTunnelCheckConnect";
            this.btnTunnelCheckConnect.Click += new System.EventHandler(this.btnTunnelCheckConnect_Click);
            // 
            // btnScanTunneling
            // 
            resources.ApplyResources(this.btnScanTunneling, "btnScanTunneling");
            this.btnScanTunneling.Name = "btnScanTunneling";
            this.btnScanTunneling.Click += new System.EventHandler(this.btnScanTunneling_Click);
            // 
            // chkUseNAT
            // 
            resources.ApplyResources(this.chkUseNAT, "chkUseNAT");
            this.chkUseNAT.Name = "chkUseNAT";
            this.chkUseNAT.Properties.AutoHeight = ((bool)(resources.GetObject("chkUseNAT.Properties.AutoHeight")));
            this.chkUseNAT.Properties.Caption = resources.GetString("chkUseNAT.Properties.Caption");
            // 
            // chkTunnelUseFalcon
            // 
            resources.ApplyResources(this.chkTunnelUseFalcon, "chkTunnelUseFalcon");
            this.chkTunnelUseFalcon.Name = "chkTunnelUseFalcon";
            this.chkTunnelUseFalcon.Properties.AutoHeight = ((bool)(resources.GetObject("chkTunnelUseFalcon.Properties.AutoHeight")));
            this.chkTunnelUseFalcon.Properties.Caption = resources.GetString("chkTunnelUseFalcon.Properties.Caption");
            this.chkTunnelUseFalcon.CheckedChanged += new System.EventHandler(this.chkTunnelUseFalcon_CheckedChanged);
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
            // spinKNNetIPPort
            // 
            resources.ApplyResources(this.spinKNNetIPPort, "spinKNNetIPPort");
            this.spinKNNetIPPort.Name = "spinKNNetIPPort";
            this.spinKNNetIPPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinKNNetIPPort.Properties.IsFloatValue = false;
            this.spinKNNetIPPort.Properties.MaskSettings.Set("mask", "N00");
            this.spinKNNetIPPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // txtIndividualAddress
            // 
            resources.ApplyResources(this.txtIndividualAddress, "txtIndividualAddress");
            this.txtIndividualAddress.Name = "txtIndividualAddress";
            // 
            // teIPAddress
            // 
            resources.ApplyResources(this.teIPAddress, "teIPAddress");
            this.teIPAddress.Name = "teIPAddress";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // tabPageTunnelingFallBack
            // 
            this.tabPageTunnelingFallBack.Controls.Add(this.btnTunneling_2CheckConnection);
            this.tabPageTunnelingFallBack.Controls.Add(this.btnScanTunneling_2);
            this.tabPageTunnelingFallBack.Controls.Add(this.chkUseNAT_2);
            this.tabPageTunnelingFallBack.Controls.Add(this.chkTunnelUseFalcon_2);
            this.tabPageTunnelingFallBack.Controls.Add(this.labelControl21);
            this.tabPageTunnelingFallBack.Controls.Add(this.labelControl22);
            this.tabPageTunnelingFallBack.Controls.Add(this.spinKNNetIPPort_2);
            this.tabPageTunnelingFallBack.Controls.Add(this.txtIndividualAddress_2);
            this.tabPageTunnelingFallBack.Controls.Add(this.teIPAddress_2);
            this.tabPageTunnelingFallBack.Controls.Add(this.labelControl23);
            this.tabPageTunnelingFallBack.Controls.Add(this.labelControl24);
            this.tabPageTunnelingFallBack.Controls.Add(this.labelControl25);
            this.tabPageTunnelingFallBack.Name = "tabPageTunnelingFallBack";
            resources.ApplyResources(this.tabPageTunnelingFallBack, "tabPageTunnelingFallBack");
            // 
            // btnTunneling_2CheckConnection
            // 
            resources.ApplyResources(this.btnTunneling_2CheckConnection, "btnTunneling_2CheckConnection");
            this.btnTunneling_2CheckConnection.Name = "btnTunneling_2CheckConnection";
            this.btnTunneling_2CheckConnection.Click += new System.EventHandler(this.btnTunneling_2CheckConnection_Click);
            // 
            // btnScanTunneling_2
            // 
            resources.ApplyResources(this.btnScanTunneling_2, "btnScanTunneling_2");
            this.btnScanTunneling_2.Name = "btnScanTunneling_2";
            this.btnScanTunneling_2.Click += new System.EventHandler(this.btnScanTunneling_2_Click);
            // 
            // chkUseNAT_2
            // 
            resources.ApplyResources(this.chkUseNAT_2, "chkUseNAT_2");
            this.chkUseNAT_2.Name = "chkUseNAT_2";
            this.chkUseNAT_2.Properties.AutoHeight = ((bool)(resources.GetObject("chkUseNAT_2.Properties.AutoHeight")));
            this.chkUseNAT_2.Properties.Caption = resources.GetString("chkUseNAT_2.Properties.Caption");
            // 
            // chkTunnelUseFalcon_2
            // 
            resources.ApplyResources(this.chkTunnelUseFalcon_2, "chkTunnelUseFalcon_2");
            this.chkTunnelUseFalcon_2.Name = "chkTunnelUseFalcon_2";
            this.chkTunnelUseFalcon_2.Properties.AutoHeight = ((bool)(resources.GetObject("chkTunnelUseFalcon_2.Properties.AutoHeight")));
            this.chkTunnelUseFalcon_2.Properties.Caption = resources.GetString("chkTunnelUseFalcon_2.Properties.Caption");
            this.chkTunnelUseFalcon_2.CheckedChanged += new System.EventHandler(this.chkTunnelUseFalcon_2_CheckedChanged);
            // 
            // labelControl21
            // 
            resources.ApplyResources(this.labelControl21, "labelControl21");
            this.labelControl21.Name = "labelControl21";
            // 
            // labelControl22
            // 
            resources.ApplyResources(this.labelControl22, "labelControl22");
            this.labelControl22.Name = "labelControl22";
            // 
            // spinKNNetIPPort_2
            // 
            resources.ApplyResources(this.spinKNNetIPPort_2, "spinKNNetIPPort_2");
            this.spinKNNetIPPort_2.Name = "spinKNNetIPPort_2";
            this.spinKNNetIPPort_2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinKNNetIPPort_2.Properties.IsFloatValue = false;
            this.spinKNNetIPPort_2.Properties.MaskSettings.Set("mask", "N00");
            this.spinKNNetIPPort_2.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // txtIndividualAddress_2
            // 
            resources.ApplyResources(this.txtIndividualAddress_2, "txtIndividualAddress_2");
            this.txtIndividualAddress_2.Name = "txtIndividualAddress_2";
            // 
            // teIPAddress_2
            // 
            resources.ApplyResources(this.teIPAddress_2, "teIPAddress_2");
            this.teIPAddress_2.Name = "teIPAddress_2";
            // 
            // labelControl23
            // 
            resources.ApplyResources(this.labelControl23, "labelControl23");
            this.labelControl23.Name = "labelControl23";
            // 
            // labelControl24
            // 
            resources.ApplyResources(this.labelControl24, "labelControl24");
            this.labelControl24.Name = "labelControl24";
            // 
            // labelControl25
            // 
            resources.ApplyResources(this.labelControl25, "labelControl25");
            this.labelControl25.Name = "labelControl25";
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // txtTunnelingExportPassword
            // 
            resources.ApplyResources(this.txtTunnelingExportPassword, "txtTunnelingExportPassword");
            this.txtTunnelingExportPassword.Name = "txtTunnelingExportPassword";
            this.txtTunnelingExportPassword.Properties.PasswordChar = '*';
            // 
            // btnTunnelShowKeyring
            // 
            resources.ApplyResources(this.btnTunnelShowKeyring, "btnTunnelShowKeyring");
            this.btnTunnelShowKeyring.Name = "btnTunnelShowKeyring";
            this.btnTunnelShowKeyring.Click += new System.EventHandler(this.btnTunnelShowKeyring_Click);
            // 
            // btnTunnelKeyringLoad
            // 
            resources.ApplyResources(this.btnTunnelKeyringLoad, "btnTunnelKeyringLoad");
            this.btnTunnelKeyringLoad.Name = "btnTunnelKeyringLoad";
            this.btnTunnelKeyringLoad.Click += new System.EventHandler(this.btnTunnelKeyringLoad_Click);
            // 
            // xtratpCYTEZANetIPRouting
            // 
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.btnRoutingSecurityKeyClear);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.txtLocalIP);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.labelControl27);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.btnScanIPRouting);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.labelControl15);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.labelControl14);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.txtRoutingExportPassword);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.btnRoutingShowKeyring);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.btnRoutingKeyRingLoad);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.btnRoutingCheckConnection);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.chkRouteUseFalcon);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.txtRouteBackboneKey);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.labelControl10);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.labelControl9);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.btnResetToDefault);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.spinRoutingPort);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.teRoutingCYTEZAAddress);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.teRoutingIPAddress);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.labelControl6);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.labelControl7);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.labelControl8);
            this.xtratpCYTEZANetIPRouting.Name = "xtratpCYTEZANetIPRouting";
            resources.ApplyResources(this.xtratpCYTEZANetIPRouting, "xtratpCYTEZANetIPRouting");
            // 
            // btnRoutingSecurityKeyClear
            // 
            resources.ApplyResources(this.btnRoutingSecurityKeyClear, "btnRoutingSecurityKeyClear");
            this.btnRoutingSecurityKeyClear.Name = "btnRoutingSecurityKeyClear";
            this.btnRoutingSecurityKeyClear.Click += new System.EventHandler(this.btnRoutingSecurityKeyClear_Click);
            // 
            // txtLocalIP
            // 
            resources.ApplyResources(this.txtLocalIP, "txtLocalIP");
            this.txtLocalIP.Name = "txtLocalIP";
            // 
            // labelControl27
            // 
            resources.ApplyResources(this.labelControl27, "labelControl27");
            this.labelControl27.Name = "labelControl27";
            // 
            // btnScanIPRouting
            // 
            resources.ApplyResources(this.btnScanIPRouting, "btnScanIPRouting");
            this.btnScanIPRouting.Name = "btnScanIPRouting";
            this.btnScanIPRouting.Click += new System.EventHandler(this.btnScanIPRouting_Click);
            // 
            // labelControl15
            // 
            resources.ApplyResources(this.labelControl15, "labelControl15");
            this.labelControl15.Name = "labelControl15";
            // 
            // labelControl14
            // 
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // txtRoutingExportPassword
            // 
            resources.ApplyResources(this.txtRoutingExportPassword, "txtRoutingExportPassword");
            this.txtRoutingExportPassword.Name = "txtRoutingExportPassword";
            this.txtRoutingExportPassword.Properties.PasswordChar = '*';
            // 
            // btnRoutingShowKeyring
            // 
            resources.ApplyResources(this.btnRoutingShowKeyring, "btnRoutingShowKeyring");
            this.btnRoutingShowKeyring.Name = "btnRoutingShowKeyring";
            this.btnRoutingShowKeyring.Click += new System.EventHandler(this.btnRoutingShowKeyring_Click);
            // 
            // btnRoutingKeyRingLoad
            // 
            resources.ApplyResources(this.btnRoutingKeyRingLoad, "btnRoutingKeyRingLoad");
            this.btnRoutingKeyRingLoad.Name = "btnRoutingKeyRingLoad";
            this.btnRoutingKeyRingLoad.Click += new System.EventHandler(this.btnRoutingKeyRingLoad_Click);
            // 
            // btnRoutingCheckConnection
            // 
            resources.ApplyResources(this.btnRoutingCheckConnection, "btnRoutingCheckConnection");
            this.btnRoutingCheckConnection.Name = "btnRoutingCheckConnection";
            this.btnRoutingCheckConnection.Click += new System.EventHandler(this.btnRoutingCheckConnection_Click);
            // 
            // chkRouteUseFalcon
            // 
            resources.ApplyResources(this.chkRouteUseFalcon, "chkRouteUseFalcon");
            this.chkRouteUseFalcon.Name = "chkRouteUseFalcon";
            this.chkRouteUseFalcon.Properties.AutoHeight = ((bool)(resources.GetObject("chkRouteUseFalcon.Properties.AutoHeight")));
            this.chkRouteUseFalcon.Properties.Caption = resources.GetString("chkRouteUseFalcon.Properties.Caption");
            this.chkRouteUseFalcon.CheckedChanged += new System.EventHandler(this.chkRouteUseFalcon_CheckedChanged);
            // 
            // txtRouteBackboneKey
            // 
            resources.ApplyResources(this.txtRouteBackboneKey, "txtRouteBackboneKey");
            this.txtRouteBackboneKey.Name = "txtRouteBackboneKey";
            this.txtRouteBackboneKey.Validating += new System.ComponentModel.CancelEventHandler(this.txtRouteBackboneKey_Validating);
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
            // btnResetToDefault
            // 
            resources.ApplyResources(this.btnResetToDefault, "btnResetToDefault");
            this.btnResetToDefault.Name = "btnResetToDefault";
            this.btnResetToDefault.Click += new System.EventHandler(this.btnResetToDefault_Click);
            // 
            // spinRoutingPort
            // 
            resources.ApplyResources(this.spinRoutingPort, "spinRoutingPort");
            this.spinRoutingPort.Name = "spinRoutingPort";
            this.spinRoutingPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinRoutingPort.Properties.IsFloatValue = false;
            this.spinRoutingPort.Properties.Mask.EditMask = resources.GetString("spinRoutingPort.Properties.Mask.EditMask");
            this.spinRoutingPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // teRoutingCYTEZAAddress
            // 
            resources.ApplyResources(this.teRoutingCYTEZAAddress, "teRoutingCYTEZAAddress");
            this.teRoutingCYTEZAAddress.Name = "teRoutingCYTEZAAddress";
            // 
            // teRoutingIPAddress
            // 
            resources.ApplyResources(this.teRoutingIPAddress, "teRoutingIPAddress");
            this.teRoutingIPAddress.Name = "teRoutingIPAddress";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // xtratpUSB
            // 
            this.xtratpUSB.Controls.Add(this.btnUsbClear);
            this.xtratpUSB.Controls.Add(this.labelControl20);
            this.xtratpUSB.Controls.Add(this.txtUSBExportPwd);
            this.xtratpUSB.Controls.Add(this.btnUsbKeyringFileShow);
            this.xtratpUSB.Controls.Add(this.btnUSBKeyRingLoad);
            this.xtratpUSB.Controls.Add(this.progressPanel1);
            this.xtratpUSB.Controls.Add(this.listBoxFalconUsbConnectorParams);
            this.xtratpUSB.Controls.Add(this.chkUsbUseFalcon);
            this.xtratpUSB.Controls.Add(this.btnScanForUSBDevices);
            this.xtratpUSB.Controls.Add(this.labelControl5);
            this.xtratpUSB.Controls.Add(this.lbUSBDevices);
            this.xtratpUSB.Name = "xtratpUSB";
            resources.ApplyResources(this.xtratpUSB, "xtratpUSB");
            // 
            // btnUsbClear
            // 
            resources.ApplyResources(this.btnUsbClear, "btnUsbClear");
            this.btnUsbClear.Name = "btnUsbClear";
            this.btnUsbClear.Click += new System.EventHandler(this.btnUsbClear_Click);
            // 
            // labelControl20
            // 
            resources.ApplyResources(this.labelControl20, "labelControl20");
            this.labelControl20.Name = "labelControl20";
            // 
            // txtUSBExportPwd
            // 
            resources.ApplyResources(this.txtUSBExportPwd, "txtUSBExportPwd");
            this.txtUSBExportPwd.Name = "txtUSBExportPwd";
            this.txtUSBExportPwd.Properties.PasswordChar = '*';
            // 
            // btnUsbKeyringFileShow
            // 
            resources.ApplyResources(this.btnUsbKeyringFileShow, "btnUsbKeyringFileShow");
            this.btnUsbKeyringFileShow.Name = "btnUsbKeyringFileShow";
            this.btnUsbKeyringFileShow.Click += new System.EventHandler(this.btnUsbKeyringFileShow_Click);
            // 
            // btnUSBKeyRingLoad
            // 
            resources.ApplyResources(this.btnUSBKeyRingLoad, "btnUSBKeyRingLoad");
            this.btnUSBKeyRingLoad.Name = "btnUSBKeyRingLoad";
            this.btnUSBKeyRingLoad.Click += new System.EventHandler(this.btnUSBKeyRingLoad_Click);
            // 
            // progressPanel1
            // 
            this.progressPanel1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel1.Appearance.Options.UseBackColor = true;
            this.progressPanel1.AppearanceCaption.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font")));
            this.progressPanel1.AppearanceCaption.Options.UseFont = true;
            this.progressPanel1.AppearanceDescription.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font1")));
            this.progressPanel1.AppearanceDescription.Options.UseFont = true;
            resources.ApplyResources(this.progressPanel1, "progressPanel1");
            this.progressPanel1.Name = "progressPanel1";
            // 
            // listBoxFalconUsbConnectorParams
            // 
            resources.ApplyResources(this.listBoxFalconUsbConnectorParams, "listBoxFalconUsbConnectorParams");
            this.listBoxFalconUsbConnectorParams.Cursor = System.Windows.Forms.Cursors.Default;
            this.listBoxFalconUsbConnectorParams.Name = "listBoxFalconUsbConnectorParams";
            // 
            // chkUsbUseFalcon
            // 
            resources.ApplyResources(this.chkUsbUseFalcon, "chkUsbUseFalcon");
            this.chkUsbUseFalcon.Name = "chkUsbUseFalcon";
            this.chkUsbUseFalcon.Properties.AutoHeight = ((bool)(resources.GetObject("chkUsbUseFalcon.Properties.AutoHeight")));
            this.chkUsbUseFalcon.Properties.Caption = resources.GetString("chkUsbUseFalcon.Properties.Caption");
            this.chkUsbUseFalcon.CheckedChanged += new System.EventHandler(this.chkUsbUseFalcon_CheckedChanged);
            // 
            // btnScanForUSBDevices
            // 
            resources.ApplyResources(this.btnScanForUSBDevices, "btnScanForUSBDevices");
            this.btnScanForUSBDevices.Name = "btnScanForUSBDevices";
            this.btnScanForUSBDevices.Click += new System.EventHandler(this.btnScanForUSBDevices_Click);
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // lbUSBDevices
            // 
            resources.ApplyResources(this.lbUSBDevices, "lbUSBDevices");
            this.lbUSBDevices.Cursor = System.Windows.Forms.Cursors.Default;
            this.lbUSBDevices.Name = "lbUSBDevices";
            // 
            // xtratpIGS
            // 
            this.xtratpIGS.Controls.Add(this.spinProjectID);
            this.xtratpIGS.Controls.Add(this.labelControl4);
            this.xtratpIGS.Name = "xtratpIGS";
            this.xtratpIGS.PageVisible = false;
            resources.ApplyResources(this.xtratpIGS, "xtratpIGS");
            // 
            // spinProjectID
            // 
            resources.ApplyResources(this.spinProjectID, "spinProjectID");
            this.spinProjectID.Name = "spinProjectID";
            this.spinProjectID.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinProjectID.Properties.IsFloatValue = false;
            this.spinProjectID.Properties.Mask.EditMask = resources.GetString("spinProjectID.Properties.Mask.EditMask");
            this.spinProjectID.Properties.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // dxErrorProvider1
            // 
            this.dxErrorProvider1.ContainerControl = this;
            // 
            // CYTEZAConfigurationDataEditorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tcCYTEZAConfigurationData);
            this.Name = "CYTEZAConfigurationDataEditorUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.tcCYTEZAConfigurationData)).EndInit();
            this.tcCYTEZAConfigurationData.ResumeLayout(false);
            this.xtraCommon.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtGrpAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHeartbeatInterval.Properties)).EndInit();
            this.xtratpCYTEZANetIP.ResumeLayout(false);
            this.xtratpCYTEZANetIP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinSwitchToFallback.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabTunnelingConfig)).EndInit();
            this.tabTunnelingConfig.ResumeLayout(false);
            this.tabPageTunnelingDefault.ResumeLayout(false);
            this.tabPageTunnelingDefault.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseNAT.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTunnelUseFalcon.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinKNNetIPPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIndividualAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teIPAddress.Properties)).EndInit();
            this.tabPageTunnelingFallBack.ResumeLayout(false);
            this.tabPageTunnelingFallBack.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseNAT_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTunnelUseFalcon_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinKNNetIPPort_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIndividualAddress_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teIPAddress_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTunnelingExportPassword.Properties)).EndInit();
            this.xtratpCYTEZANetIPRouting.ResumeLayout(false);
            this.xtratpCYTEZANetIPRouting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalIP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRoutingExportPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRouteUseFalcon.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRouteBackboneKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinRoutingPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRoutingCYTEZAAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRoutingIPAddress.Properties)).EndInit();
            this.xtratpUSB.ResumeLayout(false);
            this.xtratpUSB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUSBExportPwd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxFalconUsbConnectorParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUsbUseFalcon.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbUSBDevices)).EndInit();
            this.xtratpIGS.ResumeLayout(false);
            this.xtratpIGS.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinProjectID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.Ribbon.BackstageViewButtonItem backstageViewButtonItem1;
        private DevExpress.XtraBars.Ribbon.BackstageViewTabItem backstageViewTabItem1;
        private DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator backstageViewItemSeparator1;
        private DevExpress.XtraTab.XtraTabControl tcCYTEZAConfigurationData;
        private DevExpress.XtraTab.XtraTabPage xtratpUSB;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTab.XtraTabPage xtratpIGS;
        private DevExpress.XtraTab.XtraTabPage xtratpCYTEZANetIP;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.ListBoxControl lbUSBDevices;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SpinEdit spinProjectID;
        private DevExpress.XtraEditors.SimpleButton btnScanForUSBDevices;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private DevExpress.XtraTab.XtraTabPage xtratpCYTEZANetIPRouting;
        private DevExpress.XtraEditors.SpinEdit spinRoutingPort;
        private DevExpress.XtraEditors.TextEdit teRoutingCYTEZAAddress;
        private DevExpress.XtraEditors.TextEdit teRoutingIPAddress;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SimpleButton btnResetToDefault;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.TextEdit txtRouteBackboneKey;
        private DevExpress.XtraEditors.CheckEdit chkRouteUseFalcon;
        private DevExpress.XtraEditors.CheckEdit chkUsbUseFalcon;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;
        private DevExpress.XtraEditors.ListBoxControl listBoxFalconUsbConnectorParams;
        private DevExpress.XtraEditors.SimpleButton btnTunnelShowKeyring;
        private DevExpress.XtraEditors.SimpleButton btnTunnelKeyringLoad;
        private DevExpress.XtraEditors.SimpleButton btnRoutingShowKeyring;
        private DevExpress.XtraEditors.SimpleButton btnRoutingKeyRingLoad;
        private DevExpress.XtraEditors.SimpleButton btnRoutingCheckConnection;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.TextEdit txtTunnelingExportPassword;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.TextEdit txtRoutingExportPassword;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.SimpleButton btnScanIPRouting;
        private DevExpress.XtraEditors.LabelControl labelControl20;
        private DevExpress.XtraEditors.TextEdit txtUSBExportPwd;
        private DevExpress.XtraEditors.SimpleButton btnUsbKeyringFileShow;
        private DevExpress.XtraEditors.SimpleButton btnUSBKeyRingLoad;
        private DevExpress.XtraTab.XtraTabControl tabTunnelingConfig;
        private DevExpress.XtraTab.XtraTabPage tabPageTunnelingDefault;
        private DevExpress.XtraTab.XtraTabPage tabPageTunnelingFallBack;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.SpinEdit spinKNNetIPPort;
        private DevExpress.XtraEditors.TextEdit txtIndividualAddress;
        private DevExpress.XtraEditors.TextEdit teIPAddress;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl21;
        private DevExpress.XtraEditors.LabelControl labelControl22;
        private DevExpress.XtraEditors.SpinEdit spinKNNetIPPort_2;
        private DevExpress.XtraEditors.TextEdit txtIndividualAddress_2;
        private DevExpress.XtraEditors.TextEdit teIPAddress_2;
        private DevExpress.XtraEditors.LabelControl labelControl23;
        private DevExpress.XtraEditors.LabelControl labelControl24;
        private DevExpress.XtraEditors.LabelControl labelControl25;
        private DevExpress.XtraEditors.CheckEdit chkUseNAT;
        private DevExpress.XtraEditors.CheckEdit chkTunnelUseFalcon;
        private DevExpress.XtraEditors.CheckEdit chkUseNAT_2;
        private DevExpress.XtraEditors.CheckEdit chkTunnelUseFalcon_2;
        private DevExpress.XtraEditors.SimpleButton btnScanTunneling;
        private DevExpress.XtraEditors.SimpleButton btnScanTunneling_2;
        private DevExpress.XtraEditors.LabelControl labelControl27;
        private DevExpress.XtraEditors.SimpleButton btnTunnelCheckConnect;
        private DevExpress.XtraEditors.SimpleButton btnTunneling_2CheckConnection;
        private DevExpress.XtraEditors.TextEdit txtLocalIP;
        private DevExpress.XtraEditors.SimpleButton btnClear;
        private DevExpress.XtraEditors.SimpleButton btnRoutingSecurityKeyClear;
        private DevExpress.XtraEditors.SimpleButton btnUsbClear;
        private DevExpress.XtraTab.XtraTabPage xtraCommon;
        private DevExpress.XtraEditors.LabelControl labelControl29;
        private DevExpress.XtraEditors.LabelControl labelControl28;
        private DevExpress.XtraEditors.SpinEdit spinSwitchToFallback;
        private DevExpress.XtraEditors.LabelControl labelControl26;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraEditors.TextEdit txtGrpAddress;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.SpinEdit spinHeartbeatInterval;
    }
}
