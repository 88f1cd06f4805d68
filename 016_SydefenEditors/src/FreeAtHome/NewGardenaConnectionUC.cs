/*
 * Popup panel that edits a ConnectionConfig (user, password, server, timeout and secure-connection
 * flag) inside a PopupContainerEdit. Setting EditValue clones the given config, or makes a new one
 * for null, and fills the controls. OK copies the controls back into that copy and closes the
 * popup, and Cancel cancels it, leaving the copy unchanged. OwnerEdit must be assigned before
 * either button is clicked.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions.FreeAtHome;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.FreeAtHome
{
    public class NewGardenaConnectionUC : UserControl
    {
        /// <summary>
        /// Set by the host; both button handlers call it with no null check.
        /// </summary>
        public PopupContainerEdit OwnerEdit;
        private System.ComponentModel.IContainer components;
        private SimpleButton button_OK;
        private SimpleButton button_Cancel;
        private GroupControl groupBox1;
        private LabelControl labelControl1;
        private SpinEdit spinEditTimeout;
        private LabelControl labelControl3;
        private TextEdit textEdit_User;
        private TextEdit textEdit_Password;
        private LabelControl labelControl4;
        private TextEdit textEdit_Server;
        private LabelControl labelControl2;
        private ConnectionConfig Config = new ConnectionConfig();
        private CheckEdit checkEdit_SecureWebsocket;

        public NewGardenaConnectionUC()
        {
            InitializeComponent();
        }

        public ConnectionConfig EditValue
        {
            get { return Config; }
            set
            {
                // Cloning keeps edits away from the caller's object until it reads EditValue back.
                if (value != null) { Config = (ConnectionConfig)value.Clone(); }
                else { Config = new ConnectionConfig(); }
                FillControl();
            }
        }

        private void FillControl()
        {
            textEdit_User.Text = Config.User;
            textEdit_Password.Text = Config.Password;
            // Assigning a timeout outside the spin range of 1 to 10 set in InitializeComponent is
            // subject to the spin edit's own limits.
            spinEditTimeout.Value = Config.Timeout;
            textEdit_Server.Text = Config.Server;
            checkEdit_SecureWebsocket.Checked = Config.UseSecureconnection;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            Config.User = Convert.ToString(textEdit_User.Text);
            Config.Password = Convert.ToString(textEdit_Password.Text);
            // The spin range of 1 to 10 always fits a short, so a value of 5 converts to 5.
            Config.Timeout = Convert.ToInt16(spinEditTimeout.Value);
            Config.Server = Convert.ToString(textEdit_Server.Text);
            Config.UseSecureconnection = checkEdit_SecureWebsocket.Checked;
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // The controls are not copied back, so EditValue still holds the values from the last
            // fill or OK.
            OwnerEdit.CancelPopup();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewGardenaConnectionUC));
            this.button_OK = new SimpleButton();
            this.button_Cancel = new SimpleButton();
            this.groupBox1 = new GroupControl();
            this.checkEdit_SecureWebsocket = new CheckEdit();
            this.textEdit_Server = new TextEdit();
            this.labelControl2 = new LabelControl();
            this.textEdit_Password = new TextEdit();
            this.labelControl4 = new LabelControl();
            this.textEdit_User = new TextEdit();
            this.labelControl1 = new LabelControl();
            this.labelControl3 = new LabelControl();
            this.spinEditTimeout = new SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SecureWebsocket.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new EventHandler(this.button_Cancel_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.checkEdit_SecureWebsocket);
            this.groupBox1.Controls.Add(this.textEdit_Server);
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Controls.Add(this.textEdit_Password);
            this.groupBox1.Controls.Add(this.labelControl4);
            this.groupBox1.Controls.Add(this.textEdit_User);
            this.groupBox1.Controls.Add(this.labelControl1);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Controls.Add(this.spinEditTimeout);
            this.groupBox1.Name = "groupBox1";
            // 
            // checkEdit_SecureWebsocket
            // 
            resources.ApplyResources(this.checkEdit_SecureWebsocket, "checkEdit_SecureWebsocket");
            this.checkEdit_SecureWebsocket.Name = "checkEdit_SecureWebsocket";
            this.checkEdit_SecureWebsocket.Properties.Caption = resources.GetString("checkEdit_SecureWebsocket.Properties.Caption");
            this.checkEdit_SecureWebsocket.Properties.DisplayValueChecked = resources.GetString("checkEdit_SecureWebsocket.Properties.DisplayValueChecked");
            this.checkEdit_SecureWebsocket.Properties.DisplayValueGrayed = resources.GetString("checkEdit_SecureWebsocket.Properties.DisplayValueGrayed");
            this.checkEdit_SecureWebsocket.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_SecureWebsocket.Properties.DisplayValueUnchecked");
            this.checkEdit_SecureWebsocket.Properties.GlyphVerticalAlignment = ((VertAlignment)(resources.GetObject("checkEdit_SecureWebsocket.Properties.GlyphVerticalAlignment")));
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
            // textEdit_Password
            // 
            resources.ApplyResources(this.textEdit_Password, "textEdit_Password");
            this.textEdit_Password.Name = "textEdit_Password";
            this.textEdit_Password.Properties.PasswordChar = '*';
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // textEdit_User
            // 
            resources.ApplyResources(this.textEdit_User, "textEdit_User");
            this.textEdit_User.Name = "textEdit_User";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // spinEditTimeout
            // 
            resources.ApplyResources(this.spinEditTimeout, "spinEditTimeout");
            this.spinEditTimeout.Name = "spinEditTimeout";
            this.spinEditTimeout.Properties.MaxValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEditTimeout.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // NewGardenaConnectionUC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "NewGardenaConnectionUC";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SecureWebsocket.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Server.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_User.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTimeout.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
