namespace Sydefen.Editors.Serial
{
    partial class DriverUserControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DriverUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.chkGlobalCache = new DevExpress.XtraEditors.CheckEdit();
            this.chkComPort = new DevExpress.XtraEditors.CheckEdit();
            this.tabCrtlService = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_ComPort = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_ReceiveDoneDelay = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_ComPort_DataBits = new DevExpress.XtraEditors.SpinEdit();
            this.comboBoxEdit_ComPort_StopBits = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_ComPort_Parity = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_ComPort_BaudRate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.spinEdit_ComPort_Port = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_GlobalCache = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_GlobalCache_Connectors = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton_GlobalCache_GetPorts = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_GlobalCache_Ip = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkGlobalCache.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).BeginInit();
            this.tabCrtlService.SuspendLayout();
            this.tabPage_ComPort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ReceiveDoneDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ComPort_DataBits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort_StopBits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort_Parity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort_BaudRate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ComPort_Port.Properties)).BeginInit();
            this.tabPage_GlobalCache.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_GlobalCache_Connectors.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_GlobalCache_Ip.Properties)).BeginInit();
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
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.chkGlobalCache);
            this.groupBox1.Controls.Add(this.chkComPort);
            this.groupBox1.Name = "groupBox1";
            // 
            // chkGlobalCache
            // 
            resources.ApplyResources(this.chkGlobalCache, "chkGlobalCache");
            this.chkGlobalCache.Name = "chkGlobalCache";
            this.chkGlobalCache.Properties.Caption = resources.GetString("chkGlobalCache.Properties.Caption");
            this.chkGlobalCache.Properties.DisplayValueChecked = resources.GetString("chkGlobalCache.Properties.DisplayValueChecked");
            this.chkGlobalCache.Properties.DisplayValueGrayed = resources.GetString("chkGlobalCache.Properties.DisplayValueGrayed");
            this.chkGlobalCache.Properties.DisplayValueUnchecked = resources.GetString("chkGlobalCache.Properties.DisplayValueUnchecked");
            this.chkGlobalCache.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkGlobalCache.Properties.GlyphVerticalAlignment")));
            this.chkGlobalCache.Properties.RadioGroupIndex = 1;
            this.chkGlobalCache.TabStop = false;
            this.chkGlobalCache.CheckedChanged += new System.EventHandler(this.chkGlobalCache_CheckedChanged);
            // 
            // chkComPort
            // 
            resources.ApplyResources(this.chkComPort, "chkComPort");
            this.chkComPort.Name = "chkComPort";
            this.chkComPort.Properties.Caption = resources.GetString("chkComPort.Properties.Caption");
            this.chkComPort.Properties.DisplayValueChecked = resources.GetString("chkComPort.Properties.DisplayValueChecked");
            this.chkComPort.Properties.DisplayValueGrayed = resources.GetString("chkComPort.Properties.DisplayValueGrayed");
            this.chkComPort.Properties.DisplayValueUnchecked = resources.GetString("chkComPort.Properties.DisplayValueUnchecked");
            this.chkComPort.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chkComPort.Properties.GlyphVerticalAlignment")));
            this.chkComPort.Properties.RadioGroupIndex = 1;
            this.chkComPort.TabStop = false;
            this.chkComPort.CheckedChanged += new System.EventHandler(this.chkComPort_CheckedChanged);
            // 
            // tabCrtlService
            // 
            resources.ApplyResources(this.tabCrtlService, "tabCrtlService");
            this.tabCrtlService.Name = "tabCrtlService";
            this.tabCrtlService.SelectedTabPage = this.tabPage_ComPort;
            this.tabCrtlService.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_ComPort,
            this.tabPage_GlobalCache});
            // 
            // tabPage_ComPort
            // 
            resources.ApplyResources(this.tabPage_ComPort, "tabPage_ComPort");
            this.tabPage_ComPort.Controls.Add(this.labelControl17);
            this.tabPage_ComPort.Controls.Add(this.spinEdit_ReceiveDoneDelay);
            this.tabPage_ComPort.Controls.Add(this.labelControl8);
            this.tabPage_ComPort.Controls.Add(this.spinEdit_ComPort_DataBits);
            this.tabPage_ComPort.Controls.Add(this.comboBoxEdit_ComPort_StopBits);
            this.tabPage_ComPort.Controls.Add(this.comboBoxEdit_ComPort_Parity);
            this.tabPage_ComPort.Controls.Add(this.comboBoxEdit_ComPort_BaudRate);
            this.tabPage_ComPort.Controls.Add(this.spinEdit_ComPort_Port);
            this.tabPage_ComPort.Controls.Add(this.labelControl1);
            this.tabPage_ComPort.Controls.Add(this.labelControl7);
            this.tabPage_ComPort.Controls.Add(this.labelControl5);
            this.tabPage_ComPort.Controls.Add(this.labelControl3);
            this.tabPage_ComPort.Controls.Add(this.labelControl2);
            this.tabPage_ComPort.Name = "tabPage_ComPort";
            // 
            // labelControl17
            // 
            resources.ApplyResources(this.labelControl17, "labelControl17");
            this.labelControl17.Name = "labelControl17";
            // 
            // spinEdit_ReceiveDoneDelay
            // 
            resources.ApplyResources(this.spinEdit_ReceiveDoneDelay, "spinEdit_ReceiveDoneDelay");
            this.spinEdit_ReceiveDoneDelay.Name = "spinEdit_ReceiveDoneDelay";
            this.spinEdit_ReceiveDoneDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_ReceiveDoneDelay.Properties.Buttons"))))});
            this.spinEdit_ReceiveDoneDelay.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.spinEdit_ReceiveDoneDelay.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // spinEdit_ComPort_DataBits
            // 
            resources.ApplyResources(this.spinEdit_ComPort_DataBits, "spinEdit_ComPort_DataBits");
            this.spinEdit_ComPort_DataBits.Name = "spinEdit_ComPort_DataBits";
            this.spinEdit_ComPort_DataBits.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_ComPort_DataBits.Properties.Buttons"))))});
            this.spinEdit_ComPort_DataBits.Properties.MaxValue = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.spinEdit_ComPort_DataBits.Properties.MinValue = new decimal(new int[] {
            7,
            0,
            0,
            0});
            // 
            // comboBoxEdit_ComPort_StopBits
            // 
            resources.ApplyResources(this.comboBoxEdit_ComPort_StopBits, "comboBoxEdit_ComPort_StopBits");
            this.comboBoxEdit_ComPort_StopBits.Name = "comboBoxEdit_ComPort_StopBits";
            this.comboBoxEdit_ComPort_StopBits.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_ComPort_StopBits.Properties.Buttons"))))});
            // 
            // comboBoxEdit_ComPort_Parity
            // 
            resources.ApplyResources(this.comboBoxEdit_ComPort_Parity, "comboBoxEdit_ComPort_Parity");
            this.comboBoxEdit_ComPort_Parity.Name = "comboBoxEdit_ComPort_Parity";
            this.comboBoxEdit_ComPort_Parity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_ComPort_Parity.Properties.Buttons"))))});
            // 
            // comboBoxEdit_ComPort_BaudRate
            // 
            resources.ApplyResources(this.comboBoxEdit_ComPort_BaudRate, "comboBoxEdit_ComPort_BaudRate");
            this.comboBoxEdit_ComPort_BaudRate.Name = "comboBoxEdit_ComPort_BaudRate";
            this.comboBoxEdit_ComPort_BaudRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_ComPort_BaudRate.Properties.Buttons"))))});
            // 
            // spinEdit_ComPort_Port
            // 
            resources.ApplyResources(this.spinEdit_ComPort_Port, "spinEdit_ComPort_Port");
            this.spinEdit_ComPort_Port.Name = "spinEdit_ComPort_Port";
            this.spinEdit_ComPort_Port.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_ComPort_Port.Properties.Buttons"))))});
            this.spinEdit_ComPort_Port.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.spinEdit_ComPort_Port.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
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
            // tabPage_GlobalCache
            // 
            resources.ApplyResources(this.tabPage_GlobalCache, "tabPage_GlobalCache");
            this.tabPage_GlobalCache.Controls.Add(this.labelControl9);
            this.tabPage_GlobalCache.Controls.Add(this.comboBoxEdit_GlobalCache_Connectors);
            this.tabPage_GlobalCache.Controls.Add(this.labelControl6);
            this.tabPage_GlobalCache.Controls.Add(this.simpleButton_GlobalCache_GetPorts);
            this.tabPage_GlobalCache.Controls.Add(this.textEdit_GlobalCache_Ip);
            this.tabPage_GlobalCache.Controls.Add(this.labelControl4);
            this.tabPage_GlobalCache.Name = "tabPage_GlobalCache";
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // comboBoxEdit_GlobalCache_Connectors
            // 
            resources.ApplyResources(this.comboBoxEdit_GlobalCache_Connectors, "comboBoxEdit_GlobalCache_Connectors");
            this.comboBoxEdit_GlobalCache_Connectors.Name = "comboBoxEdit_GlobalCache_Connectors";
            this.comboBoxEdit_GlobalCache_Connectors.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_GlobalCache_Connectors.Properties.Buttons"))))});
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // simpleButton_GlobalCache_GetPorts
            // 
            resources.ApplyResources(this.simpleButton_GlobalCache_GetPorts, "simpleButton_GlobalCache_GetPorts");
            this.simpleButton_GlobalCache_GetPorts.Name = "simpleButton_GlobalCache_GetPorts";
            this.simpleButton_GlobalCache_GetPorts.Click += new System.EventHandler(this.simpleButton_GlobalCache_GetPorts_Click);
            // 
            // textEdit_GlobalCache_Ip
            // 
            resources.ApplyResources(this.textEdit_GlobalCache_Ip, "textEdit_GlobalCache_Ip");
            this.textEdit_GlobalCache_Ip.Name = "textEdit_GlobalCache_Ip";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // DriverUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabCrtlService);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "DriverUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkGlobalCache.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).EndInit();
            this.tabCrtlService.ResumeLayout(false);
            this.tabPage_ComPort.ResumeLayout(false);
            this.tabPage_ComPort.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ReceiveDoneDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ComPort_DataBits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort_StopBits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort_Parity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort_BaudRate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ComPort_Port.Properties)).EndInit();
            this.tabPage_GlobalCache.ResumeLayout(false);
            this.tabPage_GlobalCache.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_GlobalCache_Connectors.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_GlobalCache_Ip.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit chkGlobalCache;
        private DevExpress.XtraEditors.CheckEdit chkComPort;
        private DevExpress.XtraTab.XtraTabControl tabCrtlService;
        private DevExpress.XtraTab.XtraTabPage tabPage_ComPort;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraTab.XtraTabPage tabPage_GlobalCache;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ComPort_StopBits;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ComPort_Parity;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ComPort_BaudRate;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ComPort_Port;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ComPort_DataBits;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_GlobalCache_Connectors;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SimpleButton simpleButton_GlobalCache_GetPorts;
        private DevExpress.XtraEditors.TextEdit textEdit_GlobalCache_Ip;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ReceiveDoneDelay;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.LabelControl labelControl9;
    }
}
