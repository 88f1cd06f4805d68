namespace Sydefen.Editors.Salto
	{
	partial class ConnectionUC
		{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton button_OK;
		private DevExpress.XtraEditors.SimpleButton button_Cancel;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.TextEdit textEdit_Server;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.SpinEdit spinEdit_Port;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.ComboBoxEdit cmbEdit_Encoding;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.SpinEdit spinEdit_LocalShipPort;
		private DevExpress.XtraEditors.TextEdit textEdit_LocalIp;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.SpinEdit spinEdit_LocalEventPort;
		private DevExpress.XtraEditors.CheckEdit checkEdit_EnableEventStream;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.SpinEdit spinEdit_EventPollingIntervall;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
			{
			if (disposing && components != null)
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			}

		private void InitializeComponent()
			{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUC));
			this.button_OK = new DevExpress.XtraEditors.SimpleButton();
			this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.spinEdit_EventPollingIntervall = new DevExpress.XtraEditors.SpinEdit();
			this.checkEdit_EnableEventStream = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.spinEdit_LocalEventPort = new DevExpress.XtraEditors.SpinEdit();
			this.textEdit_LocalIp = new DevExpress.XtraEditors.TextEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.cmbEdit_Encoding = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
			this.textEdit_Server = new DevExpress.XtraEditors.TextEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.spinEdit_LocalShipPort = new DevExpress.XtraEditors.SpinEdit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_EventPollingIntervall.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_EnableEventStream.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_LocalEventPort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_LocalIp.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbEdit_Encoding.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_LocalShipPort.Properties)).BeginInit();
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
			this.groupBox1.Controls.Add(this.labelControl7);
			this.groupBox1.Controls.Add(this.spinEdit_EventPollingIntervall);
			this.groupBox1.Controls.Add(this.checkEdit_EnableEventStream);
			this.groupBox1.Controls.Add(this.labelControl6);
			this.groupBox1.Controls.Add(this.spinEdit_LocalEventPort);
			this.groupBox1.Controls.Add(this.textEdit_LocalIp);
			this.groupBox1.Controls.Add(this.labelControl5);
			this.groupBox1.Controls.Add(this.cmbEdit_Encoding);
			this.groupBox1.Controls.Add(this.labelControl3);
			this.groupBox1.Controls.Add(this.labelControl1);
			this.groupBox1.Controls.Add(this.spinEdit_Port);
			this.groupBox1.Controls.Add(this.textEdit_Server);
			this.groupBox1.Controls.Add(this.labelControl2);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			// 
			// labelControl7
			// 
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Name = "labelControl7";
			// 
			// spinEdit_EventPollingIntervall
			// 
			resources.ApplyResources(this.spinEdit_EventPollingIntervall, "spinEdit_EventPollingIntervall");
			this.spinEdit_EventPollingIntervall.Name = "spinEdit_EventPollingIntervall";
			this.spinEdit_EventPollingIntervall.Properties.MaxValue = new decimal(new int[] {
            30,
            0,
            0,
            0});
			// 
			// checkEdit_EnableEventStream
			// 
			resources.ApplyResources(this.checkEdit_EnableEventStream, "checkEdit_EnableEventStream");
			this.checkEdit_EnableEventStream.Name = "checkEdit_EnableEventStream";
			this.checkEdit_EnableEventStream.Properties.Caption = resources.GetString("checkEdit_EnableEventStream.Properties.Caption");
			this.checkEdit_EnableEventStream.TabStop = false;
			this.checkEdit_EnableEventStream.CheckedChanged += new System.EventHandler(this.checkEdit_EnableEventStream_CheckedChanged);
			// 
			// labelControl6
			// 
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// spinEdit_LocalEventPort
			// 
			resources.ApplyResources(this.spinEdit_LocalEventPort, "spinEdit_LocalEventPort");
			this.spinEdit_LocalEventPort.Name = "spinEdit_LocalEventPort";
			this.spinEdit_LocalEventPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.spinEdit_LocalEventPort.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// textEdit_LocalIp
			// 
			resources.ApplyResources(this.textEdit_LocalIp, "textEdit_LocalIp");
			this.textEdit_LocalIp.Name = "textEdit_LocalIp";
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// cmbEdit_Encoding
			// 
			resources.ApplyResources(this.cmbEdit_Encoding, "cmbEdit_Encoding");
			this.cmbEdit_Encoding.Name = "cmbEdit_Encoding";
			this.cmbEdit_Encoding.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbEdit_Encoding.Properties.Buttons"))))});
			this.cmbEdit_Encoding.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// spinEdit_Port
			// 
			resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
			this.spinEdit_Port.Name = "spinEdit_Port";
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
			// textEdit_Server
			// 
			resources.ApplyResources(this.textEdit_Server, "textEdit_Server");
			this.textEdit_Server.Name = "textEdit_Server";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// spinEdit_LocalShipPort
			// 
			resources.ApplyResources(this.spinEdit_LocalShipPort, "spinEdit_LocalShipPort");
			this.spinEdit_LocalShipPort.Name = "spinEdit_LocalShipPort";
			this.spinEdit_LocalShipPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.spinEdit_LocalShipPort.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// ConnectionUC
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.button_Cancel);
			this.Controls.Add(this.spinEdit_LocalShipPort);
			this.Name = "ConnectionUC";
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_EventPollingIntervall.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_EnableEventStream.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_LocalEventPort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_LocalIp.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbEdit_Encoding.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_LocalShipPort.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
			}
		}
	}
