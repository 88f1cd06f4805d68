/*
 * Drives a BACnet discovery dialog: the Start button builds a BacnetClient for the configured
 * transport, a broadcast Who-Is fills a BacnetDeviceLine with the devices that answer with I-Am,
 * and each device's Object List is read and turned into BacNetClientChannel entries held in that
 * device's channels list. Network work runs on BackgroundWorker and thread-pool threads, and every
 * control change is posted to the UI thread with BeginInvoke. A low-priority thread started in the
 * constructor drains the log queue into the rich text box and rebinds the object list box. It
 * stops when CleanUp sets the stop flag as the form closes. The DiscoverRunning flag separates the
 * bulk list rebuild done by DiscoverServer from the one-at-a-time rebuild done on each I-Am.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.IO.BACnet;
using Sydefen.Definitions.BacNet;
using System.ComponentModel;
using Sydefen.Definitions;
using Sydefen.Utils;
using System.Threading;
using Sydefen.Definitions.BacNetClient;
using System.Linq;
using Sydefen.Definitions.BacNetServer;
using Sydefen.ComponentUtils.BACNet;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.BacNetClient
{
    public partial class BacnetDiscoverFormNew : DevExpress.XtraEditors.XtraForm
    {
        private bool _NodesLoaded = false;
        private bool _BrowseOnly = true;
        /// <summary>
        /// Bound to the server list box by the constructor and UpdateServerList; rebuilt from
        /// _deviceLine after a Who-Is run or after each new I-Am.
        /// </summary>
        public BindingList<MyBacnetDeviceClass> Devices = new BindingList<MyBacnetDeviceClass>();
        public OpcLabs.EasyOpc.UA.AddressSpace.UANodeElement _SelectedNode;
        private System.Windows.Forms.TreeNode _SelectedTreeNode;
        private Sydefen.Definitions.BacNetCommon.BacNetCommunicationSettings BacNetCommunicationSettings;
        /// <summary>
        /// Replaced each time Start is pressed; I-Am callbacks and queued UI updates compare
        /// against it to spot a line that has since been replaced.
        /// </summary>
        private BacnetDiscoverFormNew.BacnetDeviceLine _deviceLine;
        /// <summary>
        /// Set on the UI thread when the server selection changes and read by the UI refresh thread
        /// to decide which channel list to show.
        /// </summary>
        private MyBacnetDeviceClass SelectedDevice;
        /// <summary>
        /// Filled by PrintMessage from any thread and emptied only by UIRefreshThreadFunction,
        /// which appends its contents to the rich text box.
        /// </summary>
        private BlockingCollection<string> _LogEntries = new BlockingCollection<string>();
        /// <summary>
        /// True when the "preserve old channels" box is unchecked; kept in step by
        /// checkBox1_CheckedChanged.
        /// </summary>
        public bool FreshImport = false;
        /// <summary>
        /// Null until Start succeeds; disposed and set to null by CleanUp.
        /// </summary>
        private BacnetClient _client;

        /// <summary>
        /// While true, OnIam only records devices and leaves rebuilding the Devices list to
        /// DiscoverServer once its wait is over.
        /// </summary>
        private bool DiscoverRunning = false;
        private Thread _UIRefreshThread;
        /// <summary>
        /// Handshake with the refresh thread: CleanUp sets the stop flag and then polls the working
        /// flag, which the thread clears when its loop ends.
        /// </summary>
        volatile bool _UIRefreshStopRequested = false;
        volatile bool _UIRefreshThreadWorking = false;
        /// <summary>
        /// Guards ListRefreshRequired, which discovery code sets and the refresh thread reads and
        /// clears.
        /// </summary>
        object flagLock = new object();
        volatile bool ListRefreshRequired;

        /// <summary>
        /// The settings are stored before InitializeComponent because every later use of them,
        /// starting with Start, reads this field.
        /// </summary>
        public BacnetDiscoverFormNew(Sydefen.Definitions.BacNetCommon.BacNetCommunicationSettings bacNetCommunicationSettings)
        {
            this.BacNetCommunicationSettings = bacNetCommunicationSettings;
            InitializeComponent();

            _UIRefreshStopRequested = false;
            if (_UIRefreshThread == null)
            {
                _UIRefreshStopRequested = false;
                // The refresh thread starts at once and keeps running until CleanUp sets the stop
                // flag.
                _UIRefreshThread = new Thread(UIRefreshThreadFunction);
                _UIRefreshThread.Priority = ThreadPriority.Lowest;
                _UIRefreshThread.Start();
            }

            this.checkEdit_OnlySelectedObjects.Checked = false;

            // Binding the BindingList lets later Add and Clear calls show up in the list;
            // DisplayMember picks the "Endpoint" label text built as "deviceId - address".
            listBoxControl_Server.DataSource = Devices;
            listBoxControl_Server.DisplayMember = "Endpoint";
            listBoxControl_Server.SelectedIndexChanged += listBoxControl_Server_SelectedIndexChanged;


            // Both handlers are wired here in code rather than in InitializeComponent.
            this.richTextBox1.TextChanged += this.richTextBox1_TextChanged;

            // Shown disables the discovery buttons until Start succeeds, and FormClosing stops the
            // client and the refresh thread.
            this.Shown += OPCBrowserForm_Shown;
            this.FormClosing += BacnetDiscoverForm_FormClosing;
        }

        /// <summary>
        /// Can be pressed more than once; each press tears down the previous client and builds a
        /// fresh one from the stored settings.
        /// </summary>
        private void simpleButtonStart_Click(object sender, EventArgs e)
        {
            // Unhooking before Dispose stops the old client from delivering callbacks into this
            // form; dispose errors are ignored so a restart is not blocked.
            if (_client != null)
            {
                _client.OnWhoIs -= BacnetClient_OnWhoIs;
                _client.OnIam -= BacnetClient_OnIam;
                _client.OnCOVNotification -= BacnetClient_OnCOVNotification;
                _client.OnEventNotify -= BacnetClient_OnEventNotify;

                try
                {
                    _client.Dispose();
                }
                catch { }
            }

            // Only the three listed transport types create a client; for any other type _client is
            // not reassigned here.
            if (BacNetCommunicationSettings.CommunicationType == Definitions.BacNet.CommunicationType.UdpIp)
            {
                if (this.BacNetCommunicationSettings.IPAddress.Contains(':'))
                {
                    _client = new BacnetClient(new BacnetIpV6UdpProtocolTransport(BacNetCommunicationSettings.Port, -1, BacNetCommunicationSettings.ExclusivePort, BacNetCommunicationSettings.DontFragment, BacNetCommunicationSettings.MaxPayload, BacNetCommunicationSettings.IPAddress), BacNetCommunicationSettings.Timeout, BacNetCommunicationSettings.Retries);
                }
                else
                {
                    _client = new BacnetClient(new BacnetIpUdpProtocolTransport(BacNetCommunicationSettings.Port, BacNetCommunicationSettings.ExclusivePort, BacNetCommunicationSettings.DontFragment, BacNetCommunicationSettings.MaxPayload, BacNetCommunicationSettings.IPAddress), BacNetCommunicationSettings.Timeout, BacNetCommunicationSettings.Retries);
                }
            }
            else if (BacNetCommunicationSettings.CommunicationType == Definitions.BacNet.CommunicationType.Ethernet)
            {
                _client = new BacnetClient(new BacnetEthernetProtocolTransport(BacNetCommunicationSettings.TcpInterfaceFriendlyName), BacNetCommunicationSettings.Timeout, BacNetCommunicationSettings.Retries);
            }
            else if (BacNetCommunicationSettings.CommunicationType == Definitions.BacNet.CommunicationType.SecureConnect)
            {
                // Empty certificate paths are passed on as null instead of an empty string.
                BACnetSCConfigChannel scConfigChannel = new BACnetSCConfigChannel
                {
                    DirectConnect = BacNetCommunicationSettings.SecureConnectionConfig.DirectConnect,
                    primaryHubURI = BacNetCommunicationSettings.SecureConnectionConfig.HubUri,
                    failoverHubURI = BacNetCommunicationSettings.SecureConnectionConfig.FailoverHubUri,
                    OwnCertificateFile = string.IsNullOrEmpty(BacNetCommunicationSettings.SecureConnectionConfig.Certificatefile) ? null : BacNetCommunicationSettings.SecureConnectionConfig.Certificatefile,
                    OwnCertificateFilePassword = BacNetCommunicationSettings.SecureConnectionConfig.CertificatefilePassword,
                    UUID = BacNetCommunicationSettings.SecureConnectionConfig.UUID,
                    ValidateHubCertificate = BacNetCommunicationSettings.SecureConnectionConfig.VerifyRemoteCertificate,
                    ThrustedCertificatesFile = string.IsNullOrEmpty(BacNetCommunicationSettings.SecureConnectionConfig.HubOrCaCertificatefile) ? null : BacNetCommunicationSettings.SecureConnectionConfig.HubOrCaCertificatefile
                };

                // Secure Connect uses a fixed 1000 ms timeout and 3 retries and ignores the
                // Timeout and Retries settings.
                _client = new BacnetClient(new BACnetTransportSecureConnect(scConfigChannel), 1000, 3);
            }

            try
            {
                // A new device line for each client, so devices found by an earlier client are
                // dropped.
                _deviceLine = new BacnetDiscoverFormNew.BacnetDeviceLine(_client);
            
                // Segmentation settings are copied onto the client before Start so that they hold
                // for the first requests it sends.
                _client.ProposedWindowSize = BacNetCommunicationSettings.ProposedWindowSize;
                _client.MaxSegments = (BacnetMaxSegments)BacNetCommunicationSettings.BacnetMaxSegments;

                // Handlers are attached before Start so that no I-Am reply arriving right after
                // start-up is missed.
                _client.OnWhoIs += new BacnetClient.WhoIsHandler(BacnetClient_OnWhoIs);
                _client.OnIam += new BacnetClient.IamHandler(BacnetClient_OnIam);
                _client.OnCOVNotification += new BacnetClient.COVNotificationHandler(BacnetClient_OnCOVNotification);
                _client.OnEventNotify += new BacnetClient.EventNotificationCallbackHandler(BacnetClient_OnEventNotify);

                _client.Start();    // go

                PrintMessage("Bacnet stack initialized");

                // The discovery buttons stay disabled (see the Shown handler) until the stack has
                // started without an exception.
                DisableControl(false);
            }
            catch (Exception ex)
            {
                PrintMessage("Couldn't start Bacnet communication: " + ex.Message);
            }
        }

        /// <summary>
        /// Subscribed so the client has a handler; event notifications are ignored.
        /// </summary>
        private void BacnetClient_OnEventNotify(BacnetClient sender, BacnetAddress adr, byte invoke_id, BacnetEventNotificationData EventData, bool need_confirm)
        {
        }

        private void BacnetClient_OnCOVNotification(BacnetClient sender, BacnetAddress adr, byte invoke_id, uint subscriberProcessIdentifier, BacnetObjectId initiatingDeviceIdentifier, BacnetObjectId monitoredObjectIdentifier, uint timeRemaining, bool need_confirm, ICollection<BacnetPropertyValue> values, BacnetMaxSegments max_segments)
        {
        }

        /// <summary>
        /// Runs on the client's receive thread for every I-Am reply, including replies to Who-Is
        /// requests sent by DiscoverServer.
        /// </summary>
        private void BacnetClient_OnIam(BacnetClient sender, BacnetAddress adr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, ushort vendor_id)
        {
            // Skips replies from a client that has since been replaced by pressing Start again.
            if (sender.Equals(_client))
            {
                // The lock covers both the lookup and the insert, so a device that answers twice
                // is logged and added only once.
                lock (_deviceLine)
                {
                    if (!_deviceLine.Devices.ContainsKey(device_id))
                    {
                        PrintMessage(string.Format("Found Device ({0}) at {1}", device_id, adr));
                        _deviceLine.Devices.Add(device_id, adr);
                        // Outside a Who-Is run, each new device triggers an immediate rebuild of
                        // the bound list on the UI thread.
                        if (!DiscoverRunning)
                        {
                            // Captures the current line so the queued delegate can tell whether
                            // Start was pressed again before it ran.
                            BacnetDeviceLine line = _deviceLine;
                            this.BeginInvoke((Action)delegate ()
                            {
                                // Checked again on the UI thread, because a discovery may have
                                // begun or the client may have been replaced since the work was
                                // posted.
                                if (DiscoverRunning || line != _deviceLine) { return; }
                                lock (line)
                                {
                                    // The whole list is rebuilt from the sorted dictionary, so it
                                    // is ordered by device id; for example ids 12, 5 and 40 appear
                                    // as 5, 12, 40.
                                    Devices.Clear();

                                    foreach (UInt32 deviceId in line.Devices.Keys)
                                    {
                                        string deviceLabel = string.Format("{0} - {1}", deviceId, line.Devices[deviceId]);
                                        Devices.Add(new MyBacnetDeviceClass() { Endpoint = deviceLabel, DeviceId = deviceId, Address = line.Devices[deviceId] });
                                    }
                                }
                                // Posts one more rebind, which also reselects the first device.
                                UpdateServerList();
                            });
                        }
                    }
                   
                }
            }
        }

        private void BacnetClient_OnWhoIs(BacnetClient sender, BacnetAddress adr, int low_limit, int high_limit)
        {

        }

        /// <summary>
        /// SelectedItem is null when nothing is selected; ShowObjects then does nothing.
        /// </summary>
        private void listBoxControl_Server_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedDevice = (MyBacnetDeviceClass)listBoxControl_Server.SelectedItem;
            ShowObjects(SelectedDevice);
        }



        /// <summary>
        /// Keeps the caret at the end of the log so the newest appended lines stay in view.
        /// </summary>
        private void richTextBox1_TextChanged(object sender, EventArgs e)
        {
            richTextBox1.SelectionStart = this.richTextBox1.Text.Length;

            // scroll it automatically
            richTextBox1.ScrollToCaret();
        }

        /// <summary>
        /// Runs before the form closes, so the client and the refresh thread stop together with the
        /// dialog.
        /// </summary>
        private void BacnetDiscoverForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CleanUp();
        }

        /// <summary>
        /// Disposes the client first, then asks the refresh thread to stop and waits for it; any
        /// exception is traced instead of being thrown.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            int startTime = System.Environment.TickCount;

            try
            {
                if (_client != null)
                {
                    _client.Dispose();
                }
                _client = null;

                // The refresh thread checks this flag once per pass, so it may still be sleeping
                // for up to one refresh delay.
                _UIRefreshStopRequested = true;
                int startTimeoutCleaning = System.Environment.TickCount;
                // Polls every 100 ms for up to 2000 ms, measured from Environment.TickCount, for
                // the thread to clear its working flag.
                while (_UIRefreshThreadWorking && !TimeFunctions.IsTimeoutEllapsed(startTimeoutCleaning, 2000))
                {
                    System.Threading.Thread.Sleep(100);
                }

                // The thread is aborted only if it is still marked as working when the wait runs
                // out.
                if (_UIRefreshThreadWorking)
                {
                    _UIRefreshThread?.Abort();
                }
                _UIRefreshThread = null;
            }
            catch (Exception exc)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + exc.Message);
            }

            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - startTime));
        }

        /// <summary>
        /// These buttons need a running client and are enabled by DisableControl(false) after Start
        /// succeeds.
        /// </summary>
        private void OPCBrowserForm_Shown(object sender, EventArgs e)
        {
            simpleButton_DiscoverServer.Enabled = false;
            simpleButton_DiscoverObjectsForSelectedServer.Enabled = false;
            simpleButton_DiscoverAll.Enabled = false;
        }

        /// <summary>
        /// The button's DialogResult is OK, so pressing it also closes the dialog after
        /// FinishDialog returns.
        /// </summary>
        private void button_ImportSelectedServer_Click(object sender, EventArgs e)
        {
            FinishDialog();
        }



        private void button_ImportSelectedObjects_Click(object sender, EventArgs e)
        {
        }

        private void FinishDialog()
        {

        }

        private void simpleButton_DiscoverServer_Click(object sender, EventArgs e)
        {
            DiscoverServer();
        }

        /// <summary>
        /// DiscoverServer runs on the UI thread and returns only after its whole wait; object
        /// discovery then starts in the background on the devices it found.
        /// </summary>
        private void simpleButtonDiscoverAll_Click(object sender, EventArgs e)
        {
            DiscoverServer();
            // The worker's only job is to call DiscoverObjectsAllServer, which itself queues the
            // work on the thread pool.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += delegate (object obj, DoWorkEventArgs ef)
            {
                DiscoverObjectsAllServer();
            };
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Reads the objects of every listed device one after another on a pool thread, with the
        /// form disabled once for the whole run.
        /// </summary>
        private void DiscoverObjectsAllServer()
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                DisableControl(true);

                PrintMessage("Start Object-Discover");
                
                try
                {
                    // disableForm is false because this method already disables and re-enables the
                    // controls around the whole loop; an exception stops the loop for the
                    // remaining devices without a log entry.
                    foreach (MyBacnetDeviceClass device in Devices)
                    {
                        DiscoverObjectsForDevice(device, true, false);
                    }
                }
                catch  { }

                PrintMessage("Object-Discover finished");

                DisableControl(false);
            }, null);
        }

        /// <summary>
        /// Sends Who-Is to every device instance, waits for replies while keeping the UI
        /// responsive, and then rebuilds the device list once.
        /// </summary>
        private void DiscoverServer()
        {
            // Suppresses the rebuild that OnIam would otherwise post for each reply during the
            // wait.
            DiscoverRunning = true;
            try
            {
                DisableControl(true);
                // Both the bound list and the device line are cleared, so devices that no longer
                // answer drop out.
                Devices.Clear();
                _deviceLine.Devices.Clear();
                PrintMessage("Start Server-Discover.");

                try
                {
                    int lowLimit = 0;
                    // 4194303 is 2^22 − 1, the highest BACnet device instance, so the request
                    // covers every instance from 0 upward.
                    int hightLimit = 4194303;
                    // One broadcast per retry; for example Retries 3 and Timeout 3000 give three
                    // Who-Is requests and about 9 seconds of waiting.
                    for (int i = 0; i < _client.Retries; i++)
                    {
                        _client.WhoIs(lowLimit, hightLimit);
                        int startTimeout = System.Environment.TickCount;
                        // Application.DoEvents keeps the form painting and handling input during
                        // the wait, because this loop runs on the UI thread.
                        while (!TimeFunctions.IsTimeoutEllapsed(startTimeout, _client.Timeout))
                        {
                            System.Threading.Thread.Sleep(10);
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                }
                catch (Exception ex)
                {
                    PrintMessage("DiscoverServer() Exception: " + ex.Message);
                }

                // The keys of the SortedDictionary come out in ascending device id order.
                foreach (UInt32 deviceId in _deviceLine.Devices.Keys)
                {
                    string deviceLabel = string.Format("{0} - {1}", deviceId, _deviceLine.Devices[deviceId]);
                    Devices.Add(new MyBacnetDeviceClass() { Endpoint = deviceLabel, DeviceId = deviceId, Address = _deviceLine.Devices[deviceId] });
                }
                UpdateServerList();

                PrintMessage("Server-Discover finished.");
                DisableControl(false);
            }
            catch { }
            // Reset outside the outer catch, so the flag is cleared even if building the list
            // throws.
            DiscoverRunning = false;
        }

        /// <summary>
        /// Posts a rebind of the server list to the UI thread, so it can be called from worker
        /// threads.
        /// </summary>
        private void UpdateServerList()
        {  
            this.BeginInvoke((Action)delegate()
            {
                try
                {
                    // Setting DataSource to null and then back to the same list forces the list
                    // box to reload every item.
                    listBoxControl_Server.DataSource = null;
                    listBoxControl_Server.DataSource = Devices;
                    listBoxControl_Server.DisplayMember = "Endpoint";

                    // With at least one device, the first one is selected and its channels are
                    // bound to the object list.
                    if (listBoxControl_Server.Items.Count > 0)
                    {
                        listBoxControl_Server.SelectedIndex = 0;
                        SelectedDevice = (MyBacnetDeviceClass)listBoxControl_Server.SelectedItem;
                        listBoxControl_ServerObjects.DataSource = null;
                        listBoxControl_ServerObjects.DataSource = SelectedDevice.channels;
                    }
                    labelControl_NumberOfServer.Text = Devices.Count.ToString();
                }
                catch (Exception ex)
                { Console.WriteLine("Exception ShowObjects(): " + ex.Message); }
            });
        }


        /// <summary>
        /// read all objects
        /// </summary>
        private void readObjectsToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            DiscoverObjectsForSelectedItem();
        }

        private void simpleButtonDiscoverObjectsForSelectedServer_Click(object sender, EventArgs e)
        {
            DiscoverObjectsForSelectedItem();
        }

        /// <summary>
        /// Each selected server gets its own background worker, so with several servers selected
        /// the reads run at the same time on the shared client.
        /// </summary>
        private void DiscoverObjectsForSelectedItem()
        {
            if (listBoxControl_Server.SelectedItems != null)
            {
                foreach (MyBacnetDeviceClass device in listBoxControl_Server.SelectedItems)
                {
                    DiscoverObjectsSingleServer(device);
                }
            }
        }

        /// <summary>
        /// Runs DiscoverObjectsForDevice on a background worker, showing the result and disabling
        /// the form for the time it runs.
        /// </summary>
        private void DiscoverObjectsSingleServer(MyBacnetDeviceClass selectedDevice)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += delegate (object obj, DoWorkEventArgs e)
            {
                DiscoverObjectsForDevice(selectedDevice, true, true);
            };
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Fills device.channels from the device's Object List. The whole list is read first; if
        /// that fails, the element count at array index 0 is read, and then each element by its own
        /// index.
        /// </summary>
        private void DiscoverObjectsForDevice(MyBacnetDeviceClass device, bool showObjects, bool disableForm)
        {
            if (disableForm)
            {
                DisableControl(true);
            }
            // Stays null if either read fails or throws, which moves on to the next step.
            IList<BacnetValue> value_list = null;

            try
            {
                if (!this._client.ReadPropertyRequest(device.Address, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, device.DeviceId), BacnetPropertyIds.PROP_OBJECT_LIST, out value_list))
                {
                    value_list = null;
                }
            }
            catch (Exception)
            {
                PrintMessage("Got exception from 'Object List'");
                value_list = null;
            }

            // Read the ArrayIndex-0
            if (value_list == null)
            {
                // Array index 0 of a BACnet array holds its length, so this read returns one
                // element count instead of the objects themselves.
                try
                {
                    if (!this._client.ReadPropertyRequest(device.Address, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, device.DeviceId), BacnetPropertyIds.PROP_OBJECT_LIST, out value_list, 0, 0))
                    {
                        PrintMessage("Couldn't fetch objects");
                        DisableControl(false);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    PrintMessage("Error during read: " + ex.Message);
                    DisableControl(false);
                    return;
                }

                // Reads element by element only when exactly one unsigned value came back; any
                // other answer falls through to the check below as it is.
                if (value_list != null && value_list.Count == 1 && value_list[0].Value is UInt64)
                {
                    // The value arrives as a boxed UInt64 and must be unboxed as ulong before it
                    // can be narrowed to UInt32.
                    UInt32 count = (UInt32)(ulong)value_list[0].Value;
                    value_list = AddObjectListOneByOne(_client, device.Address, device.DeviceId, count);
                }
            }


            // An empty or null list leaves the device's channels unchanged and only logs a
            // message.
            if (value_list != null && value_list.Count > 0)
            {
                PrintMessage("Discovered " + value_list.Count.ToString() + " objects for device " + device.Endpoint);

                ConcurrentQueue<BacNetClientChannel> channelQueue = new ConcurrentQueue<BacNetClientChannel>();
                // Cleared before the per-object reads, so while they run the UI refresh thread
                // sees the count at zero and then rising.
                device.channels.Clear();
                foreach (BacnetValue old_value in value_list)
                {
                    try
                    {
                        IList<BacnetReadAccessResult> properties;

                        // set some default values
                        string keyName = old_value.Value.ToString();
                        // Without an ObjectIdentifier property the instance stays 0 and the key
                        // and name fall back to the text of the object id taken from the list.
                        uint objectInstance = 0;
                        string objectName = old_value.Value.ToString();
                        string description = null;
                        double? minPresentValue = null;
                        double? maxPresentValue = null;
                        double? lowerLimit = null;
                        double? upperLimit = null;
                        int? unitCode = null;
                        // -1 stays as the object type when the device does not report property 79,
                        // so ObjectTypeId is then -1.
                        BacnetObjectTypes objectType = unchecked((BacnetObjectTypes)(-1));
                        // Only the first read result is used; its values hold every property the
                        // device returned for this object.
                        if (this.ReadObjectProperties(device.Address, (BacnetObjectId)old_value.Value, out properties) && properties.Count > 0)
                        {
                            foreach (BacnetPropertyValue property in properties[0].values)
                            {
                                if (property.value != null)
                                {
                                    object validatedValue = null;
                                    BacnetValue[] ArrayValues = null;
                                    if (property.value != null)
                                    {
                                        // Copied to an array so the number of returned values can
                                        // pick between a single value and an array of values.
                                        ArrayValues = new BacnetValue[property.value.Count];
                                        property.value.CopyTo(ArrayValues, 0);
                                        if (ArrayValues.Length > 1) // Array values always have more than 1 return value if called property with ArrayIndex=ALL
                                        {
                                            object[] objValues = new object[ArrayValues.Length];
                                            for (int i = 0; i < objValues.Length; i++)
                                            {
                                                objValues[i] = ArrayValues[i].Value;
                                            }
                                            validatedValue = objValues;
                                        }
                                        else if (ArrayValues.Length == 1)
                                        {
                                            validatedValue = ArrayValues[0].Value;
                                        }
                                    }
                                    else
                                    {
                                        ArrayValues = new BacnetValue[0];
                                    }

                                    //Commonly used 
                                    if (property.property.propertyIdentifier == 75) //ObjectIdentifier
                                    {
                                        // If the property came back with no values, validatedValue
                                        // is null here and this call throws; the catch for this
                                        // object then drops it from the list.
                                        keyName = validatedValue.ToString();
                                        objectInstance = ((BacnetObjectId)validatedValue).Instance;
                                    }
                                    else if (property.property.propertyIdentifier == 77) //ObjectName
                                    {
                                        objectName = validatedValue.ToString();
                                    }
                                    else if (property.property.propertyIdentifier == 28) //object description
                                    {
                                        description = validatedValue.ToString();
                                    }
                                    else if (property.property.propertyIdentifier == 69) //min_present_value
                                    {
                                        // A value that cannot be converted leaves the field null,
                                        // so the matching channel property keeps its default.
                                        try { minPresentValue = Convert.ToDouble(validatedValue); } catch { }
                                    }
                                    else if (property.property.propertyIdentifier == 65) //max_present_value
                                    {
                                        try { maxPresentValue = Convert.ToDouble(validatedValue); } catch { }
                                    }
                                    else if (property.property.propertyIdentifier == 59) //low_limit
                                    {
                                        try { lowerLimit = Convert.ToDouble(validatedValue); } catch { }
                                    }
                                    else if (property.property.propertyIdentifier == 45) //high_limit
                                    {
                                        try { upperLimit = Convert.ToDouble(validatedValue); } catch { }
                                    }
                                    else if (property.property.propertyIdentifier == 117) //Units
                                    {
                                        // Units are converted to Int16, so a value outside that
                                        // range throws and leaves unitCode null.
                                        try { unitCode = Convert.ToInt16(validatedValue); } catch { }
                                    }
                                    else if (property.property.propertyIdentifier == 79) //object type
                                    {
                                        try
                                        {
                                            objectType = (BacnetObjectTypes)Convert.ToInt16(validatedValue);
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }

                        // cleanup the strings
                        objectName = objectName.Replace("\0", "");

                        // KeyName in the log refers to the text from the object identifier, not
                        // the channel's KeyName, which gets the object name.
                        PrintMessage("Adding object " + keyName + " to channel list of device " + device.Endpoint + ". KeyName = " + keyName
                                                                 + " / ObjectName = " + objectName);

                        // For example key K, device 1234, name "Temp" and instance 3 give the Name
                        // "K (1234_Temp / 3)".
                        BacNetClientChannel channel = new BacNetClientChannel();
                        channel.Name = keyName + " (" + device.DeviceId.ToString()
                            + "_" + objectName + " / "
                            + objectInstance.ToString() + ")";
                        channel.BacNetObjectName = objectName;
                        channel.KeyName = objectName;
                        // Each optional field is copied only when the device supplied it; the
                        // doubles are narrowed to float.
                        if (description != null) { channel.BacNetDescription = description.Replace("\0", ""); }
                        if (minPresentValue.HasValue) { channel.MinPresentValue = (float)minPresentValue.Value; }
                        if (maxPresentValue.HasValue) { channel.MaxPresentValue = (float)maxPresentValue.Value; }
                        if (lowerLimit.HasValue) { channel.LowerLimit = (float)lowerLimit.Value; }
                        if (upperLimit.HasValue) { channel.UpperLimit = (float)upperLimit.Value; }
                        if (unitCode.HasValue) { channel.UnitCode = unitCode.Value; }
                        channel.ObjectInstance = objectInstance;
                        channel.ObjectType = objectType;
                        channel.ObjectTypeId = (int)objectType;

                        // The channel carries its device id so it can be traced back to its
                        // device.
                        channel.DeviceID = Convert.ToUInt32(device.DeviceId);
                        // Channels are first collected in a queue and added to device.channels
                        // only after grouping and sorting.
                        channelQueue.Enqueue(channel);
                        lock (flagLock)
                        {
                            ListRefreshRequired = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // Groups the channels by object type and then by instance, so the list can be
                // ordered by instance within each type.
                Dictionary<BacnetObjectTypes, Dictionary<uint, BacNetClientChannel>> sortedObjects = new Dictionary<BacnetObjectTypes, Dictionary<uint, BacNetClientChannel>>();
                while (channelQueue.Count > 0)
                {
                    BacNetClientChannel channelItem = null;
                    if (channelQueue.TryDequeue(out channelItem))
                    {
                        if (!sortedObjects.ContainsKey(channelItem.ObjectType)) { sortedObjects.Add(channelItem.ObjectType, new Dictionary<uint, BacNetClientChannel>()); }
                        // If two objects share type and instance, only the first one dequeued is
                        // kept.
                        if (!sortedObjects[channelItem.ObjectType].ContainsKey(channelItem.ObjectInstance)) { sortedObjects[channelItem.ObjectType].Add(channelItem.ObjectInstance, channelItem); }
                    }
                    else
                    {
                        PrintMessage("Dequeue Error.");
                    }
                }
                // Types come out in the order the dictionary enumerates them; only the instances
                // inside each type are sorted.
                foreach (BacnetObjectTypes objectType in sortedObjects.Keys)
                {
                    List<uint> keys = new List<uint>();
                    foreach (uint instance in sortedObjects[objectType].Keys)
                    {
                        keys.Add(instance);
                    }
                    // Ascending instance order; for example instances 7, 2 and 10 of one type are
                    // added as 2, 7, 10.
                    keys.Sort();
                    foreach (uint instance in keys)
                    {
                        device.channels.Add(sortedObjects[objectType][instance]);
                    }
                }

                ListRefreshRequired = true;
            }
            else
            {
                PrintMessage("Couldn't read 'Object List' count");
            }
            // Both flags are false when called from DiscoverObjectsAllServer only for disableForm,
            // so that loop still shows each device as it finishes.
            if (showObjects)
            {
                ShowObjects(device);
            }

            if (disableForm)
            {
                DisableControl(false);
            }

        }

        /// <summary>
        /// Pairs a client with the devices it found, keyed by device id in ascending order; the
        /// byte sets start out empty.
        /// </summary>
        public class BacnetDeviceLine
        {
            public BacnetClient Line;
            public SortedDictionary<uint, BacnetAddress> Devices = new SortedDictionary<uint, BacnetAddress>();
            public HashSet<byte> mstp_sources_seen = new HashSet<byte>();
            public HashSet<byte> mstp_pfm_destinations_seen = new HashSet<byte>();

            public BacnetDeviceLine(BacnetClient comm)
            {
                Line = comm;
            }
        }

        /// <summary>
        /// Returns true if either the multiple-property read or the one-by-one fallback filled
        /// multi_value_list.
        /// </summary>
        private bool ReadObjectProperties(BacnetAddress adr, BacnetObjectId object_id, out IList<BacnetReadAccessResult> multi_value_list)
        {
            multi_value_list = null;
            BacnetPropertyReference[] methodParameter = new BacnetPropertyReference[1];
            // Asks for every property of the object with no array index limit, so array properties
            // come back whole.
            methodParameter[0] = new BacnetPropertyReference((uint)BacnetPropertyIds.PROP_ALL, System.UInt32.MaxValue); // 8
            try
            {
                // If the device rejects the multiple read, each property is fetched with its own
                // request through YabeHelper.ReadAllPropertiesBySingle.
                if (!this._client.ReadPropertyMultipleRequest(adr, object_id, methodParameter, ref multi_value_list) &&
                    !YabeHelper.ReadAllPropertiesBySingle(_client, adr, object_id, ref multi_value_list))
                {
                    PrintMessage("Couldn't fetch properties");
                    return false;
                }
            }
            catch (Exception)
            {
                // When the multiple read throws, pending UI messages are processed and then only
                // the one-by-one read is tried.
                System.Windows.Forms.Application.DoEvents();
                try
                {
                    if (!YabeHelper.ReadAllPropertiesBySingle(_client, adr, object_id, ref multi_value_list))
                    {
                        return false;
                    }
                }
                catch (Exception ex2)
                {
                    PrintMessage("Error during read: " + ex2.Message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs AddObjectListOneByOne on a pool thread; the list it returns is not kept.
        /// </summary>
        private void AddObjectListOneByOneAsync(BacnetClient comm, BacnetAddress adr, uint device_id, uint count)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                AddObjectListOneByOne(comm, adr, device_id, count);
            });
        }

        /// <summary>
        /// Reads Object List elements 1 to count with one request each; for count 3 that is three
        /// requests at indexes 1, 2 and 3.
        /// </summary>
        private List<BacnetValue> AddObjectListOneByOne(BacnetClient comm, BacnetAddress adr, uint device_id, uint count)
        {
            List<BacnetValue> returnValue = new List<BacnetValue>();
            try
            {
                for (int i = 1; i <= count; i++)
                {
                    IList<BacnetValue> value_list = null;
                    if (!comm.ReadPropertyRequest(adr, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, (uint)device_id), BacnetPropertyIds.PROP_OBJECT_LIST, out value_list, 0, (uint)i))
                    {
                        PrintMessage("Couldn't fetch object list index");
                        // One failed index throws away every element read so far and returns null.
                        return null;
                    }
                    foreach (BacnetValue value in value_list)
                    {
                        returnValue.Add(value);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is shown in a message box on the calling thread, which may be a worker
                // thread, and null is returned.
                MessageBox.Show("Error during read: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            return returnValue;
        }

        /// <summary>
        /// Posts a rebind of the object list box to the given device's channels and updates the
        /// object count label; a null device does nothing.
        /// </summary>
        private void ShowObjects(MyBacnetDeviceClass device)
        {
            if (device != null)
            {
                this.BeginInvoke((Action)delegate ()
                {
                    try
                    {
                        // Resetting to null first makes the list box reload even when the same
                        // channel list is bound again.
                        listBoxControl_ServerObjects.DataSource = null;
                        listBoxControl_ServerObjects.DataSource = device.channels;
                        listBoxControl_ServerObjects.DisplayMember = "DisplayText";
                        this.labelControl_NumberOfObjects.Text = listBoxControl_ServerObjects.Items.Count.ToString();

                        System.Windows.Forms.Application.DoEvents();
                    }
                    catch (Exception ex)
                    { Console.WriteLine("Exception ShowObjects(): " + ex.Message); }
                });
            }
        }

        /// <summary>
        /// Posts the enable or disable to the UI thread, so discovery code on worker threads can
        /// call it; passing true disables the buttons, the group box and both dialog buttons.
        /// </summary>
        private void DisableControl(bool disable)
        {
            this.BeginInvoke((Action)delegate ()
            {
                try
                {
                    this.simpleButtonStart.Enabled = !disable;
                    this.simpleButton_DiscoverAll.Enabled = !disable;
                    this.simpleButton_DiscoverObjectsForSelectedServer.Enabled = !disable;
                    this.simpleButton_DiscoverServer.Enabled = !disable;
                    this.groupBox1.Enabled = !disable;
                    this.button_ImportSelectedServer.Enabled = !disable;
                    this.button1.Enabled = !disable;

                    System.Windows.Forms.Application.DoEvents();
                }
                catch (Exception)
                { }
            });
        }

        /// <summary>
        /// Prefixes the message with the local time and queues it for the refresh thread; a failed
        /// add goes to the trace log instead.
        /// </summary>
        private void PrintMessage(string message)
        {
            string mymessage = System.DateTime.Now.ToLongTimeString() + ": " + message;
            try
            {
                bool addOK = _LogEntries.TryAdd(mymessage);
                if (!addOK)
                {
                    SimpleTrace.Error("BacNet Discover - Error adding message: " + message);
                }
            }
            catch
            {
                SimpleTrace.Error("BacNet Discover - Error adding message: " + message);
            }
        }

        /// <summary>
        /// Runs until CleanUp sets the stop flag. Each pass may rebind the object list, then moves
        /// all queued log lines into the rich text box and sleeps for the refresh delay.
        /// </summary>
        public void UIRefreshThreadFunction()
        {
            _UIRefreshThreadWorking = true;
            int oldRows = 0;
            // True once the current row count has been shown, so an unchanged count is not rebound
            // again on every pass.
            bool reportStabile = false;

            while (!_UIRefreshStopRequested)
            {
                try
                {
                    bool refreshList = false;
                    // The flag is read and cleared under the same lock it is set under, so a
                    // request made between the two steps is not lost.
                    lock (flagLock)
                    {
                        refreshList = ListRefreshRequired;
                        ListRefreshRequired = false;
                    }

                    if (SelectedDevice != null)
                    {
                        // Rebinds only once the count has stayed the same for one pass; counts 5,
                        // 12, 12, 12 give no rebind, no rebind, one rebind and then none until the
                        // count changes.
                        if (SelectedDevice.channels.Count != oldRows) { reportStabile = false; }

                        // refresh list view
                        refreshList = (SelectedDevice.channels.Count == oldRows && !reportStabile);
                        oldRows = SelectedDevice.channels.Count;
                        if (refreshList)
                        {
                            reportStabile = true;
                            this.BeginInvoke((Action)delegate ()
                            {
                                try
                                {
                                    listBoxControl_ServerObjects.DataSource = null;
                                    listBoxControl_ServerObjects.DataSource = SelectedDevice.channels;
                                    listBoxControl_ServerObjects.DisplayMember = "DisplayText";
                                    System.Windows.Forms.Application.DoEvents();
                                }
                                catch (Exception ex)
                                { Console.WriteLine("Exception refreshing UI: " + ex.Message); }
                            });
                        }
                    }

                    // get all messages from Queue and display them in debug window.
                    string allMessages = "";
                    string oneMessage = "";
                    // Gathers every queued line into one string so each pass does a single
                    // AppendText on the UI thread.
                    while (_LogEntries.Count > 0)
                    {
                        _LogEntries.TryTake(out oneMessage);
                        allMessages = allMessages + oneMessage + Environment.NewLine;
                    }

                    // Nothing is posted to the UI thread when no messages were queued.
                    if (!String.IsNullOrEmpty(allMessages))
                    {
                        this.BeginInvoke((Action)delegate ()
                        {
                            try
                            {
                                richTextBox1.AppendText(allMessages);
                                System.Windows.Forms.Application.DoEvents();
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Exception writing to Debug: " + ex.Message);
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception writing to Debug: " + ex.Message);
                }

                System.Windows.Forms.Application.DoEvents();

                // The delay is read from the spin edit in milliseconds; zero or less skips the
                // sleep, so the next pass starts at once.
                if (this.spinEdit_RefreshDelay.Value > 0)
                {
                    System.Threading.Thread.Sleep((int)this.spinEdit_RefreshDelay.Value);
                }
            }
            _UIRefreshThreadWorking = false;
        }

        /// <summary>
        /// Unchecking "preserve old channels" marks the import as fresh.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            FreshImport = !this.checkBox_PreserveOldChannels.Checked;
        }
    }
}
