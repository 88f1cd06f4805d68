/*
 * Edits a private copy of a connection configuration in a popup. Setting EditValue clones the
 * given value, or creates a default one for null, and fills the controls from it. OK writes the
 * controls back into that copy and closes the owning popup, while Cancel cancels the popup without
 * writing anything. OwnerEdit must be assigned before either button is clicked.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.Salto
	{
	/// <summary>
	/// Popup control for editing the connection configuration.
	/// </summary>
	public partial class ConnectionUC : UserControl
		{
		public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

		Definitions.Salto.ConnectionConfig Config = new Definitions.Salto.ConnectionConfig();

		public ConnectionUC()
			{
			InitializeComponent();
			}

		public Definitions.Salto.ConnectionConfig EditValue
			{
			get { return Config; }
			set
				{
				if (value != null)
					{
					// Cloning means the editor's changes go to this copy, not to the object passed
					// in.
					Config = (Definitions.Salto.ConnectionConfig)value.Clone();
					}
				else
					{
					Config = new Definitions.Salto.ConnectionConfig();
					}

				FillControl();
				}
			}

		private void FillControl()
			{
			spinEdit_Port.Value = Config.ShipServerPort;
			textEdit_Server.Text = Config.ShipServerIp;
			
			textEdit_LocalIp.Text = Config.LocalIp;
			spinEdit_LocalShipPort.Value = Config.LocalShipPort;
			spinEdit_LocalEventPort.Value = Config.LocalEventPort;
			
			spinEdit_EventPollingIntervall.Value = Config.EventPollInterval;
			checkEdit_EnableEventStream.Checked = Config.EnableEventStream;

			// FillControl runs on every EditValue assignment, so without clearing, the enum names
			// would be appended again each time.
			cmbEdit_Encoding.Properties.Items.Clear();
			foreach (string item in System.Enum.GetNames(typeof(Definitions.Salto.Encoding)))
				{
				cmbEdit_Encoding.Properties.Items.Add(item);
				}

			// If the name is not among the items, the previous selection stays.
			if (cmbEdit_Encoding.Properties.Items.Contains(Config.ShipEncoding.ToString()))
				cmbEdit_Encoding.SelectedItem = Config.ShipEncoding.ToString();
			}

		private void button_OK_Click(object sender, EventArgs e)
			{
			// The designer limits the port spinners to 1..65535, so their values fit in UInt16.
			Config.ShipServerPort = Convert.ToUInt16(spinEdit_Port.Value);
			Config.ShipServerIp = Convert.ToString(textEdit_Server.Text);

			Config.LocalIp = Convert.ToString(textEdit_LocalIp.Text);
			Config.LocalShipPort = Convert.ToUInt16(spinEdit_LocalShipPort.Value);
			Config.LocalEventPort = Convert.ToUInt16(spinEdit_LocalEventPort.Value);
			
			Config.EnableEventStream = checkEdit_EnableEventStream.Checked;
			Config.EventPollInterval = Convert.ToUInt16(spinEdit_EventPollingIntervall.Value);

			try
				{
				// With no item selected the cast gives null, so Enum.Parse throws and the empty
				// catch keeps the previous encoding.
				Config.ShipEncoding = (Definitions.Salto.Encoding)System.Enum.Parse(typeof(Definitions.Salto.Encoding), (string)cmbEdit_Encoding.SelectedItem);
				}
			catch
				{
				}

			OwnerEdit.ClosePopup();
			}

		private void button_Cancel_Click(object sender, System.EventArgs e)
			{
			OwnerEdit.CancelPopup();
			}

		private void checkEdit_EnableEventStream_CheckedChanged(object sender, EventArgs e)
			{
			textEdit_LocalIp.Enabled = checkEdit_EnableEventStream.Checked;
			spinEdit_LocalEventPort.Enabled = checkEdit_EnableEventStream.Checked;
			}
		}

	}
