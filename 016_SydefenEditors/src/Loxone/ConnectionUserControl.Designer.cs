namespace Sydefen.Editors.Loxone
{
    partial class ConnectionUserControl
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUserControl));
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.simpleButton_ReadSerial = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_Serial = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_CLoud = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_Tls = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_EncryptCommunication = new DevExpress.XtraEditors.CheckEdit();
            this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Server = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_DeviceUUID = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_User = new DevExpress.XtraEditors.TextEdit();
            this.spinEdit_Timeout = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Password = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton_GenerateDeviceUUID = new DevExpress.XtraEditors.SimpleButton();
            this.checkEdit_UseToken = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_UseWebsocket = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_TestConnection = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl_TestResult = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Serial.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CLoud.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Tls.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_EncryptCommunication.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DeviceUUID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseToken.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseWebsocket.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.simpleButton_ReadSerial);
            this.groupBox1.Controls.Add(this.textEdit_Serial);
            this.groupBox1.Controls.Add(this.labelControl7);
            this.groupBox1.Controls.Add(this.checkEdit_CLoud);
            this.groupBox1.Controls.Add(this.checkEdit_Tls);
            this.groupBox1.Controls.Add(this.checkEdit_EncryptCommunication);
            this.groupBox1.Controls.Add(this.spinEdit_Port);
            this.groupBox1.Controls.Add(this.labelControl5);
            this.groupBox1.Controls.Add(this.labelControl4);
            this.groupBox1.Controls.Add(this.textEdit_Server);
            this.groupBox1.Controls.Add(this.textEdit_DeviceUUID);
            this.groupBox1.Controls.Add(this.textEdit_User);
            this.groupBox1.Controls.Add(this.spinEdit_Timeout);
            this.groupBox1.Controls.Add(this.labelControl6);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.textEdit_Password);
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Controls.Add(this.simpleButton_GenerateDeviceUUID);
            this.groupBox1.Name = "groupBox1";
            // 
            // simpleButton_ReadSerial
            // 
            resources.ApplyResources(this.simpleButton_ReadSerial, "simpleButton_ReadSerial");
            this.simpleButton_ReadSerial.Name = "simpleButton_ReadSerial";
            this.simpleButton_ReadSerial.Click += new System.EventHandler(this.simpleButton_ReadSerial_Click);
            // 
            // textEdit_Serial
            // 
            resources.ApplyResources(this.textEdit_Serial, "textEdit_Serial");
            this.textEdit_Serial.Name = "textEdit_Serial";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // checkEdit_CLoud
            // 
            resources.ApplyResources(this.checkEdit_CLoud, "checkEdit_CLoud");
            this.checkEdit_CLoud.Name = "checkEdit_CLoud";
            this.checkEdit_CLoud.Properties.Caption = resources.GetString("checkEdit_CLoud.Properties.Caption");
            this.checkEdit_CLoud.Properties.DisplayValueChecked = resources.GetString("checkEdit_CLoud.Properties.DisplayValueChecked");
            this.checkEdit_CLoud.Properties.DisplayValueGrayed = resources.GetString("checkEdit_CLoud.Properties.DisplayValueGrayed");
            this.checkEdit_CLoud.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_CLoud.Properties.DisplayValueUnchecked");
            this.checkEdit_CLoud.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_CLoud.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_Tls
            // 
            resources.ApplyResources(this.checkEdit_Tls, "checkEdit_Tls");
            this.checkEdit_Tls.Name = "checkEdit_Tls";
            this.checkEdit_Tls.Properties.Caption = resources.GetString("checkEdit_Tls.Properties.Caption");
            this.checkEdit_Tls.Properties.DisplayValueChecked = resources.GetString("checkEdit_Tls.Properties.DisplayValueChecked");
            this.checkEdit_Tls.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Tls.Properties.DisplayValueGrayed");
            this.checkEdit_Tls.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Tls.Properties.DisplayValueUnchecked");
            this.checkEdit_Tls.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Tls.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Tls.CheckedChanged += new System.EventHandler(this.checkEdit_Tls_CheckedChanged);
            // 
            // checkEdit_EncryptCommunication
            // 
            resources.ApplyResources(this.checkEdit_EncryptCommunication, "checkEdit_EncryptCommunication");
            this.checkEdit_EncryptCommunication.Name = "checkEdit_EncryptCommunication";
            this.checkEdit_EncryptCommunication.Properties.Caption = resources.GetString("checkEdit_EncryptCommunication.Properties.Caption");
            this.checkEdit_EncryptCommunication.Properties.DisplayValueChecked = resources.GetString("checkEdit_EncryptCommunication.Properties.DisplayValueChecked");
            this.checkEdit_EncryptCommunication.Properties.DisplayValueGrayed = resources.GetString("checkEdit_EncryptCommunication.Properties.DisplayValueGrayed");
            this.checkEdit_EncryptCommunication.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_EncryptCommunication.Properties.DisplayValueUnchecked");
            this.checkEdit_EncryptCommunication.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_EncryptCommunication.Properties.GlyphVerticalAlignment")));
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
            // textEdit_User
            // 
            resources.ApplyResources(this.textEdit_User, "textEdit_User");
            this.textEdit_User.Name = "textEdit_User";
            // 
            // spinEdit_Timeout
            // 
            resources.ApplyResources(this.spinEdit_Timeout, "spinEdit_Timeout");
            this.spinEdit_Timeout.Name = "spinEdit_Timeout";
            this.spinEdit_Timeout.Properties.MaxValue = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.spinEdit_Timeout.Properties.MinValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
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
            // simpleButton_GenerateDeviceUUID
            // 
            resources.ApplyResources(this.simpleButton_GenerateDeviceUUID, "simpleButton_GenerateDeviceUUID");
            this.simpleButton_GenerateDeviceUUID.Name = "simpleButton_GenerateDeviceUUID";
            this.simpleButton_GenerateDeviceUUID.Click += new System.EventHandler(this.simpleButton_GenerateDeviceUUID_Click);
            // 
            // checkEdit_UseToken
            // 
            resources.ApplyResources(this.checkEdit_UseToken, "checkEdit_UseToken");
            this.checkEdit_UseToken.Name = "checkEdit_UseToken";
            this.checkEdit_UseToken.Properties.Caption = resources.GetString("checkEdit_UseToken.Properties.Caption");
            this.checkEdit_UseToken.Properties.DisplayValueChecked = resources.GetString("checkEdit_UseToken.Properties.DisplayValueChecked");
            this.checkEdit_UseToken.Properties.DisplayValueGrayed = resources.GetString("checkEdit_UseToken.Properties.DisplayValueGrayed");
            this.checkEdit_UseToken.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_UseToken.Properties.DisplayValueUnchecked");
            this.checkEdit_UseToken.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_UseToken.Properties.GlyphVerticalAlignment")));
            // 
            // checkEdit_UseWebsocket
            // 
            resources.ApplyResources(this.checkEdit_UseWebsocket, "checkEdit_UseWebsocket");
            this.checkEdit_UseWebsocket.Name = "checkEdit_UseWebsocket";
            this.checkEdit_UseWebsocket.Properties.Caption = resources.GetString("checkEdit_UseWebsocket.Properties.Caption");
            this.checkEdit_UseWebsocket.Properties.DisplayValueChecked = resources.GetString("checkEdit_UseWebsocket.Properties.DisplayValueChecked");
            this.checkEdit_UseWebsocket.Properties.DisplayValueGrayed = resources.GetString("checkEdit_UseWebsocket.Properties.DisplayValueGrayed");
            this.checkEdit_UseWebsocket.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_UseWebsocket.Properties.DisplayValueUnchecked");
            this.checkEdit_UseWebsocket.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_UseWebsocket.Properties.GlyphVerticalAlignment")));
            // 
            // simpleButton1
            // 
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // simpleButton2
            // 
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // simpleButton_TestConnection
            // 
            resources.ApplyResources(this.simpleButton_TestConnection, "simpleButton_TestConnection");
            this.simpleButton_TestConnection.Name = "simpleButton_TestConnection";
            this.simpleButton_TestConnection.Click += new System.EventHandler(this.simpleButton_TestConnection_Click);
            // 
            // labelControl_TestResult
            // 
            resources.ApplyResources(this.labelControl_TestResult, "labelControl_TestResult");
            this.labelControl_TestResult.Name = "labelControl_TestResult";
            // 
            // ConnectionUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl_TestResult);
            this.Controls.Add(this.simpleButton_TestConnection);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkEdit_UseToken);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.checkEdit_UseWebsocket);
            this.Name = "ConnectionUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Serial.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CLoud.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Tls.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_EncryptCommunication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DeviceUUID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseToken.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseWebsocket.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_UseToken;
        private DevExpress.XtraEditors.CheckEdit checkEdit_EncryptCommunication;
        private DevExpress.XtraEditors.CheckEdit checkEdit_UseWebsocket;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Port;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit textEdit_Server;
        private DevExpress.XtraEditors.TextEdit textEdit_DeviceUUID;
        private DevExpress.XtraEditors.TextEdit textEdit_User;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Timeout;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit textEdit_Password;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton simpleButton_GenerateDeviceUUID;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_CLoud;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Tls;
        private DevExpress.XtraEditors.TextEdit textEdit_Serial;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.SimpleButton simpleButton_ReadSerial;
        private DevExpress.XtraEditors.SimpleButton simpleButton_TestConnection;
        private DevExpress.XtraEditors.LabelControl labelControl_TestResult;
    }

}
