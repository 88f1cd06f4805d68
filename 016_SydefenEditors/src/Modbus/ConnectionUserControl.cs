/*
 * Edits one Modbus connection inside a popup. The EditValue setter stores a working copy and loads
 * it into the controls through FillControl. The OK button writes every control back into that copy
 * and closes the owner's popup, and Cancel cancels the popup. Two check boxes act as a Serial/IP
 * choice that switches the visible tab. Paired helpers turn baud rate, parity and stop bits into
 * the strings shown in the combos and back again, so each pair must produce and accept exactly the
 * same strings.
 */
using DevExpress.XtraEditors;
using Sydefen.Definitions.Modbus;
using Sydefen.Resources;
using Sydefen.Utils.ComPortTools;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;

namespace Sydefen.Editors.Modbus
{
    public partial class ConnectionUserControl : UserControl
    {
        /// <summary>
        /// The popup host. The caller must assign it before OK or Cancel is clicked, because both
        /// handlers call it directly.
        /// </summary>
        public PopupContainerEdit OwnerEdit;
        /// <summary>
        /// The working copy being edited. The EditValue getter returns this same instance, so OK's
        /// changes are visible there. It stays null until EditValue is set, and FillControl and the
        /// OK handler both read it.
        /// </summary>
        Connection Connection;

        public ConnectionUserControl()
        {
            this.InitializeComponent();

            // The COM port list is read only here. Ports that appear later show up only in a new
            // instance of the control.
            this.RefreshComPorts();
            // The combos are filled with the same helper strings that FillControl later selects,
            // so selection works by string equality.
            this.comboBoxEdit_BaudRate.Properties.Items.Add(this.GetBaudRateString(BaudRates.Baud2400));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(this.GetBaudRateString(BaudRates.Baud4800));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(this.GetBaudRateString(BaudRates.Baud9600));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(this.GetBaudRateString(BaudRates.Baud19200));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(this.GetBaudRateString(BaudRates.Baud38400));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(this.GetBaudRateString(BaudRates.Baud57600));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(this.GetBaudRateString(BaudRates.Baud115200));

            this.comboBoxEdit_Parity.Properties.Items.Add(this.GetParityString(Parity.None));
            this.comboBoxEdit_Parity.Properties.Items.Add(this.GetParityString(Parity.Even));
            this.comboBoxEdit_Parity.Properties.Items.Add(this.GetParityString(Parity.Odd));

            this.comboBoxEdit_StopBits.Properties.Items.Add(this.GetStopBitsString(StopBits.One));
            this.comboBoxEdit_StopBits.Properties.Items.Add(this.GetStopBitsString(StopBits.Two));

            // The mode combos hold ModbusModesAll values themselves, not strings, so the OK
            // handler can cast SelectedItem straight back.
            this.comboBoxEdit_SerialMode.Properties.Items.Add(ModbusModesAll.Master);
            this.comboBoxEdit_SerialMode.Properties.Items.Add(ModbusModesAll.Slave);
            this.comboBoxEdit_IPMode.Properties.Items.Add(ModbusModesAll.ClientMaster);
            this.comboBoxEdit_IPMode.Properties.Items.Add(ModbusModesAll.ServerMaster);
            this.comboBoxEdit_IPMode.Properties.Items.Add(ModbusModesAll.ClientSlave);
            this.comboBoxEdit_IPMode.Properties.Items.Add(ModbusModesAll.ServerSlave);
        }

        /// <summary>
        /// Replaces the COM port items with a sorted copy, using a culture-aware, case-insensitive
        /// string order. For example, "COM10" sorts before "COM3" because '1' precedes '3'. If the
        /// tool returns null, the previous items are kept.
        /// </summary>
        private void RefreshComPorts()
        {
            string[] comPorts = ComPortTools.GetExsistingCOMPorts();

            if (comPorts != null)
            {
                Array.Sort(comPorts, StringComparer.CurrentCultureIgnoreCase);
                this.comboBoxEdit_ComPort.Properties.Items.Clear();
                this.comboBoxEdit_ComPort.Properties.Items.AddRange(comPorts);
            }
        }

        /// <summary>
        /// Getting returns the working copy itself. Setting clones the incoming connection, so the
        /// caller's object is untouched until it reads the result back; null starts from a new
        /// Connection. Connection must be assigned before FillControl, which reads it.
        /// </summary>
        public Connection EditValue
        {
            get
            {
                 return Connection;
            }
            set
            {
                if (value != null)
                {
                    Connection = value.Clone() as Connection;
                }
                else
                {
                    Connection = new Connection();
                }

                this.FillControl();
            }
        }

        private void FillControl()
        {
            // Changing these check boxes runs their CheckedChanged handlers, which clear the other
            // box and switch the tab.
            this.chk_Serial.Checked = Connection.ConnectionType == ConnectionTypes.Serial;
            this.chk_IP.Checked = Connection.ConnectionType == ConnectionTypes.TCP_UDP;

            // The port is selected only if it is in the current list. A saved port that is now
            // missing leaves the combo without a selection.
            if (this.comboBoxEdit_ComPort.Properties.Items.Contains(Connection.Serial_ComPort))
            {
                this.comboBoxEdit_ComPort.SelectedItem = Connection.Serial_ComPort;
            }
            else
            {
                this.comboBoxEdit_ComPort.SelectedIndex = -1;
            }

            // Each selection is made by the string its helper produces, for example
            // BaudRates.Baud9600 gives "9600", which matches the item added in the constructor.
            this.comboBoxEdit_BaudRate.SelectedItem = this.GetBaudRateString(Connection.Serial_BaudRate);
            this.comboBoxEdit_Parity.SelectedItem = this.GetParityString(Connection.Serial_Parity);
            this.comboBoxEdit_StopBits.SelectedItem = this.GetStopBitsString(Connection.Serial_StopBits);
            this.comboBoxEdit_SerialMode.SelectedItem = Connection.SerialMode;

            this.textEdit_IpAddress.Text = Connection.TcpUdp_IpAddress;
            this.spinEdit_Port.Value = Connection.TcpUdp_Port;
            this.comboBoxEdit_IPMode.SelectedItem = Connection.IpMode;
            // Changing these values runs the CheckedChanged handlers that enable or disable the
            // dependent ping and certificate controls.
            this.checkEdit_PingCheck.Checked = Connection.TcpUdp_PingCheck;
            this.spinEdit_PingInterval.Value = Connection.TcpUdp_PingCheckInterval;

            this.checkEdit_Secure.Checked = Connection.Tcp_Secure;
            this.checkEdit_AcceptAll.Checked = Connection.Tcp_AcceptAllCertificates;
            this.textEdit_SlaveCertificate.Text = Connection.Tcp_SlaveCertificate;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            bool ok = true;

            // If neither box is checked, ConnectionType keeps whatever value it already had.
            if (this.chk_Serial.Checked)
            {
                Connection.ConnectionType = ConnectionTypes.Serial;

            }
            else if(this.chk_IP.Checked)
            {
                Connection.ConnectionType = ConnectionTypes.TCP_UDP;

            }

            // Both tabs are saved whatever the connection type, so the inactive transport's
            // settings are kept too. An empty COM port selection is stored as an empty string.
            Connection.Serial_ComPort = this.comboBoxEdit_ComPort.SelectedItem == null ? string.Empty : this.comboBoxEdit_ComPort.SelectedItem.ToString();
            // Unlike the COM port, these combos and the two mode combos need a selection. A null
            // SelectedItem makes ToString or the enum cast throw.
            Connection.Serial_BaudRate = this.GetBaudRateFromString(this.comboBoxEdit_BaudRate.SelectedItem.ToString());
            Connection.Serial_Parity = this.GetParityFromString(this.comboBoxEdit_Parity.SelectedItem.ToString());
            Connection.Serial_StopBits = this.GetStopBitsFromString(this.comboBoxEdit_StopBits.SelectedItem.ToString());
            Connection.SerialMode = (ModbusModesAll)this.comboBoxEdit_SerialMode.SelectedItem;

            Connection.TcpUdp_IpAddress = this.textEdit_IpAddress.Text;
            // The spin range of 1 to 65535 fits UInt16, and the ping interval range of 1 to 600
            // does as well.
            Connection.TcpUdp_Port = Convert.ToUInt16(this.spinEdit_Port.Value);
            Connection.IpMode = (ModbusModesAll)this.comboBoxEdit_IPMode.SelectedItem;
            Connection.TcpUdp_PingCheck = this.checkEdit_PingCheck.Checked;
            Connection.TcpUdp_PingCheckInterval = Convert.ToUInt16(this.spinEdit_PingInterval.Value);

            Connection.Tcp_Secure = this.checkEdit_Secure.Checked;
            Connection.Tcp_AcceptAllCertificates = this.checkEdit_AcceptAll.Checked;
            Connection.Tcp_SlaveCertificate = this.textEdit_SlaveCertificate.Text;

            if (ok)
            {
                // Closes the popup on the owner. The owner can then read the edited values through
                // EditValue.
                OwnerEdit.ClosePopup();
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }

        /// <summary>
        /// If neither box is checked, the current tab stays selected.
        /// </summary>
        private void ShowSelectedOptionsTab()
        {
            if (this.chk_Serial.Checked)
            {
                this.tabCrtlService.SelectedTabPage = this.tabPage_Serial;
            }
            else if (this.chk_IP.Checked)
            {
                this.tabCrtlService.SelectedTabPage = this.tabPage_IP;
            }
        }

        /// <summary>
        /// Acts only when IP becomes checked. Clearing Serial runs the Serial handler, which
        /// returns at once because that box is now unchecked, so the two handlers do not recurse.
        /// </summary>
        private void chkIp_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chk_IP.Checked)
            {
                this.chk_Serial.Checked = false;
                this.ShowSelectedOptionsTab();
            }
        }

        private void checkSerial_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chk_Serial.Checked)
            {
                this.chk_IP.Checked = false;
                this.ShowSelectedOptionsTab();
            }
        }

        /// <summary>
        /// Parity values other than Even, None and Odd give an empty string, which matches no combo
        /// item.
        /// </summary>
        private string GetParityString(Parity parity)
        {
            string parityString = "";

            switch (parity)
            {
                case Parity.Even:
                    parityString = InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_EVEN;
                    break;
                case Parity.None:
                    parityString = InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_NONE;
                    break;
                case Parity.Odd:
                    parityString = InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_ODD;
                    break;
            }

            return parityString;
        }

        /// <summary>
        /// Compares against the same resource strings GetParityString returns. Any other string
        /// falls back to Even.
        /// </summary>
        private Parity GetParityFromString(string parityString)
        {
            Parity parity = Parity.Even;

            if (parityString == InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_EVEN)
            {
                parity = Parity.Even;
            }

            if (parityString == InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_ODD)
            {
                parity = Parity.Odd;
            }

            if (parityString == InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_NONE)
            {
                parity = Parity.None;
            }

            return parity;
        }

        /// <summary>
        /// BaudRates values outside the seven listed give "19200".
        /// </summary>
        private string GetBaudRateString(BaudRates baudRate)
        {
            int baud = 19200;

            switch (baudRate)
            {
                case BaudRates.Baud2400:
                    baud = 2400;
                    break;
                case BaudRates.Baud4800:
                    baud = 4800;
                    break;
                case BaudRates.Baud9600:
                    baud = 9600;
                    break;
                case BaudRates.Baud19200:
                    baud = 19200;
                    break;
                case BaudRates.Baud38400:
                    baud = 38400;
                    break;
                case BaudRates.Baud57600:
                    baud = 57600;
                    break;
                case BaudRates.Baud115200:
                    baud = 115200;
                    break;
            }

            return baud.ToString();
        }

        /// <summary>
        /// Accepts only the exact digit strings GetBaudRateString produces, for example "57600"
        /// gives Baud57600. Anything else gives Baud19200.
        /// </summary>
        private BaudRates GetBaudRateFromString(string baudRate)
        {
            BaudRates _baudRate = BaudRates.Baud19200;
            switch (baudRate)
            {
                case "2400" :
                    _baudRate = BaudRates.Baud2400;
                    break;
                case "4800":
                    _baudRate = BaudRates.Baud4800;
                    break;
                case "9600":
                    _baudRate = BaudRates.Baud9600;
                    break;
                case "19200":
                    _baudRate = BaudRates.Baud19200;
                    break;
                case "38400":
                    _baudRate = BaudRates.Baud38400;
                    break;
                case "57600":
                    _baudRate = BaudRates.Baud57600;
                    break;
                case "115200":
                    _baudRate = BaudRates.Baud115200;
                    break;
            }

            return _baudRate;
        }

        /// <summary>
        /// StopBits values other than One and Two are shown as "1".
        /// </summary>
        private string GetStopBitsString(StopBits stopBits)
        {
            string stopBitsString = "1";
            switch (stopBits)
            {
                case StopBits.One:
                    stopBitsString = "1";
                    break;
                case StopBits.Two:
                    stopBitsString = "2";
                    break;
            }

            return stopBitsString;
        }
        /// <summary>
        /// Any string other than "1" or "2" gives StopBits.One.
        /// </summary>
        private StopBits GetStopBitsFromString(string stopBitsString)
        {
            StopBits stopBits = StopBits.One;
            switch (stopBitsString)
            {
                case "1":
                    stopBits = StopBits.One;
                    break;
                case "2":
                    stopBits = StopBits.Two;
                    break;
            }

            return stopBits;
        }

        private void checkEdit_PingCheck_CheckedChanged(object sender, EventArgs e)
        {
            // The chained assignment gives the label and the interval spin the same Enabled value,
            // taken from the ping check box.
            this.labelControl9.Enabled =
            this.spinEdit_PingInterval.Enabled = this.checkEdit_PingCheck.Checked;
        }

        private void checkEdit_Secure_CheckedChanged(object sender, EventArgs e)
        {
            // The accept-all option, the certificate text and its label are enabled only while the
            // secure option is checked.
            this.checkEdit_AcceptAll.Enabled =
            this.textEdit_SlaveCertificate.Enabled =
            this.labelControl10.Enabled = this.checkEdit_Secure.Checked;
        }
    }
}
