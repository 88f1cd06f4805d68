/*
 * Bridges a USB bus interface to the program's EIS data model: outgoing EISData is converted to
 * group values and written to the bus, and incoming group messages are converted back into EISData
 * and raised through eisDataEvent. Start or StartAsync builds the connection from the
 * configuration, subscribes the bus handlers and loads security data, while Stop unsubscribes and
 * disposes it. When the queue is created in the constructor, EISSendData only enqueues, and a
 * long-running consumer task writes each telegram spaced by _TelegramDelay. The raw text of the
 * last received bus message is kept in one field and attached to every data event, whether sent or
 * received.
 */
using Sydefen.Definitions;
using Sydefen.CYTEZA.Configuration;
using static Sydefen.CYTEZA.ETSImport.ETSDef;
using Sydefen.Utils.Cyteza;
using CytezaFalconHelper = Sydefen.Utils.Cyteza.CytezaFalconHelper;
using Sydefen.Utils.Settings;
using Cyteza.Falcon;
using Cyteza.Falcon.Configuration;
using Cyteza.Falcon.ManufacturerSdk;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Sydefen.CYTEZA.USB
{
    /// <summary>
    /// Sends and receives group values through a USB interface using the Falcon CytezaBus and turns
    /// them into EISData events. When the server is set to queue telegrams, writes go through a
    /// single consumer task so that they are spaced by _TelegramDelay.
    /// </summary>
    public class EIBFalconUSBWrapper : SimpleEIBWrapperInterface, EIBRequestable
    {
        #region Member
        /// <summary>
        /// Used to turn the two-byte group address into its text form; stays null when the
        /// parameterless constructor is used.
        /// </summary>
        private GroupAddressStructure _GrpAddressStructure;
        /// <summary>
        /// Supplies the connector string and the optional security key and password; Start reads
        /// it, so it must be set through ConfigurationData first.
        /// </summary>
        private CYTEZAInterfaceConfigurationData _ConfigurationData;

        /// <summary>
        /// Runs ConsumerTask; StopConsumerThread waits on it.
        /// </summary>
        private Task _ConsumerTask;
        /// <summary>
        /// Exists only if queuing was on at construction; EISSendData checks it for null to pick
        /// the queued or the direct path.
        /// </summary>
        private BlockingCollection<FalconTelegram> _FalconTelegramQueue;

        protected string _UsbDeviceID = "";
        /// <summary>
        /// Null until Start finds or creates a bus, and set back to null by Stop; _started and the
        /// send paths depend on it.
        /// </summary>
        private CytezaBus _UsbDevice;
        /// <summary>
        /// Parsed from the connector string once and then reused by every later Start, so a changed
        /// connector string or key is not picked up after the first start.
        /// </summary>
        private Cyteza.Falcon.Configuration.UsbConnectorParameters UsbParams;

        /// <summary>
        /// Milliseconds of pause between writes, 50 unless EISSendDataAndWaitForEIBConfirmation
        /// replaces it; the consumer and the direct send path both use it.
        /// </summary>
        private int _TelegramDelay = 50;
        private bool WasBroken = false;

        private Stopwatch sw = new Stopwatch();
        /// <summary>
        /// Hex text of the most recent raw bus message, overwritten by each CytezaMessageReceived
        /// event and passed along with each data event.
        /// </summary>
        private string LastReceivedRawDataString = string.Empty;
        /// <summary>
        /// Waited on by WaitForSilentBus under a lock.
        /// </summary>
        private ResetEventInterface timeoutEvent = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves the address structure and the queue unset, so every send goes down the direct
        /// path.
        /// </summary>
        public EIBFalconUSBWrapper() { }

        /// <summary>
        /// The queue and consumer task are created only when QueueTelegramsToSend holds at this
        /// point; without a queue EISSendData writes directly, even if the setting is turned on
        /// afterwards.
        /// </summary>
        public EIBFalconUSBWrapper(GroupAddressStructure grpAddressStructure)
        {
            // Queuing is decided here once, from the current server settings.
            _GrpAddressStructure = grpAddressStructure;
            if (QueueTelegramsToSend)
            {
                _FalconTelegramQueue = new BlockingCollection<FalconTelegram>();
                StartConsumerThread();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Write-only; must be assigned before Start or StartAsync, which dereference it.
        /// </summary>
        public CYTEZAInterfaceConfigurationData ConfigurationData
        {
            set { _ConfigurationData = value; }
        }
        #endregion

        #region Public Events
        public event BusmonPacketHandler BusmonPacketEvent;
        public event BCUStateChangedHandler BCUStateChangedEvent;

        public event eisDataHandler eisDataEvent;

        public event EIBRequestValueExecutedHandler RequestValueExecutedEvent;

        public event EIBValueConfirmedHandler EIBValueConfirmedEvent;
        public event EIBValueNotConfirmedHandler EIBValueNotConfirmedEvent;

        public event L_Data_Handler L_Data_reqEvent;
        public event L_Data_Handler L_Data_conEvent;
        public event L_Data_Handler L_Data_indEvent;

        public event ft12Event FT12ByteRejectedEvent;
        public event ft12Event FT12FrameReceivedEvent;
        public event EIBDebugMessageHandler OnDebugMessage;
        #endregion

        #region Properties
        /// <summary>
        /// Read fresh on each access, so its value can differ between construction, EISSendData and
        /// Dispose.
        /// </summary>
        public bool QueueTelegramsToSend
        {
            get { return AppFunctions.IsServer() && ServerConfigSettingsManager.Singleton.GetCYTEZAQueueTelegramsToSend(); }
        }
        #endregion

        #region Private consumerTask for queue handling
        /// <summary>
        /// Starts the consumer as a long-running task so its blocking Take and Sleep calls hold a
        /// dedicated thread.
        /// </summary>
        private void StartConsumerThread()
        {
            OnDebugMessage?.Invoke("Info: Falcon Eib Wrapper Consumer Thread");

            _ConsumerTask = Task.Factory.StartNew(() => ConsumerTask(),
                TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Completing the queue lets the consumer drain what is left and leave its loop; the Wait
        /// blocks the caller until that is done.
        /// </summary>
        private void StopConsumerThread()
        {
            OnDebugMessage?.Invoke("Info: Falcon Eib Wrapper Consumer Thread");

            // Let consumer know we are done.
            _FalconTelegramQueue.CompleteAdding();
            // Wait till consumer is down:
            _ConsumerTask.Wait();
        }


        /// <summary>
        /// True only when a bus object exists and reports Open; a disposed or missing device gives
        /// false.
        /// </summary>
        private bool _started
        {
            get
            { return (_UsbDevice?.ConnectionState == BusConnectionState.Open); }
        }

        /// <summary>
        /// Takes one telegram at a time and writes it only while the bus is open; a telegram taken
        /// while the bus is closed is discarded, not put back. Every telegram is followed by a
        /// pause of _TelegramDelay, so with the default of 50 ms three queued writes take at least
        /// 150 ms. Once adding is completed, the remaining items are drained and the loop ends.
        /// </summary>
        private void ConsumerTask()
        {
            try
            {
                do
                {
                    // Blocks until an item is available; if adding has been completed and the
                    // queue is empty, it throws, and the outer handler logs it and the task ends.
                    FalconTelegram item = _FalconTelegramQueue.Take();
                    try
                    {
                        if (_started)
                        {
                            // Writes at normal priority through the bus object.
                            _UsbDevice.WriteGroupValue(item.Address, item.Value, MessagePriority.Normal);
                        }
                        System.Threading.Thread.Sleep(_TelegramDelay);

                        if (_FalconTelegramQueue.IsAddingCompleted)
                        {
                            // Things might be still there: process additional values that were not consumed
                            // before
                            if (!_FalconTelegramQueue.IsCompleted)
                            {
                                // Enumerates and removes items until the queue is both empty and
                                // completed, so it cannot block forever here after CompleteAdding.
                                var items = _FalconTelegramQueue.GetConsumingEnumerable();
                                foreach (FalconTelegram tmpItem in items)
                                {
                                    if (_started)
                                    {
                                        // In the drain loop the pause comes before each write and
                                        // is skipped for telegrams that are dropped because the
                                        // bus is closed.
                                        System.Threading.Thread.Sleep(_TelegramDelay);
                                        _UsbDevice.WriteGroupValue(tmpItem.Address, tmpItem.Value, MessagePriority.Normal);
                                    }
                                }
                            }
                            break;
                        }
                    }
                    catch (Exception ex2)
                    {
                        // An error on one telegram is logged and the loop continues with the next
                        // one.
                        OnDebugMessage?.Invoke("Error: Falcon Eib Wrapper ConsumerTask " + ex2.Message);
                        SimpleTrace.DebugError(ex2.ToString());
                    }
                } while (!_FalconTelegramQueue.IsAddingCompleted);
            }
            catch (ThreadAbortException thab)
            {
                OnDebugMessage?.Invoke("Error: Falcon Eib Wrapper ConsumerTask " + thab.Message);
                // Cancels the pending thread abort so it does not propagate out of this handler.
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                OnDebugMessage?.Invoke("Error: Falcon Eib Wrapper ConsumerTask " + ex.Message);
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        #region Public EIB requests
        /// <summary>
        /// Converts the group address and value into Falcon types, then either queues the write or
        /// pauses and writes it directly. It raises eisDataEvent as an internal event and returns a
        /// bus monitor frame as text. On any exception it logs and returns an empty string; an
        /// event already raised stays raised.
        /// </summary>
        public string EISSendData(byte[] grpAddr, EISData data)
        {
            string rawEMI2telegram = string.Empty;
            try
            {
                // Formats the raw address using the group address structure so that the
                // GroupAddress constructor can parse it.
                string grpAddrString = GAUtils.GroupAddressToString(grpAddr, _GrpAddressStructure);
                var grpAddr4Falcon = new GroupAddress(grpAddrString);
                
                var gv = GetGroupValueFromEisData(data);
                // Queued only when the queue exists and the setting is still on now; if the
                // setting was switched off after construction, writes go direct while the consumer
                // keeps waiting.
                if (_FalconTelegramQueue != null && AppFunctions.IsServer() && ServerConfigSettingsManager.Singleton.GetCYTEZAQueueTelegramsToSend()) {
                    _FalconTelegramQueue.Add(new FalconTelegram(grpAddr4Falcon, gv));
                }
                else  { 
                       // The direct path pauses before the write, which spaces back-to-back calls
                       // but also delays a single call.
                       Thread.Sleep(_TelegramDelay);
                       _UsbDevice.WriteGroupValue(grpAddr4Falcon, gv, MessagePriority.Normal); 
                      }

                // The source passed is the interface's own individual address, and true marks the
                // event as internal; the raw string is whatever was received last, not this write.
                OnEisDataEvent(_UsbDevice.InterfaceConfiguration.IndividualAddress.GetBytes(), data, grpAddr, true, LastReceivedRawDataString);

                // create telegram for bus monitor
                byte[] emi2telegram = new byte[9 + (data.AsByteArray().Length - 1)];

                // Value 0x11 is only a placeholder; it is replaced before conversion.
                emi2telegram[0] = 0x11;
                // For a one-byte value the frame length is 9 + (1 - 1) = 9; for three EIS bytes it
                // is 9 + 2 = 11.
                emi2telegram[1] = 0x0C; // Fixed to 12 Bytes telegram

                // 2 bytes: source address
                emi2telegram[2] = 0x00;
                // Source address is left zero; the converter receives the frame as built here.
                emi2telegram[3] = 0x00;

                // 2 bytes: destination group address
                emi2telegram[4] = grpAddr[0];
                // The group address bytes are copied unchanged from the caller's array, so grpAddr
                // must have at least two bytes.
                emi2telegram[5] = grpAddr[1];

                // The low bits carry the EIS byte count: one byte gives 0xE0 | 1 = 0xE1, three
                // bytes give 0xE3.
                emi2telegram[6] = (byte)(0xE0 | data.AsByteArray().Length);

                emi2telegram[7] = 0x00;
                // The first EIS byte is merged into the same byte as 0x80, so a boolean value of 1
                // gives 0x81.
                emi2telegram[8] = (byte)(0x80 | data.AsByteArray()[0]);

                // Remaining EIS bytes follow from index 9, e.g. bytes [0x00, 0x0C, 0x1A] put 0x0C
                // at 9 and 0x1A at 10.
                for (int k = 1; k < data.AsByteArray().Length; k++)
                    emi2telegram[8 + k] = data.AsByteArray()[k];

                // The first byte is set to its final value only here, just before the conversion
                // to cEMI text.
                emi2telegram[0] = (byte)(0x2E);
                rawEMI2telegram = EMITelegramConverter.EMI2ToCEMI(emi2telegram);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return rawEMI2telegram;
        }

        /// <summary>
        /// Maps EISData onto a Falcon GroupValue; it is the inverse of GetEisDataBytes. Small types
        /// pass one byte together with a width, and other types drop the leading header byte. It
        /// returns null for empty data or when conversion throws.
        /// </summary>
        private GroupValue GetGroupValueFromEisData(EISData data)
        {
            GroupValue gv = null;
            try
            {
                switch (data.DtpType)
                {
                    case DatapointType.Boolean:
                        gv = new GroupValue(data.AsBool());
                        break;
                    case DatapointType.Bit1Controlled:
                        // The three small types pass the single byte with 3, 4 or 6 as the second
                        // argument to the GroupValue constructor.
                        gv = new GroupValue(data.AsByte(), 3);
                        break;
                    case DatapointType.Bit3Controlled:
                        gv = new GroupValue(data.AsByte(), 4);
                        break;
                    case DatapointType.StatusMode:
                        gv = new GroupValue(data.AsByte(), 6);
                        break;
                    default:
                        // Multi-byte EIS data starts with a header byte that is not part of the
                        // value, e.g. [0x00, 0x0C, 0x1A] becomes the value [0x0C, 0x1A].
                        if (data.AsByteArray().Length > 1)
                        {
                            byte[] resultBytes = new byte[data.AsByteArray().Length - 1];
                            for (int i = 0; i < resultBytes.Length; i++)
                                resultBytes[i] = data.AsByteArray()[i + 1];

                            gv = new GroupValue(resultBytes);
                        }
                        else if (data.AsByteArray().Length == 1)
                            gv = new GroupValue(data.AsByteArray()[0]);
                        break;
                }
            }
            catch (Exception ex) {
                SimpleTrace.DebugError(ex.ToString());
            }

            return gv;
        }

        /// <summary>
        /// Stores the given delay for this and all later sends, including queued ones, and then
        /// sends. It returns true whenever EISSendData returns, even when that call logged an error
        /// and returned an empty string.
        /// </summary>
        public bool EISSendDataAndWaitForEIBConfirmation(byte[] srcAddr, byte[] grpAddr, EISData data, int nTelegramDelay, ref string RawTelegram)
        {
            _TelegramDelay = nTelegramDelay;

            RawTelegram = EISSendData(grpAddr, data);

            return true;
        }

        public byte[] ReadDeviceMemory(byte[] physAddr, byte[] memoryPos, byte length)
        {
            // Always throws; this interface offers no memory reads.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Issues a read request and then waits up to a fixed 50 ms for a group value at the same
        /// address. It returns null on timeout, on a null result or when an exception happens
        /// before the value is converted. RawTelegram is written only after a value arrives;
        /// otherwise it keeps the caller's value.
        /// </summary>
        public EISData requestValue(byte[] grpAddr, ref string RawTelegram)
        {
            EISData eisData = null;

            try
            {
                string grpAddrString = GAUtils.GroupAddressToString(grpAddr, _GrpAddressStructure);
                GroupAddress grpAddr4Falcon = new GroupAddress(grpAddrString);

                _UsbDevice.RequestGroupValue(grpAddr4Falcon, MessagePriority.Normal);

                sw.Start();
                // Waits for the next value from the address; the 50 ms wait is separate from
                // _TelegramDelay.
                Task<GroupValue> rcvValue = _UsbDevice.ReadGroupValueAsync(grpAddr4Falcon, MessagePriority.Normal, CancellationToken.None);
                rcvValue.Wait(50);
                if (!rcvValue.IsCompleted)
                {
                    return null;
                }
                sw.Stop();
                var timer = sw.ElapsedMilliseconds;
                sw.Reset();

                if (rcvValue.Result == null)
                {
                    return null;
                }

                // Adds the EIS header byte for values longer than one byte, so EISData gets the
                // layout that GetGroupValueFromEisData expects.
                byte[] eisDataBytes = GetEisDataBytes(rcvValue.Result.Value);

                eisData = new EISData(eisDataBytes);

                // Constuct EMI2 GroupRead request - (goes from BCU to device)
                byte[] emi2telegram = new byte[9];

                emi2telegram[0] = 0x11;
                emi2telegram[1] = 0x0C; // Fixed to 12 Bytes telegram

                // 2 bytes: source address
                emi2telegram[2] = 0x00;
                emi2telegram[3] = 0x00;

                // 2 bytes: destination group address
                emi2telegram[4] = grpAddr[0];
                emi2telegram[5] = grpAddr[1];

                // Fixed at 0xE1 for one byte of payload, with a zero in byte 8, unlike the
                // value-dependent byte in EISSendData.
                emi2telegram[6] = 0xE1;

                emi2telegram[7] = 0x00;
                emi2telegram[8] = 0x00;

                emi2telegram[0] = (byte)(0x2E);

                RawTelegram = EMITelegramConverter.EMI2ToCEMI(emi2telegram);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return eisData;
        }

        /// <summary>
        /// Stops any previous device, builds the bus object and connects, then loads group and
        /// device security if a key is configured. Every exception, including the missing-device
        /// one thrown below, is caught at the end and only logged, so callers learn about failure
        /// through OnDebugMessage and BCUStateChangedEvent, not through an exception.
        /// </summary>
        public void Start(bool bReconnect = false)
        {
            try
            {
                // Disposes and unsubscribes any earlier bus first, so two bus objects never exist
                // at the same time.
                Stop();

                OnDebugMessage?.Invoke("Start Cyteza Usb driver . . .");

                if (UsbParams == null)
                {
                    // The as cast yields null for a non-USB connector string, and the next
                    // dereference then throws into the outer handler.
                    UsbParams = ConnectorParameters.FromConnectionString(_ConfigurationData.UsbConnectorString) as Cyteza.Falcon.Configuration.UsbConnectorParameters;

                    if (!string.IsNullOrEmpty(_ConfigurationData.USBSecurityKey))
                    {
                        // This load is waited for here, so it has finished before Connect runs;
                        // StartAsync awaits the same call.
                        Task.Run(() => UsbParams.LoadSecurityDataAsync(
                            CytezaFalconHelper.GetStreamFromString(_ConfigurationData.USBSecurityKey),
                            CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.USBKeyExportPwd))).GetAwaiter().GetResult();
                    }
                }
                OnDebugMessage?.Invoke(bReconnect ? "Reconnect to CYTEZA Usb Devcie - " + UsbParams.ToConnectionString()
                                : "Connect to CYTEZA Usb Device - " + UsbParams.ToConnectionString());
          
                // In the editor, or when reconnecting, the bus is created without checking that
                // the device is attached; otherwise the device path must match one of the attached
                // devices.
                if (AppFunctions.IsEditor() | bReconnect)
                {
                    _UsbDevice = new CytezaBus(UsbParams);
                }
                else
                {
                    OnDebugMessage?.Invoke("Info: Serarch Usb Device " + UsbParams.Name);

                    IEnumerable<Cyteza.Falcon.Discovery.UsbDeviceDiscoveryResult> devices = CytezaBus.GetAttachedUsbDevices();
                    Cyteza.Falcon.Discovery.UsbDeviceDiscoveryResult device =
                       devices.FirstOrDefault(x => x.DevicePath.Equals(UsbParams.DevicePath));

                    if (device != null) {
                        OnDebugMessage?.Invoke("Info: Cyteza USB Device found -> " + device.DevicePath);

                        _UsbDevice = new CytezaBus(UsbParams);
                    }
                }

                if (_UsbDevice != null)
                {
                    // Each handler is removed before it is added, so repeated starts on the same
                    // object do not subscribe twice.
                    _UsbDevice.ConnectionStateChanged -= _UsbDevice_ConnectionStateChanged;
                    _UsbDevice.ConnectionStateChanged += _UsbDevice_ConnectionStateChanged;

                    _UsbDevice.GroupMessageReceived -= _UsbDevice_GroupMessageReceived;
                    _UsbDevice.GroupMessageReceived += _UsbDevice_GroupMessageReceived;
                    _UsbDevice.CytezaMessageReceived -= _UsbDevice_CytezaMessageReceived;
                    _UsbDevice.CytezaMessageReceived += _UsbDevice_CytezaMessageReceived;
                }

                bool successfullOpened = false;
                if (_UsbDevice != null)
                {
                    try
                    {
                        try
                        {
                            // Security objects are loaded only after Connect, because device
                            // security needs the interface's individual address.
                            _UsbDevice.Connect();

                            if (!string.IsNullOrEmpty(_ConfigurationData.USBSecurityKey))
                            {
                                _UsbDevice.GroupCommunicationSecurity = Cyteza.Falcon.DataSecurity.GroupCommunicationSecurity.Load(
                                    CytezaFalconHelper.GetStreamFromString(_ConfigurationData.USBSecurityKey),
                                    CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.USBKeyExportPwd));
                                _UsbDevice.DeviceCommunicationSecurity = Cyteza.Falcon.DataSecurity.DeviceCommunicationSecurity.Load(
                                   CytezaFalconHelper.GetStreamFromString(_ConfigurationData.USBSecurityKey),
                                   CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.USBKeyExportPwd),
                                   _UsbDevice.InterfaceConfiguration.IndividualAddress);
                            }

                            // Success is judged from the reported state after Connect, not just
                            // from the absence of an exception.
                            successfullOpened = ((_UsbDevice.ConnectionState == BusConnectionState.Open));
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.DebugError("USB DEVICE CONNECT FAILED");
                            OnDebugMessage?.Invoke("Error: Falcon USB Wrapper -> Start -> Usb device connect failed: " + ex.Message);
                        }
                    }
                    catch (Exception ex2)
                    {
                        SimpleTrace.DebugError(ex2.ToString());
                    }
                    finally
                    {
                        if (!successfullOpened)
                        {
                            OnDebugMessage?.Invoke("Error: Usb device connect failed");
                            // On failure Stop disposes the bus and sets it to null, so _started
                            // becomes false and direct sends fail until the next start.
                            Stop();
                        }
                        else { OnDebugMessage?.Invoke("Cyteza Usb Device sucessfully opened"); }
                    }
                }
                else
                {
                    OnDebugMessage?.Invoke("Error: Usb Device \"" + UsbParams.DevicePath + "\" nicht gefunden");
                    // No matching device was found; this exception is caught by the handler at the
                    // end of this method.
                    throw new Exception("Sie müssen ein vorhandenes USB-Gerät auswählen!");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                OnDebugMessage?.Invoke("Error: Connecting CYTEZA USB device failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same steps as Start but awaits the security load and the connect instead of
        /// blocking on them; CheckConnectAsync calls it with bReconnect false.
        /// </summary>
        private async Task StartAsync(bool bReconnect = false)
        {
            try
            {
                Stop();

                OnDebugMessage?.Invoke("Start Cyteza Usb driver . . .");

                if (UsbParams == null)
                {
                    UsbParams = ConnectorParameters.FromConnectionString(_ConfigurationData.UsbConnectorString) as Cyteza.Falcon.Configuration.UsbConnectorParameters;

                    if(!string.IsNullOrEmpty(_ConfigurationData.USBSecurityKey))
                    {
                        await UsbParams.LoadSecurityDataAsync(
                            CytezaFalconHelper.GetStreamFromString(_ConfigurationData.USBSecurityKey),
                            CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.USBKeyExportPwd));
                    }
                }
                OnDebugMessage?.Invoke(bReconnect ? "Reconnect to CYTEZA Usb Devcie - " + UsbParams.ToConnectionString()
                                : "Connect to CYTEZA Usb Device - " + UsbParams.ToConnectionString());


                // Same rule as Start: the editor or a reconnect skips the device lookup.
                if (AppFunctions.IsEditor() | bReconnect)
                {
                    _UsbDevice = new CytezaBus(UsbParams);
                }
                else
                {
                    OnDebugMessage?.Invoke("Info: Serarch Usb Device " + UsbParams.Name);

                    IEnumerable<Cyteza.Falcon.Discovery.UsbDeviceDiscoveryResult> devices = CytezaBus.GetAttachedUsbDevices();
                    Cyteza.Falcon.Discovery.UsbDeviceDiscoveryResult device =
                       devices.FirstOrDefault(x => x.DevicePath.Equals(UsbParams.DevicePath));

                    if (device != null)
                    {
                        OnDebugMessage?.Invoke("Info: Cyteza USB Device found -> " + device.DevicePath);

                        _UsbDevice = new CytezaBus(UsbParams);
                    }
                }

                if (_UsbDevice != null)
                {
                    _UsbDevice.ConnectionStateChanged -= _UsbDevice_ConnectionStateChanged;
                    _UsbDevice.ConnectionStateChanged += _UsbDevice_ConnectionStateChanged;

                    _UsbDevice.GroupMessageReceived -= _UsbDevice_GroupMessageReceived;
                    _UsbDevice.GroupMessageReceived += _UsbDevice_GroupMessageReceived;
                    _UsbDevice.CytezaMessageReceived -= _UsbDevice_CytezaMessageReceived;
                    _UsbDevice.CytezaMessageReceived += _UsbDevice_CytezaMessageReceived;
                }

                bool successfullOpened = false;
                if (_UsbDevice != null)
                {
                    try
                    {
                        try
                        {
                            // Connects asynchronously; the security loading and the state check
                            // below run only after this completes.
                            await _UsbDevice.ConnectAsync();

                            if (!string.IsNullOrEmpty(_ConfigurationData.USBSecurityKey))
                            {
                                _UsbDevice.GroupCommunicationSecurity = Cyteza.Falcon.DataSecurity.GroupCommunicationSecurity.Load(
                                    CytezaFalconHelper.GetStreamFromString(_ConfigurationData.USBSecurityKey),
                                    CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.USBKeyExportPwd));
                                _UsbDevice.DeviceCommunicationSecurity = Cyteza.Falcon.DataSecurity.DeviceCommunicationSecurity.Load(
                                   CytezaFalconHelper.GetStreamFromString(_ConfigurationData.USBSecurityKey),
                                   CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.USBKeyExportPwd),
                                   _UsbDevice.InterfaceConfiguration.IndividualAddress);
                            }

                            successfullOpened = ((_UsbDevice.ConnectionState == BusConnectionState.Open));
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.DebugError("USB DEVICE CONNECT FAILED");
                            OnDebugMessage?.Invoke("Error: Falcon USB Wrapper -> Start -> Usb device connect failed: " + ex.Message);
                        }
                    }
                    catch (Exception ex2)
                    {
                        SimpleTrace.DebugError(ex2.ToString());
                    }
                    finally
                    {
                        if (!successfullOpened)
                        {
                            OnDebugMessage?.Invoke("Error: Usb device connect failed");
                            Stop();
                        }
                        else { OnDebugMessage?.Invoke("Cyteza Usb Device sucessfully opened"); }
                    }
                }
                else
                {
                    OnDebugMessage?.Invoke("Error: Usb Device \"" + UsbParams.DevicePath + "\" nicht gefunden");
                    throw new Exception("Sie müssen ein vorhandenes USB-Gerät auswählen!");
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                OnDebugMessage?.Invoke("Error: Connecting CYTEZA USB device failed: " + ex.Message);
            }
        }


        /// <summary>
        /// Stores the raw bytes as uppercase hex without separators, e.g. bytes 0x29 0x00 become
        /// "2900". A failure is logged and the previous string is kept.
        /// </summary>
        private void _UsbDevice_CytezaMessageReceived(object sender, CytezaMessageEventArgs e)
        {
            try
            {
                LastReceivedRawDataString = BitConverter.ToString(e.RawMessage.ToArray()).Replace("-", "");
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Converts each group message into an EISData event with bIntern false, so listeners can
        /// tell received traffic from the wrapper's own sends. A read request produces empty
        /// EISData; writes and responses carry the converted value.
        /// </summary>
        private void _UsbDevice_GroupMessageReceived(object sender, GroupEventArgs e)
        {
            try
            {
                // Ignore package with 0.0.0 source address, as those devices are unable to send valid telegram
                // hence they will be filtered out anyway.
                if(e.SourceAddress.ToString().Equals("0.0.0"))
                    return;

                // re-pack in order to recall event of Eistool
                EIBGroupAddr grpAddr = EIBGroupAddr.Create(e.DestinationAddress.ToString());
                // The fourth argument is passed as zero, and the three address parts come from the
                // source address.
                EIBPhysAddr  physAddr = EIBPhysAddr.Create(e.SourceAddress.AreaAddress,
                                                        e.SourceAddress.LineAddress,
                                                        e.SourceAddress.DeviceAddress,
                                                        0);

                EISData eisData = null;
                // If event only "read" request, then set empty EIS Data
                if (e.EventType == GroupEventType.ValueRead)
                {
                    eisData = new EISData();
                }
                else
                {
                    byte[] eisDataBytes = GetEisDataBytes(e.Value.Value);
                    eisData = new EISData(eisDataBytes);
                }
                bool bIntern = false;
                // The raw string attached is the one stored by the last CytezaMessageReceived
                // call.
                OnEisDataEvent(physAddr.DeviceAddr, eisData, grpAddr.Addr, bIntern, LastReceivedRawDataString);
            }
            catch (Exception ex)
            {
                OnDebugMessage?.Invoke("Error: GroupValueRecieved " + ex.Message);
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Prepends one zero header byte to multi-byte values, e.g. [0x0C, 0x1A] gives [0x00, 0x0C,
        /// 0x1A], and copies a single byte unchanged. It returns null for an empty array, or for a
        /// null array after the exception is logged.
        /// </summary>
        private byte[] GetEisDataBytes(byte[] grpValueBytes)
        {
            byte[] eisDataBytes = null;
            try
            {
                if (grpValueBytes.Length > 1)
                {
                    eisDataBytes = new byte[grpValueBytes.Length + 1];

                    // add 6 bits to the head (helper telegram) of byte array
                    eisDataBytes[0] = 0;

                    // copy value bytes behind it
                    for (int i = 0; i < grpValueBytes.Length; i++)
                        eisDataBytes[i + 1] = grpValueBytes[i];
                }
                else if (grpValueBytes.Length == 1) { eisDataBytes = new byte[] { grpValueBytes[0] }; }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return eisDataBytes;
        }

        /// <summary>
        /// Raises eisDataEvent only when it has subscribers, always with null as the sixth
        /// argument.
        /// </summary>
        private void OnEisDataEvent(byte[] pa,
                           EISData data,
                           byte[] destGroupAddr,
                           bool bIntern,
                           string RawTelegram)
        {
            if (eisDataEvent != null)
                eisDataEvent(pa, data, destGroupAddr, bIntern, RawTelegram, null);
        }

        /// <summary>
        /// Maps the bus state onto BCUState and raises BCUStateChangedEvent. Open reports SERVER
        /// and Closed reports UNITIALIZED. Broken and Opening also report UNITIALIZED, because
        /// newState keeps its initial value in those cases. Any other state raises no event.
        /// </summary>
        private void _UsbDevice_ConnectionStateChanged(object sender, EventArgs e)
        {
            SimpleTrace.DebugError(String.Format("STATE CHANGED TO: {0}", _UsbDevice.ConnectionState));
            OnDebugMessage?.Invoke(String.Format("Info: Eib USB Wrapper -> ConnectionStateChanged -> Bus STATE CHANGED TO: {0}", _UsbDevice.ConnectionState));
            BCUState newState = BCUState.UNITIALIZED;
            switch (_UsbDevice.ConnectionState)
            {
                case BusConnectionState.Broken:
                    WasBroken = true;
                    if (BCUStateChangedEvent != null)
                        BCUStateChangedEvent(newState);
                    break;

                case BusConnectionState.Closed:
                    newState = BCUState.UNITIALIZED;
                    if (BCUStateChangedEvent != null)
                        BCUStateChangedEvent(newState);
                    break;
                case BusConnectionState.Open:
                    newState = BCUState.SERVER;
                    if (BCUStateChangedEvent != null)
                        BCUStateChangedEvent(newState);
                    break;
                case BusConnectionState.Opening:
                    if (BCUStateChangedEvent != null)
                        BCUStateChangedEvent(newState);
                    break;
            }
        }

        /// <summary>
        /// Reconnects only when there is no bus or it is not Open; with bReconnect false the device
        /// must be found among the attached devices unless running in the editor.
        /// </summary>
        public void CheckConnect()
        {
            try
            {
                if (_UsbDevice == null || _UsbDevice.ConnectionState != BusConnectionState.Open)
                {
                    OnDebugMessage?.Invoke(string.Format("Info: Eib USB Wrapper CheckConnect failed - Try to reconnect - bus state is {0}", _UsbDevice?.ConnectionState));

                    Start(false);
                }
                else { OnDebugMessage?.Invoke(string.Format("Info: Eib USB Wrapper CheckConnect succeeded - bus state is {0}", _UsbDevice?.ConnectionState)); }
            }
            catch (Exception ex)
            {
                OnDebugMessage?.Invoke("Error: CheckConnect " + ex.Message);
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Same check as CheckConnect, but reconnects through StartAsync.
        /// </summary>
        public async Task CheckConnectAsync()
        {
            try
            {
                if (_UsbDevice == null || _UsbDevice.ConnectionState != BusConnectionState.Open)
                {
                    OnDebugMessage?.Invoke(string.Format("Info: Eib USB Wrapper CheckConnect failed - Try to reconnect - bus state is {0}", _UsbDevice?.ConnectionState));

                    await StartAsync();
                }
                else { OnDebugMessage?.Invoke(string.Format("Info: Eib USB Wrapper CheckConnect succeeded - bus state is {0}", _UsbDevice?.ConnectionState)); }
            }
            catch (Exception ex)
            {
                OnDebugMessage?.Invoke("Error: CheckConnect " + ex.Message);
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Removes the state handler before Stop so the closing bus does not report state changes;
        /// Start subscribes it again.
        /// </summary>
        private void Restart()
        {
            OnDebugMessage?.Invoke("Info: Restart Cyteza Usb device.");

            _UsbDevice.ConnectionStateChanged -= new EventHandler<EventArgs>(_UsbDevice_ConnectionStateChanged);
            Stop();
            Start();
        }

        /// <summary>
        /// Does nothing when no bus exists, so it can be called repeatedly. Removing handlers with
        /// new delegate instances works because delegates compare by target and method. After this,
        /// _started is false and queued telegrams are dropped by the consumer.
        /// </summary>
        public void Stop()
        {
            if (_UsbDevice == null) { return; }

            _UsbDevice.ConnectionStateChanged -= new EventHandler<EventArgs>(_UsbDevice_ConnectionStateChanged);
            _UsbDevice.GroupMessageReceived -= new EventHandler<GroupEventArgs>(_UsbDevice_GroupMessageReceived);

            _UsbDevice.CytezaMessageReceived -= new EventHandler<CytezaMessageEventArgs>(_UsbDevice_CytezaMessageReceived);

            _UsbDevice?.Dispose();
            _UsbDevice = null;

            SimpleTrace.DebugError("S T O P");
            OnDebugMessage?.Invoke("Info: Falcon USB Wrapper -> Stop and dispose USB device");
        }

        /// <summary>
        /// The lock makes concurrent callers wait one after another. It returns true only if the
        /// event is signalled within timeInMs, and false on timeout or error.
        /// </summary>
        public bool WaitForSilentBus(int timeInMs)
        {
            bool signalReceived = false;

            try
            {
                lock (timeoutEvent)
                {
                    signalReceived = timeoutEvent.Wait(timeInMs);
                }
            }
            catch (Exception ex)
            {
                OnDebugMessage?.Invoke("Error: WaitForSilentBus " + ex.Message);
                SimpleTrace.DebugError(ex.ToString());
            }

            return signalReceived;
        }

        /// <summary>
        /// Writes true to the given address as a connection test. Every failure, including a
        /// missing bus, is logged and swallowed, so the returned task completes normally whether or
        /// not the write succeeded.
        /// </summary>
        public async Task AliveTestWriteAsync(string testGrpAddress)
        {
            try
            {
                await _UsbDevice.WriteGroupValueAsync(new GroupAddress(testGrpAddress), new GroupValue(true), MessagePriority.Normal, CancellationToken.None);
            }
            catch (Exception ex)
            {
                if (ex is Cyteza.Falcon.ConnectorException)
                {
                    OnDebugMessage?.Invoke(string.Format("Info: AliveTestAsync failed: {0}", (ex as ConnectorException).Cause));
                    SimpleTrace.Log(string.Format("CYTEZA - IP USB: AliveTestAsync failed: {0}", (ex as ConnectorException).Cause));
                }
                else
                {
                    if (ex is System.Net.Sockets.SocketException)
                    {
                        OnDebugMessage?.Invoke("Info: AliveTestAsync failed: " + ex.Message);
                        SimpleTrace.Log("CYTEZA - IP USB: AliveTestAsync failed: " + ex.Message);
                    }
                    else
                    {
                        OnDebugMessage?.Invoke("Info: AliveTestAsync failed: " + ex.Message);
                        SimpleTrace.Log("CYTEZA - IP USB: AliveTestAsync failed: " + ex.Message);
                    }
                }
            }
        }

        #endregion

        #region Public Section Destructur

        /// <summary>
        /// Stops the consumer before the bus, so telegrams still queued can be written while the
        /// device is open; StopConsumerThread blocks until the drain ends. Exceptions are logged
        /// and not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (QueueTelegramsToSend)
                {
                    StopConsumerThread();
                }
                Stop();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

    }
}
