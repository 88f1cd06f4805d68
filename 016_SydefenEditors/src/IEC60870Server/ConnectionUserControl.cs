/*
 * Edits one IEC 60870 server Connection inside a DevExpress popup. Setting EditValue clones the
 * incoming connection (or creates a new one), and FillControl copies its fields into the editors.
 * OK writes every editor back into that same clone and closes the popup through OwnerEdit; Cancel
 * cancels the popup without writing anything back. Two check boxes pick the 101 (serial) or 104
 * (IP) subtype, are kept mutually exclusive, and switch the visible tab. Private helpers convert
 * the serial enums to combo-box strings and back, and those strings must match exactly for a
 * selection to round-trip.
 */
using Sydefen.Definitions.IEC60870Server;
using Sydefen.Definitions.Serial;
using Sydefen.Resources;
using Sydefen.Utils.ComPortTools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.IEC60870Server
{
	/// <summary>
	/// Summary description for Connection.
	/// </summary>
	public class ConnectionUserControl : UserControl
	{
        /// <summary>
        /// Working copy being edited. It is null until EditValue is assigned, and both FillControl
        /// and button_OK_Click dereference it, so EditValue must be set before the popup is used.
        /// </summary>
        private Sydefen.Definitions.IEC60870Server.Connection Connection;
        /// <summary>
        /// Set by the owning editor. OK and Cancel call ClosePopup and CancelPopup on it, so it
        /// must be assigned before either button is clicked.
        /// </summary>
        public PopupContainerEdit OwnerEdit;
        /// <summary>
        /// Container for designer components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;

		#region Components
        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit chk_Type104;
        private DevExpress.XtraTab.XtraTabControl tabCrtlService;
        private DevExpress.XtraTab.XtraTabPage tabPage_IP;
        private DevExpress.XtraEditors.CheckEdit chk_Type101;
        private DevExpress.XtraTab.XtraTabPage tabPage_Serial;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Parity;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_StopBits;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BaudRate;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ComPort;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Port;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TextEdit textEdit_IpAddress;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SpinEdit spinEdit_IPQueueSize;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Balanced;
        private DevExpress.XtraEditors.SpinEdit spinEdit_LinkAddressOtherStation;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.SpinEdit spinEdit_QueueSizeClass2;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.SpinEdit spinEdit_QueueSizeClass1;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ProcessDelay;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.CheckEdit checkEdit_SingleCharACK;
        private DevExpress.XtraEditors.SpinEdit spinEdit_AckTimeout;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraTab.XtraTabPage tabPage_Common;
        private DevExpress.XtraEditors.SpinEdit spinEdit_MaxAdsuLength;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.SpinEdit spinEdit_SizeOfIOA;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.SpinEdit spinEdit_SizeOfCa;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEdit_ComCheckTimeout;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraEditors.SpinEdit spinEdit_AsduAddressCA;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.SpinEdit spinEdit_LinkAddress;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.SpinEdit spinEdit_LinkAddressLength;
        private DevExpress.XtraEditors.LabelControl labelControl20;
        private DevExpress.XtraEditors.CheckEdit checkEdit_CotHasOa;
		#endregion

		#region Constructor
        /// <summary>
        /// InitializeComponent must run first because it creates the combo boxes filled below. Each
        /// item is built with the same Get*String helpers that FillControl uses, so a stored value
        /// finds an identical string. For example, BaudRates.BaudRate38400 becomes "38400" in both
        /// places.
        /// </summary>
        public ConnectionUserControl()
		{
			InitializeComponent();																						

            // Ports are listed only here, once per control, so a port that appears later is not
            // offered until a new control is created.
            this.RefreshComPorts();

            comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.BaudRate2400));
            comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.BaudRate4800));
            comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.BaudRate9600));
            comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.BaudRate19200));
            comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.BaudRate38400));
            comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.BaudRate57600));
            comboBoxEdit_BaudRate.Properties.Items.Add(GetBaudRateString(BaudRates.BaudRate115200));

            comboBoxEdit_Parity.Properties.Items.Add(GetParityString(Parity.None));
            comboBoxEdit_Parity.Properties.Items.Add(GetParityString(Parity.Even));
            comboBoxEdit_Parity.Properties.Items.Add(GetParityString(Parity.Odd));

            comboBoxEdit_StopBits.Properties.Items.Add(GetStopBitsString(StopBits.One));
            comboBoxEdit_StopBits.Properties.Items.Add(GetStopBitsString(StopBits.OnePointFive));
            comboBoxEdit_StopBits.Properties.Items.Add(GetStopBitsString(StopBits.Two));

		}

        /// <summary>
        /// Leaves the list untouched when the port query returns null. A non-null result replaces
        /// the whole list. The sort is by string, so "COM10" comes before "COM2".
        /// </summary>
        private void RefreshComPorts()
        {
            string[] myEntries = ComPortTools.GetExsistingCOMPorts();
            if (myEntries != null)
            {
                Array.Sort(myEntries, StringComparer.CurrentCultureIgnoreCase);
                comboBoxEdit_ComPort.Properties.Items.Clear();
                comboBoxEdit_ComPort.Properties.Items.AddRange(myEntries);
            }
        }
		#endregion

        #region Properties
        /// <summary>
        /// The getter returns the same instance the editors write into, so reading it after OK
        /// yields the edited values. The setter clones, which keeps the caller's object unchanged.
        /// A null value gives a fresh Connection with its own defaults. Every assignment refills
        /// all editors and discards anything typed but not yet confirmed with OK.
        /// </summary>
        public Sydefen.Definitions.IEC60870Server.Connection EditValue
        {
            get
            {
                return this.Connection;
            }
            set
            {
                if (value != null)
                {
                    this.Connection = (Connection)value.Clone();
                }
                else
                {
                    this.Connection = new Connection();
                }
                this.FillControl();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Pushes every field of the working copy into its editor. Spin and check editors are set
        /// directly, while combos are selected by the display string produced by the translation
        /// helpers.
        /// </summary>
        private void FillControl()
        {
            // Setting Checked raises checkSerial_CheckedChanged or chkIp_CheckedChanged, which
            // unticks the other box and selects the matching tab. If Subtype is neither value,
            // both boxes end up unchecked and the tab stays as it was.
            chk_Type101.Checked = Connection.Subtype == IEC60870SubType.Slave101;
            chk_Type104.Checked = Connection.Subtype == IEC60870SubType.Slave104;

            //Serial Port Data
            if (comboBoxEdit_ComPort.Properties.Items.Contains(Connection.st101_ComPort))
            {
                // A stored port that no longer exists is not added. The combo then shows no
                // port, and OK writes back an empty port.
                comboBoxEdit_ComPort.SelectedItem = Connection.st101_ComPort;
            }
            else
            {
                comboBoxEdit_ComPort.SelectedIndex = -1;
            }
            // These selections depend on the helpers returning strings already in the lists. A
            // Parity other than None, Even or Odd maps to an empty string, which is not in the
            // list.
            comboBoxEdit_BaudRate.SelectedItem = this.GetBaudRateString(Connection.st101_BaudRate);
            comboBoxEdit_Parity.SelectedItem = this.GetParityString(Connection.st101_Parity);
            comboBoxEdit_StopBits.SelectedItem = this.GetStopBitsString(Connection.st101_StopBits);
            checkEdit_Balanced.Checked = Connection.st101_BalancedMode;

            // The serial tab's spin editors limit user entry to designer ranges. For example, the
            // processing delay is 10–100 and the class 1 and class 2 queue sizes are 10–1000.
            spinEdit_ProcessDelay.Value = Connection.st104_ProcessingDelay;
            spinEdit_QueueSizeClass1.Value = Connection.st101_Class1QueueSize;
            spinEdit_QueueSizeClass2.Value = Connection.st101_Class2QueueSize;
            spinEdit_LinkAddressLength.Value = Connection.st101_LinkLayerAddressLength;
            spinEdit_LinkAddress.Value = Connection.st101_LinkLayerAddress;
            spinEdit_LinkAddressOtherStation.Value = Connection.st101_LinkLayerAddressOtherStation;
            spinEdit_AckTimeout.Value = Connection.st101_LinkLayerTimeoutForAck;
            checkEdit_SingleCharACK.Checked = Connection.st101_LinkLayerUseSingleCharACK;

            //IP Port Data
            textEdit_IpAddress.Text = Connection.st104_LocalIp;
            // The designer range 1–65535 keeps the port within the UInt16 conversion done on OK.
            spinEdit_Port.Value = Connection.st104_Port;
            spinEdit_IPQueueSize.Value = Connection.st104_QueueSize;

            //Common Data
            spinEdit_AsduAddressCA.Value = Connection.CommonAddress;
            // The designer limits these to 1–2 bytes for the common address size and 1–3 for the
            // object address size.
            spinEdit_SizeOfCa.Value = Connection.SizeOfCA;
            spinEdit_SizeOfIOA.Value = Connection.SizeOfIOA;
            spinEdit_MaxAdsuLength.Value = Connection.MaxAsduLength;
            checkEdit_CotHasOa.Checked = Connection.CotHasOa;
            spinEdit_ComCheckTimeout.Value = Connection.CommunicationCheckTimeout;

        }
        #endregion

        #region Events

        /// <summary>
        /// Copies every editor back into the working copy, then closes the popup. The baud rate,
        /// parity and stop-bit reads call ToString on SelectedItem, so they rely on each combo
        /// holding a selection, which FillControl provides from the stored values.
        /// </summary>
        private void button_OK_Click(object sender, System.EventArgs e)
		{
            bool deliverResult = true;

            // If neither box is checked, Subtype keeps its previous value. If both were checked,
            // 101 would win, but the CheckedChanged handlers keep them exclusive.
            if (chk_Type101.Checked)
            {
                Connection.Subtype = IEC60870SubType.Slave101;
            }
            else if (chk_Type104.Checked)
            {
                Connection.Subtype = IEC60870SubType.Slave104;
            }
            // An empty port selection is stored as String.Empty rather than null.
            Connection.st101_ComPort = (comboBoxEdit_ComPort.SelectedItem == null) ? String.Empty : comboBoxEdit_ComPort.SelectedItem.ToString();
            Connection.st101_BaudRate = this.GetBaudRateFromString(comboBoxEdit_BaudRate.SelectedItem.ToString());
            Connection.st101_Parity = GetParityFromString(comboBoxEdit_Parity.SelectedItem.ToString());
            Connection.st101_StopBits = GetStopBitsFromString(comboBoxEdit_StopBits.SelectedItem.ToString());
            Connection.st101_BalancedMode = checkEdit_Balanced.Checked;
            // Convert.ToInt16 and Convert.ToUInt16 throw OverflowException for values outside
            // their type. The spin maxima (at most 65535, and at most 1000 for the Int16 fields)
            // keep entries inside those ranges, and IsFloatValue=false keeps them whole numbers.
            Connection.st104_ProcessingDelay = Convert.ToInt16(spinEdit_ProcessDelay.Value);
            Connection.st101_Class1QueueSize = Convert.ToInt16(spinEdit_QueueSizeClass1.Value);
            Connection.st101_Class2QueueSize = Convert.ToInt16(spinEdit_QueueSizeClass2.Value);
            Connection.st101_LinkLayerAddressLength = Convert.ToUInt16(spinEdit_LinkAddressLength.Value);
            Connection.st101_LinkLayerAddress = Convert.ToUInt16(spinEdit_LinkAddress.Value);
            Connection.st101_LinkLayerAddressOtherStation = Convert.ToInt16(spinEdit_LinkAddressOtherStation.Value);
            Connection.st101_LinkLayerTimeoutForAck = Convert.ToInt16(spinEdit_AckTimeout.Value);
            Connection.st101_LinkLayerUseSingleCharACK = checkEdit_SingleCharACK.Checked;
            // The address is stored exactly as typed; no format check happens here.
            Connection.st104_LocalIp = textEdit_IpAddress.Text;
            Connection.st104_Port = Convert.ToUInt16(spinEdit_Port.Value);
            Connection.st104_QueueSize = Convert.ToUInt16(spinEdit_IPQueueSize.Value);
            Connection.CommonAddress = Convert.ToUInt16(spinEdit_AsduAddressCA.Value);
            Connection.SizeOfCA = Convert.ToUInt16(spinEdit_SizeOfCa.Value);
            Connection.SizeOfIOA = Convert.ToUInt16(spinEdit_SizeOfIOA.Value);
            Connection.MaxAsduLength = Convert.ToUInt16(spinEdit_MaxAdsuLength.Value);
            // Checked is already a bool, so this conversion returns it unchanged.
            Connection.CotHasOa = Convert.ToBoolean(checkEdit_CotHasOa.Checked);
            Connection.CommunicationCheckTimeout = Convert.ToUInt16(spinEdit_ComCheckTimeout.Value);
            

            if (deliverResult)
		    {
                // ClosePopup closes the popup so the owner can take EditValue, whereas Cancel uses
                // CancelPopup.
                this.OwnerEdit.ClosePopup();
            }

		}

        /// <summary>
        /// Writes nothing back, so the working copy keeps the values from the last EditValue
        /// assignment or the last OK. The caller's original object was never touched because the
        /// setter cloned it.
        /// </summary>
        private void button_Cancel_Click(object sender, System.EventArgs e)
		{
			this.OwnerEdit.CancelPopup();
		}

        /// <summary>
        /// Switches only between the serial and IP tabs, so the common tab is never chosen here.
        /// When neither box is checked, the current tab stays.
        /// </summary>
        private void ShowSelectedOptionsTab()
        {
            //default show the serial port before anything else
            if (chk_Type101.Checked)
            {
                tabCrtlService.SelectedTabPage = tabPage_Serial;
            }
            else if (chk_Type104.Checked)
            {
                tabCrtlService.SelectedTabPage = tabPage_IP;
            }
        }

        /// <summary>
        /// Reacts only when the box becomes checked. Unchecking chk_Type101 here fires
        /// checkSerial_CheckedChanged, which does nothing for an unchecked box, so the two handlers
        /// cannot loop.
        /// </summary>
        private void chkIp_CheckedChanged(object sender, EventArgs e)
        {
            if(chk_Type104.Checked)
            {
                chk_Type101.Checked = false;
                ShowSelectedOptionsTab();
            }
        }

        /// <summary>
        /// This mirrors chkIp_CheckedChanged. Clearing chk_Type104 triggers its handler, which
        /// returns at once because that box is now unchecked.
        /// </summary>
        private void checkSerial_CheckedChanged(object sender, EventArgs e)
        {
            if(chk_Type101.Checked)
            {
                chk_Type104.Checked = false;
                ShowSelectedOptionsTab();
            }
        }
        #endregion

        #region Translations

        /// <summary>
        /// Maps Parity to the localized resource strings used as combo items. Any other Parity
        /// value returns String.Empty.
        /// </summary>
        private string GetParityString(Parity parity)
        {
            string parityString = String.Empty;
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
        /// The three checks are independent ifs using ordinal string equality, so the string must
        /// equal a resource text exactly. Any unrecognised string, including an empty one, yields
        /// Parity.Even.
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
        /// An enum value not listed falls back to "19200". Otherwise the result is the plain
        /// number, such as BaudRate2400 giving "2400".
        /// </summary>
        private string GetBaudRateString(BaudRates baudRate)
        {
            int baudRateNumber = 19200;
            switch (baudRate)
            {
                case BaudRates.BaudRate2400:
                    baudRateNumber = 2400;
                    break;
                case BaudRates.BaudRate4800:
                    baudRateNumber = 4800;
                    break;
                case BaudRates.BaudRate9600:
                    baudRateNumber = 9600;
                    break;
                case BaudRates.BaudRate19200:
                    baudRateNumber = 19200;
                    break;
                case BaudRates.BaudRate38400:
                    baudRateNumber = 38400;
                    break;
                case BaudRates.BaudRate57600:
                    baudRateNumber = 57600;
                    break;
                case BaudRates.BaudRate115200:
                    baudRateNumber = 115200;
                    break;
            }
            return  baudRateNumber.ToString();
        }

        /// <summary>
        /// This inverts GetBaudRateString for the seven listed strings. For example, "57600"
        /// becomes BaudRate57600, and any other string becomes BaudRate9600.
        /// </summary>
        private BaudRates GetBaudRateFromString(string baudRate)
        {
            BaudRates baud = BaudRates.BaudRate9600;
            switch (baudRate)
            {
                case "2400":
                    baud = BaudRates.BaudRate2400;
                    break;
                case "4800":
                    baud = BaudRates.BaudRate4800;
                    break;
                case "9600":
                    baud = BaudRates.BaudRate9600;
                    break;
                case "19200":
                    baud = BaudRates.BaudRate19200;
                    break;
                case "38400":
                    baud = BaudRates.BaudRate38400;
                    break;
                case "57600":
                    baud = BaudRates.BaudRate57600;
                    break;
                case "115200":
                    baud = BaudRates.BaudRate115200;
                    break;
            }
            return baud;
        }

        /// <summary>
        /// StopBits.None and any other unlisted value produce "1".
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
                case StopBits.OnePointFive:
                    stopBitsString = "1.5";
                    break;
            }
            return stopBitsString;
        }

        /// <summary>
        /// "1.5" is a fixed literal matching GetStopBitsString, not a culture-formatted number, so
        /// the round trip works under any locale. An unknown string yields StopBits.One.
        /// </summary>
        private StopBits GetStopBitsFromString(string stopBitsString)
        {
            StopBits stopBits = StopBits.One;
            switch (stopBitsString)
            {
                case "1":
                    stopBits = StopBits.One;
                    break;
                case "1.5":
                    stopBits = StopBits.OnePointFive;
                    break;
                case "2":
                    stopBits = StopBits.Two;
                    break;
            }
            return stopBits;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Disposes the designer container only when called with disposing true, then lets the base
        /// class dispose the control and its children.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.chk_Type101 = new DevExpress.XtraEditors.CheckEdit();
            this.chk_Type104 = new DevExpress.XtraEditors.CheckEdit();
            this.tabCrtlService = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_IP = new DevExpress.XtraTab.XtraTabPage();
            this.spinEdit_IPQueueSize = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_IpAddress = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_Common = new DevExpress.XtraTab.XtraTabPage();
            this.checkEdit_CotHasOa = new DevExpress.XtraEditors.CheckEdit();
            this.spinEdit_AsduAddressCA = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_ComCheckTimeout = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_MaxAdsuLength = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_SizeOfIOA = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_SizeOfCa = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_Serial = new DevExpress.XtraTab.XtraTabPage();
            this.spinEdit_LinkAddressLength = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_LinkAddress = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_SingleCharACK = new DevExpress.XtraEditors.CheckEdit();
            this.spinEdit_AckTimeout = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_LinkAddressOtherStation = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_QueueSizeClass2 = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_QueueSizeClass1 = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_ProcessDelay = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_Balanced = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEdit_Parity = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_StopBits = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_BaudRate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_ComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Type101.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Type104.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).BeginInit();
            this.tabCrtlService.SuspendLayout();
            this.tabPage_IP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_IPQueueSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_IpAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
            this.tabPage_Common.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CotHasOa.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_AsduAddressCA.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ComCheckTimeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_MaxAdsuLength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_SizeOfIOA.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_SizeOfCa.Properties)).BeginInit();
            this.tabPage_Serial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_LinkAddressLength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_LinkAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SingleCharACK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_AckTimeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_LinkAddressOtherStation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_QueueSizeClass2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_QueueSizeClass1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProcessDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Balanced.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Parity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_StopBits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaudRate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort.Properties)).BeginInit();
            this.SuspendLayout();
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
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.chk_Type101);
            this.groupBox1.Controls.Add(this.chk_Type104);
            this.groupBox1.Name = "groupBox1";
            // 
            // chk_Type101
            // 
            resources.ApplyResources(this.chk_Type101, "chk_Type101");
            this.chk_Type101.Name = "chk_Type101";
            this.chk_Type101.Properties.AutoHeight = (bool)resources.GetObject("chk_Type101.Properties.AutoHeight");
            this.chk_Type101.Properties.Caption = resources.GetString("chk_Type101.Properties.Caption");
            this.chk_Type101.Properties.DisplayValueChecked = resources.GetString("chk_Type101.Properties.DisplayValueChecked");
            this.chk_Type101.Properties.DisplayValueGrayed = resources.GetString("chk_Type101.Properties.DisplayValueGrayed");
            this.chk_Type101.Properties.DisplayValueUnchecked = resources.GetString("chk_Type101.Properties.DisplayValueUnchecked");
            this.chk_Type101.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chk_Type101.Properties.GlyphVerticalAlignment")));
            this.chk_Type101.Properties.RadioGroupIndex = 1;
            this.chk_Type101.TabStop = false;
            this.chk_Type101.CheckedChanged += new System.EventHandler(this.checkSerial_CheckedChanged);
            // 
            // chk_Type104
            // 
            resources.ApplyResources(this.chk_Type104, "chk_Type104");
            this.chk_Type104.Name = "chk_Type104";
            this.chk_Type104.Properties.AutoHeight = (bool)resources.GetObject("chk_Type104.Properties.AutoHeight");
            this.chk_Type104.Properties.Caption = resources.GetString("chk_Type104.Properties.Caption");
            this.chk_Type104.Properties.DisplayValueChecked = resources.GetString("chk_Type104.Properties.DisplayValueChecked");
            this.chk_Type104.Properties.DisplayValueGrayed = resources.GetString("chk_Type104.Properties.DisplayValueGrayed");
            this.chk_Type104.Properties.DisplayValueUnchecked = resources.GetString("chk_Type104.Properties.DisplayValueUnchecked");
            this.chk_Type104.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("chk_Type104.Properties.GlyphVerticalAlignment")));
            this.chk_Type104.Properties.RadioGroupIndex = 1;
            this.chk_Type104.TabStop = false;
            this.chk_Type104.CheckedChanged += new System.EventHandler(this.chkIp_CheckedChanged);
            // 
            // tabCrtlService
            // 
            resources.ApplyResources(this.tabCrtlService, "tabCrtlService");
            this.tabCrtlService.Name = "tabCrtlService";
            this.tabCrtlService.SelectedTabPage = this.tabPage_IP;
            this.tabCrtlService.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_Common,
            this.tabPage_IP,
            this.tabPage_Serial});
            // 
            // tabPage_IP
            // 
            resources.ApplyResources(this.tabPage_IP, "tabPage_IP");
            this.tabPage_IP.Controls.Add(this.spinEdit_IPQueueSize);
            this.tabPage_IP.Controls.Add(this.labelControl9);
            this.tabPage_IP.Controls.Add(this.textEdit_IpAddress);
            this.tabPage_IP.Controls.Add(this.labelControl8);
            this.tabPage_IP.Controls.Add(this.spinEdit_Port);
            this.tabPage_IP.Controls.Add(this.labelControl7);
            this.tabPage_IP.Name = "tabPage_IP";
            // 
            // spinEdit_IPQueueSize
            // 
            resources.ApplyResources(this.spinEdit_IPQueueSize, "spinEdit_IPQueueSize");
            this.spinEdit_IPQueueSize.Name = "spinEdit_IPQueueSize";
            this.spinEdit_IPQueueSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_IPQueueSize.Properties.Buttons"))))});
            this.spinEdit_IPQueueSize.Properties.IsFloatValue = false;
            this.spinEdit_IPQueueSize.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_IPQueueSize.Properties.MaxValue = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spinEdit_IPQueueSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // textEdit_IpAddress
            // 
            resources.ApplyResources(this.textEdit_IpAddress, "textEdit_IpAddress");
            this.textEdit_IpAddress.Name = "textEdit_IpAddress";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // spinEdit_Port
            // 
            resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
            this.spinEdit_Port.Name = "spinEdit_Port";
            this.spinEdit_Port.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_Port.Properties.Buttons"))))});
            this.spinEdit_Port.Properties.IsFloatValue = false;
            this.spinEdit_Port.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_Port.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEdit_Port.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // tabPage_Common
            // 
            resources.ApplyResources(this.tabPage_Common, "tabPage_Common");
            this.tabPage_Common.Controls.Add(this.checkEdit_CotHasOa);
            this.tabPage_Common.Controls.Add(this.spinEdit_AsduAddressCA);
            this.tabPage_Common.Controls.Add(this.labelControl19);
            this.tabPage_Common.Controls.Add(this.spinEdit_ComCheckTimeout);
            this.tabPage_Common.Controls.Add(this.labelControl18);
            this.tabPage_Common.Controls.Add(this.spinEdit_MaxAdsuLength);
            this.tabPage_Common.Controls.Add(this.labelControl17);
            this.tabPage_Common.Controls.Add(this.spinEdit_SizeOfIOA);
            this.tabPage_Common.Controls.Add(this.labelControl16);
            this.tabPage_Common.Controls.Add(this.spinEdit_SizeOfCa);
            this.tabPage_Common.Controls.Add(this.labelControl1);
            this.tabPage_Common.Name = "tabPage_Common";
            // 
            // checkEdit_CotHasOa
            // 
            resources.ApplyResources(this.checkEdit_CotHasOa, "checkEdit_CotHasOa");
            this.checkEdit_CotHasOa.Name = "checkEdit_CotHasOa";
            this.checkEdit_CotHasOa.Properties.AutoHeight = (bool)resources.GetObject("checkEdit_CotHasOa.Properties.AutoHeight");
            this.checkEdit_CotHasOa.Properties.Caption = resources.GetString("checkEdit_CotHasOa.Properties.Caption");
            this.checkEdit_CotHasOa.Properties.DisplayValueChecked = resources.GetString("checkEdit_CotHasOa.Properties.DisplayValueChecked");
            this.checkEdit_CotHasOa.Properties.DisplayValueGrayed = resources.GetString("checkEdit_CotHasOa.Properties.DisplayValueGrayed");
            this.checkEdit_CotHasOa.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_CotHasOa.Properties.DisplayValueUnchecked");
            this.checkEdit_CotHasOa.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_CotHasOa.Properties.GlyphVerticalAlignment")));
            this.checkEdit_CotHasOa.Properties.RadioGroupIndex = -1;
            this.checkEdit_CotHasOa.TabStop = false;
            // 
            // spinEdit_AsduAddressCA
            // 
            resources.ApplyResources(this.spinEdit_AsduAddressCA, "spinEdit_AsduAddressCA");
            this.spinEdit_AsduAddressCA.Name = "spinEdit_AsduAddressCA";
            this.spinEdit_AsduAddressCA.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_AsduAddressCA.Properties.Buttons"))))});
            this.spinEdit_AsduAddressCA.Properties.IsFloatValue = false;
            this.spinEdit_AsduAddressCA.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_AsduAddressCA.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEdit_AsduAddressCA.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl19
            // 
            resources.ApplyResources(this.labelControl19, "labelControl19");
            this.labelControl19.Name = "labelControl19";
            // 
            // spinEdit_ComCheckTimeout
            // 
            resources.ApplyResources(this.spinEdit_ComCheckTimeout, "spinEdit_ComCheckTimeout");
            this.spinEdit_ComCheckTimeout.Name = "spinEdit_ComCheckTimeout";
            this.spinEdit_ComCheckTimeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_ComCheckTimeout.Properties.Buttons"))))});
            this.spinEdit_ComCheckTimeout.Properties.IsFloatValue = false;
            this.spinEdit_ComCheckTimeout.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_ComCheckTimeout.Properties.MaxValue = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.spinEdit_ComCheckTimeout.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelControl18
            // 
            resources.ApplyResources(this.labelControl18, "labelControl18");
            this.labelControl18.Name = "labelControl18";
            // 
            // spinEdit_MaxAdsuLength
            // 
            resources.ApplyResources(this.spinEdit_MaxAdsuLength, "spinEdit_MaxAdsuLength");
            this.spinEdit_MaxAdsuLength.Name = "spinEdit_MaxAdsuLength";
            this.spinEdit_MaxAdsuLength.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_MaxAdsuLength.Properties.Buttons"))))});
            this.spinEdit_MaxAdsuLength.Properties.IsFloatValue = false;
            this.spinEdit_MaxAdsuLength.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_MaxAdsuLength.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEdit_MaxAdsuLength.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl17
            // 
            resources.ApplyResources(this.labelControl17, "labelControl17");
            this.labelControl17.Name = "labelControl17";
            // 
            // spinEdit_SizeOfIOA
            // 
            resources.ApplyResources(this.spinEdit_SizeOfIOA, "spinEdit_SizeOfIOA");
            this.spinEdit_SizeOfIOA.Name = "spinEdit_SizeOfIOA";
            this.spinEdit_SizeOfIOA.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_SizeOfIOA.Properties.Buttons"))))});
            this.spinEdit_SizeOfIOA.Properties.IsFloatValue = false;
            this.spinEdit_SizeOfIOA.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_SizeOfIOA.Properties.MaxValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.spinEdit_SizeOfIOA.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl16
            // 
            resources.ApplyResources(this.labelControl16, "labelControl16");
            this.labelControl16.Name = "labelControl16";
            // 
            // spinEdit_SizeOfCa
            // 
            resources.ApplyResources(this.spinEdit_SizeOfCa, "spinEdit_SizeOfCa");
            this.spinEdit_SizeOfCa.Name = "spinEdit_SizeOfCa";
            this.spinEdit_SizeOfCa.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_SizeOfCa.Properties.Buttons"))))});
            this.spinEdit_SizeOfCa.Properties.IsFloatValue = false;
            this.spinEdit_SizeOfCa.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_SizeOfCa.Properties.MaxValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spinEdit_SizeOfCa.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // tabPage_Serial
            // 
            resources.ApplyResources(this.tabPage_Serial, "tabPage_Serial");
            this.tabPage_Serial.Controls.Add(this.spinEdit_LinkAddressLength);
            this.tabPage_Serial.Controls.Add(this.labelControl20);
            this.tabPage_Serial.Controls.Add(this.spinEdit_LinkAddress);
            this.tabPage_Serial.Controls.Add(this.labelControl12);
            this.tabPage_Serial.Controls.Add(this.labelControl15);
            this.tabPage_Serial.Controls.Add(this.checkEdit_SingleCharACK);
            this.tabPage_Serial.Controls.Add(this.spinEdit_AckTimeout);
            this.tabPage_Serial.Controls.Add(this.labelControl14);
            this.tabPage_Serial.Controls.Add(this.spinEdit_LinkAddressOtherStation);
            this.tabPage_Serial.Controls.Add(this.labelControl13);
            this.tabPage_Serial.Controls.Add(this.spinEdit_QueueSizeClass2);
            this.tabPage_Serial.Controls.Add(this.labelControl11);
            this.tabPage_Serial.Controls.Add(this.spinEdit_QueueSizeClass1);
            this.tabPage_Serial.Controls.Add(this.labelControl10);
            this.tabPage_Serial.Controls.Add(this.spinEdit_ProcessDelay);
            this.tabPage_Serial.Controls.Add(this.labelControl2);
            this.tabPage_Serial.Controls.Add(this.checkEdit_Balanced);
            this.tabPage_Serial.Controls.Add(this.comboBoxEdit_Parity);
            this.tabPage_Serial.Controls.Add(this.labelControl6);
            this.tabPage_Serial.Controls.Add(this.comboBoxEdit_StopBits);
            this.tabPage_Serial.Controls.Add(this.labelControl5);
            this.tabPage_Serial.Controls.Add(this.comboBoxEdit_BaudRate);
            this.tabPage_Serial.Controls.Add(this.labelControl4);
            this.tabPage_Serial.Controls.Add(this.labelControl3);
            this.tabPage_Serial.Controls.Add(this.comboBoxEdit_ComPort);
            this.tabPage_Serial.Name = "tabPage_Serial";
            // 
            // spinEdit_LinkAddressLength
            // 
            resources.ApplyResources(this.spinEdit_LinkAddressLength, "spinEdit_LinkAddressLength");
            this.spinEdit_LinkAddressLength.Name = "spinEdit_LinkAddressLength";
            this.spinEdit_LinkAddressLength.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_LinkAddressLength.Properties.Buttons"))))});
            this.spinEdit_LinkAddressLength.Properties.IsFloatValue = false;
            this.spinEdit_LinkAddressLength.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_LinkAddressLength.Properties.MaxValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // labelControl20
            // 
            resources.ApplyResources(this.labelControl20, "labelControl20");
            this.labelControl20.Name = "labelControl20";
            // 
            // spinEdit_LinkAddress
            // 
            resources.ApplyResources(this.spinEdit_LinkAddress, "spinEdit_LinkAddress");
            this.spinEdit_LinkAddress.Name = "spinEdit_LinkAddress";
            this.spinEdit_LinkAddress.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_LinkAddress.Properties.Buttons"))))});
            this.spinEdit_LinkAddress.Properties.IsFloatValue = false;
            this.spinEdit_LinkAddress.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_LinkAddress.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEdit_LinkAddress.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl12
            // 
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            // 
            // labelControl15
            // 
            resources.ApplyResources(this.labelControl15, "labelControl15");
            this.labelControl15.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl15.Appearance.Font")));
            this.labelControl15.Appearance.Options.UseFont = true;
            this.labelControl15.Name = "labelControl15";
            // 
            // checkEdit_SingleCharACK
            // 
            resources.ApplyResources(this.checkEdit_SingleCharACK, "checkEdit_SingleCharACK");
            this.checkEdit_SingleCharACK.Name = "checkEdit_SingleCharACK";
            this.checkEdit_SingleCharACK.Properties.AutoHeight = (bool)resources.GetObject("checkEdit_SingleCharACK.Properties.AutoHeight");
            this.checkEdit_SingleCharACK.Properties.Caption = resources.GetString("checkEdit_SingleCharACK.Properties.Caption");
            this.checkEdit_SingleCharACK.Properties.DisplayValueChecked = resources.GetString("checkEdit_SingleCharACK.Properties.DisplayValueChecked");
            this.checkEdit_SingleCharACK.Properties.DisplayValueGrayed = resources.GetString("checkEdit_SingleCharACK.Properties.DisplayValueGrayed");
            this.checkEdit_SingleCharACK.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_SingleCharACK.Properties.DisplayValueUnchecked");
            this.checkEdit_SingleCharACK.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_SingleCharACK.Properties.GlyphVerticalAlignment")));
            this.checkEdit_SingleCharACK.TabStop = false;
            // 
            // spinEdit_AckTimeout
            // 
            resources.ApplyResources(this.spinEdit_AckTimeout, "spinEdit_AckTimeout");
            this.spinEdit_AckTimeout.Name = "spinEdit_AckTimeout";
            this.spinEdit_AckTimeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_AckTimeout.Properties.Buttons"))))});
            this.spinEdit_AckTimeout.Properties.IsFloatValue = false;
            this.spinEdit_AckTimeout.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_AckTimeout.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinEdit_AckTimeout.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelControl14
            // 
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // spinEdit_LinkAddressOtherStation
            // 
            resources.ApplyResources(this.spinEdit_LinkAddressOtherStation, "spinEdit_LinkAddressOtherStation");
            this.spinEdit_LinkAddressOtherStation.Name = "spinEdit_LinkAddressOtherStation";
            this.spinEdit_LinkAddressOtherStation.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_LinkAddressOtherStation.Properties.Buttons"))))});
            this.spinEdit_LinkAddressOtherStation.Properties.IsFloatValue = false;
            this.spinEdit_LinkAddressOtherStation.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_LinkAddressOtherStation.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // spinEdit_QueueSizeClass2
            // 
            resources.ApplyResources(this.spinEdit_QueueSizeClass2, "spinEdit_QueueSizeClass2");
            this.spinEdit_QueueSizeClass2.Name = "spinEdit_QueueSizeClass2";
            this.spinEdit_QueueSizeClass2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_QueueSizeClass2.Properties.Buttons"))))});
            this.spinEdit_QueueSizeClass2.Properties.IsFloatValue = false;
            this.spinEdit_QueueSizeClass2.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_QueueSizeClass2.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinEdit_QueueSizeClass2.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelControl11
            // 
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // spinEdit_QueueSizeClass1
            // 
            resources.ApplyResources(this.spinEdit_QueueSizeClass1, "spinEdit_QueueSizeClass1");
            this.spinEdit_QueueSizeClass1.Name = "spinEdit_QueueSizeClass1";
            this.spinEdit_QueueSizeClass1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_QueueSizeClass1.Properties.Buttons"))))});
            this.spinEdit_QueueSizeClass1.Properties.IsFloatValue = false;
            this.spinEdit_QueueSizeClass1.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_QueueSizeClass1.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinEdit_QueueSizeClass1.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // spinEdit_ProcessDelay
            // 
            resources.ApplyResources(this.spinEdit_ProcessDelay, "spinEdit_ProcessDelay");
            this.spinEdit_ProcessDelay.Name = "spinEdit_ProcessDelay";
            this.spinEdit_ProcessDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_ProcessDelay.Properties.Buttons"))))});
            this.spinEdit_ProcessDelay.Properties.IsFloatValue = false;
            this.spinEdit_ProcessDelay.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_ProcessDelay.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEdit_ProcessDelay.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // checkEdit_Balanced
            // 
            resources.ApplyResources(this.checkEdit_Balanced, "checkEdit_Balanced");
            this.checkEdit_Balanced.Name = "checkEdit_Balanced";
            this.checkEdit_Balanced.Properties.AutoHeight = (bool)resources.GetObject("checkEdit_Balanced.Properties.AutoHeight");
            this.checkEdit_Balanced.Properties.Caption = resources.GetString("checkEdit_Balanced.Properties.Caption");
            this.checkEdit_Balanced.Properties.DisplayValueChecked = resources.GetString("checkEdit_Balanced.Properties.DisplayValueChecked");
            this.checkEdit_Balanced.Properties.DisplayValueGrayed = resources.GetString("checkEdit_Balanced.Properties.DisplayValueGrayed");
            this.checkEdit_Balanced.Properties.DisplayValueUnchecked = resources.GetString("checkEdit_Balanced.Properties.DisplayValueUnchecked");
            this.checkEdit_Balanced.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("checkEdit_Balanced.Properties.GlyphVerticalAlignment")));
            this.checkEdit_Balanced.TabStop = false;
            // 
            // comboBoxEdit_Parity
            // 
            resources.ApplyResources(this.comboBoxEdit_Parity, "comboBoxEdit_Parity");
            this.comboBoxEdit_Parity.Name = "comboBoxEdit_Parity";
            this.comboBoxEdit_Parity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_Parity.Properties.Buttons"))))});
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // comboBoxEdit_StopBits
            // 
            resources.ApplyResources(this.comboBoxEdit_StopBits, "comboBoxEdit_StopBits");
            this.comboBoxEdit_StopBits.Name = "comboBoxEdit_StopBits";
            this.comboBoxEdit_StopBits.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_StopBits.Properties.Buttons"))))});
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // comboBoxEdit_BaudRate
            // 
            resources.ApplyResources(this.comboBoxEdit_BaudRate, "comboBoxEdit_BaudRate");
            this.comboBoxEdit_BaudRate.Name = "comboBoxEdit_BaudRate";
            this.comboBoxEdit_BaudRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_BaudRate.Properties.Buttons"))))});
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // comboBoxEdit_ComPort
            // 
            resources.ApplyResources(this.comboBoxEdit_ComPort, "comboBoxEdit_ComPort");
            this.comboBoxEdit_ComPort.Name = "comboBoxEdit_ComPort";
            this.comboBoxEdit_ComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_ComPort.Properties.Buttons"))))});
            // 
            // ConnectionUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabCrtlService);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "ConnectionUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chk_Type101.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Type104.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).EndInit();
            this.tabCrtlService.ResumeLayout(false);
            this.tabPage_IP.ResumeLayout(false);
            this.tabPage_IP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_IPQueueSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_IpAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
            this.tabPage_Common.ResumeLayout(false);
            this.tabPage_Common.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_CotHasOa.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_AsduAddressCA.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ComCheckTimeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_MaxAdsuLength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_SizeOfIOA.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_SizeOfCa.Properties)).EndInit();
            this.tabPage_Serial.ResumeLayout(false);
            this.tabPage_Serial.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_LinkAddressLength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_LinkAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_SingleCharACK.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_AckTimeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_LinkAddressOtherStation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_QueueSizeClass2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_QueueSizeClass1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProcessDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Balanced.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Parity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_StopBits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaudRate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ComPort.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
