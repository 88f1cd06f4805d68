/*
 * Lets the user edit a serial connection configuration inside a popup hosted by a
 * PopupContainerEdit. The constructor fills the port, baud rate, parity and stop bit lists, and
 * the EditValue setter stores a working ConnectionConfig and shows its values in the controls. The
 * OK handler writes the selections back into that same working object and closes the popup through
 * OwnerEdit, while Cancel leaves it untouched. Each enum-to-text helper has a matching
 * text-to-enum helper, so a list entry maps back to the enum value that produced it. EditValue and
 * OwnerEdit must both be assigned before the user presses OK.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.FrogBlue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Sydefen.Editors.FrogBlue
{
    public partial class ConnectionUserControl : UserControl
    {
        /// <summary>
        /// Working configuration the popup edits. It stays null until EditValue is assigned, and
        /// the OK handler writes into it directly.
        /// </summary>
        private ConnectionConfig Connection = null;
        /// <summary>
        /// Popup host that the OK and Cancel handlers close through ClosePopup and CancelPopup
        /// respectively.
        /// </summary>
        public PopupContainerEdit OwnerEdit;

        public ConnectionUserControl()
        {
            InitializeComponent();

            // The port list is filled before any value is assigned, because FillControl only
            // selects a stored port that is already in this list.
            RefreshComPorts();

            // List items are the strings GetBaudRateString returns, for example BAUDRATE_9600BPS
            // becomes "9600". FillControl's SelectedItem assignments therefore match these entries
            // by string equality.
            this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_2400BPS));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_4800BPS));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_9600BPS));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_19200BPS));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_38400BPS));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_57600BPS));
            this.comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_115200BPS));
            
            // Parity entries are resource strings, and GetParityFromString compares the selected
            // text against the same resource strings.
            this.comboBoxEdit_Parity.Properties.Items.Add(GetParityString(Sydefen.Definitions.FrogBlue.Parity.PARITY_NONE));
            this.comboBoxEdit_Parity.Properties.Items.Add(GetParityString(Sydefen.Definitions.FrogBlue.Parity.PARITY_EVEN));
            this.comboBoxEdit_Parity.Properties.Items.Add(GetParityString(Sydefen.Definitions.FrogBlue.Parity.PARITY_ODD));

            this.comboBoxEdit_StopBits.Properties.Items.Add(GetStopBitsString(Sydefen.Definitions.FrogBlue.StopBits.STOPBITS_ONE));
            this.comboBoxEdit_StopBits.Properties.Items.Add(GetStopBitsString(Sydefen.Definitions.FrogBlue.StopBits.STOPBITS_TWO));
        }

        /// <summary>
        /// When the port lookup returns null, the list keeps its current items. Otherwise the
        /// existing items are replaced by the sorted names.
        /// </summary>
        private void RefreshComPorts()
        {
            string[] comPorts = Sydefen.Utils.ComPortTools.ComPortTools.GetExsistingCOMPorts();

            if (comPorts != null)
            {
                // The comparison is textual rather than numeric: "COM10" sorts before "COM2"
                // because '1' comes before '2'.
                Array.Sort(comPorts, (x, y) => String.Compare(x, y, StringComparison.CurrentCultureIgnoreCase));

                this.comboBoxEdit_ComPort.Properties.Items.Clear();
                this.comboBoxEdit_ComPort.Properties.Items.AddRange(comPorts);
            }
        }

        /// <summary>
        /// The getter returns the working object itself, so any changes the OK handler made are
        /// visible to whoever reads EditValue.
        /// </summary>
        public ConnectionConfig EditValue 
        {
            get
            {
                return Connection; 
            }

            set
            {
                // The setter keeps the result of Clone() instead of the passed reference. A null
                // value is replaced by a new default ConnectionConfig.
                if(value != null)
                {
                    Connection = (ConnectionConfig)value.Clone();
                }
                else
                {
                    Connection = new ConnectionConfig();
                }

                // Every assignment refreshes all controls from the new working object.
                FillControl();
            }  
        }

        private void FillControl()
        {
            // Only select the stored port if it still exists on this machine; otherwise no
            // port is selected.
            if (this.comboBoxEdit_ComPort.Properties.Items.Contains(Connection.Serial_ComPort))
            {
                comboBoxEdit_ComPort.SelectedItem = Connection.Serial_ComPort;
            }
            else
            {
                comboBoxEdit_ComPort.SelectedIndex = -1;
            }

            // Each selection is made by converting the stored enum to its display text. An enum
            // value the helpers do not handle falls back to "19200" for baud rate and "1" for stop
            // bits, and to an empty string for parity, which matches no list entry.
            comboBoxEdit_BaudRate.SelectedItem = GetBaudRateString(Connection.Serial_BaudRate);
            comboBoxEdit_Parity.SelectedItem = GetParityString(Connection.Serial_Parity);
            comboBoxEdit_StopBits.SelectedItem = GetStopBitsString(Connection.Serial_StopBits);
            checkEdit_WaitForAnswer.Checked = Connection.WaitForCommandResponse;
            // The timeout is converted to decimal for the spin editor, which is limited to values
            // from 100 to 2000.
            spinEditTimeout.Value = (decimal)Connection.AnswerTimeout;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            bool success = true;

            // When no port is selected, for example because the stored port is not present on this
            // machine, an empty string is stored.
            Connection.Serial_ComPort = comboBoxEdit_ComPort.SelectedItem == null ? string.Empty : comboBoxEdit_ComPort.SelectedItem.ToString();
            // The selected text of each list is converted back to its enum with the helper that
            // pairs with the one used to build that list.
            Connection.Serial_BaudRate = GetBaudRateFromString(comboBoxEdit_BaudRate.SelectedItem.ToString());
            Connection.Serial_Parity = GetParityFromString(comboBoxEdit_Parity.SelectedItem.ToString());
            Connection.Serial_StopBits = GetStopBitsFromString(comboBoxEdit_StopBits.SelectedItem.ToString());
            Connection.WaitForCommandResponse = checkEdit_WaitForAnswer.Checked;
            // Convert.ToInt32 rounds a decimal to the nearest integer, with ties going to the even
            // number.
            Connection.AnswerTimeout = Convert.ToInt32(spinEditTimeout.Value);

            if (success)
            {
                OwnerEdit.ClosePopup();
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Only the popup is cancelled here. The working object keeps whatever values it held
            // before the popup was opened.
            OwnerEdit.CancelPopup();
        }


        /// <summary>
        /// Maps a parity value to its resource display string. Values other than even, none and odd
        /// produce an empty string.
        /// </summary>
        private string GetParityString(Sydefen.Definitions.FrogBlue.Parity parity)
        {
            string strParity = "";

            switch (parity)
            {

                case Sydefen.Definitions.FrogBlue.Parity.PARITY_EVEN:
                    strParity = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_EVEN;
                    break;
                case Sydefen.Definitions.FrogBlue.Parity.PARITY_NONE:
                    strParity = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_NONE;
                    break;
                case Sydefen.Definitions.FrogBlue.Parity.PARITY_ODD:
                    strParity = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_ODD;
                    break;
            }

            return strParity;
        }

        /// <summary>
        /// All three comparisons run one after another, and only an exact match changes the result.
        /// Any text that matches none of them returns PARITY_EVEN.
        /// </summary>
        private Sydefen.Definitions.FrogBlue.Parity GetParityFromString(string parityString)
        {
            Sydefen.Definitions.FrogBlue.Parity parity = Sydefen.Definitions.FrogBlue.Parity.PARITY_EVEN;

            if (parityString == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_EVEN)
            {
                parity = Sydefen.Definitions.FrogBlue.Parity.PARITY_EVEN;
            }

            if (parityString == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_ODD)
            {
                parity = Sydefen.Definitions.FrogBlue.Parity.PARITY_ODD;
            }

            if (parityString == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_GENERIC_PARITY_NONE)
            {
                parity = Sydefen.Definitions.FrogBlue.Parity.PARITY_NONE;
            }

            return parity;
        }


        /// <summary>
        /// Maps a baud rate enum to its decimal bit rate as text. An unhandled value falls back to
        /// "19200".
        /// </summary>
        private string GetBaudRateString(Sydefen.Definitions.FrogBlue.BaudRates baudRate)
        {
            int baudRateInBits = 19200;

            switch (baudRate)
            {
                case BaudRates.BAUDRATE_2400BPS:
                    baudRateInBits = 2400;
                    break;
                case BaudRates.BAUDRATE_4800BPS:
                    baudRateInBits = 4800;
                    break;
                case BaudRates.BAUDRATE_9600BPS:
                    baudRateInBits = 9600;
                    break;
                case BaudRates.BAUDRATE_19200BPS:
                    baudRateInBits = 19200;
                    break;
                case BaudRates.BAUDRATE_38400BPS:
                    baudRateInBits = 38400;
                    break;
                case BaudRates.BAUDRATE_57600BPS:
                    baudRateInBits = 57600;
                    break;
                case BaudRates.BAUDRATE_115200BPS:
                    baudRateInBits = 115200;
                    break;
            }

            return baudRateInBits.ToString();
        }

        /// <summary>
        /// Reverse of GetBaudRateString, and it requires an exact string match. For example "1200"
        /// or "9600 " matches no case and returns BAUDRATE_19200BPS.
        /// </summary>
        private Sydefen.Definitions.FrogBlue.BaudRates GetBaudRateFromString(string baudRate)
        {
            Sydefen.Definitions.FrogBlue.BaudRates baudRateEnum = Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_19200BPS;

            switch (baudRate)
            {
                case "2400":
                    baudRateEnum = Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_2400BPS;
                    break;
                case "4800":
                    baudRateEnum = Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_4800BPS;
                    break;
                case "9600":
                    baudRateEnum = Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_9600BPS;
                    break;
                case "19200":
                    baudRateEnum = Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_19200BPS;
                    break;
                case "38400":
                    baudRateEnum = Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_38400BPS;
                    break;
                case "57600":
                    baudRateEnum = Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_57600BPS;
                    break;
                case "115200":
                    baudRateEnum = Sydefen.Definitions.FrogBlue.BaudRates.BAUDRATE_115200BPS;
                    break;
            }

            return baudRateEnum;
        }

        /// <summary>
        /// Maps the two stop bit values to "1" and "2". Any other value falls back to "1".
        /// </summary>
        private string GetStopBitsString(Sydefen.Definitions.FrogBlue.StopBits stopBits)
        {
            string stopBitsInBits = "1";

            switch (stopBits)
            {
                case StopBits.STOPBITS_ONE:
                    stopBitsInBits = "1";
                    break;
                case StopBits.STOPBITS_TWO:
                    stopBitsInBits = "2";
                    break;
            }

            return stopBitsInBits;
        }

        /// <summary>
        /// Reverse of GetStopBitsString. Any text other than "1" or "2" returns STOPBITS_ONE.
        /// </summary>
        private Sydefen.Definitions.FrogBlue.StopBits GetStopBitsFromString(string stopBitsString)
        {
            Sydefen.Definitions.FrogBlue.StopBits stopBits = Sydefen.Definitions.FrogBlue.StopBits.STOPBITS_ONE;

            switch (stopBitsString)
            {
                case "1":
                    stopBits = Sydefen.Definitions.FrogBlue.StopBits.STOPBITS_ONE;
                    break;
                case "2":
                    stopBits = Sydefen.Definitions.FrogBlue.StopBits.STOPBITS_TWO;
                    break;
            }

            return stopBits;

        }

    }
}
