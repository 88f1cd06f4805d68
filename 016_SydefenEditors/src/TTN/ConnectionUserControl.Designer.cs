namespace Sydefen.Editors.TTN
{
    partial class ConnectionUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_UseWebsocket;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Port;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit textEdit_Server;
        private DevExpress.XtraEditors.TextEdit textEdit_DeviceUUID;
        private DevExpress.XtraEditors.TextEdit textEdit_AppId;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Timeout;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit textEdit_AppKey;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_UseTls;
        private DevExpress.XtraEditors.SimpleButton simpleButton_GenerateDeviceIf;
        private DevExpress.XtraEditors.TextEdit textEdit_ServerCertificate;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.CheckEdit checkEdit_AcceptAnyCert;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUserControl));
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.textEdit_ServerCertificate = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_AcceptAnyCert = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButton_GenerateDeviceIf = new DevExpress.XtraEditors.SimpleButton();
            this.checkEdit_UseTls = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_UseWebsocket = new DevExpress.XtraEditors.CheckEdit();
            this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Server = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_DeviceUUID = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_AppId = new DevExpress.XtraEditors.TextEdit();
            this.spinEdit_Timeout = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_AppKey = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ServerCertificate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_AcceptAnyCert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseTls.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseWebsocket.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DeviceUUID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AppId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AppKey.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textEdit_ServerCertificate);
            this.groupBox1.Controls.Add(this.labelControl7);
            this.groupBox1.Controls.Add(this.checkEdit_AcceptAnyCert);
            this.groupBox1.Controls.Add(this.simpleButton_GenerateDeviceIf);
            this.groupBox1.Controls.Add(this.checkEdit_UseTls);
            this.groupBox1.Controls.Add(this.checkEdit_UseWebsocket);
            this.groupBox1.Controls.Add(this.spinEdit_Port);
            this.groupBox1.Controls.Add(this.labelControl5);
            this.groupBox1.Controls.Add(this.labelControl4);
            this.groupBox1.Controls.Add(this.textEdit_Server);
            this.groupBox1.Controls.Add(this.textEdit_DeviceUUID);
            this.groupBox1.Controls.Add(this.textEdit_AppId);
            this.groupBox1.Controls.Add(this.spinEdit_Timeout);
            this.groupBox1.Controls.Add(this.labelControl6);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.textEdit_AppKey);
            this.groupBox1.Controls.Add(this.labelControl2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // textEdit_ServerCertificate
            // 
            resources.ApplyResources(this.textEdit_ServerCertificate, "textEdit_ServerCertificate");
            this.textEdit_ServerCertificate.Name = "textEdit_ServerCertificate";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // checkEdit_AcceptAnyCert
            // 
            resources.ApplyResources(this.checkEdit_AcceptAnyCert, "checkEdit_AcceptAnyCert");
            this.checkEdit_AcceptAnyCert.Name = "checkEdit_AcceptAnyCert";
            this.checkEdit_AcceptAnyCert.Properties.Caption = resources.GetString("checkEdit_AcceptAnyCert.Properties.Caption");
            this.checkEdit_AcceptAnyCert.CheckedChanged += new System.EventHandler(this.checkEdit_AcceptAnyCert_CheckedChanged);
            // 
            // simpleButton_GenerateDeviceIf
            // 
            this.simpleButton_GenerateDeviceIf.DialogResult = System.Windows.Forms.DialogResult.None;
            resources.ApplyResources(this.simpleButton_GenerateDeviceIf, "simpleButton_GenerateDeviceIf");
            this.simpleButton_GenerateDeviceIf.Name = "simpleButton_GenerateDeviceIf";
            this.simpleButton_GenerateDeviceIf.Click += new System.EventHandler(this.simpleButton_GenerateDeviceUUID_Click);
            // 
            // checkEdit_UseTls
            // 
            resources.ApplyResources(this.checkEdit_UseTls, "checkEdit_UseTls");
            this.checkEdit_UseTls.Name = "checkEdit_UseTls";
            this.checkEdit_UseTls.Properties.Caption = resources.GetString("checkEdit_UseTls.Properties.Caption");
            this.checkEdit_UseTls.CheckedChanged += new System.EventHandler(this.checkEdit_UseTls_CheckedChanged);
            // 
            // checkEdit_UseWebsocket
            // 
            resources.ApplyResources(this.checkEdit_UseWebsocket, "checkEdit_UseWebsocket");
            this.checkEdit_UseWebsocket.Name = "checkEdit_UseWebsocket";
            this.checkEdit_UseWebsocket.Properties.Caption = resources.GetString("checkEdit_UseWebsocket.Properties.Caption");
            // 
            // spinEdit_Port
            // 
            resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
            this.spinEdit_Port.Name = "spinEdit_Port";
            this.spinEdit_Port.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEdit_Port.Properties.Mask.MaskType")));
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
            // textEdit_DeviceUUID
            // 
            resources.ApplyResources(this.textEdit_DeviceUUID, "textEdit_DeviceUUID");
            this.textEdit_DeviceUUID.Name = "textEdit_DeviceUUID";
            // 
            // textEdit_AppId
            // 
            resources.ApplyResources(this.textEdit_AppId, "textEdit_AppId");
            this.textEdit_AppId.Name = "textEdit_AppId";
            // 
            // spinEdit_Timeout
            // 
            resources.ApplyResources(this.spinEdit_Timeout, "spinEdit_Timeout");
            this.spinEdit_Timeout.Name = "spinEdit_Timeout";
            this.spinEdit_Timeout.Properties.MaxValue = new decimal(new int[] { 20, 0, 0, 0 });
            this.spinEdit_Timeout.Properties.MinValue = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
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
            // textEdit_AppKey
            // 
            resources.ApplyResources(this.textEdit_AppKey, "textEdit_AppKey");
            this.textEdit_AppKey.Name = "textEdit_AppKey";
            this.textEdit_AppKey.Properties.PasswordChar = '*';
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // simpleButton1
            // 
            this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // simpleButton2
            // 
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // ConnectionUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.simpleButton1);
            this.Name = "ConnectionUserControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ServerCertificate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_AcceptAnyCert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseTls.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseWebsocket.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DeviceUUID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AppId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_AppKey.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
