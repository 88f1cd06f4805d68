using Sydefen.Definitions.Modbus;
using Sydefen.Utils.ComPortTools;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Resources;

namespace Sydefen.Editors.ModbusSlave
{
	public partial class ConnectionUserControl : UserControl
	{
		private Connection Connection;
		public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

		public ConnectionUserControl()
		{
			InitializeComponent();

			this.RefreshComPorts();

			//Baudrate
			this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.B2400));
			this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.B4800));
			this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.B9600));
			this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.B19200));
			this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.B38400));
			this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.B57600));
			this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.B115200));

			//Parity
			this.comboBoxEdit_Parity.Properties.Items.Add(GetParityString(Parity.NONE));
			this.comboBoxEdit_Parity.Properties.Items.Add(GetParityString(Parity.EVEN));
			this.comboBoxEdit_Parity.Properties.Items.Add(GetParityString(Parity.ODD));

			//StopBits
			this.comboBoxEdit_StopBits.Properties.Items.Add(GetStopBitsString(StopBits.ONE));
			this.comboBoxEdit_StopBits.Properties.Items.Add(GetStopBitsString(StopBits.TWO));

			// The enum values themselves are stored as items, which lets FillControl select by
			// value.
			this.comboBoxEdit_SerialMode.Properties.Items.Add(ModbusModesAll.RTU);
			this.comboBoxEdit_SerialMode.Properties.Items.Add(ModbusModesAll.ASCII);

			this.comboBoxEdit_IPMode.Properties.Items.Add(ModbusModesAll.TCP);
			this.comboBoxEdit_IPMode.Properties.Items.Add(ModbusModesAll.UDP);
		}

		private void RefreshComPorts()
		{
			String[] comPortsArr = ComPortTools.GetExsistingCOMPorts();

			// A null result keeps the previous list instead of clearing it.
			if (comPortsArr != null)
			{
				// This is a plain text sort, so "COM10" comes before "COM2".
				System.Array.Sort(comPortsArr, StringComparer.CurrentCultureIgnoreCase);

				// The list is cleared before refilling so that repeated refreshes do not add
				// duplicate ports.
				this.comboBoxEdit_ComPort.Properties.Items.Clear();
				this.comboBoxEdit_ComPort.Properties.Items.AddRange(comPortsArr);
			}
		}

		/// <summary>
		/// The setter replaces all field contents, so any unsaved input is lost.
		/// </summary>
		public Connection EditValue
		{
			get { return this.Connection; }
			set
			{
				if (value != null)
				{
					// The control edits a copy, so changes made here never reach the caller's
					// object; the caller must read EditValue to get the result. A null value
					// starts from a new default Connection.
					this.Connection = (Connection)value.Clone();
				}
				else
				{
					this.Connection = new Connection();
				}
				this.FillControl();
			}
		}

		private void FillControl()
		{
			// Both boxes share RadioGroupIndex 1, and the handlers below also clear the other box.
			// If the type matches neither case, neither box is checked, and OK leaves
			// ConnectionType as it was.
			chk_Serial.Checked = (Connection.ConnectionType == ConnectionTypes.Serial);
			chk_IP.Checked = (Connection.ConnectionType == ConnectionTypes.TCP_UDP);

			// A stored port that is not currently present is not selected, so the combo is left
			// without a selection. If nothing is selected, OK saves an empty port name.
			if (comboBoxEdit_ComPort.Properties.Items.Contains(Connection.Serial_ComPort))
			{
				comboBoxEdit_ComPort.SelectedItem = Connection.Serial_ComPort;
			}
			else
			{
				comboBoxEdit_ComPort.SelectedIndex = -1;
			}
			this.comboBoxEdit_BaudRate.SelectedItem = GetBaudRateString(Connection.Serial_BaudRate);
			this.comboBoxEdit_Parity.SelectedItem = GetParityString((Parity)Connection.Serial_Parity);
			this.comboBoxEdit_StopBits.SelectedItem = GetStopBitsString((StopBits)Connection.Serial_StopBits);
			this.comboBoxEdit_SerialMode.SelectedItem = Connection.SerialMode;
			this.textEdit_IpAddress.Text = Connection.TcpUdp_IpAddress;
			this.spinEdit_Port.Value = Convert.ToDecimal(Connection.TcpUdp_Port);
			this.comboBoxEdit_IPMode.SelectedItem = Connection.IpMode;
			this.checkEdit_Secure.Checked = Connection.Tcp_Secure;
			this.textEdit_slaveCertificate.Text = Connection.Tcp_SlaveCertificate;
			this.textEdit_Password.Text = Connection.Tcp_SlaveCertificatePassword;
		}
		/// <summary>
		/// Übernehmen der änderungen aus dem Dialog
		/// </summary>
		private void button_OK_Click(object sender, EventArgs e)
		{
			bool allIsOk = true;

			if (chk_Serial.Checked)
			{
				Connection.ConnectionType = ConnectionTypes.Serial;
			}
			else if (chk_IP.Checked)
			{
				Connection.ConnectionType = ConnectionTypes.TCP_UDP;
			}

			// A null selection becomes an empty string rather than a null port name.
			Connection.Serial_ComPort = ((this.comboBoxEdit_ComPort.SelectedItem == null) ? string.Empty : this.comboBoxEdit_ComPort.SelectedItem.ToString());
			// These lines assume each combo has a selection. FillControl provides one because the
			// string helpers return an entry from the lists built in the constructor for each
			// defined enum member.
			Connection.Serial_BaudRate = GetBaudRateFromString(this.comboBoxEdit_BaudRate.SelectedItem.ToString());
			Connection.Serial_Parity = (System.IO.Ports.Parity)GetParityFromString(this.comboBoxEdit_Parity.SelectedItem.ToString());
			Connection.Serial_StopBits = (System.IO.Ports.StopBits)GetStopBitsFromString(this.comboBoxEdit_StopBits.SelectedItem.ToString());
			// The mode combos hold ModbusModesAll values rather than strings, so the selected item
			// is cast back directly.
			Connection.SerialMode = (ModbusModesAll)this.comboBoxEdit_SerialMode.SelectedItem;

			Connection.TcpUdp_IpAddress = this.textEdit_IpAddress.Text;
			// The spin editor is limited to 1..65535, so the value always fits in a UInt16.
			Connection.TcpUdp_Port = Convert.ToUInt16(this.spinEdit_Port.Value);
			Connection.IpMode = (ModbusModesAll)this.comboBoxEdit_IPMode.SelectedItem;

			Connection.Tcp_Secure = this.checkEdit_Secure.Checked;
			Connection.Tcp_SlaveCertificate = this.textEdit_slaveCertificate.Text;
			Connection.Tcp_SlaveCertificatePassword = this.textEdit_Password.Text;

			if (allIsOk)
			{
				// ClosePopup accepts the edit, whereas Cancel calls CancelPopup so the owner
				// discards it.
				this.OwnerEdit.ClosePopup();
			}
		}

		private void button_Cancel_Click(object sender, EventArgs e)
		{
			this.OwnerEdit.CancelPopup();
		}

		private void ShowSelectedOptionsTab()
		{
			if (chk_Serial.Checked)
			{
				tabCrtlService.SelectedTabPage = tabPage_Serial;
			}
			else if (chk_IP.Checked)
			{
				tabCrtlService.SelectedTabPage = tabPage_IP;
			}
		}

		/// <summary>
		/// The other box is cleared only on checking. The tab follows whichever box ends up
		/// checked.
		/// </summary>
		private void chkIp_CheckedChanged(object sender, EventArgs e)
		{
			if (chk_IP.Checked)
			{
				chk_Serial.Checked = false;
				this.ShowSelectedOptionsTab();
			}
		}

		private void checkSerial_CheckedChanged(object sender, EventArgs e)
		{
			if (chk_Serial.Checked)
			{
				chk_IP.Checked = false;
				this.ShowSelectedOptionsTab();
			}
		}
		/// <summary>
		/// Diese Methode gibt die im ENUM-Datentyp verwendet Bezeichung für die Parität des Zeichens zurück.
		/// </summary>
		/// <param name="parity">Parität, die im ENUM-Datentyp verwendet wird</param>
		/// <returns>Parität, die verwendet werden kann</returns>
		private String GetParityString(Parity parity)
		{
			String paritystr = "";
			switch (parity)
			{
				case Parity.EVEN:
					paritystr = InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_EVEN;
					break;
				case Parity.NONE:
					paritystr = InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_NONE;
					break;
				case Parity.ODD:
					paritystr = InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_ODD;
					break;
			}
			return paritystr;
		}
		/// <summary>
		/// Diese Methode wandelt die eingegebene Parität in den ENUM-Datentyp um.
		/// </summary>
		/// <param name="parityString">Parität, die vom Nutzer eingegeben wurde</param>
		/// <returns>Paritätswert vom ENUM-Datentyp</returns>
		private Parity GetParityFromString(String parityString)
		{
			Parity parity = Parity.EVEN;
			// Parsing compares against the same resource strings that GetParityString displays, so
			// the two must stay paired. Unmatched text falls back to EVEN.
			if (parityString == InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_EVEN) parity = Parity.EVEN;
			if (parityString == InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_ODD) parity = Parity.ODD;
			if (parityString == InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_NONE) parity = Parity.NONE;
			return parity;
		}
		/// <summary>
		/// Diese Methode gibt eine Baudrate als String zurück.
		/// </summary>
		/// <param name="baudRate">Baudrate, die verwendet werden soll</param>
		/// <returns>Baudrate als String</returns>
		private String GetBaudRateString(BaudRates baudRate)
		{
			// Unknown enum values are shown as "19200".
			int baud = 19200;
			switch (baudRate)
			{
				case BaudRates.B2400:
					baud = 2400;
					break;
				case BaudRates.B4800:
					baud = 4800;
					break;
				case BaudRates.B9600:
					baud = 9600;
					break;
				case BaudRates.B19200:
					baud = 19200;
					break;
				case BaudRates.B38400:
					baud = 38400;
					break;
				case BaudRates.B57600:
					baud = 57600;
					break;
				case BaudRates.B115200:
					baud = 115200;
					break;
			}
			return baud.ToString();
		}
		/// <summary>
		/// Diese Methode wandelt die Baudrate in ein ENUM um.
		/// </summary>
		/// <param name="baudRate">Baudrate als String</param>
		/// <returns>Baudrate in einem ENUM</returns>
		private BaudRates GetBaudRateFromString(String baudRate)
		{
			// Text not in the list maps to B19200, matching the display default above.
			BaudRates baudRates = BaudRates.B19200;
			switch (baudRate)
			{
				case "2400":
					baudRates = BaudRates.B2400;
					break;
				case "4800":
					baudRates = BaudRates.B4800;
					break;
				case "9600":
					baudRates = BaudRates.B9600;
					break;
				case "19200":
					baudRates = BaudRates.B19200;
					break;
				case "38400":
					baudRates = BaudRates.B38400;
					break;
				case "57600":
					baudRates = BaudRates.B57600;
					break;
				case "115200":
					baudRates = BaudRates.B115200;
					break;
			}
			return baudRates;
		}
		/// <summary>
		/// Diese Methode gibt die im ENUM-Datentyp verwendet Bezeichung für die Anzahl der Stoppbits zurück.
		/// </summary>
		/// <param name="stopBits">Anzahl der Stoppbits, die im ENUM-Datentyp verwendet wird</param>
		/// <returns>Anzahl der Stoppbits, die verwendet werden kann</returns>
		private String GetStopBitsString(StopBits stopBits)
		{
			// Unknown values display as "1".
			String stopBitsStr = "1";
			switch (stopBits)
			{
				case StopBits.ONE:
					stopBitsStr = "1";
					break;
				case StopBits.TWO:
					stopBitsStr = "2";
					break;
			}
			return stopBitsStr;
		}
		/// <summary>
		/// Diese Methode wandelt die eingegebene Anzahl an Stoppbits in den ENUM-Datentyp um.
		/// </summary>
		/// <param name="stopBitsString">Anzahl an Stoppbits, die vom Nutzer eingegeben wurde</param>
		/// <returns>Anzahl an Stoppbits vom ENUM-Datentyp</returns>
		private StopBits GetStopBitsFromString(String stopBitsString)
		{
			// Unmatched text maps to ONE.
			StopBits stopBits = StopBits.ONE;
			switch (stopBitsString)
			{
				case "1":
					stopBits = StopBits.ONE;
					break;
				case "2":
					stopBits = StopBits.TWO;
					break;
			}
			return stopBits;
		}

		/// <summary>
		/// The certificate and password fields, with their labels, are usable only while secure
		/// mode is checked. FillControl setting Checked raises this handler, so their enabled state
		/// follows the loaded value.
		/// </summary>
		private void checkEdit_Secure_CheckedChanged(object sender, EventArgs e)
		{
			labelControl9.Enabled = textEdit_Password.Enabled = labelControl10.Enabled = textEdit_slaveCertificate.Enabled = checkEdit_Secure.Checked;
		}
	}
}
