/*
 * Provides a DevExpress popup panel for editing MQTT client connection settings. The EditValue
 * setter stores a private working copy of the incoming config and pushes its fields into the
 * controls. The EditValue getter, the OK button and the Test button all read the controls back
 * into that same copy. OK and Cancel close or cancel the popup through OwnerEdit, so the host must
 * assign it before either button is clicked. The TLS checkboxes decide which certificate inputs
 * are enabled.
 */
using System;
using System.Windows.Forms;

using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions.MqttClient;

namespace Sydefen.Editors.MqttClient
{
    /// <summary>
    /// The Edit UserControl with the fields for the configuration
    /// </summary>
    public class ConnectionUserControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Reference to the original edit control for the connection button e.g. to close the popup
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit = null;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl groupBox1;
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
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_UseTls;
        private DevExpress.XtraEditors.SimpleButton simpleButton_GenerateDeviceIf;
        private DevExpress.XtraEditors.TextEdit textEdit_ServerCert;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.CheckEdit checkEdit_AcceptAnyCert;
        private DevExpress.XtraEditors.SimpleButton buttonTest;
        private DevExpress.XtraEditors.LabelControl label_Test;
        /// <summary>
        /// Working copy shared by every method here. The getter returns this very instance, so a
        /// caller holding it sees its fields overwritten by later reads or OK clicks until a new
        /// value is assigned.
        /// </summary>
        private MqttClientConnectionConfig Config = new MqttClientConnectionConfig();
        /// <summary>
        /// Constructor
        /// </summary>
        public ConnectionUserControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set and get the edit value to work with the edit button
        /// </summary>
        public MqttClientConnectionConfig EditValue
        {
            get 
            {
                FillConfigFromControl();
                return Config;
            }
            set
            {
                if (value != null)
                {
                    // Cloning keeps edits made in the controls from touching the caller's object
                    // until the value is read back.
                    Config = (MqttClientConnectionConfig)value.Clone();
                }
                else
                {
                    // A null value yields a fresh default config, so FillControl never has to
                    // handle null.
                    Config = new MqttClientConnectionConfig();
                }
                FillControl();
            }
        }

        private void FillControl()
        {
            this.textEdit_Server.Text = Config.Server;
            this.spinEdit_Port.Value = Config.Port;
            this.textEdit_User.Text = Config.User;
            this.textEdit_Password.Text = Config.Password;
            this.spinEdit_Timeout.Value = Config.ResponseTimeout;
            this.textEdit_DeviceUUID.Text = Config.ClientId;
            this.checkEdit_UseWebsocket.Checked = Config.UseWebsocket;
            this.checkEdit_UseTls.Checked = Config.UseTls;
            this.checkEdit_AcceptAnyCert.Checked = Config.AcceptAnyCerificate;
            this.textEdit_ServerCert.Text = Config.ServerCertificate;
            // Only the text box gets the generated id. Config.ClientId stays empty until
            // FillConfigFromControl copies the text back on OK, Test or a getter read.
            if (string.IsNullOrEmpty(Config.ClientId))
            {
                //generate a client id if none is present
                this.textEdit_DeviceUUID.Text = MqttClientConnectionConfig.GenerateUid();
            }
            // Rule: AcceptAnyCert is usable only with TLS on, and the certificate text only with
            // TLS on and AcceptAnyCert off. For example, TLS on with AcceptAnyCert on disables the
            // certificate box. This recomputation runs after all Checked values are set, so the
            // final state is correct whichever order the handlers fire in. It mirrors
            // checkEdit_UseTls_CheckedChanged, so the two must be changed together.
            this.checkEdit_AcceptAnyCert.Enabled = checkEdit_UseTls.Checked;
            if (checkEdit_UseTls.Checked == false)
            {
                this.textEdit_ServerCert.Enabled = false;
            }
            else
            {
                this.textEdit_ServerCert.Enabled = !checkEdit_AcceptAnyCert.Checked;
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            FillConfigFromControl();
            // OwnerEdit must be non-null here, or this throws.
            OwnerEdit.ClosePopup();
        }

        private void FillConfigFromControl()
        {
            Config.Server = Convert.ToString(this.textEdit_Server.Text);
            // The spin range 1..65535 and IsFloatValue=false keep this conversion within UInt16.
            Config.Port = Convert.ToUInt16(this.spinEdit_Port.Value);
            Config.User = Convert.ToString(this.textEdit_User.Text);
            Config.Password = Convert.ToString(this.textEdit_Password.Text);
            // The spin range 1..20 bounds this value, so Int16 cannot overflow.
            Config.ResponseTimeout = Convert.ToInt16(this.spinEdit_Timeout.Value);
            Config.ClientId = Convert.ToString(this.textEdit_DeviceUUID.Text);
            Config.UseWebsocket = Convert.ToBoolean(this.checkEdit_UseWebsocket.Checked);
            Config.UseTls = this.checkEdit_UseTls.Checked;
            Config.AcceptAnyCerificate = this.checkEdit_AcceptAnyCert.Checked;
            Config.ServerCertificate = this.textEdit_ServerCert.Text;
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Config is left as last filled, but the popup is cancelled rather than closed.
            OwnerEdit.CancelPopup();
        }

        private void simpleButton_GenerateDeviceUUID_Click(object sender, EventArgs e)
        {
            this.textEdit_DeviceUUID.Text = MqttClientConnectionConfig.GenerateUid();
        }

        private void checkEdit_UseTls_CheckedChanged(object sender, EventArgs e)
        {
            this.checkEdit_AcceptAnyCert.Enabled = checkEdit_UseTls.Checked;
            if (checkEdit_UseTls.Checked == false)
            {
                this.textEdit_ServerCert.Enabled = false;
            }
            else
            {
                this.textEdit_ServerCert.Enabled = !checkEdit_AcceptAnyCert.Checked;
            }
        }

        private void checkEdit_AcceptAnyCert_CheckedChanged(object sender, EventArgs e)
        {
            // This handler does not check TLS. It can still ignore it, because the checkbox is
            // disabled whenever TLS is off, so the user cannot toggle it then.
            this.textEdit_ServerCert.Enabled = !checkEdit_AcceptAnyCert.Checked;
        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            // The test uses exactly what is typed now and stores it into Config, even if the user
            // later cancels.
            this.FillConfigFromControl();
            MqttClientWrapper wrapper = new MqttClientWrapper(Config, null, null, false, true, 60);
            this.label_Test.Text = "Check in progress. Please wait up to 30s ...";
            // Lets the label repaint before Connect blocks the UI thread until it returns its
            // result.
            Application.DoEvents();
            if (wrapper.Connect() == true)
            {
                this.label_Test.Text = "Success";
            }
            else
            {
                this.label_Test.Text = "Failed";
            }
            // The connection is closed after both success and failure, so the test leaves no open
            // client behind.
            wrapper.Close(true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components can be null here, hence the check.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies layout and captions from the resource file. It wires the
        /// click and CheckedChanged handlers and sets the spin ranges (port 1..65535, timeout
        /// 1..20). BeginInit/EndInit and Suspend/ResumeLayout bracket the setup so properties are
        /// applied as a batch.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUserControl));
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.textEdit_ServerCert = new DevExpress.XtraEditors.TextEdit();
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
            this.textEdit_User = new DevExpress.XtraEditors.TextEdit();
            this.spinEdit_Timeout = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_Password = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.buttonTest = new DevExpress.XtraEditors.SimpleButton();
            this.label_Test = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ServerCert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_AcceptAnyCert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseTls.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseWebsocket.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DeviceUUID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.textEdit_ServerCert);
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
            this.groupBox1.Controls.Add(this.textEdit_User);
            this.groupBox1.Controls.Add(this.spinEdit_Timeout);
            this.groupBox1.Controls.Add(this.labelControl6);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.textEdit_Password);
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Name = "groupBox1";
            // 
            // textEdit_ServerCert
            // 
            resources.ApplyResources(this.textEdit_ServerCert, "textEdit_ServerCert");
            this.textEdit_ServerCert.Name = "textEdit_ServerCert";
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
            this.checkEdit_AcceptAnyCert.Properties.DisplayValueChecked = resources.GetString("checkEdit_AcceptAnyCert.Properties.DisplayValueChecked");
            this.checkEdit_AcceptAnyCert.Properties.DisplayValueGrayed = resources.GetString("checkEdit_AcceptAnyCert.Properties.DisplayValueGrayed");
            this.checkEdit_AcceptAnyCert.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_AcceptAnyCert.Properties.DisplayValueUnchecked");
            this.checkEdit_AcceptAnyCert.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_AcceptAnyCert.Properties.GlyphVerticalAlignment")));
            this.checkEdit_AcceptAnyCert.CheckedChanged += new System.EventHandler(this.checkEdit_AcceptAnyCert_CheckedChanged);
            // 
            // simpleButton_GenerateDeviceIf
            // 
            resources.ApplyResources(this.simpleButton_GenerateDeviceIf, "simpleButton_GenerateDeviceIf");
            this.simpleButton_GenerateDeviceIf.DialogResult = System.Windows.Forms.DialogResult.None;
            this.simpleButton_GenerateDeviceIf.Name = "simpleButton_GenerateDeviceIf";
            this.simpleButton_GenerateDeviceIf.Click += new System.EventHandler(this.simpleButton_GenerateDeviceUUID_Click);
            // 
            // checkEdit_UseTls
            // 
            resources.ApplyResources(this.checkEdit_UseTls, "checkEdit_UseTls");
            this.checkEdit_UseTls.Name = "checkEdit_UseTls";
            this.checkEdit_UseTls.Properties.Caption = resources.GetString("checkEdit_UseTls.Properties.Caption");
            this.checkEdit_UseTls.Properties.DisplayValueChecked = resources.GetString("checkEdit_UseTls.Properties.DisplayValueChecked");
            this.checkEdit_UseTls.Properties.DisplayValueGrayed = resources.GetString("checkEdit_UseTls.Properties.DisplayValueGrayed");
            this.checkEdit_UseTls.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_UseTls.Properties.DisplayValueUnchecked");
            this.checkEdit_UseTls.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_UseTls.Properties.GlyphVerticalAlignment")));
            this.checkEdit_UseTls.CheckedChanged += new System.EventHandler(this.checkEdit_UseTls_CheckedChanged);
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
            // spinEdit_Port
            // 
            resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
            this.spinEdit_Port.Name = "spinEdit_Port";
            this.spinEdit_Port.Properties.IsFloatValue = false;
            this.spinEdit_Port.Properties.Mask.EditMask = resources.GetString("spinEdit_Port.Properties.Mask.EditMask");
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
            // textEdit_User
            // 
            resources.ApplyResources(this.textEdit_User, "textEdit_User");
            this.textEdit_User.Name = "textEdit_User";
            // 
            // spinEdit_Timeout
            // 
            resources.ApplyResources(this.spinEdit_Timeout, "spinEdit_Timeout");
            this.spinEdit_Timeout.Name = "spinEdit_Timeout";
            this.spinEdit_Timeout.Properties.IsFloatValue = false;
            this.spinEdit_Timeout.Properties.Mask.EditMask = resources.GetString("spinEdit_Timeout.Properties.Mask.EditMask");
            this.spinEdit_Timeout.Properties.MaxValue = new decimal(new int[] { 20, 0, 0, 0 });
            this.spinEdit_Timeout.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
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
            // buttonTest
            // 
            resources.ApplyResources(this.buttonTest, "buttonTest");
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // label_Test
            // 
            resources.ApplyResources(this.label_Test, "label_Test");
            this.label_Test.Name = "label_Test";
            // 
            // ConnectionUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_Test);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.simpleButton1);
            this.Name = "ConnectionUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ServerCert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_AcceptAnyCert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseTls.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseWebsocket.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DeviceUUID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
