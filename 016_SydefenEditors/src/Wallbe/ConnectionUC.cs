/*
 * Edits a Wallbe connection config inside a popup. Setting EditValue stores a clone of the given
 * config, or a new one for null, and copies its fields into the editors. OK writes the editor
 * values back into that private copy and closes the owner's popup. Cancel only cancels the popup
 * and leaves the copy as it was. OwnerEdit must be assigned before either button is clicked.
 */
using System;
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.Definitions.Wallbe;

using DevExpress.XtraEditors;

namespace Sydefen.Editors.Wallbe
{
	public partial class ConnectionUC : UserControl
	{
		public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

		Sydefen.Definitions.Wallbe.WallbeConnectionConfig Config = new Sydefen.Definitions.Wallbe.WallbeConnectionConfig();

		public ConnectionUC()
		{
			InitializeComponent();
		}

		public Sydefen.Definitions.Wallbe.WallbeConnectionConfig EditValue
		{
			get
			{
				return this.Config;
			}
			set
			{
				if (value != null)
				{
					// Cloning keeps edits away from the caller's object until EditValue is read
					// back after OK.
					this.Config = (Sydefen.Definitions.Wallbe.WallbeConnectionConfig)value.Clone();
				}
				else
				{
					this.Config = new Sydefen.Definitions.Wallbe.WallbeConnectionConfig();
				}
				FillControl();
			}
		}

		private void FillControl()
		{
			this.textEdit_User.Text = Config.User;
			this.textEdit_Password.Text = Config.Password;
			this.spinEditTimeout.Value = (decimal)Config.Timeout;

			this.textEdit_Tenant.Text = Config.Tenant;
			this.textEdit_ClientId.Text = Config.ClientId;
			this.textEdit_ClientSecret.Text = Config.ClientSecret;
		}

		private void button_OK_Click(object sender, EventArgs e)
		{
			Config.User = Convert.ToString(this.textEdit_User.Text);
			Config.Password = Convert.ToString(this.textEdit_Password.Text);
			// The designer limits the spin editor to 1 through 10, so the Int16 conversion cannot
			// overflow.
			Config.Timeout = Convert.ToInt16(this.spinEditTimeout.Value);

			Config.Tenant = Convert.ToString(this.textEdit_Tenant.Text);
			Config.ClientId = Convert.ToString(this.textEdit_ClientId.Text);
			Config.ClientSecret = Convert.ToString(this.textEdit_ClientSecret.Text);

			OwnerEdit.ClosePopup();
		}

		private void button_Cancel_Click(object sender, EventArgs e)
		{
			OwnerEdit.CancelPopup();
		}
	}
}
