namespace Sydefen.Editors.CBus
{
    partial class ConnectionSettingsUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionSettingsUserControl));
            this.radioButton_CGate = new DevExpress.XtraEditors.CheckEdit();
            this.radioButton_Serial = new DevExpress.XtraEditors.CheckEdit();
            this.groupBox_CGate = new DevExpress.XtraEditors.GroupControl();
            this.numericUpDown_EventPort = new DevExpress.XtraEditors.SpinEdit();
            this.numericUpDown_ControlPort = new DevExpress.XtraEditors.SpinEdit();
            this.textBox_ServerIP = new DevExpress.XtraEditors.TextEdit();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.groupBox_Serial = new DevExpress.XtraEditors.GroupControl();
            this.comboBox_BaudRate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBox_ComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.radioButton_CGate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButton_Serial.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox_CGate)).BeginInit();
            this.groupBox_CGate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_EventPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ControlPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_ServerIP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox_Serial)).BeginInit();
            this.groupBox_Serial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBox_BaudRate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBox_ComPort.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButton_CGate
            // 
            resources.ApplyResources(this.radioButton_CGate, "radioButton_CGate");
            this.radioButton_CGate.Name = "radioButton_CGate";
            this.radioButton_CGate.Properties.Caption = resources.GetString("radioButton_CGate.Properties.Caption");
            this.radioButton_CGate.Properties.RadioGroupIndex = 1;
            this.radioButton_CGate.CheckedChanged += new System.EventHandler(this.radioButton_CGate_CheckedChanged);
            // 
            // radioButton_Serial
            // 
            resources.ApplyResources(this.radioButton_Serial, "radioButton_Serial");
            this.radioButton_Serial.Name = "radioButton_Serial";
            this.radioButton_Serial.Properties.Caption = resources.GetString("radioButton_Serial.Properties.Caption");
            this.radioButton_Serial.Properties.RadioGroupIndex = 1;
            this.radioButton_Serial.CheckedChanged += new System.EventHandler(this.radioButton_Serial_CheckedChanged);
            // 
            // groupBox_CGate
            // 
            this.groupBox_CGate.Controls.Add(this.numericUpDown_EventPort);
            this.groupBox_CGate.Controls.Add(this.numericUpDown_ControlPort);
            this.groupBox_CGate.Controls.Add(this.textBox_ServerIP);
            this.groupBox_CGate.Controls.Add(this.label3);
            this.groupBox_CGate.Controls.Add(this.label2);
            this.groupBox_CGate.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox_CGate, "groupBox_CGate");
            this.groupBox_CGate.Name = "groupBox_CGate";
            // 
            // numericUpDown_EventPort
            // 
            resources.ApplyResources(this.numericUpDown_EventPort, "numericUpDown_EventPort");
            this.numericUpDown_EventPort.Name = "numericUpDown_EventPort";
            this.numericUpDown_EventPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // numericUpDown_ControlPort
            // 
            resources.ApplyResources(this.numericUpDown_ControlPort, "numericUpDown_ControlPort");
            this.numericUpDown_ControlPort.Name = "numericUpDown_ControlPort";
            this.numericUpDown_ControlPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            // 
            // textBox_ServerIP
            // 
            resources.ApplyResources(this.textBox_ServerIP, "textBox_ServerIP");
            this.textBox_ServerIP.Name = "textBox_ServerIP";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox_Serial
            // 
            this.groupBox_Serial.Controls.Add(this.comboBox_BaudRate);
            this.groupBox_Serial.Controls.Add(this.comboBox_ComPort);
            this.groupBox_Serial.Controls.Add(this.label5);
            this.groupBox_Serial.Controls.Add(this.label4);
            resources.ApplyResources(this.groupBox_Serial, "groupBox_Serial");
            this.groupBox_Serial.Name = "groupBox_Serial";
            // 
            // comboBox_BaudRate
            // 
            resources.ApplyResources(this.comboBox_BaudRate, "comboBox_BaudRate");
            this.comboBox_BaudRate.Name = "comboBox_BaudRate";
            // 
            // comboBox_ComPort
            // 
            resources.ApplyResources(this.comboBox_ComPort, "comboBox_ComPort");
            this.comboBox_ComPort.Name = "comboBox_ComPort";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // ConnectionSettingsUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.groupBox_Serial);
            this.Controls.Add(this.groupBox_CGate);
            this.Controls.Add(this.radioButton_Serial);
            this.Controls.Add(this.radioButton_CGate);
            this.Name = "ConnectionSettingsUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.radioButton_CGate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButton_Serial.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox_CGate)).EndInit();
            this.groupBox_CGate.ResumeLayout(false);
            this.groupBox_CGate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_EventPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ControlPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_ServerIP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox_Serial)).EndInit();
            this.groupBox_Serial.ResumeLayout(false);
            this.groupBox_Serial.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBox_BaudRate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBox_ComPort.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.CheckEdit radioButton_CGate;
        private DevExpress.XtraEditors.CheckEdit radioButton_Serial;
        private DevExpress.XtraEditors.GroupControl groupBox_CGate;
        private DevExpress.XtraEditors.SpinEdit numericUpDown_EventPort;
        private DevExpress.XtraEditors.SpinEdit numericUpDown_ControlPort;
        private DevExpress.XtraEditors.TextEdit textBox_ServerIP;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.GroupControl groupBox_Serial;
        private DevExpress.XtraEditors.ComboBoxEdit comboBox_BaudRate;
        private DevExpress.XtraEditors.ComboBoxEdit comboBox_ComPort;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.SimpleButton button_OK;
    }
}
