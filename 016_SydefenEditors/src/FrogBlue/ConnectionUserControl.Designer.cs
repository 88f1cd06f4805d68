namespace Sydefen.Editors.FrogBlue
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
            this.checkEdit_WaitForAnswer = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditTimeout = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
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
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_WaitForAnswer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).BeginInit();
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
            this.groupBox1.Controls.Add(this.checkEdit_WaitForAnswer);
            this.groupBox1.Controls.Add(this.spinEditTimeout);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.comboBoxEdit_Parity);
            this.groupBox1.Controls.Add(this.labelControl6);
            this.groupBox1.Controls.Add(this.comboBoxEdit_StopBits);
            this.groupBox1.Controls.Add(this.labelControl5);
            this.groupBox1.Controls.Add(this.comboBoxEdit_BaudRate);
            this.groupBox1.Controls.Add(this.labelControl4);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Controls.Add(this.comboBoxEdit_ComPort);
            this.groupBox1.Name = "groupBox1";
            // 
            // checkEdit_WaitForAnswer
            // 
            resources.ApplyResources(this.checkEdit_WaitForAnswer, "checkEdit_WaitForAnswer");
            this.checkEdit_WaitForAnswer.Name = "checkEdit_WaitForAnswer";
            this.checkEdit_WaitForAnswer.Properties.Caption = resources.GetString("checkEdit_WaitForAnswer.Properties.Caption");
            this.checkEdit_WaitForAnswer.Properties.DisplayValueChecked = resources.GetString("checkEdit_WaitForAnswer.Properties.DisplayValueChecked");
            this.checkEdit_WaitForAnswer.Properties.DisplayValueGrayed = resources.GetString("checkEdit_WaitForAnswer.Properties.DisplayValueGrayed");
            this.checkEdit_WaitForAnswer.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_WaitForAnswer.Properties.DisplayValueUnchecked");
            this.checkEdit_WaitForAnswer.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_WaitForAnswer.Properties.GlyphVerticalAlignment")));
            // 
            // spinEditTimeout
            // 
            resources.ApplyResources(this.spinEditTimeout, "spinEditTimeout");
            this.spinEditTimeout.Name = "spinEditTimeout";
            this.spinEditTimeout.Properties.MaxValue = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.spinEditTimeout.Properties.MinValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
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
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "ConnectionUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_WaitForAnswer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Parity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_StopBits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaudRate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Parity;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_StopBits;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BaudRate;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ComPort;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_WaitForAnswer;
        private DevExpress.XtraEditors.SpinEdit spinEditTimeout;
    }
}
