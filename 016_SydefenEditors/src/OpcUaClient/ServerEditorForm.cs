/*
 * Edits an OPC UA server connection in a modal form: the endpoint URL, user name and password,
 * Kerberos user, password and domain, and the anonymous and any-certificate flags. Assigning
 * EditValue stores a Clone of the given connection, or a new one for null, and copies it into the
 * controls. OK copies the controls back into that stored object before the button's DialogResult
 * closes the form, so callers read EditValue after ShowDialog returns OK. The browse button opens
 * an endpoint picker seeded with the typed URL and puts the chosen URL back into the text box.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.OpcUaClient;
using Sydefen.Resources;
using Sydefen.Utils;
using OpcLabs.EasyOpc.UA.Forms.Browsing;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.OpcUaClient
{
    public class ServerEditorForm : Form
    {
        /// <summary>
        /// Working object for the form; it stays null until EditValue is assigned, so EditValue
        /// must be set before the OK button is clicked.
        /// </summary>
        ServerConnection ServerConnection;

        #region Vom Designer erzeugt

        private IContainer components;
        private DevExpress.XtraEditors.CheckEdit checkBox_AllowAnonymos;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.TextEdit textBox_KerberosUser;
        private DevExpress.XtraEditors.TextEdit textBox_KerberosPassword;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.TextEdit textBox_KerberosDomain;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.TextEdit textBox_Username;
        private DevExpress.XtraEditors.TextEdit textBox_Password;
        private DevExpress.XtraEditors.GroupControl groupBox2;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.SimpleButton button_BrowseLocation;
        private DevExpress.XtraEditors.TextEdit textBox_EndpointUrl;
        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.CheckEdit checkBox_AllowAnyCertificate;

        #endregion

        public ServerEditorForm()
        {
            InitializeComponent();
        }

        public ServerConnection EditValue
        {
            get { return ServerConnection; }
            set
            {
                // A null input still leaves a usable object, so FillControl and the OK handler
                // have something to read and write.
                if (value != null)
                    ServerConnection = (ServerConnection)value.Clone();
                else
                    ServerConnection = new ServerConnection();
                FillControl();
            }
        }

        /// <summary>
        /// Copies data from the model to the controls only. Control edits reach the model in
        /// button_OK_Click alone.
        /// </summary>
        void FillControl()
        {
            this.textBox_EndpointUrl.Text = ServerConnection.EndpointUrl;
            this.textBox_Username.Text = ServerConnection.UserName;
            this.textBox_Password.Text = ServerConnection.Password;
            this.textBox_KerberosUser.Text = ServerConnection.KerberosUser;
            this.textBox_KerberosPassword.Text = ServerConnection.KerberosPassword;
            this.textBox_KerberosDomain.Text = ServerConnection.KerberosDomain;
            this.checkBox_AllowAnonymos.Checked = ServerConnection.AllowAnonymos;
            this.checkBox_AllowAnyCertificate.Checked = ServerConnection.AcceptAnyCertificate;
        }

        /// <summary>
        /// This Click handler fills the model before the dialog returns, because the button's
        /// DialogResult is OK. The caller therefore sees the control values when ShowDialog
        /// returns.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            ServerConnection.EndpointUrl = this.textBox_EndpointUrl.Text;
            ServerConnection.UserName = this.textBox_Username.Text;
            ServerConnection.Password = this.textBox_Password.Text;
            ServerConnection.KerberosUser = this.textBox_KerberosUser.Text;
            ServerConnection.KerberosPassword = this.textBox_KerberosPassword.Text;
            ServerConnection.KerberosDomain = this.textBox_KerberosDomain.Text;
            ServerConnection.AllowAnonymos = this.checkBox_AllowAnonymos.Checked;
            ServerConnection.AcceptAnyCertificate = this.checkBox_AllowAnyCertificate.Checked;
        }

        /// <summary>
        /// Cancel closes through its DialogResult and copies nothing, so EditValue keeps the values
        /// last filled in.
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {

        }

        private void button_BrowseLocation_Click(object sender, EventArgs e)
        {
            try
            {
                UAHostAndEndpointDialog ServerDialog = new UAHostAndEndpointDialog();
                // The picker starts from whatever URL is typed. The text box changes only when the
                // picker returns OK.
                ServerDialog.EndpointDescriptor = new OpcLabs.EasyOpc.UA.UAEndpointDescriptor(this.textBox_EndpointUrl.Text);
                ServerDialog.EndpointDescriptor.EndpointSelectionPolicy = new OpcLabs.EasyOpc.UA.Engine.UAEndpointSelectionPolicy();
                ServerDialog.EndpointDescriptor.EndpointSelectionPolicy.MessageSecurityPreference = OpcLabs.BaseLib.Sign.Zero;
                if (ServerDialog.ShowDialog() == DialogResult.OK)
                {
                    this.textBox_EndpointUrl.Text = ServerDialog.EndpointDescriptor.UrlString;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the picker failing to construct, is logged with all
                // nested messages. The user is then asked to check that the OPC SDK is installed.
                SimpleTrace.Error("OPC UA ServerEditorDialog Exception: " + Sydefen.Utils.ExceptionHelper.GetaAllMessages(ex));
                MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
            }
        }

        #region Vom Designer erzeugt
        /// <summary>
        /// Disposes the designer's component container only when disposing explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, sizes and positions come from the form's resources through ApplyResources. Only
        /// the OK, Cancel and browse buttons get event handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sydefen.Editors.OpcUaClient.ServerEditorForm));
            this.checkBox_AllowAnonymos = new DevExpress.XtraEditors.CheckEdit();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.textBox_KerberosUser = new DevExpress.XtraEditors.TextEdit();
            this.textBox_KerberosPassword = new DevExpress.XtraEditors.TextEdit();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.textBox_KerberosDomain = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.textBox_Username = new DevExpress.XtraEditors.TextEdit();
            this.textBox_Password = new DevExpress.XtraEditors.TextEdit();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this.checkBox_AllowAnyCertificate = new DevExpress.XtraEditors.CheckEdit();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.button_BrowseLocation = new DevExpress.XtraEditors.SimpleButton();
            this.textBox_EndpointUrl = new DevExpress.XtraEditors.TextEdit();
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkBox_AllowAnonymos.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_KerberosUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_KerberosPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_KerberosDomain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Username.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBox_AllowAnyCertificate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_EndpointUrl.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBox_AllowAnonymos
            // 
            resources.ApplyResources(this.checkBox_AllowAnonymos, "checkBox_AllowAnonymos");
            this.checkBox_AllowAnonymos.Name = "checkBox_AllowAnonymos";
            this.checkBox_AllowAnonymos.Properties.Caption = resources.GetString("checkBox_AllowAnonymos.Properties.Caption");
            this.checkBox_AllowAnonymos.Properties.DisplayValueChecked = resources.GetString("checkBox_AllowAnonymos.Properties.DisplayValueChecked");
            this.checkBox_AllowAnonymos.Properties.DisplayValueGrayed = resources.GetString("checkBox_AllowAnonymos.Properties.DisplayValueGrayed");
            this.checkBox_AllowAnonymos.Properties.DisplayValueUnchecked = resources.GetString("checkBox_AllowAnonymos.Properties.DisplayValueUnchecked");
            this.checkBox_AllowAnonymos.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkBox_AllowAnonymos.Properties.GlyphVerticalAlignment")));
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.textBox_KerberosUser);
            this.groupBox1.Controls.Add(this.textBox_KerberosPassword);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.textBox_KerberosDomain);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Name = "groupBox1";
            // 
            // textBox_KerberosUser
            // 
            resources.ApplyResources(this.textBox_KerberosUser, "textBox_KerberosUser");
            this.textBox_KerberosUser.Name = "textBox_KerberosUser";
            // 
            // textBox_KerberosPassword
            // 
            resources.ApplyResources(this.textBox_KerberosPassword, "textBox_KerberosPassword");
            this.textBox_KerberosPassword.Name = "textBox_KerberosPassword";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBox_KerberosDomain
            // 
            resources.ApplyResources(this.textBox_KerberosDomain, "textBox_KerberosDomain");
            this.textBox_KerberosDomain.Name = "textBox_KerberosDomain";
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
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBox_Username
            // 
            resources.ApplyResources(this.textBox_Username, "textBox_Username");
            this.textBox_Username.Name = "textBox_Username";
            // 
            // textBox_Password
            // 
            resources.ApplyResources(this.textBox_Password, "textBox_Password");
            this.textBox_Password.Name = "textBox_Password";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.checkBox_AllowAnyCertificate);
            this.groupBox2.Controls.Add(this.checkBox_AllowAnonymos);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.textBox_Username);
            this.groupBox2.Controls.Add(this.textBox_Password);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Name = "groupBox2";
            // 
            // checkBox_AllowAnyCertificate
            // 
            resources.ApplyResources(this.checkBox_AllowAnyCertificate, "checkBox_AllowAnyCertificate");
            this.checkBox_AllowAnyCertificate.Name = "checkBox_AllowAnyCertificate";
            this.checkBox_AllowAnyCertificate.Properties.Caption = resources.GetString("checkBox_AllowAnyCertificate.Properties.Caption");
            this.checkBox_AllowAnyCertificate.Properties.DisplayValueChecked = resources.GetString("checkBox_AllowAnyCertificate.Properties.DisplayValueChecked");
            this.checkBox_AllowAnyCertificate.Properties.DisplayValueGrayed = resources.GetString("checkBox_AllowAnyCertificate.Properties.DisplayValueGrayed");
            this.checkBox_AllowAnyCertificate.Properties.DisplayValueUnchecked = resources.GetString("checkBox_AllowAnyCertificate.Properties.DisplayValueUnchecked");
            this.checkBox_AllowAnyCertificate.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkBox_AllowAnyCertificate.Properties.GlyphVerticalAlignment")));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // button_BrowseLocation
            // 
            resources.ApplyResources(this.button_BrowseLocation, "button_BrowseLocation");
            this.button_BrowseLocation.Name = "button_BrowseLocation";
            this.button_BrowseLocation.Click += new System.EventHandler(this.button_BrowseLocation_Click);
            // 
            // textBox_EndpointUrl
            // 
            resources.ApplyResources(this.textBox_EndpointUrl, "textBox_EndpointUrl");
            this.textBox_EndpointUrl.Name = "textBox_EndpointUrl";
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.button_BrowseLocation);
            this.Controls.Add(this.textBox_EndpointUrl);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ServerEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.checkBox_AllowAnonymos.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_KerberosUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_KerberosPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_KerberosDomain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Username.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBox_AllowAnyCertificate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_EndpointUrl.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
