/*
 * Edits a copy of a ConnectionConfig in a popup: one connection type chosen by four mutually
 * exclusive check boxes, plus server, port, user, password and timeout. The EditValue setter
 * stores a clone, or a new config on null, and fills the controls. OK writes the control values
 * back into that copy and closes the owner popup, while Cancel cancels the popup. Checking any
 * type box clears the other three and switches the tab page.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Sydefen.Definitions.Lutron;

namespace Sydefen.Editors.Lutron
{
	public partial class ConnectionUserControl : UserControl
	{
		/// <summary>
		/// Working copy that the controls edit; the EditValue getter returns it directly, so values
		/// written by OK are what the caller reads afterwards.
		/// </summary>
		private ConnectionConfig Config = new ConnectionConfig();
		/// <summary>
		/// Must be assigned before OK or Cancel is clicked, since both handlers call it directly.
		/// </summary>
		public PopupContainerEdit OwnerEdit;

		public ConnectionUserControl()
		{
			this.InitializeComponent();
		}

		public Sydefen.Definitions.Lutron.ConnectionConfig EditValue
		{
			get { return this.Config; }
			set
			{
				if(value != null) {
					// Cloning means control edits land on the copy, not on the object the caller
					// passed in.
					this.Config = (ConnectionConfig)value.Clone ();
				} else {
					this.Config = new ConnectionConfig();
				}

				this.FillControl();
			}
		}

		private void FillControl()
		{
			textEdit_Server.Text = this.Config.TcpServer;
			spinEdit_Port.Value = this.Config.TcpPort;

			textEdit_User.Text = this.Config.User;
			textEdit_Password.Text = this.Config.Password;

			spinEditTimeout.Value = this.Config.TcpTimeout;

			// Setting Checked fires that box's CheckedChanged handler, which clears the other
			// boxes and selects the tab; a type not listed here leaves the boxes as they were.
			if(this.Config.ConnectionType == ConnectionType.LAP) {
				checkEdit_Telnet.Checked = true;
			} else if(this.Config.ConnectionType == ConnectionType.Serial) {
				checkEdit_Serial.Checked = true;
			} else if(this.Config.ConnectionType == ConnectionType.SSH) {
				checkEdit_SSH.Checked = true;
			} else if(this.Config.ConnectionType == ConnectionType.TcpRAW) {
				checkEdit_TcpRAW.Checked = true;
			}
		}

        private void button_OK_Click(object sender, EventArgs e)
		{
			// The first checked box in this order wins; if none is checked, the stored
			// ConnectionType is kept unchanged.
			if(this.checkEdit_Telnet.Checked) {
				this.Config.ConnectionType = ConnectionType.LAP;
			} else if(this.checkEdit_Serial.Checked) {
				this.Config.ConnectionType = ConnectionType.Serial;
			} else if(this.checkEdit_SSH.Checked) {
				this.Config.ConnectionType = ConnectionType.SSH;
			} else if(this.checkEdit_TcpRAW.Checked) {
				this.Config.ConnectionType = ConnectionType.TcpRAW;
			}

			this.Config.Password = textEdit_Password.Text;
			this.Config.User = textEdit_User.Text;

			this.Config.TcpServer = textEdit_Server.Text;
			// The decimal spin values are cast to int; the designer limits the port to 1–65535 and
			// the timeout to 500–10000.
			this.Config.TcpPort = (int)spinEdit_Port.Value;
			this.Config.TcpTimeout = (int)spinEditTimeout.Value;

			OwnerEdit.ClosePopup();
		}

        private void button_Cancel_Click(object sender, EventArgs e)
		{
			OwnerEdit.CancelPopup();
		}

		/// <summary>
		/// SSH and TcpRAW reuse the Telnet page, which holds the server, port, credential and
		/// timeout fields.
		/// </summary>
		private void ShowSelectedOptionsTab()
		{
			if(this.checkEdit_Telnet.Checked){
				this.tabCrtlConnection.SelectedTabPage = this.tabPage_Telnet;
			} else if(this.checkEdit_Serial.Checked){
				this.tabCrtlConnection.SelectedTabPage = this.tabPage_Serial;
			} else if(this.checkEdit_SSH.Checked){
				this.tabCrtlConnection.SelectedTabPage = this.tabPage_Telnet;
			} else if(this.checkEdit_TcpRAW.Checked) {
				this.tabCrtlConnection.SelectedTabPage = this.tabPage_Telnet;
			} 
		}

        private void chkTelnet_CheckedChanged(object sender, EventArgs e)
		{
			// Only acts when the box becomes checked, so the unchecks it makes re-enter the other
			// handlers without cascading further.
			if(this.checkEdit_Telnet.Checked) {
				this.checkEdit_Serial.Checked = false;
				this.checkEdit_SSH.Checked = false;
				this.checkEdit_TcpRAW.Checked = false;
				this.ShowSelectedOptionsTab();
			}
		}

        private void chkSerial_CheckedChanged(object sender, EventArgs e)
		{
			if(this.checkEdit_Serial.Checked) {
				this.checkEdit_Telnet.Checked = false;
				this.checkEdit_SSH.Checked = false;
				this.checkEdit_TcpRAW.Checked = false;
				this.ShowSelectedOptionsTab();
			}
		}

        private void chkSsh_CheckedChanged(object sender, EventArgs e)
		{
			if(this.checkEdit_SSH.Checked) {
				this.checkEdit_Telnet.Checked = false;
				this.checkEdit_Serial.Checked = false;
				this.checkEdit_TcpRAW.Checked = false;
				this.ShowSelectedOptionsTab();
			}
		}

        private void chkTcpRaw_CheckedChanged(object sender, EventArgs e)
		{
			if(this.checkEdit_TcpRAW.Checked) {
				this.checkEdit_Telnet.Checked = false;
				this.checkEdit_Serial.Checked = false;
				this.checkEdit_SSH.Checked = false;
				this.ShowSelectedOptionsTab();
			}
		}
	}
}
