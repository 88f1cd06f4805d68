/*
 * Popup content for editing a ConnectionConfig. Setting EditValue stores a clone of the given
 * config, or a new config for null, and shows its fields in the controls. OK copies the controls
 * back into that clone and closes the owning popup. Cancel cancels the popup and leaves the clone
 * as it was. OwnerEdit must be set before either button is clicked.
 */
using System;
using System.Windows.Forms;
using Sydefen.Utils.Settings;
using Sydefen.Definitions.Casambi;


namespace Sydefen.Editors.Casambi
{
	public partial class ConnectionUC : UserControl
	{
		private ConnectionConfig Config = new ConnectionConfig();
		public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

		public ConnectionUC()
		{
			InitializeComponent();
		}

		public ConnectionConfig EditValue
		{
			get
			{
				return Config;
			}
			set
			{
				// Because of the clone, edits never touch the caller's object; they reach it only
				// through EditValue.
				if (value != null)
					Config = (ConnectionConfig)value.Clone();
				else
					Config = new ConnectionConfig();

				FillControl();
			}
		}

		private void FillControl()
		{
			textEdit_User.Text = Config.User;
			textEdit_Password.Text = Config.Password;
			spinEditTimeout.Value = Config.Timeout;
			textEdit_Server.Text = Config.Server;
			checkEdit_SecureWebsocket.Checked = Config.UseSecureWebsocketConnection;
			checkEdit_UserSession.Checked = Config.UseUserSession;
		}

		private void button_OK_Click(object sender, EventArgs e)
		{
			Config.User = Convert.ToString(textEdit_User.Text);
			Config.Password = Convert.ToString(textEdit_Password.Text);
			// The spin edit is limited to 1–10, so the Int16 conversion cannot overflow.
			Config.Timeout = Convert.ToInt16(spinEditTimeout.Value);
			Config.Server = Convert.ToString(textEdit_Server.Text);
			Config.UseSecureWebsocketConnection = checkEdit_SecureWebsocket.Checked;
			Config.UseUserSession = checkEdit_UserSession.Checked;

			OwnerEdit.ClosePopup();
		}

		private void button_Cancel_Click(object sender, EventArgs e)
		{
			OwnerEdit.CancelPopup();
		}
	}
}
