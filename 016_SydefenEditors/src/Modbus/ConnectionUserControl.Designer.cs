namespace Sydefen.Editors.Modbus
{
    partial class ConnectionUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.chk_Serial = new DevExpress.XtraEditors.CheckEdit();
            this.chk_IP = new DevExpress.XtraEditors.CheckEdit();
            this.tabCrtlService = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_IP = new DevExpress.XtraTab.XtraTabPage();
            this.textEdit_SlaveCertificate = new DevExpress.XtraEditors.TextEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_AcceptAll = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Secure = new DevExpress.XtraEditors.CheckEdit();
            this.spinEdit_PingInterval = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_PingCheck = new DevExpress.XtraEditors.CheckEdit();
            this.textEdit_IpAddress = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_IPMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tabPage_Serial = new DevExpress.XtraTab.XtraTabPage();
            this.comboBoxEdit_SerialMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_Parity = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_StopBits = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_BaudRate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_ComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Serial.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_IP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).BeginInit();
            this.tabCrtlService.SuspendLayout();
            this.tabPage_IP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_SlaveCertificate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_AcceptAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Secure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PingInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_PingCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_IpAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_IPMode.Properties)).BeginInit();
            this.tabPage_Serial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SerialMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Parity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_StopBits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaudRate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort.Properties)).BeginInit();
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
            this.groupBox1.Controls.Add(this.chk_Serial);
            this.groupBox1.Controls.Add(this.chk_IP);
            this.groupBox1.Name = "groupBox1";
            // 
            // chk_Serial
            // 
            resources.ApplyResources(this.chk_Serial, "chk_Serial");
            this.chk_Serial.Name = "chk_Serial";
            this.chk_Serial.Properties.AutoHeight = ((bool)(resources.GetObject("chk_Serial.Properties.AutoHeight")));
            this.chk_Serial.Properties.Caption = resources.GetString("chk_Serial.Properties.Caption");
            this.chk_Serial.Properties.DisplayValueChecked = resources.GetString("chk_Serial.Properties.DisplayValueChecked");
            this.chk_Serial.Properties.DisplayValueGrayed = resources.GetString("chk_Serial.Properties.DisplayValueGrayed");
            this.chk_Serial.Properties.DisplayValueUnchecked = resources.GetString("chk_Serial.Properties.DisplayValueUnchecked");
            this.chk_Serial.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chk_Serial.Properties.GlyphVerticalAlignment")));
            this.chk_Serial.Properties.RadioGroupIndex = 1;
            this.chk_Serial.TabStop = false;
            this.chk_Serial.CheckedChanged += new System.EventHandler(this.checkSerial_CheckedChanged);
            // 
            // chk_IP
            // 
            resources.ApplyResources(this.chk_IP, "chk_IP");
            this.chk_IP.Name = "chk_IP";
            this.chk_IP.Properties.AutoHeight = ((bool)(resources.GetObject("chk_IP.Properties.AutoHeight")));
            this.chk_IP.Properties.Caption = resources.GetString("chk_IP.Properties.Caption");
            this.chk_IP.Properties.DisplayValueChecked = resources.GetString("chk_IP.Properties.DisplayValueChecked");
            this.chk_IP.Properties.DisplayValueGrayed = resources.GetString("chk_IP.Properties.DisplayValueGrayed");
            this.chk_IP.Properties.DisplayValueUnchecked = resources.GetString("chk_IP.Properties.DisplayValueUnchecked");
            this.chk_IP.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chk_IP.Properties.GlyphVerticalAlignment")));
            this.chk_IP.Properties.RadioGroupIndex = 1;
            this.chk_IP.TabStop = false;
            this.chk_IP.CheckedChanged += new System.EventHandler(this.chkIp_CheckedChanged);
            // 
            // tabCrtlService
            // 
            resources.ApplyResources(this.tabCrtlService, "tabCrtlService");
            this.tabCrtlService.Name = "tabCrtlService";
            this.tabCrtlService.SelectedTabPage = this.tabPage_IP;
            this.tabCrtlService.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_Serial,
            this.tabPage_IP});
            // 
            // tabPage_IP
            // 
            resources.ApplyResources(this.tabPage_IP, "tabPage_IP");
            this.tabPage_IP.Controls.Add(this.textEdit_SlaveCertificate);
            this.tabPage_IP.Controls.Add(this.labelControl10);
            this.tabPage_IP.Controls.Add(this.checkEdit_AcceptAll);
            this.tabPage_IP.Controls.Add(this.checkEdit_Secure);
            this.tabPage_IP.Controls.Add(this.spinEdit_PingInterval);
            this.tabPage_IP.Controls.Add(this.labelControl9);
            this.tabPage_IP.Controls.Add(this.checkEdit_PingCheck);
            this.tabPage_IP.Controls.Add(this.textEdit_IpAddress);
            this.tabPage_IP.Controls.Add(this.labelControl8);
            this.tabPage_IP.Controls.Add(this.spinEdit_Port);
            this.tabPage_IP.Controls.Add(this.labelControl7);
            this.tabPage_IP.Controls.Add(this.labelControl1);
            this.tabPage_IP.Controls.Add(this.comboBoxEdit_IPMode);
            this.tabPage_IP.Name = "tabPage_IP";
            // 
            // textEdit_SlaveCertificate
            // 
            resources.ApplyResources(this.textEdit_SlaveCertificate, "textEdit_SlaveCertificate");
            this.textEdit_SlaveCertificate.Name = "textEdit_SlaveCertificate";
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // checkEdit_AcceptAll
            // 
            resources.ApplyResources(this.checkEdit_AcceptAll, "checkEdit_AcceptAll");
            this.checkEdit_AcceptAll.Name = "checkEdit_AcceptAll";
            this.checkEdit_AcceptAll.Properties.Caption = resources.GetString("checkEdit_AcceptAll.Properties.Caption");
            this.checkEdit_AcceptAll.Properties.DisplayValueChecked = resources.GetString("checkEdit_AcceptAll.Properties.DisplayValueChecked");
            this.checkEdit_AcceptAll.Properties.DisplayValueGrayed = resources.GetString("checkEdit_AcceptAll.Properties.DisplayValueGrayed");
            this.checkEdit_AcceptAll.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_AcceptAll.Properties.DisplayValueUnchecked");
            this.checkEdit_AcceptAll.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_AcceptAll.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_Secure
            // 
            resources.ApplyResources(this.checkEdit_Secure, "checkEdit_Secure");
            this.checkEdit_Secure.Name = "checkEdit_Secure";
            this.checkEdit_Secure.Properties.Caption = resources.GetString("checkEdit_Secure.Properties.Caption");
            this.checkEdit_Secure.Properties.DisplayValueChecked = resources.GetString("checkEdit_Secure.Properties.DisplayValueChecked");
            this.checkEdit_Secure.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Secure.Properties.DisplayValueGrayed");
            this.checkEdit_Secure.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Secure.Properties.DisplayValueUnchecked");
            this.checkEdit_Secure.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Secure.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Secure.CheckedChanged += new System.EventHandler(this.checkEdit_Secure_CheckedChanged);
            // 
            // spinEdit_PingInterval
            // 
            resources.ApplyResources(this.spinEdit_PingInterval, "spinEdit_PingInterval");
            this.spinEdit_PingInterval.Name = "spinEdit_PingInterval";
            this.spinEdit_PingInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_PingInterval.Properties.Buttons"))))});
            this.spinEdit_PingInterval.Properties.IsFloatValue = false;
            this.spinEdit_PingInterval.Properties.Mask.EditMask = resources.GetString("spinEdit_PingInterval.Properties.Mask.EditMask");
            this.spinEdit_PingInterval.Properties.MaxValue = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.spinEdit_PingInterval.Properties.MinValue = new decimal(new int[] {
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
            // checkEdit_PingCheck
            // 
            resources.ApplyResources(this.checkEdit_PingCheck, "checkEdit_PingCheck");
            this.checkEdit_PingCheck.Name = "checkEdit_PingCheck";
            this.checkEdit_PingCheck.Properties.Caption = resources.GetString("checkEdit_PingCheck.Properties.Caption");
            this.checkEdit_PingCheck.Properties.DisplayValueChecked = resources.GetString("checkEdit_PingCheck.Properties.DisplayValueChecked");
            this.checkEdit_PingCheck.Properties.DisplayValueGrayed = resources.GetString("checkEdit_PingCheck.Properties.DisplayValueGrayed");
            this.checkEdit_PingCheck.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_PingCheck.Properties.DisplayValueUnchecked");
            this.checkEdit_PingCheck.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_PingCheck.Properties.GlyphVerticalAlignment")));
            this.checkEdit_PingCheck.CheckedChanged += new System.EventHandler(this.checkEdit_PingCheck_CheckedChanged);
            // 
            // textEdit_IpAddress
            // 
            resources.ApplyResources(this.textEdit_IpAddress, "textEdit_IpAddress");
            this.textEdit_IpAddress.Name = "textEdit_IpAddress";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // spinEdit_Port
            // 
            resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
            this.spinEdit_Port.Name = "spinEdit_Port";
            this.spinEdit_Port.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_Port.Properties.Buttons"))))});
            this.spinEdit_Port.Properties.IsFloatValue = false;
            this.spinEdit_Port.Properties.Mask.EditMask = resources.GetString("spinEdit_Port.Properties.Mask.EditMask");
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
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // comboBoxEdit_IPMode
            // 
            resources.ApplyResources(this.comboBoxEdit_IPMode, "comboBoxEdit_IPMode");
            this.comboBoxEdit_IPMode.Name = "comboBoxEdit_IPMode";
            this.comboBoxEdit_IPMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_IPMode.Properties.Buttons"))))});
            // 
            // tabPage_Serial
            // 
            resources.ApplyResources(this.tabPage_Serial, "tabPage_Serial");
            this.tabPage_Serial.Controls.Add(this.comboBoxEdit_SerialMode);
            this.tabPage_Serial.Controls.Add(this.labelControl2);
            this.tabPage_Serial.Controls.Add(this.comboBoxEdit_Parity);
            this.tabPage_Serial.Controls.Add(this.labelControl6);
            this.tabPage_Serial.Controls.Add(this.comboBoxEdit_StopBits);
            this.tabPage_Serial.Controls.Add(this.labelControl5);
            this.tabPage_Serial.Controls.Add(this.comboBoxEdit_BaudRate);
            this.tabPage_Serial.Controls.Add(this.labelControl4);
            this.tabPage_Serial.Controls.Add(this.labelControl3);
            this.tabPage_Serial.Controls.Add(this.comboBoxEdit_ComPort);
            this.tabPage_Serial.Name = "tabPage_Serial";
            // 
            // comboBoxEdit_SerialMode
            // 
            resources.ApplyResources(this.comboBoxEdit_SerialMode, "comboBoxEdit_SerialMode");
            this.comboBoxEdit_SerialMode.Name = "comboBoxEdit_SerialMode";
            this.comboBoxEdit_SerialMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_SerialMode.Properties.Buttons"))))});
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // comboBoxEdit_Parity
            // 
            resources.ApplyResources(this.comboBoxEdit_Parity, "comboBoxEdit_Parity");
            this.comboBoxEdit_Parity.Name = "comboBoxEdit_Parity";
            this.comboBoxEdit_Parity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_Parity.Properties.Buttons"))))});
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // comboBoxEdit_StopBits
            // 
            resources.ApplyResources(this.comboBoxEdit_StopBits, "comboBoxEdit_StopBits");
            this.comboBoxEdit_StopBits.Name = "comboBoxEdit_StopBits";
            this.comboBoxEdit_StopBits.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_StopBits.Properties.Buttons"))))});
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // comboBoxEdit_BaudRate
            // 
            resources.ApplyResources(this.comboBoxEdit_BaudRate, "comboBoxEdit_BaudRate");
            this.comboBoxEdit_BaudRate.Name = "comboBoxEdit_BaudRate";
            this.comboBoxEdit_BaudRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_BaudRate.Properties.Buttons"))))});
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
            // comboBoxEdit_ComPort
            // 
            resources.ApplyResources(this.comboBoxEdit_ComPort, "comboBoxEdit_ComPort");
            this.comboBoxEdit_ComPort.Name = "comboBoxEdit_ComPort";
            this.comboBoxEdit_ComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_ComPort.Properties.Buttons"))))});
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
            ((System.ComponentModel.ISupportInitialize)(this.chk_Serial.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_IP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).EndInit();
            this.tabCrtlService.ResumeLayout(false);
            this.tabPage_IP.ResumeLayout(false);
            this.tabPage_IP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_SlaveCertificate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_AcceptAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Secure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PingInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_PingCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_IpAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_IPMode.Properties)).EndInit();
            this.tabPage_Serial.ResumeLayout(false);
            this.tabPage_Serial.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SerialMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Parity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_StopBits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaudRate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit chk_IP;
        private DevExpress.XtraTab.XtraTabControl tabCrtlService;
        private DevExpress.XtraTab.XtraTabPage tabPage_IP;
        private DevExpress.XtraEditors.CheckEdit chk_Serial;
        private DevExpress.XtraTab.XtraTabPage tabPage_Serial;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Parity;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_StopBits;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BaudRate;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ComPort;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_IPMode;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_SerialMode;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Port;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TextEdit textEdit_IpAddress;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SpinEdit spinEdit_PingInterval;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.CheckEdit checkEdit_PingCheck;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Secure;
        private DevExpress.XtraEditors.TextEdit textEdit_SlaveCertificate;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.CheckEdit checkEdit_AcceptAll;
    }
}
