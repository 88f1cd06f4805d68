/*
 * Edits a C-Bus connection settings object shown in a popup owned by a PopupContainerEdit. The
 * owner assigns Settings, which stores a clone, and the Load handler then copies those values into
 * the radio buttons, the C-Gate fields and the serial combos. OK writes the form back into that
 * private copy and closes the owner's popup, while Cancel only cancels it. Each read of Settings
 * returns a new clone, so callers never hold the control's working object. GetBaudRate converts
 * the baud enum to the integer items the combo stores.
 */
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.CBus;
using Sydefen.Utils;
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace Sydefen.Editors.CBus
{
    public partial class ConnectionSettingsUserControl : UserControl
    {
        /// <summary>
        /// Must be assigned before OK or Cancel is clicked, since both handlers call into it
        /// without a null check.
        /// </summary>
        public PopupContainerEdit OwnerEdit;

        /// <summary>
        /// Working copy that button_OK_Click edits directly; Load reads it through the Settings
        /// getter instead.
        /// </summary>
        CBusConnectionSettings _Settings;
        public CBusConnectionSettings Settings
        {
            // Every access clones, so Load makes a fresh copy per property read; while _Settings
            // is still null the Clone call throws, so the setter must run before Load fires.
            get { return (CBusConnectionSettings)_Settings.Clone(); }
            set { _Settings = (CBusConnectionSettings)value.Clone(); }
        }

        public ConnectionSettingsUserControl()
        {
            InitializeComponent();

            // Only ports present when the control is constructed are listed, so a saved port that
            // has since disappeared cannot be selected.
            this.comboBox_ComPort.Properties.Items.AddRange(SerialPort.GetPortNames());
            this.comboBox_BaudRate.Properties.Items.Add(this.GetBaudRate(BaudRates.Baud_2400));
            this.comboBox_BaudRate.Properties.Items.Add(this.GetBaudRate(BaudRates.Baud_4800));
            this.comboBox_BaudRate.Properties.Items.Add(this.GetBaudRate(BaudRates.Baud_9600));
            this.comboBox_BaudRate.Properties.Items.Add(this.GetBaudRate(BaudRates.Baud_19200));
            this.comboBox_BaudRate.Properties.Items.Add(this.GetBaudRate(BaudRates.Baud_38400));
            this.comboBox_BaudRate.Properties.Items.Add(this.GetBaudRate(BaudRates.Baud_57600));
            this.comboBox_BaudRate.Properties.Items.Add(this.GetBaudRate(BaudRates.Baud_115200));

            // Editors are filled on Load, so Settings must be assigned after construction but
            // before the control is first shown.
            this.Load += new EventHandler(ConnectionSettingsUserControl_Load);
        }

        private void ConnectionSettingsUserControl_Load(object sender, EventArgs e)
        {
            // Any interface other than Com, including Cgate, selects the C-Gate option and
            // disables the serial group.
            if (this.Settings.Interface == ComTypes.Com)
            {
                this.radioButton_Serial.Checked = true;
                this.groupBox_CGate.Enabled = false;
                this.groupBox_Serial.Enabled = true;
            }
            else
            {
                this.radioButton_CGate.Checked = true;
                this.groupBox_CGate.Enabled = true;
                this.groupBox_Serial.Enabled = false;
            }

            this.textBox_ServerIP.Text = this.Settings.CGateServer;
            this.numericUpDown_ControlPort.Value = this.Settings.CGateCommandPort;
            this.numericUpDown_EventPort.Value = this.Settings.CGateEventPort;

            // An empty or no-longer-listed port leaves the combo unselected, and OK then keeps the
            // stored port unchanged.
            if (this.Settings.ComPort != "" && this.comboBox_ComPort.Properties.Items.Contains(this.Settings.ComPort))
            { 
                this.comboBox_ComPort.SelectedItem = this.Settings.ComPort; 
            }
            // GetBaudRate only returns values added in the constructor, so this check passes for
            // every enum value; an unrecognised value selects 19200.
            if (this.comboBox_BaudRate.Properties.Items.Contains(this.GetBaudRate(this.Settings.BaudRate)))
            {
				this.comboBox_BaudRate.SelectedItem = this.GetBaudRate(this.Settings.BaudRate); 
            }			
        }

        /// <summary>
        /// Maps the enum to its integer rate; the default branch turns any unlisted value into
        /// 19200, the same result as Baud_19200. OK compares the combo's ints against these results
        /// to map back.
        /// </summary>
        private int GetBaudRate(BaudRates br)
        {
            int baudRate = 19200;
            switch (br)
            {
                case BaudRates.Baud_2400:
                    baudRate = 2400;
                    break;
                case BaudRates.Baud_4800:
                    baudRate = 4800;
                    break;
                case BaudRates.Baud_9600:
                    baudRate = 9600;
                    break;
                case BaudRates.Baud_19200:
                    baudRate = 19200;
                    break;
                case BaudRates.Baud_38400:
                    baudRate = 38400;
                    break;
                case BaudRates.Baud_57600:
                    baudRate = 57600;
                    break;
                case BaudRates.Baud_115200:
                    baudRate = 115200;
                    break;
                default:
                    baudRate = 19200;
                    break;
            }
            return baudRate;
        }

        /// <summary>
        /// Both radio buttons share RadioGroupIndex 1, so checking one unchecks the other and both
        /// handlers fire; each sets the enabled state from the checked button, so the order does not matter.
        /// </summary>
        private void radioButton_CGate_CheckedChanged(object sender, EventArgs e)
        {
            this.groupBox_CGate.Enabled = this.radioButton_CGate.Checked;
            this.groupBox_Serial.Enabled = !this.radioButton_CGate.Checked;
        }

        private void radioButton_Serial_CheckedChanged(object sender, EventArgs e)
        {
            this.groupBox_CGate.Enabled = !this.radioButton_Serial.Checked;
            this.groupBox_Serial.Enabled = this.radioButton_Serial.Checked;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // The C-Gate and serial fields are all written below whichever interface is
                // chosen, so the unused set also keeps its edited values.
                if (this.radioButton_CGate.Checked)
                {
                    this._Settings.Interface = ComTypes.Cgate;
                }
                else
                {
                    this._Settings.Interface = ComTypes.Com;
                }
                
                if (this.comboBox_ComPort.SelectedItem != null)
                {
                    this._Settings.ComPort = (string)this.comboBox_ComPort.SelectedItem;
                }

                if (this.comboBox_BaudRate.SelectedItem != null)
                {
                    // Items are boxed ints added in the constructor, so the unboxing cast holds;
                    // choosing 38400, for example, fails the first four tests and matches the
                    // fifth branch.
                    if ((int)this.comboBox_BaudRate.SelectedItem == this.GetBaudRate(BaudRates.Baud_2400))
                    {
                        this._Settings.BaudRate = BaudRates.Baud_2400;
                    }
                    else if ((int)this.comboBox_BaudRate.SelectedItem == this.GetBaudRate(BaudRates.Baud_4800))
                    {
                        this._Settings.BaudRate = BaudRates.Baud_4800;
                    }
                    else if ((int)this.comboBox_BaudRate.SelectedItem == this.GetBaudRate(BaudRates.Baud_9600))
                    {
                        this._Settings.BaudRate = BaudRates.Baud_9600;
                    }
                    else if ((int)this.comboBox_BaudRate.SelectedItem == this.GetBaudRate(BaudRates.Baud_19200))
                    {
                        this._Settings.BaudRate = BaudRates.Baud_19200;
                    }
                    else if ((int)this.comboBox_BaudRate.SelectedItem == this.GetBaudRate(BaudRates.Baud_38400))
                    {
                        this._Settings.BaudRate = BaudRates.Baud_38400;
                    }
                    else if ((int)this.comboBox_BaudRate.SelectedItem == this.GetBaudRate(BaudRates.Baud_57600))
                    {
                        this._Settings.BaudRate = BaudRates.Baud_57600;
                    }
                    else if ((int)this.comboBox_BaudRate.SelectedItem == this.GetBaudRate(BaudRates.Baud_115200))
                    {
                        this._Settings.BaudRate = BaudRates.Baud_115200;
                    }
                }
                this._Settings.CGateServer = this.textBox_ServerIP.Text;
                // The designer caps both spin editors at 65535, so the decimal value fits in an
                // int.
                this._Settings.CGateCommandPort = (int)this.numericUpDown_ControlPort.Value;
                this._Settings.CGateEventPort = (int)this.numericUpDown_EventPort.Value;

                // Reached only when no step above threw; on an exception the message is shown and
                // traced, and the popup stays open with _Settings possibly half updated.
                this.OwnerEdit.ClosePopup();
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Nothing is copied back here, so _Settings keeps whatever it held before this click.
            this.OwnerEdit.CancelPopup();
        }
    }
}
