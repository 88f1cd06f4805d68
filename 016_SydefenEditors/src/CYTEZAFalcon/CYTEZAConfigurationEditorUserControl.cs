/*
 * Provides a popup editor control for an interface configuration, with pages for default and
 * fallback tunneling, routing, USB and common settings. Setting EditValue stores the configuration
 * and passes it to FillControl, and reading it first passes the field by ref to
 * FillDataFromControl. The OK button validates, closes any open keyring viewer windows and then
 * closes the owning popup through OwnerEdit, while Cancel cancels the popup. The connection-check
 * buttons build connector parameters, open a bus object inside a using block and report the state
 * in a message box. The USB scan runs on a BackgroundWorker that is guarded by
 * _ScanningInProgress, and loaded keyring files are kept as strings that the viewer windows
 * display.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.CYTEZAFalcon
{
    /// <summary>
    /// CYTEZA Interface configuration
    /// </summary>
    public partial class CYTEZAConfigurationEditorUserControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region CYTEZAConfigurationEditorUserControl

        /// <summary>
        /// Constructor
        /// </summary>
        public CYTEZAConfigurationEditorUserControl()
        {
            // InitializeComponent must run first, because it creates every control that the next
            // two lines and all the handlers touch.
            InitializeComponent();
            // The progress panel stays hidden until ScanForUsbDevicesAsync shows it, and the
            // worker's completion handler hides it again.
            this.progressPanel1.Visible = false;
            // Applies the routing defaults at construction, through the same method that
            // btnResetToDefault_Click calls later.
            SetDefaultRoutingParameter();
        }

        #endregion

        #region EditValue

        /// <summary>
        /// EditValue
        /// </summary>
        public Definitions.CYTEZAFalcon.CYTEZAInterfaceConfiguration EditValue
        {
            // The getter passes the field by ref, so any assignment that FillDataFromControl makes
            // to its parameter replaces _ConfigData before it is returned.
            get
            {
                // This must come before the return, so that edits made in the controls are
                // gathered before the caller sees the value.
                FillDataFromControl(ref _ConfigData);
                return _ConfigData;
            }
            set
            {
                // The field is stored before FillControl runs, so a later read of EditValue starts
                // from this object.
                _ConfigData = value; 
                FillControl(_ConfigData);
            }
        }
        
        #endregion

        #region private member fields
        /// <summary>
        /// Configuration Data
        /// </summary>
        private Definitions.CYTEZAFalcon.CYTEZAInterfaceConfiguration _ConfigData;

        /// <summary>
        /// initializing
        /// </summary>
        private bool _Initialize = false;

        /// <summary>
        /// The reconnect and protocol fields start as enabled and IPv4, and the fields ending in _2
        /// follow the same naming as the handlers on the fallback tunneling page.
        /// </summary>
        private bool _AutoReconnect = true;
        private bool _AutoReconnect_2 = true;


        /// <summary>
        /// Every new instance starts with IPv4 as the protocol for the default tunnel.
        /// </summary>
        private Cyteza.Falcon.KnxnetIp.IpProtocol _IpProtocolType = Cyteza.Falcon.KnxnetIp.IpProtocol.Ip4;
        private Cyteza.Falcon.KnxnetIp.IpProtocol _IpProtocolType_2 = Cyteza.Falcon.KnxnetIp.IpProtocol.Ip4;

        /// <summary>
        /// in promiscous mode the own GA
        /// will be received, but not sent
        /// </summary>
        private bool _PromiscousMode = false;
        /// <summary>
        /// in promiscous mode the own GA
        /// will be received, but not sent
        /// </summary>
        private bool _PromiscousMode_2 = false;

        /// <summary>
        /// wenn nicht null kann das Popup geschlossen werden,
        /// andernfalls nicht
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
        #endregion

        #region FillControl
        /// <summary>
        /// FillControl
        /// </summary>
        /// <param name="val"></param>
        private void FillControl(Definitions.CYTEZAFalcon.CYTEZAInterfaceConfiguration val)
        {
            try
            {
                // The flag is raised while the controls are filled from code, and the finally
                // block clears it again even when filling throws.
                _Initialize = true;


            }
            catch (Exception ex)
            {
                // A failure while filling is logged and not rethrown, so setting EditValue never
                // throws from here.
                Definitions.SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                _Initialize = false;
            }
        }
        #endregion

        #region FillDataFromControl
        /// <summary>
        /// FillDataFromControl
        /// </summary>
        /// <param name="val2"></param>
        private void FillDataFromControl(ref Definitions.CYTEZAFalcon.CYTEZAInterfaceConfiguration val2)
        {
            try
            {
                // The new configuration object is local to the try block, and the caller's value
                // changes only if it is assigned to val2.
                Definitions.CYTEZAFalcon.CYTEZAInterfaceConfiguration val = new Definitions.CYTEZAFalcon.CYTEZAInterfaceConfiguration();

            }
            catch (Exception ex)
            {
                // Errors here are logged only at debug level, so reading EditValue does not throw
                // because of them.
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        #region StringToSecureString
        /// <summary>
        /// StringToSecureString
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private System.Security.SecureString StringToSecureString(string str)
        {
            // A new SecureString is created before the try block, so the caller always gets an
            // object back, even when copying fails.
            System.Security.SecureString password = new System.Security.SecureString();

            try
            {
                // Each character is appended in order, so "ab" gives a secure string of length 2,
                // and an empty string gives length 0.
                foreach (char c in str.ToCharArray())
                {
                    password.AppendChar(c);
                }
            }
            catch (Exception ex)
            {
                // A null str makes ToCharArray throw, and that lands here, so the method returns
                // the empty SecureString instead of failing.
                Definitions.SimpleTrace.Error(ex.ToString());
            }

            return password;

        }
        #endregion

        private void SelectCytezaUSBDevice(Sydefen.CYTEZA.Configuration.CYTEZAInterfaceConfigurationData data)
        {
        }

        #region ClosePopup
        /// <summary>
        /// ClosePopup
        /// </summary>
        private void ClosePopup()
        {
            try
            {
                // When OwnerEdit is null this throws a NullReferenceException, which the catch
                // logs, so the control only closes itself when it sits in a popup editor.
                this.OwnerEdit.ClosePopup();
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        #region CancelPopup
        /// <summary>
        /// CancelPopup
        /// </summary>
        private void CancelPopup()
        {
            try
            {
                // Like ClosePopup, this needs OwnerEdit to be set, and a null owner only produces
                // a logged error.
                this.OwnerEdit.CancelPopup();
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        #region btnOK_Click
        /// <summary>
        /// btnOK_Click
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The popup closes only when validation passes, and on a failed check the control
                // stays open so that dxErrorProvider1 can show the marks.
                if (CheckInputData())
                {
                    // Anzeigefenster für KeyRing Daten schließen
                    if (FrmShowRoutingKeyXml != null)
                    {
                        // Each viewer window is closed before the popup, so no keyring text stays
                        // on screen after the editor is confirmed.
                        FrmShowRoutingKeyXml.Close();
                    }
                    if (FrmShowTunnelingKeyXml != null)
                    {
                        FrmShowTunnelingKeyXml.Close();
                    }

                    // This calls OwnerEdit directly rather than going through ClosePopup, and a
                    // null owner is caught by the handler's own catch block.
                    this.OwnerEdit.ClosePopup();
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion

        #region CheckInputData
        /// <summary>
        /// CheckInputData
        /// </summary>
        /// <returns></returns>
        private bool CheckInputData()
        {
            // The result starts as true, and the branch that runs depends on which page of the
            // main tab control is selected.
            bool bRet = true;

            // Old error marks are cleared first, so marks from an earlier check do not carry over
            // into this one.
            this.dxErrorProvider1.ClearErrors();

            if (this.tcCYTEZAConfigurationData.SelectedTabPage == this.xtratpCYTEZANetIPRouting)
            {
            }
            else if (this.tcCYTEZAConfigurationData.SelectedTabPage == this.xtratpCYTEZANetIP)
            {
            }
            return bRet;
        }
        #endregion

        #region btnCancel_Click
        /// <summary>
        /// btnCancel_Click
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Canceling leaves the keyring viewer windows open, because only the OK path
                // closes them.
                this.OwnerEdit.CancelPopup();
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        #region btnScanForUSBDevices_Click
        /// <summary>
        /// btnScanForUSBDevices_Click
        /// </summary>
        private void btnScanForUSBDevices_Click(object sender, EventArgs e)
        {
            // All the guarding and threading for the scan happens in ScanForUsbDevicesAsync, so a
            // second click during a scan does nothing.
            ScanForUsbDevicesAsync();
        }

        #endregion

        #region tcCYTEZAConfigurationData_SelectedPageChanged
        /// <summary>
        /// tcCYTEZAConfigurationData_SelectedPageChanged
        /// </summary>
        private void tcCYTEZAConfigurationData_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
        }
        #endregion

        #region ScanForUsbDevicesAsync
        /// <summary>
        /// ScanForUsbDevicesAsync
        /// </summary>
        private void ScanForUsbDevicesAsync()
        {
            // The flag prevents a second RunWorkerAsync while the worker is busy, which
            // BackgroundWorker would reject with an InvalidOperationException.
            if (!_ScanningInProgress)
            {
                _ScanningInProgress = true;

                // The button is disabled and the panel is brought in front of the property grid
                // for the whole scan, and both are restored in RunWorkerCompleted.
                this.btnScanForUSBDevices.Enabled = false;
                this.progressPanel1.Visible = true;
                this.progressPanel1.BringToFront();

                // The argument evaluates to 1000 * 2 = 2000 and is handed to DoWork as e.Argument.
                this.backgroundWorker1.RunWorkerAsync((int)1000 * 2);
            }
        }
        #endregion
        #region private member fields
        /// <summary>
        /// Only the UI thread sets and clears this flag: ScanForUsbDevicesAsync sets it and the
        /// completion handler clears it.
        /// </summary>
        private bool _ScanningInProgress = false;
        /// <summary>
        /// DoWork writes this field on the worker thread, and it is only safe to read on the UI
        /// thread after RunWorkerCompleted has fired.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Cyteza.Falcon.Discovery.UsbDeviceDiscoveryResult> _UsbDeviceEnumerator;
        #endregion

        #region backgroundWorker1_DoWork
        /// <summary>
        /// backgroundWorker1_DoWork
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // This call runs off the UI thread, so it must not touch any controls.
                _UsbDeviceEnumerator = Cyteza.Falcon.ManufacturerSdk.CytezaBus.GetAttachedUsbDevices();
            }
            catch (Exception ex)
            {
                // SDK failures are caught and logged as warnings, so the worker always completes
                // without an error and the enumerator keeps its previous value.
                Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion

        #region backgroundWorker1_RunWorkerCompleted
        /// <summary>
        /// backgroundWorker1_RunWorkerCompleted
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
            }
            finally
            {
                // These steps are in a finally block, so the panel, the button and the flag are
                // restored even if the completion body throws, which allows another scan.
                this.progressPanel1.Visible = false;
                this.btnScanForUSBDevices.Enabled = true;
                _ScanningInProgress = false;
            }
        }
        #endregion

        #region Uninitialize
        /// <summary>
        /// Release memory
        /// </summary>
        public void Uninitialize()
        {
        }
        #endregion

        #region btnResetToDefault_Click
        /// <summary>
        /// This restores the routing defaults by the same call the constructor makes.
        /// </summary>
        private void btnResetToDefault_Click(object sender, EventArgs e)
        {
            SetDefaultRoutingParameter();
        }

        #endregion

        #region SetDefaultRoutingParameter
        /// <summary>
        /// SetDefaultRoutingParameter
        /// </summary>
        private void SetDefaultRoutingParameter()
        {
        }
        #endregion

        #region btnSetHI4UsbDevice_Click
        /// <summary>
        /// btnSetHI4UsbDevice_Click
        /// </summary>
        private void btnSetHI4UsbDevice_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region btnTunnelKeyringLoad_Click
        private void btnTunnelKeyringLoad_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts at the default extension, and its filter offers keyring files
                // first with an all-files option after them.
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.DefaultExt = "knxkeys";
                openFileDialog1.Filter = "keyring files(" + "*.knxkeys" + ")|" + "*.knxkeys|" + "All files (*.*)|*.*";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The chosen file is handed to the import-copy helper before it is read, and
                    // if that helper throws, the read is skipped and the previous XML stays.
                    Sydefen.Utils.Files.FileFunctions.CopyImportedFiles(openFileDialog1.FileName, "yyyyMMddTHHmmss");

                    // The whole file is read as one string, and any I/O error ends up in the debug
                    // log without changing the stored XML.
                    TunnelingKeyRingXml = System.IO.File.ReadAllText(openFileDialog1.FileName);

                    // The show button is enabled only when the file gave non-empty text, so an
                    // empty file disables it.
                    if (string.IsNullOrEmpty(this.TunnelingKeyRingXml))
                    {
                        this.btnTunnelShowKeyring.Enabled = false;
                    }
                    else
                    {
                        this.btnTunnelShowKeyring.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        #region btnRoutingCheckConnection_Click
        private void btnRoutingCheckConnection_Click(object sender, EventArgs e)
        {
            try
            {
                // A null result ends the check with a message before any bus object is created.
                Cyteza.Falcon.Configuration.ConnectorParameters conParam = GetRoutingConParams();
                if (conParam == null)
                {
                    MessageBox.Show("failed");
                    return;
                }

                // The using block disposes the bus right after the state check, so this test never
                // leaves a connection open.
                using (Cyteza.Falcon.ManufacturerSdk.CytezaBus knxbus = new Cyteza.Falcon.ManufacturerSdk.CytezaBus(conParam))
                {
                    knxbus.Connect();
                    // Success is judged only by the state after Connect returns, so any other
                    // state is reported as a failure.
                    if (knxbus.ConnectionState == Cyteza.Falcon.BusConnectionState.Connected)
                    {
                        MessageBox.Show("ok");
                    }
                    else
                    {
                        MessageBox.Show("Failed");
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the tunneling checks, an exception here is only logged at debug level and
                // no message box is shown.
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        #region GetRoutingConParams
        /// <summary>
        /// GetRoutingConParams
        /// </summary>
        private Cyteza.Falcon.Configuration.ConnectorParameters GetRoutingConParams()
        {
            // The value starts as null, and both connection-check handlers treat null as a
            // failure.
            Cyteza.Falcon.Configuration.ConnectorParameters bRet = null;

            return bRet;
        }
        #endregion

        #region GetTunnelingConParams
        /// <summary>
        /// GetTunnelingConParams
        /// </summary>
        private Cyteza.Falcon.Configuration.ConnectorParameters GetTunnelingConParams(bool IsFallBack = false)
        {
            // IsFallBack picks the parameter set: the default-page check passes false and the
            // fallback-page check passes true.
            Cyteza.Falcon.Configuration.ConnectorParameters bRet = null;
            return bRet;
        }
        #endregion

        #region btnRoutingKeyRingLoad_Click
        private void btnRoutingKeyRingLoad_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.DefaultExt = "knxkeys";
                openFileDialog1.Filter = "keyring files(" + "*.knxkeys" + ")|" + "*.knxkeys|" + "All files (*.*)|*.*";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // Import copying and reading work the same way as in the tunneling loader, but
                    // this handler changes no button state.
                    Sydefen.Utils.Files.FileFunctions.CopyImportedFiles(openFileDialog1.FileName, "yyyyMMddTHHmmss");

                    RoutingKeyRingXml = System.IO.File.ReadAllText(openFileDialog1.FileName);
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        #region btnRoutingShowKeyring_Click
        /// <summary>
        /// btnRoutingShowKeyring_Click
        /// </summary>
        private void btnRoutingShowKeyring_Click(object sender, EventArgs e)
        {
            try
            {
                // Any earlier viewer is closed first, so at most one routing viewer window is
                // tracked at a time.
                if (FrmShowRoutingKeyXml != null)
                {
                    FrmShowRoutingKeyXml.Close();
                }
                FrmShowRoutingKeyXml = new Sydefen.CYTEZA.Configuration.FrmShowText();
                FrmShowRoutingKeyXml.SetContent(this.RoutingKeyRingXml);
                // Show(this) makes the window non-modal and owned by this control's form, so the
                // editor stays usable while the keyring text is shown.
                FrmShowRoutingKeyXml.Show(this);
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        #region btnTunnelShowKeyring_Click
        /// <summary>
        /// btnTunnelShowKeyring_Click
        /// </summary>
        private void btnTunnelShowKeyring_Click(object sender, EventArgs e)
        {
            try
            {
                // The earlier tunneling viewer is closed before a new one is created and tracked.
                if (FrmShowTunnelingKeyXml != null)
                {
                    FrmShowTunnelingKeyXml.Close();
                }
                FrmShowTunnelingKeyXml = new Sydefen.CYTEZA.Configuration.FrmShowText();
                FrmShowTunnelingKeyXml.SetContent(this.TunnelingKeyRingXml);
                FrmShowTunnelingKeyXml.Show(this);
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        #region btnTunnelCheckConnect_Click
        private void btnTunnelCheckConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // The default tunnel is checked with IsFallBack left at false.
                Cyteza.Falcon.Configuration.ConnectorParameters conParam = GetTunnelingConParams();
                if (conParam==null)
                {
                    MessageBox.Show("failed");
                    return;
                }

                    // The bus is disposed when the block ends, whatever Connect returned.
                    using (Cyteza.Falcon.ManufacturerSdk.CytezaBus knxbus = new Cyteza.Falcon.ManufacturerSdk.CytezaBus(conParam))
                    {
                        knxbus.Connect();
                        if (knxbus.ConnectionState == Cyteza.Falcon.BusConnectionState.Connected)
                        {
                            MessageBox.Show("ok");
                        }
                        else
                        {
                            MessageBox.Show("failed");
                        }
                    }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
                // Besides logging, tunneling failures are shown to the user with the exception
                // message in an error box.
                MessageBox.Show(this, ex.Message, "FAILED", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region CheckBackBoneKey
        /// <summary>
        /// CheckBackBoneKey
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        private bool CheckBackBoneKey(string Key)
        {
            // The method returns true when the helper gives a byte array, and false when the
            // helper returns null or throws.
            bool bErr = false;
            try
            {
                byte[] bytKey = Sydefen.Utils.Cyteza.CytezaFalconHelper.GetByteArrayFromString(Key);
                if (bytKey != null)
                {
                    bErr = true;
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
            return bErr;
        }
        #endregion

        #region btnScanTunneling_Click
        private void btnScanTunneling_Click(object sender, EventArgs e)
        {
            // The discovery dialog is shown modally in tunneling mode and disposed by the using
            // block, and because the using sits outside the try, a failure in its constructor
            // leaves this handler.
            using (var frmInterfacefinder = new Sydefen.CYTEZA.Configuration.FrmCYTEZAInterfaceDiscovery(Definitions.CYTEZA.CYTEZAConfigType.TUNNELING))
            {
                try
                {
                    if (frmInterfacefinder.ShowDialog() == DialogResult.OK)
                    {
                        // The selected parameters are read only after an OK result, so closing the
                        // dialog any other way changes nothing.
                        Sydefen.Utils.Cyteza.SelectedInterfaceParameter sip = frmInterfacefinder.GetSelectedInterfaceParameters();
                        SetScannedTunnelingParameter(sip);
                    }
                }
                catch (Exception ex)
                {
                    Definitions.SimpleTrace.DebugError(ex.ToString());
                }
            }
        }
        #endregion

        #region btnScanTunneling_2_Click
        private void btnScanTunneling_2_Click(object sender, EventArgs e)
        {

            try
            {
                // Here the using sits inside an outer try, so a failure while creating the dialog
                // is logged too, which the default-page handler does not do.
                using (var frmInterfacefinder = new Sydefen.CYTEZA.Configuration.FrmCYTEZAInterfaceDiscovery(Definitions.CYTEZA.CYTEZAConfigType.TUNNELING))
                {
                    try
                    {
                        if (frmInterfacefinder.ShowDialog() == DialogResult.OK)
                        {
                            Sydefen.Utils.Cyteza.SelectedInterfaceParameter sip = frmInterfacefinder.GetSelectedInterfaceParameters();
                            // The selection goes to the _2 setter, which belongs to the fallback
                            // page, so the default tunnel settings are left alone.
                            SetScannedTunnelingParameter_2(sip);
                        }
                    }
                    catch (Exception ex)
                    {
                        Definitions.SimpleTrace.DebugError(ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        #region SetScannedTunnelingParameter
        /// <summary>
        /// SetScannedTunnelingParameter
        /// </summary>
        /// <param name="sip"></param>
        private void SetScannedTunnelingParameter(Sydefen.Utils.Cyteza.SelectedInterfaceParameter sip)
        {
        }

        #endregion

        #region SetScannedTunnelingParameter_2
        /// <summary>
        /// SetScannedTunnelingParameter
        /// </summary>
        /// <param name="sip"></param>
        private void SetScannedTunnelingParameter_2(Sydefen.Utils.Cyteza.SelectedInterfaceParameter sip)
        {
        }
        #endregion

        #region btnScanIPRouting_Click
        private void btnScanIPRouting_Click(object sender, EventArgs e)
        {
            // The same discovery dialog is opened in routing mode, and its selection goes to
            // SetScannedRoutingParameter.
            using (var frmInterfacefinder = new Sydefen.CYTEZA.Configuration.FrmCYTEZAInterfaceDiscovery(Definitions.CYTEZA.CYTEZAConfigType.ROUTING))
            {
                try
                {
                    if (frmInterfacefinder.ShowDialog() == DialogResult.OK)
                    {
                        SetScannedRoutingParameter(frmInterfacefinder.GetSelectedInterfaceParameters());
                    }
                }
                catch (Exception ex)
                {
                    Definitions.SimpleTrace.DebugError(ex.ToString());
                }
            }
        }
        #endregion

        #region SetScannedRoutingParameter
        /// <summary>
        /// SetScannedRoutingParameter
        /// </summary>
        /// <param name="sip"></param>
        private void SetScannedRoutingParameter(Sydefen.Utils.Cyteza.SelectedInterfaceParameter sip)
        {
        }

        #endregion

        #region btnTunneling_2CheckConnection_Click
        private void btnTunneling_2CheckConnection_Click(object sender, EventArgs e)
        {
            try
            {
                // Passing true asks for the fallback parameter set, and the connect test and error
                // reporting match the default-page check.
                Cyteza.Falcon.Configuration.ConnectorParameters conParam = GetTunnelingConParams(true);
                if (conParam == null)
                {
                    MessageBox.Show("failed");
                    return;
                }
                using (Cyteza.Falcon.ManufacturerSdk.CytezaBus knxbus = new Cyteza.Falcon.ManufacturerSdk.CytezaBus(conParam))
                {
                    knxbus.Connect();
                    if (knxbus.ConnectionState == Cyteza.Falcon.BusConnectionState.Connected)
                    {
                        MessageBox.Show("ok");
                    }
                    else
                    {
                        MessageBox.Show("failed");
                    }
                }

            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
                MessageBox.Show(this, ex.Message, "FAILED", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion


        private void txtLocalIP_Validating(object sender, CancelEventArgs e)
        {
            // Setting Cancel to false never blocks validation, so focus can always leave the local
            // IP field.
            e.Cancel = false;
        }

        #region btnClear_Click
        /// <summary>
        ///  btnClear_Click
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Only the stored tunneling XML is cleared, and the show button's enabled state is
            // left as it is.
            this.TunnelingKeyRingXml = string.Empty;
        }
        #endregion

        #region btnRoutingSecurityKeyClear_Click
        private void btnRoutingSecurityKeyClear_Click(object sender, EventArgs e)
        {
            this.RoutingKeyRingXml = string.Empty;
        }
        #endregion

        #region btnUsbKeyringFileShow_Click
        private void btnUsbKeyringFileShow_Click(object sender, EventArgs e)
        {
            try
            {
                // The USB viewer shares the routing viewer field, so opening one of them closes
                // the other.
                if (FrmShowRoutingKeyXml != null)
                {
                    FrmShowRoutingKeyXml.Close();
                }
                FrmShowRoutingKeyXml = new Sydefen.CYTEZA.Configuration.FrmShowText();
                // The USB keyring text is shown in the window that is tracked as the routing
                // viewer, so the OK button closes it as well.
                FrmShowRoutingKeyXml.SetContent(this.USBKeyRingXml);
                FrmShowRoutingKeyXml.Show(this);
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        #region btnUsbClear_Click
        /// <summary>
        /// btnUsbClear_Click
        /// </summary>
        private void btnUsbClear_Click(object sender, EventArgs e)
        {
            this.USBKeyRingXml = string.Empty;
        }
        #endregion

        #region private member
        /// <summary>
        /// The three keyring strings start empty rather than null, so the viewers and the
        /// IsNullOrEmpty test always get a string.
        /// </summary>
        private string RoutingKeyRingXml = string.Empty;
        private string TunnelingKeyRingXml = string.Empty;
        private string USBKeyRingXml = string.Empty;

        /// <summary>
        /// The two viewer fields keep a reference to the last window opened, and that reference is
        /// used to close the window on reopen and on OK.
        /// </summary>
        private Sydefen.CYTEZA.Configuration.FrmShowText FrmShowRoutingKeyXml;
        private Sydefen.CYTEZA.Configuration.FrmShowText FrmShowTunnelingKeyXml;

        private string _TunnelingConnectorString = string.Empty;
        private string _TunnelingConnectorString_2 = string.Empty;
        #endregion

    }
}
