/*
 * Edits a serial driver configuration inside a popup. Setting EditValue clones the given config
 * into a private working copy and loads it into the controls. OK writes every control back into
 * that copy and closes the popup through OwnerEdit, while Cancel discards the edits. Two check
 * boxes act as a radio pair that chooses between the COM port driver and the GlobalCache driver,
 * and each switches the tab control to its settings page. The GlobalCache page can query the
 * device at the entered IP and list its serial connectors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using Sydefen.Definitions.Serial;
using Sydefen.Utils.GlobalCache;

namespace Sydefen.Editors.Serial
{
    // The driver enum; the namespace Sydefen.Driver would hide it here.
    using Driver = Sydefen.Definitions.Serial.Driver;

    public partial class DriverUserControl : UserControl
    {
        /// <summary>
        /// Each baud rate item is the value HelperFunctions.GetBaudRate returns for a BaudRates
        /// member, and FillControl and the OK handler go through the same mapping.
        /// </summary>
        public DriverUserControl()
        {
            InitializeComponent();

            // Einträge im combobox features hinzufügen (sind im designer nicht wirklich eingelesen worden)
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRateAutodetect));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRateHighspeed));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate2400));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate4800));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate9600));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate14400));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate19200));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate28800));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate38400));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate56000));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate57600));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate64000));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate115200));
            comboBoxEdit_ComPort_BaudRate.Properties.Items.Add(HelperFunctions.GetBaudRate(BaudRates.BaudRate128000));
            // Stop bit and parity items are boxed System.IO.Ports enum values, so FillControl can
            // select them by the stored enum and the OK handler can cast the selection straight
            // back.
            comboBoxEdit_ComPort_StopBits.Properties.Items.Add(System.IO.Ports.StopBits.None);
            comboBoxEdit_ComPort_StopBits.Properties.Items.Add(System.IO.Ports.StopBits.One);
            comboBoxEdit_ComPort_StopBits.Properties.Items.Add(System.IO.Ports.StopBits.OnePointFive);
            comboBoxEdit_ComPort_StopBits.Properties.Items.Add(System.IO.Ports.StopBits.Two);
            comboBoxEdit_ComPort_Parity.Properties.Items.Add(System.IO.Ports.Parity.Even);
            comboBoxEdit_ComPort_Parity.Properties.Items.Add(System.IO.Ports.Parity.Mark);
            comboBoxEdit_ComPort_Parity.Properties.Items.Add(System.IO.Ports.Parity.None);
            comboBoxEdit_ComPort_Parity.Properties.Items.Add(System.IO.Ports.Parity.Odd);
            comboBoxEdit_ComPort_Parity.Properties.Items.Add(System.IO.Ports.Parity.Space);
        }

        /// <summary>
        /// Popup host that the OK and Cancel buttons close; it must be assigned before either
        /// button is clicked.
        /// </summary>
        public PopupContainerEdit OwnerEdit;

        /// <summary>
        /// The getter returns the working copy that OK edits; the setter never keeps the caller's
        /// object, so a cancelled popup leaves it unchanged.
        /// </summary>
        public DriverAndDeviceConfig EditValue
        {
            get => Config;
            set
            {
                if (value != null)
                {
                    Config = (DriverAndDeviceConfig)value.Clone();
                }
                else
                {
                    // A null value yields a fresh default config, so the controls always have
                    // values to show.
                    Config = new DriverAndDeviceConfig();
                }
                FillControl();
            }
        }

        private DriverAndDeviceConfig Config = new DriverAndDeviceConfig();

        /// <summary>
        /// Setting the check boxes raises their CheckedChanged handlers, which uncheck the partner
        /// and switch the tab; if Driver is neither value, both boxes stay unchecked and the tab is
        /// left as it was.
        /// </summary>
        private void FillControl()
        {
            // ComPort
            chkComPort.Checked = Config.Driver == Driver.ComPort;
            chkGlobalCache.Checked = Config.Driver == Driver.GlobalCache;
            // The designer bounds these spin edits: port 1 to 200, data bits 7 to 8, receive delay
            // 1 to 200.
            spinEdit_ComPort_Port.Value = Config.Port;
            comboBoxEdit_ComPort_BaudRate.SelectedItem = HelperFunctions.GetBaudRate(Config.BaudRate);
            comboBoxEdit_ComPort_StopBits.SelectedItem = Config.StopBits;
            spinEdit_ComPort_DataBits.Value = Config.DataBits;
            comboBoxEdit_ComPort_Parity.SelectedItem = Config.Parity;

            // GlobalCache
            textEdit_GlobalCache_Ip.Text = Config.GlobalCacheIp;
            // The stored address is added as an item so that the SelectedItem assignment below has
            // an entry to match before any connector list has been fetched.
            comboBoxEdit_GlobalCache_Connectors.Properties.Items.Add(Config.GlobalCacheConnectorAddress);
            comboBoxEdit_GlobalCache_Connectors.SelectedItem = Config.GlobalCacheConnectorAddress;

            // zusätzliche Parameter
            spinEdit_ReceiveDoneDelay.Value = Config.ReceiveDoneDelay;
        }

        private Dictionary<string, string> _IxxatChannels = new Dictionary<string, string>();

        /// <summary>
        /// Writes every field back, including those of the driver not chosen, so both sets of
        /// settings are kept. If neither box is checked, Config.Driver keeps its previous value.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            // ComPortDriver
            if (chkComPort.Checked)
            {
                Config.Driver = Driver.ComPort;
            }
            else if (chkGlobalCache.Checked)
            {
                Config.Driver = Driver.GlobalCache;
            }
            Config.Port = Convert.ToInt32(spinEdit_ComPort_Port.Value);
            // Converts the selected item to an int and maps it back to a BaudRates value, the
            // reverse of the mapping used to fill the list.
            Config.BaudRate = HelperFunctions.GetBaudRate(Convert.ToInt32(comboBoxEdit_ComPort_BaudRate.SelectedItem));
            Config.DataBits = Convert.ToByte(spinEdit_ComPort_DataBits.Value);
            Config.StopBits = (System.IO.Ports.StopBits)comboBoxEdit_ComPort_StopBits.SelectedItem;
            Config.Parity = (System.IO.Ports.Parity)comboBoxEdit_ComPort_Parity.SelectedItem;

            //zusätzliche Parameter
            Config.ReceiveDoneDelay = Convert.ToInt32(spinEdit_ReceiveDoneDelay.Value);

            // GlobalCacheDriver
            Config.GlobalCacheIp = textEdit_GlobalCache_Ip.Text;
            Config.GlobalCacheConnectorAddress = (string)comboBoxEdit_GlobalCache_Connectors.SelectedItem;

            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }

        /// <summary>
        /// The COM port page wins if both boxes are checked; with neither checked the selected page
        /// does not change.
        /// </summary>
        private void ShowSelectedOptionsTab()
        {
            if (chkComPort.Checked)
            {
                tabCrtlService.SelectedTabPage = tabPage_ComPort;
                return;
            }
            if (chkGlobalCache.Checked)
            {
                tabCrtlService.SelectedTabPage = tabPage_GlobalCache;
                return;
            }
        }

        /// <summary>
        /// Unchecking the partner re-enters its handler, but that handler acts only when its own
        /// box is checked, so the two handlers do not loop.
        /// </summary>
        private void chkComPort_CheckedChanged(object sender, EventArgs e)
        {
            if (chkComPort.Checked)
            {
                // CheckBox einmal auf false setzen (radiobuttonmässig)
                chkGlobalCache.Checked = false;

                ShowSelectedOptionsTab();
            }
        }

        private void chkGlobalCache_CheckedChanged(object sender, EventArgs e)
        {
            if (chkGlobalCache.Checked)
            {
                // CheckBox einmal auf false setzen (radiobuttonmässig)
                chkComPort.Checked = false;

                ShowSelectedOptionsTab();
            }
        }

        /// <summary>
        /// The list is cleared first, so after a failed query it stays empty. When GetConnectors
        /// returns false, nothing is added and no message appears; only an exception shows the
        /// message box.
        /// </summary>
        private void simpleButton_GlobalCache_GetPorts_Click(object sender, EventArgs e)
        {
            try
            {
                comboBoxEdit_GlobalCache_Connectors.Properties.Items.Clear();

                GlobalCacheWrapper gc = new GlobalCacheWrapper(textEdit_GlobalCache_Ip.Text);
                string JsonString;
                ConnectorsResponse ConnectorsResponse;
                System.Net.HttpStatusCode result;
                if (gc.GetConnectors(out JsonString, out ConnectorsResponse, out result))
                {
                    foreach (Connector connector in ConnectorsResponse.connectors)
                    {
                        // Only connectors whose type equals "Serial" exactly (ordinal,
                        // case-sensitive) are listed, and each one's address becomes the item that
                        // OK stores.
                        if (connector.type.Equals("Serial"))
                            comboBoxEdit_GlobalCache_Connectors.Properties.Items.Add(connector.address);
                    }
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Error reading Ports - ensure to enter a valid IP address.");
            }
        }
    }
}
