/*
 * Edits a CYTEZAInterfaceConfigurationData inside a popup, with tab pages for default and fallback
 * tunneling, routing, USB, a hidden IGS page and common settings. Setting EditValue runs
 * FillControl, which pushes the values into the editors and into private fields. Reading EditValue
 * runs FillDataFromControl, which builds a new object from those editors and fields; its
 * ConfigType comes from the visible tab and that tab's Falcon checkbox. Keyring text, connector
 * strings and scan-only tunnel settings live in private fields, filled by the load buttons and
 * discovery dialogs. The connection test buttons build Cyteza.Falcon connector parameters and
 * connect synchronously, USB scanning runs on a BackgroundWorker, and OK validates the visible tab
 * before closing the OwnerEdit popup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.CYTEZA;
using Sydefen.Driver.Usb;
using Cyteza.Falcon;
using Cyteza.Falcon.Configuration;
using Cyteza.Falcon.Discovery;
using Cyteza.Falcon.KnxnetIp;
using Cyteza.Falcon.ManufacturerSdk;    
using Sydefen.Utils.Cyteza;
using Sydefen.Utils;
using Sydefen.Resources;
using System.Net;
using Sydefen.Utils.Files;
using System.IO;
using System.Threading.Tasks;

namespace Sydefen.CYTEZA.Configuration
{
    public partial class CYTEZAConfigurationDataEditorUserControl : XtraUserControl
    {
        /// <summary>
        /// The object handed to the EditValue setter. Each read of the getter replaces it with a
        /// freshly built object, so later code sees the rebuilt copy, not the caller's original.
        /// </summary>
        private CYTEZAInterfaceConfigurationData _ConfigData = null;
        /// <summary>
        /// True only while FillControl runs, from its first step to its finally block. It lets the
        /// page-change handler tell programmatic tab switches apart from user clicks.
        /// </summary>
        private bool _Initialize = false;
        /// <summary>
        /// Tunnel settings that no editor shows. They come either from FillControl or from a
        /// discovery scan, and FillDataFromControl writes them back unchanged, so they round-trip
        /// across an edit.
        /// </summary>
        private IpProtocol _IpProtocolType;
        private IpProtocol _IpProtocolType_2; 
        /// <summary>
        /// Promiscuous flags for the default and fallback tunnels, stored and written back just
        /// like the protocol types above.
        /// </summary>
        private bool _PromiscousMode = false;
        private bool _PromiscousMode_2 = false;
        /// <summary>
        /// The popup editor hosting this control. It must be set before OK or Cancel is pressed; if
        /// it is null, the close or cancel call throws and the exception is only traced.
        /// </summary>
        public PopupContainerEdit OwnerEdit = null;
       
        /// <summary>
        /// Owns the non-Falcon USB device list. It is filled on the worker thread, read in
        /// RunWorkerCompleted, and released by Uninitialize.
        /// </summary>
        private Driver.Usb.CytezaUSBDeviceManager _DevManager = new Driver.Usb.CytezaUSBDeviceManager();
        /// <summary>
        /// Guards against starting the BackgroundWorker twice. A second RunWorkerAsync call while
        /// the worker is busy would throw.
        /// </summary>
        private bool _ScanningInProgress = false;
        /// <summary>
        /// Holds the Falcon USB discovery result from DoWork until RunWorkerCompleted enumerates it
        /// on the UI thread.
        /// </summary>
        private System.Collections.Generic.IEnumerable<UsbDeviceDiscoveryResult> _UsbDeviceEnumerator = null;
        /// <summary>
        /// Auto-reconnect flags for the two tunnels. They start true, are overwritten by
        /// FillControl or a scan, and are written back on save.
        /// </summary>
        private bool _AutoReconnect = true;
        private bool _AutoReconnect_2 = true;
        /// <summary>
        /// Open keyring viewer windows, kept so that a new view, or OK, can close the previous one.
        /// </summary>
        FrmShowText FrmShowRoutingKeyXml;
        FrmShowText FrmShowTunnelingKeyXml;
        /// <summary>
        /// Whole keyring file contents held as text. No editor shows them, so the Clear buttons
        /// reset only these strings and the export password boxes stay as they are.
        /// </summary>
        string RoutingKeyRingXml = string.Empty;
        string TunnelingKeyRingXml = string.Empty;
        string USBKeyRingXml = string.Empty;
        /// <summary>
        /// Connection strings produced by the tunneling scans. Only the default tunnel's string is
        /// copied into the saved data.
        /// </summary>
        string _TunnelingConnectorString = string.Empty;
        string _TunnelingConnectorString_2 = string.Empty;
        public CYTEZAConfigurationDataEditorUserControl()
        {
            InitializeComponent();
            // The wait panel is shown only while a USB scan runs.
            this.progressPanel1.Visible = false;
            // Fills the routing editors with defaults, so the routing page is populated even
            // before EditValue is set; FillControl overwrites them later.
            SetDefaultRoutingParameter();
        }

     
        /// <summary>
        /// Every get rebuilds the data from the editors. Only the fields that FillDataFromControl
        /// sets carry over; any other field of the original object is not copied.
        /// </summary>
        public CYTEZAInterfaceConfigurationData EditValue
        {
            get
            {
                FillDataFromControl(ref _ConfigData); //Update all relevant properties in the _ConfigData
                return _ConfigData;
            }
            set
            {                
                // The object is stored before FillControl runs, because FillControl reads
                // this._ConfigData for the USB-Falcon and local IP fields.
                _ConfigData = value;
                FillControl(_ConfigData);
            }
        }
                
        /// <summary>
        /// Pushes a configuration into the editors and private fields. A null argument throws at
        /// the first switch; the exception is traced, the remaining steps are skipped, and the
        /// finally block still clears _Initialize.
        /// </summary>
        private void FillControl(CYTEZAInterfaceConfigurationData val)
        {
            try
            {
                // Selecting the tab below raises SelectedPageChanged, and this flag tells that
                // handler the change came from loading, not from the user.
                this._Initialize = true; // Initializing the control
                // Each Falcon and non-Falcon variant opens the same page, and the checkboxes set
                // further down tell the two apart. A ConfigType with no case here leaves the
                // current tab selected.
                switch(val.ConfigType)
                {
                    case CYTEZAConfigType.CYTEZAUseTunneling: tcCYTEZAConfigurationData.SelectedTabPage = xtratpCYTEZANetIP;break;
                    case CYTEZAConfigType.CYTEZAUseFalconTunneling: tcCYTEZAConfigurationData.SelectedTabPage = xtratpCYTEZANetIP; break;

                    case CYTEZAConfigType.CYTEZAUseRouting: tcCYTEZAConfigurationData.SelectedTabPage = xtratpCYTEZANetIPRouting; break;
                    case CYTEZAConfigType.CYTEZAUseFalconRouting: tcCYTEZAConfigurationData.SelectedTabPage = xtratpCYTEZANetIPRouting; break;

                    case CYTEZAConfigType.CYTEZAUseIGS: tcCYTEZAConfigurationData.SelectedTabPage = xtratpIGS; break;

                    case CYTEZAConfigType.CYTEZAUsbUseFalcon: tcCYTEZAConfigurationData.SelectedTabPage = xtratpUSB; break;
                    case CYTEZAConfigType.CYTEZAUseUsb: tcCYTEZAConfigurationData.SelectedTabPage = xtratpUSB; break;
                }

                this.teIPAddress.Text = val.TunnelingIPAddress;
                this.spinKNNetIPPort.Value = val.TunnelingPort;
                this.chkTunnelUseFalcon.Checked = val.TunnelUseFalcon;
                this.chkUseNAT.Checked = val.TunnelingUseNAT;
                this.TunnelingKeyRingXml = val.TunnelSecurityKey;
                this.txtGrpAddress.Text = val.TestGrpAddress;
                this.spinHeartbeatInterval.EditValue = val.TunnelingHeartBeatInterval;
                this.spinSwitchToFallback.EditValue = val.AutoTunnelingSwitch;
                
                // An empty individual address falls back to 15.15.15. The fallback tunnel below
                // uses the same default, and so does the routing default in
                // SetDefaultRoutingParameter.
                if (String.IsNullOrEmpty(val.TunnelingIndividualAddress))
                    this.txtIndividualAddress.Text = "15.15.15";
                else  this.txtIndividualAddress.Text = val.TunnelingIndividualAddress;

                // These three values have no editor. They are held in fields so that
                // FillDataFromControl can return them unchanged.
                this._AutoReconnect = val.AutoReconnect;
                this._IpProtocolType = val.IpProtocolType;
                this._PromiscousMode = val.PromiscousMode;

                this.teIPAddress_2.Text = val.TunnelingIPAddress_2;
                this.spinKNNetIPPort_2.Value = val.TunnelingPort_2;
                this.chkTunnelUseFalcon_2.Checked = val.TunnelUseFalcon_2;
                this.chkUseNAT_2.Checked = val.TunnelingUseNAT_2;                
                if (String.IsNullOrEmpty(val.TunnelingIndividualAddress_2))
                    this.txtIndividualAddress_2.Text = "15.15.15";
                else this.txtIndividualAddress_2.Text = val.TunnelingIndividualAddress_2;

                this._AutoReconnect_2 = val.AutoReconnect_2;
                this._IpProtocolType_2 = val.IpProtocolType_2;
                this._PromiscousMode_2 = val.PromiscousMode_2;

                // A single export password box serves both the default and the fallback tunnel, so
                // only the one password is loaded here.
                this.txtTunnelingExportPassword.Text = val.TunnelingKeyExportPwd;
                this.txtRoutingExportPassword.Text = val.RoutingKeyExportPwd;

                // Setting Checked raises CheckedChanged only when the value actually changes, so
                // the enable state is applied explicitly in case the checkbox already held that
                // value.
                this.TunnelUseFalconCheckedChange(this.chkTunnelUseFalcon.Checked);
                // This call also sets the USB-Falcon checkbox and the backbone key, and it fills
                // the device lists. Any exception it throws skips everything below, including the
                // routing fields.
                SelectCytezaUSBDevice(val);
                this.txtUSBExportPwd.Text = val.USBKeyExportPwd;
                this.USBKeyRingXml = val.USBSecurityKey;
                this.spinProjectID.Value = val.IGSProjectID;

                // Routing values from the data overwrite the defaults that the constructor set.
                this.spinRoutingPort.Value = val.RoutingPort;
                this.teRoutingIPAddress.Text = val.RoutingIPAddress;
                this.teRoutingCYTEZAAddress.Text = val.RoutingCYTEZAAddress;
                this.chkRouteUseFalcon.Checked = val.RouteUseFalcon;
                this.txtRouteBackboneKey.EditValue = val.RouteBackboneKey;
                // The routing keyring must be stored before the next call, because
                // RoutingIpSecureCheckedChanged enables the Show button only when this string is
                // non-empty.
                this.RoutingKeyRingXml = val.RoutingSecurityKey;

                this.RoutingUseFalconCheckedChanged(val.RouteUseFalcon);
                // Reads _ConfigData instead of val, but the setter assigned the same object just
                // before, so both give the same value.
                this.UsbUseFalconCheckedChange(this._ConfigData.UsbUseFalcon);

                this.txtLocalIP.Text = this._ConfigData.LocalIpAddress;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                // Reset in finally, so that a failed load does not leave page-change handling
                // suppressed.
                this._Initialize = false; // Reset flag
            }
        }

        /// <summary>
        /// Builds a new configuration object and assigns it to val2 only once every step has
        /// succeeded. On an exception the caller's reference keeps its previous object and the
        /// error is only traced.
        /// </summary>
        private void FillDataFromControl(ref CYTEZAInterfaceConfigurationData val2)
        {
            try
            {
                 // The object starts from its defaults, so any field not written below, such as
                 // the USB fields when no device is selected, keeps its default value.
                 CYTEZAInterfaceConfigurationData val = new CYTEZAInterfaceConfigurationData();
          
                // Stored regardless of which tab is visible, so a routing or tunneling save still
                // records the USB mode.
                val.UsbUseFalcon = this.chkUsbUseFalcon.Checked;

                // The type follows the visible tab. The common tab matches no branch, so
                // ConfigType keeps the default of a new CYTEZAInterfaceConfigurationData.
                if (tcCYTEZAConfigurationData.SelectedTabPage == xtratpCYTEZANetIPRouting)
                {
                    if(this.chkRouteUseFalcon.Checked)
                        val.ConfigType = CYTEZAConfigType.CYTEZAUseFalconRouting;
                    else val.ConfigType = CYTEZAConfigType.CYTEZAUseRouting;
                }
                else if (tcCYTEZAConfigurationData.SelectedTabPage == xtratpUSB)
                {                   
                    if (this.chkUsbUseFalcon.Checked)
                        val.ConfigType = CYTEZAConfigType.CYTEZAUsbUseFalcon;
                    else val.ConfigType = CYTEZAConfigType.CYTEZAUseUsb;
                }
                else if (tcCYTEZAConfigurationData.SelectedTabPage == xtratpIGS)
                {                    
                    val.ConfigType = CYTEZAConfigType.CYTEZAUseIGS;                                       
                }
                else if (tcCYTEZAConfigurationData.SelectedTabPage == xtratpCYTEZANetIP)
                {
                    if(this.chkTunnelUseFalcon.Checked)
                        val.ConfigType = CYTEZAConfigType.CYTEZAUseFalconTunneling;
                    else val.ConfigType = CYTEZAConfigType.CYTEZAUseTunneling;
                }

                // Routing, tunneling and fallback fields are all saved whichever tab is active;
                // only ConfigType depends on the selected page.
                val.RoutingIPAddress = this.teRoutingIPAddress.Text;
                // The spin editors have integer masks and a MaxValue of 65535, so Convert.ToUInt16
                // fits the value; for example 3671m becomes 3671.
                val.RoutingPort = Convert.ToUInt16(this.spinRoutingPort.Value);
                val.RoutingCYTEZAAddress = this.teRoutingCYTEZAAddress.Text;
                val.RouteUseFalcon = this.chkRouteUseFalcon.Checked;
                val.RoutingSecurityKey = RoutingKeyRingXml;
                // A null EditValue is saved as an empty string instead of the text "null".
                val.RouteBackboneKey = this.txtRouteBackboneKey.EditValue == null ? string.Empty : this.txtRouteBackboneKey.EditValue.ToString();
                val.RoutingKeyExportPwd = this.txtRoutingExportPassword.Text;
                val.TunnelingConnectorString = _TunnelingConnectorString;

                val.TunnelUseFalcon = this.chkTunnelUseFalcon.Checked;
                val.TunnelSecurityKey = TunnelingKeyRingXml;
                val.TunnelingIPAddress = this.teIPAddress.Text;
                val.TunnelingPort = Convert.ToUInt16(this.spinKNNetIPPort.Value);
                val.TunnelingKeyExportPwd = this.txtTunnelingExportPassword.Text;
                val.TunnelingIndividualAddress = this.txtIndividualAddress.Text;
                val.TunnelingUseNAT = chkUseNAT.Checked;
                val.TestGrpAddress = this.txtGrpAddress.Text;

                // These come from the fields set by FillControl or by a scan, not from any editor.
                val.AutoReconnect = _AutoReconnect;
                val.IpProtocolType = this._IpProtocolType;
                val.PromiscousMode = this._PromiscousMode;
                // Value is the editor's decimal, whatever type the loaded EditValue was boxed as.
                val.TunnelingHeartBeatInterval = decimal.ToInt32(this.spinHeartbeatInterval.Value);
                val.AutoTunnelingSwitch = decimal.ToInt32(this.spinSwitchToFallback.Value);

                val.TunnelingIndividualAddress_2 = this.txtIndividualAddress_2.Text;
                val.TunnelingIPAddress_2 = this.teIPAddress_2.Text;
                val.TunnelingUseNAT_2 = this.chkUseNAT_2.Checked;
                val.TunnelUseFalcon_2 = this.chkTunnelUseFalcon_2.Checked;
                // The fallback tunnel gets no security key or export password of its own here; it
                // uses the shared ones saved above.
                val.TunnelingPort_2 = Convert.ToUInt16(this.spinKNNetIPPort_2.Value);
                val.AutoReconnect_2 = this._AutoReconnect_2;
                val.IpProtocolType_2 = this._IpProtocolType_2;
                val.PromiscousMode_2 = this._PromiscousMode_2;

                // Which USB fields are saved depends on the mode: the device descriptor when
                // Falcon is off, the connector string and keyring when it is on.
                if (!this.chkUsbUseFalcon.Checked)
                {
                    if (lbUSBDevices.SelectedValue != null)
                    {
                        if (lbUSBDevices.SelectedValue is string)
                        {
                            // Matches the placeholder list entry exactly, using an ordinal and
                            // case-sensitive comparison. Any other string leaves every USB
                            // descriptor field at its default.
                            if ((lbUSBDevices.SelectedValue as string).Equals("HI SERVER USB KONFIGURATION"))
                            {
                                // The placeholder entry is saved with this fixed descriptor set
                                // instead of one read from a scanned device.
                                val.USBUSBDevice = @"\\?\hid#vid_135e&pid_0023#6&6058ff7&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}";
                                val.USBVendorID = 4958;
                                val.USBProductID = 35;
                                val.USBVersionNumber = 259;
                                val.USBManufacturerString = "ALBRECHT JUNG GMBH & CO. KG";
                                val.USBProductString = "CYTEZA-USB Data Interface";
                                val.USBSerialNumberString = "?";
                            }
                        }
                        else
                        {
                            // Any selected value that is not a string is taken to be a
                            // CytezaUSBDevice. Another type makes this cast throw.
                            CytezaUSBDevice usbDevice = (CytezaUSBDevice)lbUSBDevices.SelectedValue;
                            // A null selection leaves every USB descriptor field at its default.
                            if (usbDevice != null)
                            {
                                val.USBUSBDevice = usbDevice.PathName;
                                val.USBVendorID = usbDevice.VendorID;
                                val.USBProductID = usbDevice.ProductID;
                                val.USBVersionNumber = usbDevice.VersionNumber;
                                val.USBManufacturerString = usbDevice.ManufacturerString;
                                val.USBProductString = usbDevice.ProductString;
                                val.USBSerialNumberString = usbDevice.SerialNumberString;
                            }
                        }
                    }
                }
                else
                {
                    // With no connector entry selected, the connector string, export password and
                    // USB keyring are all left unset, even when a keyring has been loaded.
                    if (this.listBoxFalconUsbConnectorParams.SelectedValue != null)
                    {
                        // The Falcon list holds connection strings, filled either by a scan or by
                        // SelectCytezaUSBDevice.
                        val.UsbConnectorString = this.listBoxFalconUsbConnectorParams.SelectedValue as string; 
                        val.USBKeyExportPwd  = this.txtUSBExportPwd.Text == null?string.Empty:this.txtUSBExportPwd.Text;
                        val.USBSecurityKey = this.USBKeyRingXml; 
                    }                    
                }

                // A null text box value is stored as an empty string.
                val.LocalIpAddress = this.txtLocalIP.Text == null ? string.Empty : this.txtLocalIP.Text;
                // spinProjectID has a MaxValue of 255, so Convert.ToByte fits; for example 42m
                // becomes 42.
                val.IGSProjectID = Convert.ToByte(spinProjectID.Value);
                // The assignment comes last, so the caller's reference is replaced only once
                // everything above has succeeded.
                val2 = val;

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private System.Security.SecureString StringToSecureString(string str)
        {
            System.Security.SecureString value = new System.Security.SecureString();
            try
            {             
                foreach (char c in str.ToCharArray())
                {
                    value.AppendChar(c);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return value;
        }

        /// <summary>
        /// Select the CYTEZA usb device
        /// </summary>
        /// <param name="data"></param>
        private void SelectCytezaUSBDevice(CYTEZAInterfaceConfigurationData data)
        {
            // Also sets the backbone key; FillControl assigns the same value again afterwards.
            this.chkUsbUseFalcon.Checked = data.UsbUseFalcon;
            this.txtRouteBackboneKey.EditValue = data.RouteBackboneKey;
            // When the device list already holds scanned devices, the saved device is selected by
            // matching its path. Without a match, SelectedItem is set to null, which clears the
            // selection.
            if(this.lbUSBDevices.Items.Count>0)
            {
                CytezaUSBDevice selectedDevice = null;
                // Every item is cast to CytezaUSBDevice. A placeholder string in the list throws
                // here, and FillControl's catch stops the rest of the load.
                foreach (CytezaUSBDevice device in this.lbUSBDevices.Items)
                {
                    if(device.PathName==data.USBUSBDevice)
                    {
                        selectedDevice = device;
                        break;
                    }
                }
                this.lbUSBDevices.SelectedItem = selectedDevice;
            }
            else
            {                
                // With an empty list, a device entry is built from the saved descriptor, so the
                // saved device is shown and selected without any scan.
                CytezaUSBDevice device = new CytezaUSBDevice(data.USBUSBDevice);
                device.VendorID = data.USBVendorID;
                device.ProductID = data.USBProductID;
                device.VersionNumber = data.USBVersionNumber;
                device.ManufacturerString = data.USBManufacturerString;
                device.ProductString = data.USBProductString;
                device.SerialNumberString = data.USBSerialNumberString;
                this.lbUSBDevices.Items.Add(device);
                this.lbUSBDevices.SelectedItem = device;
            }

            // The Falcon list is replaced by the saved connector string and that string is
            // selected. When the string is null, the list keeps whatever it already holds.
            if (data.UsbConnectorString != null)
            {
                this.listBoxFalconUsbConnectorParams.Items.Clear();
                this.listBoxFalconUsbConnectorParams.Items.Add(data.UsbConnectorString);
                this.listBoxFalconUsbConnectorParams.SelectedItem = data.UsbConnectorString;
            }
        }

        private void ClosePopup()
        {
            try
            {
                this.OwnerEdit.ClosePopup();
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void CancelPopup()
        {
            try
            {
                this.OwnerEdit.CancelPopup();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Validation failure leaves the popup open with an error icon on the bad field. Only on
        /// success are the keyring viewers closed and the popup closed.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if(this.CheckInputData())
                {
                    // Both viewers are closed before the popup closes. The USB viewer is held in
                    // FrmShowRoutingKeyXml too, so it closes here as well.
                    if (this.FrmShowRoutingKeyXml != null)
                        this.FrmShowRoutingKeyXml.Close();
                    if (this.FrmShowTunnelingKeyXml != null)
                        this.FrmShowTunnelingKeyXml.Close();
                    this.OwnerEdit.ClosePopup();
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Validates only the address on the visible tab. An empty address passes, and the USB, IGS
        /// and common pages always pass.
        /// </summary>
        private bool CheckInputData()
        {
            bool _bRet = true;
            // Clearing first removes any error icon left over from a check made on another tab.
            this.dxErrorProvider1.ClearErrors();

            if (tcCYTEZAConfigurationData.SelectedTabPage == xtratpCYTEZANetIPRouting)
            {
                // A routing address must be a valid IPv4 address and must also be one that IPUtils
                // reports as multicast. If either test fails, the error is set on the field.
                if (!String.IsNullOrEmpty(this.teRoutingIPAddress.Text))
                {
                    _bRet = IPChecker.CheckIP4Address(this.teRoutingIPAddress.Text);
                    if (_bRet)
                    {
                        // Parse is reached only after CheckIP4Address has accepted the text.
                        System.Net.IPAddress _Add = System.Net.IPAddress.Parse(this.teRoutingIPAddress.Text);
                        _bRet = IPUtils.IsCYTEZANetIPMulticastAddress(_Add); // Parameter IP should be multicast
                    }
                    if (!_bRet)
                    {
                        this.dxErrorProvider1.SetError(this.teRoutingIPAddress, ComponentsEIBRes.ERROR_MULTICAST_ADDRESS);
                    }
                }
            }
            else if (tcCYTEZAConfigurationData.SelectedTabPage == xtratpCYTEZANetIP)
            {
                // For tunneling the rule is reversed: an IPv4 address that IPUtils reports as
                // multicast is rejected.
                if (!String.IsNullOrEmpty(this.teIPAddress.Text))
                {
                    _bRet = IPChecker.CheckIP4Address(this.teIPAddress.Text);
                    if (_bRet)
                    {
                        System.Net.IPAddress _Add = System.Net.IPAddress.Parse(this.teIPAddress.Text);
                        _bRet = !IPUtils.IsCYTEZANetIPMulticastAddress(_Add); // Parameter IP should not be multicast
                    }
                    if (!_bRet)
                    {
                        this.dxErrorProvider1.SetError(this.teIPAddress, ComponentsEIBRes.ERROR_IP_ADDRESS);
                    }
                }

            }
            return _bRet; 
        }

        /// <summary>
        /// Closes the popup through its cancel path. No validation is done and no data is read
        /// back.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.OwnerEdit.CancelPopup();                
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }      

        private void btnScanForUSBDevices_Click(object sender, EventArgs e)
        {
            ScanForUsbDevicesAsync();
        }
        
        private void tcCYTEZAConfigurationData_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            try 
	        {	
                if(!_Initialize)
                {
                    DevExpress.XtraTab.XtraTabPage page = tcCYTEZAConfigurationData.SelectedTabPage;
                }		        
	        }
	        catch (Exception ex)
	        {
		        SimpleTrace.Error(ex.ToString());
	        }
	        
        }

        #region UsbDevices
        /// <summary>
        /// Starts a USB scan unless one is already running, clearing only the list for the current
        /// mode. The scan is finished in RunWorkerCompleted, which resets the guard.
        /// </summary>
        private void ScanForUsbDevicesAsync()
        {
            if (!this._ScanningInProgress)
            {
                this._ScanningInProgress = true;
                this.btnScanForUSBDevices.Enabled = false;
                // Only the list for the active mode is cleared, so the other list keeps its
                // previous results.
                if (!chkUsbUseFalcon.Checked)
                {
                    this.lbUSBDevices.Items.Clear();
                }
                else
                {
                    this.listBoxFalconUsbConnectorParams.Items.Clear();
                }
                   
                this.progressPanel1.Visible = true;
                this.progressPanel1.BringToFront();
                // DoWork runs on a thread-pool thread; the lists are filled afterwards on the UI
                // thread in RunWorkerCompleted.
                backgroundWorker1.RunWorkerAsync(2000);               
            }
        }

        /// <summary>
        /// Runs off the UI thread and only stores its results in fields. Any error is traced as a
        /// warning, and RunWorkerCompleted still runs afterwards.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {                
                // The checkbox is read again in RunWorkerCompleted, so the list that gets filled
                // matches the checkbox state at completion time.
                if (!this.chkUsbUseFalcon.Checked)
                {
                    this._DevManager.InitializeListOfDevices();
                }
                else
                {
                    this._UsbDeviceEnumerator = Cyteza.Falcon.ManufacturerSdk.CytezaBus.GetAttachedUsbDevices();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }                                    
        }

        /// <summary>
        /// Runs on the UI thread and moves the scan results into the list for the current mode. The
        /// finally block always hides the panel, re-enables the button and clears the guard, even
        /// after an error.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (!this.chkUsbUseFalcon.Checked)
                {                    
                    foreach (CytezaUSBDevice device in _DevManager.ListOfDevices)
                    {
                        lbUSBDevices.Items.Add(device);
                    }
                }
                else
                {                   
                    // The discovery result is enumerated here on the UI thread, and each result is
                    // added as its connection string, which is what FillDataFromControl later
                    // saves.
                    foreach (UsbDeviceDiscoveryResult _UsbResult in _UsbDeviceEnumerator)
			        {                                                
                        listBoxFalconUsbConnectorParams.Items.Add(_UsbResult.ToConnectionString());
			        }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
            finally
            {
                this.progressPanel1.Visible = false;
                this.btnScanForUSBDevices.Enabled = true;
                this._ScanningInProgress = false;
            }
        }

        /// <summary>
        /// Public cleanup for the device manager's list. Failures are traced and never rethrown to
        /// the caller.
        /// </summary>
        public void Uninitialize()
        {
            try
            {                
                this._DevManager.UninitializeListOfDevices();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        #endregion
        private void btnResetToDefault_Click(object sender, EventArgs e)
        {
            SetDefaultRoutingParameter();            
        }

        private void SetDefaultRoutingParameter()
        {
            this.teRoutingIPAddress.Text = "224.0.23.12";
            this.spinRoutingPort.Value = 3671;
            this.teRoutingCYTEZAAddress.Text = "15.15.15";            
        } 

        private void btnSetHI4UsbDevice_Click(object sender, EventArgs e)
        {
            this.lbUSBDevices.Items.Clear();
            this.lbUSBDevices.Items.Add("HI SERVER USB KONFIGURATION");            
        }


        #region Group: Routing ------------------------------------------------        

        private void chkUsbUseFalcon_CheckedChanged(object sender, EventArgs e)
        {
            UsbUseFalconCheckedChange(this.chkUsbUseFalcon.Checked);
        }

        /// <summary>
        /// Enables exactly one of the two USB lists. The branch reads the checkbox, not the
        /// parameter, so callers must set the checkbox before calling.
        /// </summary>
        private void UsbUseFalconCheckedChange(bool bUseFalcon)
        {
            try
            {
                if (this.chkUsbUseFalcon.Checked)
                {
                    this.listBoxFalconUsbConnectorParams.Enabled = true;
                    this.lbUSBDevices.Enabled = false;

                }
                else
                {
                    this.listBoxFalconUsbConnectorParams.Enabled = false;
                    this.lbUSBDevices.Enabled = true;

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Loads a keyring file as text into TunnelingKeyRingXml after FileFunctions copies the
        /// file. Cancelling the dialog changes nothing, and if the copy or the read throws, the
        /// previous keyring is kept.
        /// </summary>
        private void btnTunnelKeyringLoad_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog fileload = new System.Windows.Forms.OpenFileDialog();
                fileload.DefaultExt = "knxkeys";
                fileload.Filter = "keyring files(*.knxkeys)|*.knxkeys|All files (*.*)|*.*";
                if (fileload.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The copy runs before the read, so a failing copy also skips loading the
                    // file.
                    FileFunctions.CopyImportedFiles(fileload.FileName,"yyyyMMddTHHmmss");//Copy Imported keyring File and keep a backup
                    this.TunnelingKeyRingXml = File.ReadAllText(fileload.FileName);
                    // An empty file disables the Show button, since there would be nothing to
                    // display.
                    if (string.IsNullOrEmpty(this.TunnelingKeyRingXml))
                        this.btnTunnelShowKeyring.Enabled = false;
                    else this.btnTunnelShowKeyring.Enabled = true;                    
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void chkRouteUseFalcon_CheckedChanged(object sender, EventArgs e)
        {
            RoutingUseFalconCheckedChanged(chkRouteUseFalcon.Checked);
        }

        /// <summary>
        /// Enables the routing controls when the Falcon checkbox is on. When it is off, it disables
        /// the test, scan, keyring, password and backbone key controls.
        /// </summary>
        private void RoutingUseFalconCheckedChanged(bool RouteUseFalcon)
        {
            try
            {
                if (chkRouteUseFalcon.Checked)
                {
                    this.btnRoutingCheckConnection.Enabled = true;
                    // Hands the keyring-related enabling over to RoutingIpSecureCheckedChanged,
                    // which also decides the Show button from whether a keyring is loaded.
                    RoutingIpSecureCheckedChanged(RouteUseFalcon);

                    this.btnScanIPRouting.Enabled = true;                                        
                }
                else
                {
                    this.btnRoutingCheckConnection.Enabled = false;
                    this.btnRoutingKeyRingLoad.Enabled = false;
                    this.btnRoutingShowKeyring.Enabled = false;
                    this.txtRoutingExportPassword.Enabled = false;
                    this.txtRouteBackboneKey.Enabled = false;

                    this.btnScanIPRouting.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        
        /// <summary>
        /// Sets the enabled state of the backbone key, keyring load, export password and Show
        /// keyring controls. Show is enabled only when RoutingKeyRingXml is non-empty.
        /// </summary>
        private void RoutingIpSecureCheckedChanged(bool useFalcon)
        {
            try
            {
                if (useFalcon)
                {
                    this.txtRouteBackboneKey.Enabled = true;
                    this.btnRoutingKeyRingLoad.Enabled = true;
                    this.txtRoutingExportPassword.Enabled = true;
                    if (string.IsNullOrEmpty(this.RoutingKeyRingXml))
                        this.btnRoutingShowKeyring.Enabled = false;
                    else this.btnRoutingShowKeyring.Enabled = true;
                }
                else
                {
                    this.txtRouteBackboneKey.Enabled = false;
                    this.btnRoutingKeyRingLoad.Enabled = false;
                    this.btnRoutingShowKeyring.Enabled = false;
                    this.txtRoutingExportPassword.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Builds routing parameters from the editors and tries one synchronous connection on the
        /// UI thread, then reports ok or failed in a message box. An exception is only traced, with
        /// no message box shown.
        /// </summary>
        private void btnRoutingCheckConnection_Click(object sender, EventArgs e)
        {
            try
            {
                ConnectorParameters conParam1 = GetRoutingConParams();
                // A null result covers both parse errors and a backbone key that does not decode
                // to 16 bytes.
                if(conParam1==null)
                {
                    MessageBox.Show("failed");
                    return;
                }
                // The bus is disposed when the using block ends, so the test connection is not
                // left open.
                using (Cyteza.Falcon.ManufacturerSdk.CytezaBus busTest = new Cyteza.Falcon.ManufacturerSdk.CytezaBus(conParam1))
                {
                    busTest.Connect();
                    if (busTest.ConnectionState == BusConnectionState.Connected)
                        MessageBox.Show("ok");
                    else
                        MessageBox.Show("Failed");
                }                
            }
            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }        

        /// <summary>
        /// Returns null on any parse error, such as a bad IP or CYTEZA address. With a backbone key
        /// set, it also returns null unless the key decodes to exactly 16 bytes.
        /// </summary>
        private Cyteza.Falcon.Configuration.ConnectorParameters GetRoutingConParams()
        {
            ConnectorParameters _RetVal = null;
            try
            {
                // A backbone key and a keyring are used one at a time: with a key set, the keyring
                // text is never loaded.
                if (!string.IsNullOrEmpty(this.txtRouteBackboneKey.Text))
                {
                    byte[] byteKey = Sydefen.Utils.Cyteza.CytezaFalconHelper.GetByteArrayFromString(this.txtRouteBackboneKey.Text);
                    // For example, a key that decodes to 15 bytes skips this block, leaves _RetVal
                    // null, and the test reports failed without any exception.
                    if (byteKey.Length == 16)
                    {
                        EncryptedBuffer  backboneKey = new EncryptedBuffer (byteKey);
                        // Parse and the IndividualAddress cast both throw on malformed text, which
                        // the catch below turns into a null result.
                        _RetVal = new Cyteza.Falcon.Configuration.IpRoutingConnectorParameters(System.Net.IPAddress.Parse(this.teRoutingIPAddress.Text), (IndividualAddress)this.teRoutingCYTEZAAddress.Text, null);
                        (_RetVal as Cyteza.Falcon.Configuration.IpRoutingConnectorParameters).BackboneKey = backboneKey;
                        (_RetVal as Cyteza.Falcon.Configuration.IpRoutingConnectorParameters).IpPort = Convert.ToUInt16(spinRoutingPort.EditValue);
                    }
                }
                else
                {
                    _RetVal = new Cyteza.Falcon.Configuration.IpRoutingConnectorParameters(System.Net.IPAddress.Parse(this.teRoutingIPAddress.Text), (IndividualAddress)this.teRoutingCYTEZAAddress.Text, null);
                    (_RetVal as Cyteza.Falcon.Configuration.IpRoutingConnectorParameters).IpPort = Convert.ToUInt16(spinRoutingPort.EditValue);

                    // The load starts even when RoutingKeyRingXml is empty, but it is waited on
                    // only when a keyring is present.
                    Task<bool> _Load =(_RetVal as Cyteza.Falcon.Configuration.IpRoutingConnectorParameters).LoadSecurityDataAsync(Sydefen.Utils.Cyteza.CytezaFalconHelper.GetStreamFromString(RoutingKeyRingXml), Sydefen.Utils.Cyteza.CytezaFalconHelper.GetSecureStringFromString(this.txtRoutingExportPassword.Text));
                    // A keyring's load is waited for, so its keys are there before the test connects.
                    if (!String.IsNullOrEmpty(this.RoutingKeyRingXml)) _Load.Wait();
                }
              
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                // Set to null again, because the exception may come after the parameter object was
                // already created.
                _RetVal = null;
            }
            return _RetVal;
        }

        /// <summary>
        /// Builds tunneling parameters from either the default or the fallback editors. Both
        /// variants use UDP and the shared keyring and password, and the result is null on a parse
        /// error or a failed keyring load.
        /// </summary>
        private Cyteza.Falcon.Configuration.ConnectorParameters GetTunnelingConParams(bool IsFallBack = false)
        {
            ConnectorParameters _RetVal = null;
            try
            {
                if (IsFallBack)
                {
                    // The protocol is fixed to UDP here; _IpProtocolType only round-trips through
                    // the saved data.
                    _RetVal = new Cyteza.Falcon.Configuration.IpTunnelingConnectorParameters(this.teIPAddress_2.Text, (int)Convert.ToUInt16(this.spinKNNetIPPort_2.EditValue), IpProtocol.Udp,false,new SerialNumber());
                    (_RetVal as Cyteza.Falcon.Configuration.IpTunnelingConnectorParameters).IndividualAddress = new IndividualAddress?((IndividualAddress)txtIndividualAddress_2.Text);
                }
                else
                {
                    _RetVal = new Cyteza.Falcon.Configuration.IpTunnelingConnectorParameters(this.teIPAddress.Text, (int)Convert.ToUInt16(this.spinKNNetIPPort.EditValue), IpProtocol.Udp, false, new SerialNumber());
                    (_RetVal as Cyteza.Falcon.Configuration.IpTunnelingConnectorParameters).IndividualAddress = new IndividualAddress?((IndividualAddress)txtIndividualAddress.Text);
                }

                // The keyring is loaded only when both the keyring and the shared export password
                // are non-empty. Otherwise the parameters carry no security data.
                if (!String.IsNullOrEmpty(this.TunnelingKeyRingXml) && !String.IsNullOrEmpty(this.txtTunnelingExportPassword.Text))
                {
                    Task<bool> _ret = (_RetVal as Cyteza.Falcon.Configuration.IpTunnelingConnectorParameters).LoadSecurityDataAsync(Sydefen.Utils.Cyteza.CytezaFalconHelper.GetStreamFromString(TunnelingKeyRingXml), Sydefen.Utils.Cyteza.CytezaFalconHelper.GetSecureStringFromString(this.txtTunnelingExportPassword.Text));
                    // Result blocks until the load finishes. A false result turns the whole call
                    // into null, so the test reports failed.
                    if (!_ret.Result) _RetVal = null;
                }
                    
                
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                _RetVal = null;
            }
            return _RetVal;
        }

        /// <summary>
        /// Works the same way as the tunnel keyring load, but fills RoutingKeyRingXml and the
        /// routing Show button.
        /// </summary>
        private void btnRoutingKeyRingLoad_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog fileload = new System.Windows.Forms.OpenFileDialog();
                fileload.DefaultExt = "knxkeys";
                fileload.Filter = "keyring files(*.knxkeys)|*.knxkeys|All files (*.*)|*.*";
                if (fileload.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FileFunctions.CopyImportedFiles(fileload.FileName, "yyyyMMddTHHmmss");//Copy Imported keyring File and keep a backup
                    this.RoutingKeyRingXml = File.ReadAllText(fileload.FileName);
                    if (string.IsNullOrEmpty(this.RoutingKeyRingXml))
                        this.btnRoutingShowKeyring.Enabled = false;
                    else this.btnRoutingShowKeyring.Enabled = true;
                    
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Opens a non-modal viewer owned by this control. Any previous routing viewer is closed
        /// first, so at most one is open.
        /// </summary>
        private void btnRoutingShowKeyring_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.FrmShowRoutingKeyXml != null)
                    this.FrmShowRoutingKeyXml.Close(); // close other if any
                this.FrmShowRoutingKeyXml = new FrmShowText();
                this.FrmShowRoutingKeyXml.SetContent(RoutingKeyRingXml);                                
                this.FrmShowRoutingKeyXml.Show(this);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion
        #region Group: Tunnel----------------------------------------------------
        private void chkTunnelUseFalcon_CheckedChanged(object sender, EventArgs e)
        {
            TunnelUseFalconCheckedChange(chkTunnelUseFalcon.Checked);
        }

        /// <summary>
        /// Sets the enabled state of the default tunnel's controls and of the keyring controls on
        /// the parent page. The Show keyring button follows the checkbox only, whether or not a
        /// keyring is loaded.
        /// </summary>
        private void TunnelUseFalconCheckedChange(bool UseFalcon)
        {
            if (UseFalcon)
            {
                this.btnTunnelCheckConnect.Enabled = true;
                this.chkUseNAT.Enabled = true;
                this.btnScanTunneling.Enabled = true;
                this.btnTunnelKeyringLoad.Enabled = true;
                this.btnTunnelShowKeyring.Enabled = true;
                this.btnClear.Enabled = true;
                this.txtTunnelingExportPassword.Enabled = true;
            }
            else
            {
                this.btnTunnelCheckConnect.Enabled = false;
                this.chkUseNAT.Enabled = false;
                this.btnScanTunneling.Enabled = false;
                this.btnTunnelKeyringLoad.Enabled = false;
                this.btnTunnelShowKeyring.Enabled = false;
                this.btnClear.Enabled = false;
                this.txtTunnelingExportPassword.Enabled = false;
            }
        }

        
        /// <summary>
        /// Shows the shared tunneling keyring, replacing any viewer already open.
        /// </summary>
        private void btnTunnelShowKeyring_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.FrmShowTunnelingKeyXml != null)
                    this.FrmShowTunnelingKeyXml.Close(); // close other if any
                this.FrmShowTunnelingKeyXml = new FrmShowText();
                this.FrmShowTunnelingKeyXml.SetContent(TunnelingKeyRingXml);
                this.FrmShowTunnelingKeyXml.Show(this);
                
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Tests the default tunnel with one synchronous connect. Unlike the routing test, an
        /// exception here is shown to the user as well as traced.
        /// </summary>
        private void btnTunnelCheckConnect_Click(object sender, EventArgs e)
        {
            try
            {
                ConnectorParameters conParam1 = GetTunnelingConParams();
                if (conParam1 == null)
                {
                    MessageBox.Show("failed");
                    return;
                }
                using (CytezaBus busTest = new CytezaBus(conParam1))
                {
                    busTest.Connect();
                    if (busTest.ConnectionState == BusConnectionState.Connected)
                        MessageBox.Show("ok");
                    else
                        MessageBox.Show("failed");
                }                
            }
            catch(Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                MessageBox.Show(this, ex.Message, "FAILED", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// An empty key is accepted. Otherwise, cancelling keeps focus in the box until the text
        /// decodes.
        /// </summary>
        private void txtRouteBackboneKey_Validating(object sender, CancelEventArgs e)
        {
            if (String.IsNullOrEmpty(this.txtRouteBackboneKey.Text)) return;          
            e.Cancel = !this.CheckBackBoneKey(this.txtRouteBackboneKey.Text);
        }

        /// <summary>
        /// Checks only that the key decodes to a non-null array. The 16-byte length is enforced
        /// later, in GetRoutingConParams.
        /// </summary>
        private bool CheckBackBoneKey(string Key)
        {
            bool _RetVal = false;
            try
            {
                byte[] byteKey = Sydefen.Utils.Cyteza.CytezaFalconHelper.GetByteArrayFromString(Key);
                if (byteKey != null)
                    _RetVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return _RetVal;
        }

        /// <summary>
        /// Opens the discovery dialog in Falcon tunneling mode and, on OK, copies the chosen
        /// interface into the default tunnel editors.
        /// </summary>
        private void btnScanTunneling_Click(object sender, EventArgs e)
        {
            using (FrmCYTEZAInterfaceDiscovery frmDiscovery = new FrmCYTEZAInterfaceDiscovery(CYTEZAConfigType.CYTEZAUseFalconTunneling))
            {
                try
                {
                    if (frmDiscovery.ShowDialog() == DialogResult.OK)
                    {
                        SelectedInterfaceParameter sip = frmDiscovery.GetSelectedInterfaceParameters();
                        SetScannedTunnelingParameter(sip);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Same as the default scan, but the result goes to the fallback editors.
        /// </summary>
        private void btnScanTunneling_2_Click(object sender, EventArgs e)
        {
            try
            {
                using (FrmCYTEZAInterfaceDiscovery frmDiscovery = new FrmCYTEZAInterfaceDiscovery(CYTEZAConfigType.CYTEZAUseFalconTunneling))
                {
                    try
                    {
                        if (frmDiscovery.ShowDialog() == DialogResult.OK)
                        {
                            SelectedInterfaceParameter sip = frmDiscovery.GetSelectedInterfaceParameters();
                            SetScannedTunnelingParameter_2(sip);
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.DebugError(ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Copies a discovered tunnel into the default editors and fields. A non-tunneling
        /// ConnParameters makes the casts below throw after the connector string and keyring were
        /// already set, so the update is partial.
        /// </summary>
        private void SetScannedTunnelingParameter(SelectedInterfaceParameter sip)
        {
            try
            {
                this._TunnelingConnectorString = sip.ConnParameters.ToConnectionString();
                // A missing or non-existent key file clears the shared keyring instead of keeping
                // the old one.
                if (!String.IsNullOrEmpty(sip.KeyRingFile) && File.Exists(sip.KeyRingFile))
                {
                    TunnelingKeyRingXml = File.ReadAllText(sip.KeyRingFile);
                }
                else
                {
                    TunnelingKeyRingXml = string.Empty;
                    this.btnTunnelShowKeyring.Enabled = false;
                }
                this.txtTunnelingExportPassword.Text = sip.ExportPassword;
                this.teIPAddress.Text = (sip.ConnParameters as IpTunnelingConnectorParameters).HostAddress.ToString();
                this.spinKNNetIPPort.Value = (sip.ConnParameters as IpTunnelingConnectorParameters).IpPort;
                this.txtIndividualAddress.Text = (sip.ConnParameters as IpTunnelingConnectorParameters).IndividualAddress.ToString();
                // NAT is always unchecked after a scan.
                this.chkUseNAT.Checked = false;

                // These values have no editor. Storing them here is the only way a scan changes
                // what FillDataFromControl saves for them.
                this._AutoReconnect = (sip.ConnParameters as IpTunnelingConnectorParameters).AutoReconnect;
                this._IpProtocolType = (sip.ConnParameters as IpTunnelingConnectorParameters).ProtocolType;
                this._PromiscousMode = (sip.ConnParameters as IpTunnelingConnectorParameters).PromiscuousMode;
                
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Copies a discovered tunnel into the fallback editors. The keyring and export password
        /// are shared, so this also replaces the ones used by the default tunnel.
        /// </summary>
        private void SetScannedTunnelingParameter_2(SelectedInterfaceParameter sip)
        {
            try
            {
                this._TunnelingConnectorString_2 = sip.ConnParameters.ToConnectionString();
                if (!String.IsNullOrEmpty(sip.KeyRingFile) && File.Exists(sip.KeyRingFile))
                {
                    TunnelingKeyRingXml = TunnelingKeyRingXml = File.ReadAllText(sip.KeyRingFile);
                    if (string.IsNullOrEmpty(this.TunnelingKeyRingXml))
                        this.btnTunnelShowKeyring.Enabled = false;
                    else this.btnTunnelShowKeyring.Enabled = true;
                }
                    
                else 
                {
                    TunnelingKeyRingXml = string.Empty;
                    this.btnTunnelShowKeyring.Enabled = false;
                }
                this.txtTunnelingExportPassword.Text = sip.ExportPassword;
                this.teIPAddress_2.Text = (sip.ConnParameters as IpTunnelingConnectorParameters).HostAddress.ToString();
                this.spinKNNetIPPort_2.Value = (sip.ConnParameters as IpTunnelingConnectorParameters).IpPort;
                this.txtIndividualAddress_2.Text = (sip.ConnParameters as IpTunnelingConnectorParameters).IndividualAddress.ToString();
                this.chkUseNAT_2.Checked = false;


                this._AutoReconnect_2 = (sip.ConnParameters as IpTunnelingConnectorParameters).AutoReconnect;
                this._IpProtocolType_2 = (sip.ConnParameters as IpTunnelingConnectorParameters).ProtocolType;
                this._PromiscousMode_2 = (sip.ConnParameters as IpTunnelingConnectorParameters).PromiscuousMode;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }


        /// <summary>
        /// Opens the discovery dialog in Falcon routing mode. Exceptions from
        /// SetScannedRoutingParameter are caught and traced here, because that method has no
        /// handler of its own.
        /// </summary>
        private void btnScanIPRouting_Click(object sender, EventArgs e)
        {
            using (FrmCYTEZAInterfaceDiscovery frmDiscovery = new FrmCYTEZAInterfaceDiscovery(CYTEZAConfigType.CYTEZAUseFalconRouting))
            {
                try
                {
                    if (frmDiscovery.ShowDialog() == DialogResult.OK)
                    {                        
                        SelectedInterfaceParameter sip = frmDiscovery.GetSelectedInterfaceParameters();
                        SetScannedRoutingParameter(sip);
                    }
                }
                catch(Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Copies a discovered routing interface into the editors. A null _ConfigData or a
        /// non-routing ConnParameters throws, and the exception reaches the caller's catch.
        /// </summary>
        private void SetScannedRoutingParameter(SelectedInterfaceParameter sip)
        {
            // Written straight into _ConfigData rather than into an editor or field.
            this._ConfigData.RoutingConnectorString = sip.ConnParameters.ToConnectionString();
            this.teRoutingIPAddress.Text = (sip.ConnParameters as IpRoutingConnectorParameters).MulticastAddress.ToString();
            this.spinRoutingPort.Value = (sip.ConnParameters as IpRoutingConnectorParameters).IpPort;
            this.teRoutingCYTEZAAddress.Text = (sip.ConnParameters as IpRoutingConnectorParameters).CytezaAddress.ToString();
            this.txtLocalIP.Text = (sip.ConnParameters as IpRoutingConnectorParameters).LocalIPAddress.ToString();

            // The keyring is replaced by the discovered file or cleared, and the Show button
            // follows.
            if (!String.IsNullOrEmpty(sip.KeyRingFile) && File.Exists(sip.KeyRingFile))
            {
                this.RoutingKeyRingXml = File.ReadAllText(sip.KeyRingFile);
                if (string.IsNullOrEmpty(this.RoutingKeyRingXml))
                    this.btnRoutingShowKeyring.Enabled = false;
                else this.btnRoutingShowKeyring.Enabled = true;
            }
                
            else 
            {
                this.RoutingKeyRingXml = string.Empty;
                this.btnRoutingShowKeyring.Enabled = false;
            }
            this.txtRoutingExportPassword.Text = sip.ExportPassword;            
        }

        #endregion

        /// <summary>
        /// Works the same way as the other keyring loads, but fills USBKeyRingXml.
        /// FillDataFromControl saves it only when a Falcon connector entry is selected.
        /// </summary>
        private void btnUSBKeyRingLoad_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog fileload = new System.Windows.Forms.OpenFileDialog();
                fileload.DefaultExt = "knxkeys";
                fileload.Filter = "keyring files(*.knxkeys)|*.knxkeys|All files (*.*)|*.*";
                if (fileload.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FileFunctions.CopyImportedFiles(fileload.FileName, "yyyyMMddTHHmmss");//Copy Imported keyring File and keep a backup
                    this.USBKeyRingXml = File.ReadAllText(fileload.FileName);
                    if (string.IsNullOrEmpty(this.USBKeyRingXml))
                        this.btnUsbKeyringFileShow.Enabled = false;
                    else this.btnUsbKeyringFileShow.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the default tunnel test, but uses the fallback editors via
        /// GetTunnelingConParams(true).
        /// </summary>
        private void btnTunneling_2CheckConnection_Click(object sender, EventArgs e)
        {
            try
            {
                ConnectorParameters conParam1 = GetTunnelingConParams(true);
                if (conParam1 == null)
                {
                    MessageBox.Show("failed");
                    return;
                }
                using (CytezaBus busTest = new CytezaBus(conParam1))
                {
                    busTest.Connect();
                    if (busTest.ConnectionState == BusConnectionState.Connected)
                        MessageBox.Show("ok");
                    else
                        MessageBox.Show("failed");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                MessageBox.Show(this, ex.Message, "FAILED", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void txtLocalIP_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = false;
        }

        private void chkTunnelUseFalcon_2_CheckedChanged(object sender, EventArgs e)
        {
            TunnelFallbackUseFalconCheckedChange(chkTunnelUseFalcon_2.Checked);
        }

        /// <summary>
        /// Mirrors TunnelUseFalconCheckedChange for the fallback page, including the shared keyring
        /// controls, so whichever checkbox ran last decides their state.
        /// </summary>
        private void TunnelFallbackUseFalconCheckedChange(bool UseFalcon)
        {
            if (UseFalcon)
            {
                this.btnTunneling_2CheckConnection.Enabled = true;
                this.chkUseNAT_2.Enabled = true;
                this.btnScanTunneling_2.Enabled = true;
                this.btnTunnelKeyringLoad.Enabled = true;
                this.btnTunnelShowKeyring.Enabled = true;
                this.btnClear.Enabled = true;
                this.txtTunnelingExportPassword.Enabled = true;

            }
            else
            {                
                this.btnTunneling_2CheckConnection.Enabled = false;
                this.chkUseNAT_2.Enabled = false;
                this.btnScanTunneling_2.Enabled = false;
                this.btnTunnelKeyringLoad.Enabled = false;
                this.btnTunnelShowKeyring.Enabled = false;
                this.btnClear.Enabled = false;
                this.txtTunnelingExportPassword.Enabled = false;
            }
        }

        /// <summary>
        /// Clears only the stored tunneling keyring; the password box and the Show button stay as
        /// they are.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            this.TunnelingKeyRingXml = string.Empty;           
        }

        /// <summary>
        /// Clears only the stored routing keyring; the password and Show button stay as they are.
        /// </summary>
        private void btnRoutingSecurityKeyClear_Click(object sender, EventArgs e)
        {
            this.RoutingKeyRingXml = string.Empty;
        }

        /// <summary>
        /// The keyring controls on the parent page are shared, so switching sub-pages reapplies the
        /// enable state from the visible page's Falcon checkbox.
        /// </summary>
        private void tabTunnelingConfig_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // The match is on the designer Name string; any other page name, including a renamed
            // fallback page, takes the default branch.
            if(e.Page.Name.Equals("tabPageTunnelingFallBack"))
            {
                this.TunnelFallbackUseFalconCheckedChange(this.chkTunnelUseFalcon_2.Checked);
            }
            else
            {
                this.TunnelUseFalconCheckedChange(this.chkTunnelUseFalcon.Checked);
            }
        }

        /// <summary>
        /// Shows the USB keyring in a viewer stored in FrmShowRoutingKeyXml, so it replaces an open
        /// routing viewer, and OK closes it.
        /// </summary>
        private void btnUsbKeyringFileShow_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.FrmShowRoutingKeyXml != null)
                    this.FrmShowRoutingKeyXml.Close(); // close other if any
                this.FrmShowRoutingKeyXml = new FrmShowText();
                this.FrmShowRoutingKeyXml.SetContent(USBKeyRingXml);                                
                this.FrmShowRoutingKeyXml.Show(this);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Clears only the stored USB keyring; the password box keeps its text.
        /// </summary>
        private void btnUsbClear_Click(object sender, EventArgs e)
        {
            this.USBKeyRingXml= String.Empty;
        }
    }
}
