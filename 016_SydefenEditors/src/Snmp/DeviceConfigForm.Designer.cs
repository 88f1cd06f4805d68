namespace Sydefen.Editors.Snmp
{
	partial class DeviceConfigForm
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
			this.groupBox_DeviceSettings = new System.Windows.Forms.GroupBox();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.textEditDeviceName = new DevExpress.XtraEditors.TextEdit();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this.radioButton_Version3 = new DevExpress.XtraEditors.CheckEdit();
			this.radioButton_Version2 = new DevExpress.XtraEditors.CheckEdit();
			this.radioButton_Version1 = new DevExpress.XtraEditors.CheckEdit();
			this.groupBox_Authentication = new DevExpress.XtraEditors.GroupControl();
			this.comboBox_PrivProtocol = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBox_AuthProtocol = new DevExpress.XtraEditors.ComboBoxEdit();
			this.textBox_PrivPassword = new DevExpress.XtraEditors.TextEdit();
			this.textBox_AuthPassword = new DevExpress.XtraEditors.TextEdit();
			this.textBox_Username = new DevExpress.XtraEditors.TextEdit();
			this.label5 = new DevExpress.XtraEditors.LabelControl();
			this.label4 = new DevExpress.XtraEditors.LabelControl();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.label7 = new DevExpress.XtraEditors.LabelControl();
			this.textBox_V1EnterpriseOid = new DevExpress.XtraEditors.TextEdit();
			this.groupBox_Devices = new DevExpress.XtraEditors.GroupControl();
			this.button_CancelEdit = new DevExpress.XtraEditors.SimpleButton();
			this.button_Save = new DevExpress.XtraEditors.SimpleButton();
			this.button_Edit = new DevExpress.XtraEditors.SimpleButton();
			this.listBox_Devices = new DevExpress.XtraEditors.ListBoxControl();
			this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.button_OK = new DevExpress.XtraEditors.SimpleButton();
			this.groupBox_DeviceSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditDeviceName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioButton_Version3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioButton_Version2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioButton_Version1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox_Authentication)).BeginInit();
			this.groupBox_Authentication.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBox_PrivProtocol.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBox_AuthProtocol.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_PrivPassword.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_AuthPassword.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_Username.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_V1EnterpriseOid.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox_Devices)).BeginInit();
			this.groupBox_Devices.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listBox_Devices)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox_DeviceSettings
			// 
			this.groupBox_DeviceSettings.Controls.Add(this.labelControl1);
			this.groupBox_DeviceSettings.Controls.Add(this.textEditDeviceName);
			this.groupBox_DeviceSettings.Controls.Add(this.groupBox1);
			this.groupBox_DeviceSettings.Controls.Add(this.groupBox_Authentication);
			this.groupBox_DeviceSettings.Controls.Add(this.label7);
			this.groupBox_DeviceSettings.Controls.Add(this.textBox_V1EnterpriseOid);
			this.groupBox_DeviceSettings.Enabled = false;
			this.groupBox_DeviceSettings.Location = new System.Drawing.Point(382, 20);
			this.groupBox_DeviceSettings.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox_DeviceSettings.Name = "groupBox_DeviceSettings";
			this.groupBox_DeviceSettings.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox_DeviceSettings.Size = new System.Drawing.Size(916, 441);
			this.groupBox_DeviceSettings.TabIndex = 18;
			this.groupBox_DeviceSettings.TabStop = false;
			this.groupBox_DeviceSettings.Text = "Device Class Settings";
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(21, 68);
			this.labelControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(49, 23);
			this.labelControl1.TabIndex = 10;
			this.labelControl1.Text = "Name";
			// 
			// textEditDeviceName
			// 
			this.textEditDeviceName.EditValue = "";
			this.textEditDeviceName.Location = new System.Drawing.Point(77, 63);
			this.textEditDeviceName.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.textEditDeviceName.Name = "textEditDeviceName";
			this.textEditDeviceName.Size = new System.Drawing.Size(155, 36);
			this.textEditDeviceName.TabIndex = 18;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButton_Version3);
			this.groupBox1.Controls.Add(this.radioButton_Version2);
			this.groupBox1.Controls.Add(this.radioButton_Version1);
			this.groupBox1.Location = new System.Drawing.Point(267, 45);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.groupBox1.Size = new System.Drawing.Size(271, 93);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.Text = "Version";
			// 
			// radioButton_Version3
			// 
			this.radioButton_Version3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButton_Version3.Location = new System.Drawing.Point(182, 34);
			this.radioButton_Version3.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.radioButton_Version3.Name = "radioButton_Version3";
			this.radioButton_Version3.Properties.Caption = "3";
			this.radioButton_Version3.Properties.RadioGroupIndex = 1;
			this.radioButton_Version3.Size = new System.Drawing.Size(51, 36);
			this.radioButton_Version3.TabIndex = 2;
			// 
			// radioButton_Version2
			// 
			this.radioButton_Version2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButton_Version2.Location = new System.Drawing.Point(114, 34);
			this.radioButton_Version2.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.radioButton_Version2.Name = "radioButton_Version2";
			this.radioButton_Version2.Properties.Caption = "2";
			this.radioButton_Version2.Properties.RadioGroupIndex = 1;
			this.radioButton_Version2.Size = new System.Drawing.Size(51, 36);
			this.radioButton_Version2.TabIndex = 1;
			// 
			// radioButton_Version1
			// 
			this.radioButton_Version1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButton_Version1.Location = new System.Drawing.Point(45, 34);
			this.radioButton_Version1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.radioButton_Version1.Name = "radioButton_Version1";
			this.radioButton_Version1.Properties.Caption = "1";
			this.radioButton_Version1.Properties.RadioGroupIndex = 1;
			this.radioButton_Version1.Size = new System.Drawing.Size(51, 36);
			this.radioButton_Version1.TabIndex = 0;
			// 
			// groupBox_Authentication
			// 
			this.groupBox_Authentication.Controls.Add(this.comboBox_PrivProtocol);
			this.groupBox_Authentication.Controls.Add(this.comboBox_AuthProtocol);
			this.groupBox_Authentication.Controls.Add(this.textBox_PrivPassword);
			this.groupBox_Authentication.Controls.Add(this.textBox_AuthPassword);
			this.groupBox_Authentication.Controls.Add(this.textBox_Username);
			this.groupBox_Authentication.Controls.Add(this.label5);
			this.groupBox_Authentication.Controls.Add(this.label4);
			this.groupBox_Authentication.Controls.Add(this.label1);
			this.groupBox_Authentication.Controls.Add(this.label3);
			this.groupBox_Authentication.Controls.Add(this.label2);
			this.groupBox_Authentication.Location = new System.Drawing.Point(10, 159);
			this.groupBox_Authentication.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.groupBox_Authentication.Name = "groupBox_Authentication";
			this.groupBox_Authentication.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.groupBox_Authentication.Size = new System.Drawing.Size(891, 256);
			this.groupBox_Authentication.TabIndex = 11;
			this.groupBox_Authentication.Text = "Authentication";
			// 
			// comboBox_PrivProtocol
			// 
			this.comboBox_PrivProtocol.Location = new System.Drawing.Point(659, 168);
			this.comboBox_PrivProtocol.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.comboBox_PrivProtocol.Name = "comboBox_PrivProtocol";
			this.comboBox_PrivProtocol.Size = new System.Drawing.Size(221, 36);
			this.comboBox_PrivProtocol.TabIndex = 9;
			// 
			// comboBox_AuthProtocol
			// 
			this.comboBox_AuthProtocol.Location = new System.Drawing.Point(659, 120);
			this.comboBox_AuthProtocol.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.comboBox_AuthProtocol.Name = "comboBox_AuthProtocol";
			this.comboBox_AuthProtocol.Size = new System.Drawing.Size(221, 36);
			this.comboBox_AuthProtocol.TabIndex = 9;
			// 
			// textBox_PrivPassword
			// 
			this.textBox_PrivPassword.EditValue = "pass2";
			this.textBox_PrivPassword.Location = new System.Drawing.Point(158, 170);
			this.textBox_PrivPassword.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.textBox_PrivPassword.Name = "textBox_PrivPassword";
			this.textBox_PrivPassword.Properties.PasswordChar = '*';
			this.textBox_PrivPassword.Size = new System.Drawing.Size(319, 36);
			this.textBox_PrivPassword.TabIndex = 8;
			// 
			// textBox_AuthPassword
			// 
			this.textBox_AuthPassword.EditValue = "pass1";
			this.textBox_AuthPassword.Location = new System.Drawing.Point(158, 122);
			this.textBox_AuthPassword.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.textBox_AuthPassword.Name = "textBox_AuthPassword";
			this.textBox_AuthPassword.Properties.PasswordChar = '*';
			this.textBox_AuthPassword.Size = new System.Drawing.Size(319, 36);
			this.textBox_AuthPassword.TabIndex = 7;
			// 
			// textBox_Username
			// 
			this.textBox_Username.EditValue = "user";
			this.textBox_Username.Location = new System.Drawing.Point(158, 74);
			this.textBox_Username.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.textBox_Username.Name = "textBox_Username";
			this.textBox_Username.Size = new System.Drawing.Size(319, 36);
			this.textBox_Username.TabIndex = 6;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(524, 176);
			this.label5.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(102, 23);
			this.label5.TabIndex = 5;
			this.label5.Text = "Priv Protocol";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(517, 130);
			this.label4.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(111, 23);
			this.label4.TabIndex = 4;
			this.label4.Text = "Auth Protocol";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(45, 80);
			this.label1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "Username";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(11, 176);
			this.label3.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(114, 23);
			this.label3.TabIndex = 3;
			this.label3.Text = "Priv Password";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(6, 130);
			this.label2.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(124, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Auth password";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(558, 64);
			this.label7.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(131, 23);
			this.label7.TabIndex = 13;
			this.label7.Text = "Enterprise OID:";
			// 
			// textBox_V1EnterpriseOid
			// 
			this.textBox_V1EnterpriseOid.Location = new System.Drawing.Point(558, 100);
			this.textBox_V1EnterpriseOid.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.textBox_V1EnterpriseOid.Name = "textBox_V1EnterpriseOid";
			this.textBox_V1EnterpriseOid.Size = new System.Drawing.Size(342, 36);
			this.textBox_V1EnterpriseOid.TabIndex = 12;
			// 
			// groupBox_Devices
			// 
			this.groupBox_Devices.Controls.Add(this.button_CancelEdit);
			this.groupBox_Devices.Controls.Add(this.button_Save);
			this.groupBox_Devices.Controls.Add(this.button_Edit);
			this.groupBox_Devices.Controls.Add(this.listBox_Devices);
			this.groupBox_Devices.Location = new System.Drawing.Point(18, 20);
			this.groupBox_Devices.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.groupBox_Devices.Name = "groupBox_Devices";
			this.groupBox_Devices.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.groupBox_Devices.Size = new System.Drawing.Size(346, 441);
			this.groupBox_Devices.TabIndex = 17;
			this.groupBox_Devices.Text = "Device Classes";
			// 
			// button_CancelEdit
			// 
			this.button_CancelEdit.Location = new System.Drawing.Point(234, 388);
			this.button_CancelEdit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.button_CancelEdit.Name = "button_CancelEdit";
			this.button_CancelEdit.Size = new System.Drawing.Size(103, 34);
			this.button_CancelEdit.TabIndex = 17;
			this.button_CancelEdit.Text = "Cancel";
			this.button_CancelEdit.Click += new System.EventHandler(this.button_CancelEdit_Click);
			// 
			// button_Save
			// 
			this.button_Save.Location = new System.Drawing.Point(122, 388);
			this.button_Save.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.button_Save.Name = "button_Save";
			this.button_Save.Size = new System.Drawing.Size(103, 34);
			this.button_Save.TabIndex = 16;
			this.button_Save.Text = "Save";
			this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
			// 
			// button_Edit
			// 
			this.button_Edit.Location = new System.Drawing.Point(11, 388);
			this.button_Edit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.button_Edit.Name = "button_Edit";
			this.button_Edit.Size = new System.Drawing.Size(103, 34);
			this.button_Edit.TabIndex = 15;
			this.button_Edit.Text = "Edit";
			this.button_Edit.Click += new System.EventHandler(this.button_Edit_Click);
			// 
			// listBox_Devices
			// 
			this.listBox_Devices.ItemHeight = 24;
			this.listBox_Devices.Location = new System.Drawing.Point(10, 33);
			this.listBox_Devices.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.listBox_Devices.Name = "listBox_Devices";
			this.listBox_Devices.Size = new System.Drawing.Size(330, 346);
			this.listBox_Devices.TabIndex = 0;
			this.listBox_Devices.SelectedIndexChanged += new System.EventHandler(this.listBox_Devices_SelectedIndexChanged);
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.Location = new System.Drawing.Point(1195, 470);
			this.button_Cancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(103, 34);
			this.button_Cancel.TabIndex = 15;
			this.button_Cancel.Text = "Cancel";
			// 
			// button_OK
			// 
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.Location = new System.Drawing.Point(1084, 470);
			this.button_OK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(103, 34);
			this.button_OK.TabIndex = 16;
			this.button_OK.Text = "OK";
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			// 
			// DeviceConfigForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1317, 542);
			this.Controls.Add(this.groupBox_DeviceSettings);
			this.Controls.Add(this.groupBox_Devices);
			this.Controls.Add(this.button_Cancel);
			this.Controls.Add(this.button_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.MaximizeBox = false;
			this.Name = "DeviceConfigForm";
			this.Text = "Device Calss Configuration";
			this.groupBox_DeviceSettings.ResumeLayout(false);
			this.groupBox_DeviceSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditDeviceName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioButton_Version3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioButton_Version2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioButton_Version1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox_Authentication)).EndInit();
			this.groupBox_Authentication.ResumeLayout(false);
			this.groupBox_Authentication.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBox_PrivProtocol.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBox_AuthProtocol.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_PrivPassword.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_AuthPassword.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_Username.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_V1EnterpriseOid.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox_Devices)).EndInit();
			this.groupBox_Devices.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listBox_Devices)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.GroupBox groupBox_DeviceSettings;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.TextEdit textEditDeviceName;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.CheckEdit radioButton_Version3;
		private DevExpress.XtraEditors.CheckEdit radioButton_Version2;
		private DevExpress.XtraEditors.CheckEdit radioButton_Version1;
		private DevExpress.XtraEditors.GroupControl groupBox_Authentication;
		private DevExpress.XtraEditors.ComboBoxEdit comboBox_PrivProtocol;
		private DevExpress.XtraEditors.ComboBoxEdit comboBox_AuthProtocol;
		private DevExpress.XtraEditors.TextEdit textBox_PrivPassword;
		private DevExpress.XtraEditors.TextEdit textBox_AuthPassword;
		private DevExpress.XtraEditors.TextEdit textBox_Username;
		private DevExpress.XtraEditors.LabelControl label5;
		private DevExpress.XtraEditors.LabelControl label4;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.LabelControl label3;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.LabelControl label7;
		private DevExpress.XtraEditors.TextEdit textBox_V1EnterpriseOid;
		private DevExpress.XtraEditors.GroupControl groupBox_Devices;
		private DevExpress.XtraEditors.SimpleButton button_CancelEdit;
		private DevExpress.XtraEditors.SimpleButton button_Save;
		private DevExpress.XtraEditors.SimpleButton button_Edit;
		private DevExpress.XtraEditors.ListBoxControl listBox_Devices;
		private DevExpress.XtraEditors.SimpleButton button_Cancel;
		private DevExpress.XtraEditors.SimpleButton button_OK;
	}
}
