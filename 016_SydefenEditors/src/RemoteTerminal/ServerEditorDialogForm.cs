/*
 * Modal dialog that edits a Connection's host, port, user name and password. Setting EditValue
 * clones the given Connection, or creates a new one for null, and then fills the controls, so
 * edits never touch the caller's object. When OK is clicked, button_OK_Click copies the control
 * contents back into the clone before the dialog returns OK, and the caller reads the result from
 * EditValue.
 */
using Sydefen.Definitions.RemoteTerminal;
using Sydefen.UI;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.RemoteTerminal
{
    public class ServerEditorDialogForm : XtraForm
    {
		#region UI
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.TextEdit textBox_Username;
        private DevExpress.XtraEditors.TextEdit textBox_Password;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.TextEdit textBox_Server;
        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Port;
		#endregion

        private Connection Connection;

        public ServerEditorDialogForm()
        {
            InitializeComponent();
        }

        public Connection EditValue
        {
            get { return Connection; }
            set
            {
                if (value != null)
                {
                    // Working on a clone means a cancelled dialog leaves the original Connection
                    // unchanged.
                    Connection = (Connection)value.Clone();
                }
                else
                {
                    Connection = new Connection();
                }

                FillControl();
            }
        }

        /// <summary>
        /// Relies on the EditValue setter having assigned Connection.
        /// </summary>
        private void FillControl()
        {
            textBox_Server.Text = Connection.Host;
            spinEdit_Port.Text = Connection.Port.ToString();
            textBox_Username.Text = Connection.UserName;
            textBox_Password.Text = Connection.Password;
        }

        /// <summary>
        /// Runs from the Click event while the button's DialogResult.OK closes the dialog, so
        /// EditValue already holds the edited values when ShowDialog returns.
        /// </summary>
        private void button_OK_Click(object sender, System.EventArgs e)
        {
            Connection.Host = textBox_Server.Text;
            // If the text is not a ushort, for example "70000", TryParse fails and still assigns
            // its out argument, so Port becomes 0.
            ushort.TryParse(spinEdit_Port.Text, out Connection.Port);
            Connection.UserName = textBox_Username.Text;
            Connection.Password = textBox_Password.Text;
        }

		#region UI Code
        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung - 
		/// der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerEditorDialogForm));
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.textBox_Username = new DevExpress.XtraEditors.TextEdit();
			this.textBox_Password = new DevExpress.XtraEditors.TextEdit();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this.textBox_Server = new DevExpress.XtraEditors.TextEdit();
			this.button_OK = new DevExpress.XtraEditors.SimpleButton();
			this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.label4 = new DevExpress.XtraEditors.LabelControl();
			this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_Username.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_Password.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox_Server.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
			this.SuspendLayout();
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
            this.textBox_Password.Properties.PasswordChar = '*';
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBox_Server
            // 
            resources.ApplyResources(this.textBox_Server, "textBox_Server");
            this.textBox_Server.Name = "textBox_Server";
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
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // spinEdit_Port
            // 
            resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
            this.spinEdit_Port.Name = "spinEdit_Port";
            // 
            // ServerEditorDialogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spinEdit_Port);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_Server);
            this.Controls.Add(this.textBox_Username);
            this.Controls.Add(this.textBox_Password);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ServerEditorDialogForm";
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Username.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox_Server.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
