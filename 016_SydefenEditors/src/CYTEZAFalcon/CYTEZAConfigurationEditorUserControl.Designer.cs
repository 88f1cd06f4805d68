namespace Sydefen.Editors.CYTEZAFalcon
{
    partial class CYTEZAConfigurationEditorUserControl
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen.</param>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CYTEZAConfigurationEditorUserControl));
            this.backstageViewButtonItem1 = new DevExpress.XtraBars.Ribbon.BackstageViewButtonItem();
            this.backstageViewTabItem1 = new DevExpress.XtraBars.Ribbon.BackstageViewTabItem();
            this.backstageViewItemSeparator1 = new DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator();
            this.tcCYTEZAConfigurationData = new DevExpress.XtraTab.XtraTabControl();
            this.xtraCommon = new DevExpress.XtraTab.XtraTabPage();
            this.btnClear = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.txtTunnelingExportPassword = new DevExpress.XtraEditors.TextEdit();
            this.btnTunnelShowKeyring = new DevExpress.XtraEditors.SimpleButton();
            this.btnTunnelKeyringLoad = new DevExpress.XtraEditors.SimpleButton();
            this.grpBoxHeartbeat = new System.Windows.Forms.GroupBox();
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
            this.tabTunnelingConfig = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageTunnelingDefault = new DevExpress.XtraTab.XtraTabPage();
            this.propGridTunnelingDefault = new System.Windows.Forms.PropertyGrid();
            this.btnTunnelCheckConnect = new DevExpress.XtraEditors.SimpleButton();
            this.btnScanTunneling = new DevExpress.XtraEditors.SimpleButton();
            this.tabPageTunnelingFallBack = new DevExpress.XtraTab.XtraTabPage();
            this.propGridTunnelingFallback = new System.Windows.Forms.PropertyGrid();
            this.btnTunneling_2CheckConnection = new DevExpress.XtraEditors.SimpleButton();
            this.btnScanTunneling_2 = new DevExpress.XtraEditors.SimpleButton();
            this.xtratpCYTEZANetIPRouting = new DevExpress.XtraTab.XtraTabPage();
            this.propGridRouting = new System.Windows.Forms.PropertyGrid();
            this.btnScanIPRouting = new DevExpress.XtraEditors.SimpleButton();
            this.btnRoutingCheckConnection = new DevExpress.XtraEditors.SimpleButton();
            this.xtratpUSB = new DevExpress.XtraTab.XtraTabPage();
            this.propGridUsb = new System.Windows.Forms.PropertyGrid();
            this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
            this.btnScanForUSBDevices = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tcCYTEZAConfigurationData)).BeginInit();
            this.tcCYTEZAConfigurationData.SuspendLayout();
            this.xtraCommon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTunnelingExportPassword.Properties)).BeginInit();
            this.grpBoxHeartbeat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtGrpAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHeartbeatInterval.Properties)).BeginInit();
            this.xtratpCYTEZANetIP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinSwitchToFallback.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabTunnelingConfig)).BeginInit();
            this.tabTunnelingConfig.SuspendLayout();
            this.tabPageTunnelingDefault.SuspendLayout();
            this.tabPageTunnelingFallBack.SuspendLayout();
            this.xtratpCYTEZANetIPRouting.SuspendLayout();
            this.xtratpUSB.SuspendLayout();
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
            this.xtraCommon});
            this.tcCYTEZAConfigurationData.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tcCYTEZAConfigurationData_SelectedPageChanged);
            // 
            // xtraCommon
            // 
            this.xtraCommon.Controls.Add(this.btnClear);
            this.xtraCommon.Controls.Add(this.labelControl13);
            this.xtraCommon.Controls.Add(this.txtTunnelingExportPassword);
            this.xtraCommon.Controls.Add(this.btnTunnelShowKeyring);
            this.xtraCommon.Controls.Add(this.btnTunnelKeyringLoad);
            this.xtraCommon.Controls.Add(this.grpBoxHeartbeat);
            this.xtraCommon.Name = "xtraCommon";
            resources.ApplyResources(this.xtraCommon, "xtraCommon");
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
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
            // 
            // btnTunnelKeyringLoad
            // 
            resources.ApplyResources(this.btnTunnelKeyringLoad, "btnTunnelKeyringLoad");
            this.btnTunnelKeyringLoad.Name = "btnTunnelKeyringLoad";
            // 
            // grpBoxHeartbeat
            // 
            this.grpBoxHeartbeat.Controls.Add(this.labelControl19);
            this.grpBoxHeartbeat.Controls.Add(this.labelControl18);
            this.grpBoxHeartbeat.Controls.Add(this.txtGrpAddress);
            this.grpBoxHeartbeat.Controls.Add(this.labelControl17);
            this.grpBoxHeartbeat.Controls.Add(this.labelControl16);
            this.grpBoxHeartbeat.Controls.Add(this.spinHeartbeatInterval);
            resources.ApplyResources(this.grpBoxHeartbeat, "grpBoxHeartbeat");
            this.grpBoxHeartbeat.Name = "grpBoxHeartbeat";
            this.grpBoxHeartbeat.TabStop = false;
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
            this.xtratpCYTEZANetIP.Controls.Add(this.tabTunnelingConfig);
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
            // tabTunnelingConfig
            // 
            resources.ApplyResources(this.tabTunnelingConfig, "tabTunnelingConfig");
            this.tabTunnelingConfig.Name = "tabTunnelingConfig";
            this.tabTunnelingConfig.SelectedTabPage = this.tabPageTunnelingDefault;
            this.tabTunnelingConfig.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageTunnelingDefault,
            this.tabPageTunnelingFallBack});
            // 
            // tabPageTunnelingDefault
            // 
            this.tabPageTunnelingDefault.Controls.Add(this.propGridTunnelingDefault);
            this.tabPageTunnelingDefault.Controls.Add(this.btnTunnelCheckConnect);
            this.tabPageTunnelingDefault.Controls.Add(this.btnScanTunneling);
            this.tabPageTunnelingDefault.Name = "tabPageTunnelingDefault";
            resources.ApplyResources(this.tabPageTunnelingDefault, "tabPageTunnelingDefault");
            // 
            // propGridTunnelingDefault
            // 
            resources.ApplyResources(this.propGridTunnelingDefault, "propGridTunnelingDefault");
            this.propGridTunnelingDefault.Name = "propGridTunnelingDefault";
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
            // tabPageTunnelingFallBack
            // 
            this.tabPageTunnelingFallBack.Controls.Add(this.propGridTunnelingFallback);
            this.tabPageTunnelingFallBack.Controls.Add(this.btnTunneling_2CheckConnection);
            this.tabPageTunnelingFallBack.Controls.Add(this.btnScanTunneling_2);
            this.tabPageTunnelingFallBack.Name = "tabPageTunnelingFallBack";
            resources.ApplyResources(this.tabPageTunnelingFallBack, "tabPageTunnelingFallBack");
            // 
            // propGridTunnelingFallback
            // 
            resources.ApplyResources(this.propGridTunnelingFallback, "propGridTunnelingFallback");
            this.propGridTunnelingFallback.Name = "propGridTunnelingFallback";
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
            // xtratpCYTEZANetIPRouting
            // 
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.propGridRouting);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.btnScanIPRouting);
            this.xtratpCYTEZANetIPRouting.Controls.Add(this.btnRoutingCheckConnection);
            this.xtratpCYTEZANetIPRouting.Name = "xtratpCYTEZANetIPRouting";
            resources.ApplyResources(this.xtratpCYTEZANetIPRouting, "xtratpCYTEZANetIPRouting");
            // 
            // propGridRouting
            // 
            resources.ApplyResources(this.propGridRouting, "propGridRouting");
            this.propGridRouting.Name = "propGridRouting";
            // 
            // btnScanIPRouting
            // 
            resources.ApplyResources(this.btnScanIPRouting, "btnScanIPRouting");
            this.btnScanIPRouting.Name = "btnScanIPRouting";
            this.btnScanIPRouting.Click += new System.EventHandler(this.btnScanIPRouting_Click);
            // 
            // btnRoutingCheckConnection
            // 
            resources.ApplyResources(this.btnRoutingCheckConnection, "btnRoutingCheckConnection");
            this.btnRoutingCheckConnection.Name = "btnRoutingCheckConnection";
            this.btnRoutingCheckConnection.Click += new System.EventHandler(this.btnRoutingCheckConnection_Click);
            // 
            // xtratpUSB
            // 
            this.xtratpUSB.Controls.Add(this.propGridUsb);
            this.xtratpUSB.Controls.Add(this.progressPanel1);
            this.xtratpUSB.Controls.Add(this.btnScanForUSBDevices);
            this.xtratpUSB.Name = "xtratpUSB";
            resources.ApplyResources(this.xtratpUSB, "xtratpUSB");
            // 
            // propGridUsb
            // 
            resources.ApplyResources(this.propGridUsb, "propGridUsb");
            this.propGridUsb.Name = "propGridUsb";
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
            // btnScanForUSBDevices
            // 
            resources.ApplyResources(this.btnScanForUSBDevices, "btnScanForUSBDevices");
            this.btnScanForUSBDevices.Name = "btnScanForUSBDevices";
            this.btnScanForUSBDevices.Click += new System.EventHandler(this.btnScanForUSBDevices_Click);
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
            // CYTEZAConfigurationEditorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tcCYTEZAConfigurationData);
            this.Name = "CYTEZAConfigurationEditorUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.tcCYTEZAConfigurationData)).EndInit();
            this.tcCYTEZAConfigurationData.ResumeLayout(false);
            this.xtraCommon.ResumeLayout(false);
            this.xtraCommon.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTunnelingExportPassword.Properties)).EndInit();
            this.grpBoxHeartbeat.ResumeLayout(false);
            this.grpBoxHeartbeat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtGrpAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHeartbeatInterval.Properties)).EndInit();
            this.xtratpCYTEZANetIP.ResumeLayout(false);
            this.xtratpCYTEZANetIP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinSwitchToFallback.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabTunnelingConfig)).EndInit();
            this.tabTunnelingConfig.ResumeLayout(false);
            this.tabPageTunnelingDefault.ResumeLayout(false);
            this.tabPageTunnelingFallBack.ResumeLayout(false);
            this.xtratpCYTEZANetIPRouting.ResumeLayout(false);
            this.xtratpUSB.ResumeLayout(false);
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
        private DevExpress.XtraTab.XtraTabPage xtratpCYTEZANetIP;
        private DevExpress.XtraEditors.SimpleButton btnScanForUSBDevices;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private DevExpress.XtraTab.XtraTabPage xtratpCYTEZANetIPRouting;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;
        private DevExpress.XtraEditors.SimpleButton btnRoutingCheckConnection;
        private DevExpress.XtraEditors.SimpleButton btnScanIPRouting;
        private DevExpress.XtraTab.XtraTabControl tabTunnelingConfig;
        private DevExpress.XtraTab.XtraTabPage tabPageTunnelingDefault;
        private DevExpress.XtraTab.XtraTabPage tabPageTunnelingFallBack;
        private DevExpress.XtraEditors.SimpleButton btnScanTunneling;
        private DevExpress.XtraEditors.SimpleButton btnScanTunneling_2;
        private DevExpress.XtraEditors.SimpleButton btnTunnelCheckConnect;
        private DevExpress.XtraEditors.SimpleButton btnTunneling_2CheckConnection;
        private DevExpress.XtraTab.XtraTabPage xtraCommon;
        private DevExpress.XtraEditors.LabelControl labelControl29;
        private DevExpress.XtraEditors.LabelControl labelControl28;
        private DevExpress.XtraEditors.SpinEdit spinSwitchToFallback;
        private DevExpress.XtraEditors.LabelControl labelControl26;
        private System.Windows.Forms.GroupBox grpBoxHeartbeat;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraEditors.TextEdit txtGrpAddress;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.SpinEdit spinHeartbeatInterval;
        private DevExpress.XtraEditors.SimpleButton btnClear;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.TextEdit txtTunnelingExportPassword;
        private DevExpress.XtraEditors.SimpleButton btnTunnelShowKeyring;
        private DevExpress.XtraEditors.SimpleButton btnTunnelKeyringLoad;
        private System.Windows.Forms.PropertyGrid propGridTunnelingDefault;
        private System.Windows.Forms.PropertyGrid propGridTunnelingFallback;
        private System.Windows.Forms.PropertyGrid propGridRouting;
        private System.Windows.Forms.PropertyGrid propGridUsb;
    }
}
