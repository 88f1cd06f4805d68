namespace Sydefen.Editors.Lutron
{
	partial class ConnectionUserControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null)) {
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
			this.checkEdit_SSH = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_TcpRAW = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_Serial = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_Telnet = new DevExpress.XtraEditors.CheckEdit();
			this.tabPage_Telnet = new DevExpress.XtraTab.XtraTabPage();
			this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.textEdit_Server = new DevExpress.XtraEditors.TextEdit();
			this.textEdit_User = new DevExpress.XtraEditors.TextEdit();
			this.spinEditTimeout = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.textEdit_Password = new DevExpress.XtraEditors.TextEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.tabCrtlConnection = new DevExpress.XtraTab.XtraTabControl();
			this.tabPage_Serial = new DevExpress.XtraTab.XtraTabPage();
			this.tabPage_TCP = new DevExpress.XtraTab.XtraTabPage();
			this.tabPage_SSH = new DevExpress.XtraTab.XtraTabPage();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_SSH.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_TcpRAW.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Serial.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Telnet.Properties)).BeginInit();
			this.tabPage_Telnet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabCrtlConnection)).BeginInit();
			this.tabCrtlConnection.SuspendLayout();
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
			this.groupBox1.Controls.Add(this.checkEdit_SSH);
			this.groupBox1.Controls.Add(this.checkEdit_TcpRAW);
			this.groupBox1.Controls.Add(this.checkEdit_Serial);
			this.groupBox1.Controls.Add(this.checkEdit_Telnet);
			this.groupBox1.Name = "groupBox1";
			// 
			// checkEdit_SSH
			// 
			resources.ApplyResources(this.checkEdit_SSH, "checkEdit_SSH");
			this.checkEdit_SSH.Name = "checkEdit_SSH";
			this.checkEdit_SSH.Properties.Caption = resources.GetString("checkEdit_SSH.Properties.Caption");
			this.checkEdit_SSH.Properties.DisplayValueChecked = resources.GetString("checkEdit_SSH.Properties.DisplayValueChecked");
			this.checkEdit_SSH.Properties.DisplayValueGrayed = resources.GetString("checkEdit_SSH.Properties.DisplayValueGrayed");
			this.checkEdit_SSH.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_SSH.Properties.DisplayValueUnchecked");
			this.checkEdit_SSH.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_SSH.Properties.GlyphVerticalAlignment")));
			this.checkEdit_SSH.Properties.RadioGroupIndex = 1;
			this.checkEdit_SSH.TabStop = false;
			this.checkEdit_SSH.CheckedChanged += new System.EventHandler(this.chkSsh_CheckedChanged);
			// 
			// checkEdit_TcpRAW
			// 
			resources.ApplyResources(this.checkEdit_TcpRAW, "checkEdit_TcpRAW");
			this.checkEdit_TcpRAW.Name = "checkEdit_TcpRAW";
			this.checkEdit_TcpRAW.Properties.Caption = resources.GetString("checkEdit_TcpRAW.Properties.Caption");
			this.checkEdit_TcpRAW.Properties.DisplayValueChecked = resources.GetString("checkEdit_TcpRAW.Properties.DisplayValueChecked");
			this.checkEdit_TcpRAW.Properties.DisplayValueGrayed = resources.GetString("checkEdit_TcpRAW.Properties.DisplayValueGrayed");
			this.checkEdit_TcpRAW.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_TcpRAW.Properties.DisplayValueUnchecked");
			this.checkEdit_TcpRAW.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_TcpRAW.Properties.GlyphVerticalAlignment")));
			this.checkEdit_TcpRAW.Properties.RadioGroupIndex = 1;
			this.checkEdit_TcpRAW.TabStop = false;
			this.checkEdit_TcpRAW.CheckedChanged += new System.EventHandler(this.chkTcpRaw_CheckedChanged);
			// 
			// checkEdit_Serial
			// 
			resources.ApplyResources(this.checkEdit_Serial, "checkEdit_Serial");
			this.checkEdit_Serial.Name = "checkEdit_Serial";
			this.checkEdit_Serial.Properties.Caption = resources.GetString("checkEdit_Serial.Properties.Caption");
			this.checkEdit_Serial.Properties.DisplayValueChecked = resources.GetString("checkEdit_Serial.Properties.DisplayValueChecked");
			this.checkEdit_Serial.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Serial.Properties.DisplayValueGrayed");
			this.checkEdit_Serial.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Serial.Properties.DisplayValueUnchecked");
			this.checkEdit_Serial.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Serial.Properties.GlyphVerticalAlignment")));
			this.checkEdit_Serial.Properties.RadioGroupIndex = 1;
			this.checkEdit_Serial.TabStop = false;
			this.checkEdit_Serial.CheckedChanged += new System.EventHandler(this.chkSerial_CheckedChanged);
			// 
			// checkEdit_Telnet
			// 
			resources.ApplyResources(this.checkEdit_Telnet, "checkEdit_Telnet");
			this.checkEdit_Telnet.Name = "checkEdit_Telnet";
			this.checkEdit_Telnet.Properties.Caption = resources.GetString("checkEdit_Telnet.Properties.Caption");
			this.checkEdit_Telnet.Properties.DisplayValueChecked = resources.GetString("checkEdit_Telnet.Properties.DisplayValueChecked");
			this.checkEdit_Telnet.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Telnet.Properties.DisplayValueGrayed");
			this.checkEdit_Telnet.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Telnet.Properties.DisplayValueUnchecked");
			this.checkEdit_Telnet.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Telnet.Properties.GlyphVerticalAlignment")));
			this.checkEdit_Telnet.Properties.RadioGroupIndex = 1;
			this.checkEdit_Telnet.CheckedChanged += new System.EventHandler(this.chkTelnet_CheckedChanged);
			// 
			// tabPage_Telnet
			// 
			resources.ApplyResources(this.tabPage_Telnet, "tabPage_Telnet");
			this.tabPage_Telnet.Controls.Add(this.spinEdit_Port);
			this.tabPage_Telnet.Controls.Add(this.labelControl5);
			this.tabPage_Telnet.Controls.Add(this.labelControl4);
			this.tabPage_Telnet.Controls.Add(this.textEdit_Server);
			this.tabPage_Telnet.Controls.Add(this.textEdit_User);
			this.tabPage_Telnet.Controls.Add(this.spinEditTimeout);
			this.tabPage_Telnet.Controls.Add(this.labelControl3);
			this.tabPage_Telnet.Controls.Add(this.labelControl1);
			this.tabPage_Telnet.Controls.Add(this.textEdit_Password);
			this.tabPage_Telnet.Controls.Add(this.labelControl2);
			this.tabPage_Telnet.Name = "tabPage_Telnet";
			// 
			// spinEdit_Port
			// 
			resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
			this.spinEdit_Port.Name = "spinEdit_Port";
			this.spinEdit_Port.Properties.MaxValue = new decimal(new int[] { 65535, 0, 0, 0 });
			this.spinEdit_Port.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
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
			// textEdit_Server
			// 
			resources.ApplyResources(this.textEdit_Server, "textEdit_Server");
			this.textEdit_Server.Name = "textEdit_Server";
			// 
			// textEdit_User
			// 
			resources.ApplyResources(this.textEdit_User, "textEdit_User");
			this.textEdit_User.Name = "textEdit_User";
			// 
			// spinEditTimeout
			// 
			resources.ApplyResources(this.spinEditTimeout, "spinEditTimeout");
			this.spinEditTimeout.Name = "spinEditTimeout";
			this.spinEditTimeout.Properties.MaxValue = new decimal(new int[] { 10000, 0, 0, 0 });
			this.spinEditTimeout.Properties.MinValue = new decimal(new int[] { 500, 0, 0, 0 });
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
			// textEdit_Password
			// 
			resources.ApplyResources(this.textEdit_Password, "textEdit_Password");
			this.textEdit_Password.Name = "textEdit_Password";
			this.textEdit_Password.Properties.PasswordChar = '*';
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// tabCrtlConnection
			// 
			resources.ApplyResources(this.tabCrtlConnection, "tabCrtlConnection");
			this.tabCrtlConnection.Name = "tabCrtlConnection";
			this.tabCrtlConnection.SelectedTabPage = this.tabPage_Telnet;
			this.tabCrtlConnection.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
				this.tabPage_Telnet,
				this.tabPage_Serial,
				this.tabPage_TCP,
				this.tabPage_SSH});
			// 
			// tabPage_Serial
			// 
			resources.ApplyResources(this.tabPage_Serial, "tabPage_Serial");
			this.tabPage_Serial.Name = "tabPage_Serial";
			this.tabPage_Serial.PageEnabled = false;
			// 
			// tabPage_TCP
			// 
			resources.ApplyResources(this.tabPage_TCP, "tabPage_TCP");
			this.tabPage_TCP.Name = "tabPage_TCP";
			this.tabPage_TCP.PageEnabled = false;
			// 
			// tabPage_SSH
			// 
			resources.ApplyResources(this.tabPage_SSH, "tabPage_SSH");
			this.tabPage_SSH.Name = "tabPage_SSH";
			this.tabPage_SSH.PageEnabled = false;
			// 
			// ConnectionUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabCrtlConnection);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.button_Cancel);
			this.Name = "ConnectionUserControl";
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_SSH.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_TcpRAW.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Serial.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Telnet.Properties)).EndInit();
			this.tabPage_Telnet.ResumeLayout(false);
			this.tabPage_Telnet.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabCrtlConnection)).EndInit();
			this.tabCrtlConnection.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private DevExpress.XtraEditors.SimpleButton button_OK;
		private DevExpress.XtraEditors.SimpleButton button_Cancel;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.CheckEdit checkEdit_Telnet;
		private DevExpress.XtraTab.XtraTabPage tabPage_Telnet;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.TextEdit textEdit_Server;
		private DevExpress.XtraEditors.TextEdit textEdit_User;
		private DevExpress.XtraEditors.SpinEdit spinEditTimeout;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.TextEdit textEdit_Password;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraTab.XtraTabControl tabCrtlConnection;
		private DevExpress.XtraEditors.CheckEdit checkEdit_Serial;
		private DevExpress.XtraTab.XtraTabPage tabPage_Serial;
		private DevExpress.XtraEditors.SpinEdit spinEdit_Port;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.CheckEdit checkEdit_SSH;
		private DevExpress.XtraEditors.CheckEdit checkEdit_TcpRAW;
		private DevExpress.XtraTab.XtraTabPage tabPage_TCP;
		private DevExpress.XtraTab.XtraTabPage tabPage_SSH;
	}
}
