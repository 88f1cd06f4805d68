/*
 * Bridges the application's EIS and byte-array telegram interface to a Falcon CytezaBus connection
 * over KNXnet/IP routing or tunneling. Setting ConfigurationData builds the connector parameters
 * and must happen before Start. Start creates the bus, attaches the three event handlers and
 * connects: synchronously for routing, on a background task for tunneling. Outgoing values go
 * through EISSendData, which converts EISData to a GroupValue and either writes it directly after
 * a delay or hands it to a consumer task that drains a blocking queue. Incoming group messages are
 * converted back into EISData and reported through eisDataEvent, together with the raw hex
 * captured by the raw-message handler. CheckConnect and CheckConnectAsync watch the connection and
 * rebuild the bus, and Dispose stops the queue consumer before stopping the bus.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;

using Sydefen.CYTEZA.Eibnet;
using Sydefen.CYTEZA.Configuration;
using System.Net;
using Cyteza.Falcon;
using Cyteza.Falcon.ManufacturerSdk;
using Cyteza.Falcon.Configuration;
using Cyteza.Falcon.DataSecurity;
using Cyteza.Falcon.KnxnetIp;
using System.Security;
using System.IO;
using Sydefen.Definitions;
using Sydefen.Utils.Cyteza;
using Sydefen.Utils.Settings;
using Sydefen.Utils;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Sydefen.Utils.Html;
using Cyteza.Falcon.Logging;
using static Sydefen.CYTEZA.ETSImport.ETSDef;
using System.Threading;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// EIBFalconEibnetWrapper provides connection to the CYTEZA bus via the Falcon SDK
    /// </summary>
    public class EIBFalconEibnetWrapper : SimpleEIBWrapperInterface, EIBRequestable
    {
        /// <summary>
        /// Fallback packed individual address, used when none is set or when ParseIndividualAddress
        /// cannot find two dots in its input.
        /// </summary>
        private const int DefaultIA = 0xFF0F;

        /// <summary>
        /// Local individual address packed as area&lt;&lt;12 + line&lt;&lt;8 + device. EISSendData
        /// and requestValue split it into a high and a low byte, so 0x1105 becomes {0x11, 0x05}.
        /// </summary>
        protected int _lLocalIndividualAddress = DefaultIA;
        protected int _Port = 0;
        protected System.Net.IPAddress _IpAddress = null;

        /// <summary>
        /// Selects the routing or tunneling path in Start, EISSendData, the group message filter,
        /// StartAsync and Dispose. Only the ConfigurationData setter sets it.
        /// </summary>
        protected bool _useRouting = false;

        public System.Net.IPAddress LocalIP = null;

        /// <summary>
        /// Setting this directly changes the source address used in rendered telegrams, but not the
        /// individual address already placed in the connector parameters.
        /// </summary>
        public int IndividualAddress { get { return _lLocalIndividualAddress; } set { _lLocalIndividualAddress = value; } }
        public int Port { get { return _Port; } set { _Port = value; } }

        public System.Net.IPAddress IpAddress { get { return _IpAddress; } set { _IpAddress = value; } }

        /// <summary>
        /// Read on every access: true only on a server whose settings enable auto reconnect. The
        /// tunneling branch of ConfigurationData uses this value for the connector's AutoReconnect.
        /// </summary>
        public bool _AutoReconnect { get { return (AppFunctions.IsServer() && ServerConfigSettingsManager.Singleton.GetUseAutoReconnect()); } }

        /// <summary>
        /// Current bus instance. Every Start and StartTunnelingAsync replaces it; CheckConnect and
        /// StopAsync set it to null, and Stop does so through a compare-exchange. Handlers are
        /// detached from an old instance before it is dropped, so its events stop reaching this
        /// wrapper.
        /// </summary>
        private CytezaBus _CytezaBus = null;
        private IpRoutingConnectorParameters _RouteConfigParams = null;
        private IpRoutingConnectorParameters _RouteSecureConfigParams = null;
        private IpTunnelingConnectorParameters _TunnelConfigParams = null;
        private IpTunnelingConnectorParameters _TunnelSecureConfigParams = null;
        /// <summary>
        /// The parameter object actually passed to new CytezaBus. The routing branches point it at
        /// _RouteSecureConfigParams; the tunneling branch points it at a fresh
        /// IpTunnelingConnectorParameters.
        /// </summary>
        private ConnectorParameters _BusConfigParams = null;
        /// <summary>
        /// Kept so Start and StartTunnelingAsync can reload the security key files after the bus is
        /// created. The setter must run before either of them.
        /// </summary>
        private CYTEZAInterfaceConfigurationData _ConfigurationData = null;
        private Task _ConsumerTask = null;

        /// <summary>
        /// Created only when QueueTelegramsToSend is true at construction. While it is null,
        /// EISSendData takes the direct-write path.
        /// </summary>
        private BlockingCollection<FalconTelegram> _FalconTelegramQueue = null;

        /// <summary>
        /// Group address notation passed to GAUtils.GroupAddressToString. It stays eUnknown with
        /// the parameterless constructor.
        /// </summary>
        private GroupAddressStructure _GrpAddressStructure = GroupAddressStructure.eUnknown;
        private CancellationTokenSource _CancellationTokenSource = null;

        /// <summary>
        /// Set-only: translates the configuration into connector parameters and into the IpAddress,
        /// Port and IndividualAddress properties. Any key-file load runs here and blocks the
        /// caller, so an exception from the load surfaces from the assignment itself. A malformed
        /// IP address or individual address also throws here, through IPAddress.Parse or
        /// ParseIndividualAddress.
        /// </summary>
        public CYTEZAInterfaceConfigurationData ConfigurationData
        {
            set
            {
                _ConfigurationData = value;

                if(string.IsNullOrEmpty(value.LocalIpAddress) == false)
                {
                    if (value.LocalIpAddress != "127.0.0.1")
                        LocalIP = System.Net.IPAddress.Parse(value.LocalIpAddress);
                }

                // KNXnet/IP Routing 
                if (value.ConfigType == Sydefen.Definitions.CYTEZA.CYTEZAConfigType.KNXNET_IP_ROUTING)
                {
                    _useRouting = true;

                    string sMulticastIPAdress = value.RoutingIPAddress;
                    _RoutingCYTEZAAddress = value.RoutingCYTEZAAddress;
                    // This Falcon IndividualAddress, built from the routing address string, is the
                    // source address of all three routing connector variants below.
                    var sourceAddress = new IndividualAddress(value.RoutingCYTEZAAddress);

                    // Three routing variants are tried in order: a backbone key wins over a
                    // keyring file, and with neither the connector is plain. All three use port
                    // 3671, the standard KNXnet/IP port, whatever RoutingPort holds; RoutingPort
                    // only feeds the Port property.
                    if (string.IsNullOrEmpty(value.RouteBackboneKey) == false)
                    {
                        // The helper turns the backbone key string into bytes, which are wrapped
                        // in an EncryptedBuffer. Only this variant sets AutoReconnect and disables
                        // IP system broadcast.
                        byte[] backboneKey = Sydefen.Utils.Cyteza.CytezaFalconHelper.GetByteArrayFromString(value.RouteBackboneKey);
                        EncryptedBuffer encryptedBuffer = new EncryptedBuffer(backboneKey);

                        _RouteSecureConfigParams = new IpRoutingConnectorParameters(System.Net.IPAddress.Parse(sMulticastIPAdress), sourceAddress, LocalIP)
                        {
                            AutoReconnect = true,
                            BackboneKey = encryptedBuffer,
                            EnableIPSystemBroadcast = false,
                            IpPort = 3671,
                        };

                        _BusConfigParams = (ConnectorParameters)_RouteSecureConfigParams;
                    }
                    else if (string.IsNullOrEmpty(value.RoutingSecurityKey) == false)
                    {
                        // Keyring variant: the keyring stream and export password come from the
                        // configuration strings, and Start later loads the same file again into
                        // the bus's group and device security. Running the load through Task.Run
                        // means the blocking GetResult does not depend on the caller's
                        // synchronization context.
                        _RouteSecureConfigParams = new IpRoutingConnectorParameters(System.Net.IPAddress.Parse(sMulticastIPAdress), sourceAddress, LocalIP);
                        _RouteSecureConfigParams.IpPort = 3671;

                        // Waited for, so the keys are loaded before Start connects.
                        Task.Run(() => _RouteSecureConfigParams.LoadSecurityDataAsync(Sydefen.Utils.Cyteza.CytezaFalconHelper.GetStreamFromString(value.RoutingSecurityKey),
                            Sydefen.Utils.Cyteza.CytezaFalconHelper.GetSecureStringFromString(value.RoutingKeyExportPwd))).GetAwaiter().GetResult();

                        _BusConfigParams = (ConnectorParameters)_RouteSecureConfigParams;
                    }
                    else
                    {
                        _RouteSecureConfigParams = new IpRoutingConnectorParameters(System.Net.IPAddress.Parse(sMulticastIPAdress), sourceAddress, LocalIP);
                        _RouteSecureConfigParams.IpPort = 3671;                        
                        _BusConfigParams = (ConnectorParameters)_RouteSecureConfigParams;
                    }

                    // Port, IpAddress and IndividualAddress mirror the routing settings. IpAddress
                    // appears in log lines, and IndividualAddress becomes the source of rendered
                    // telegrams; for example "1.1.5" yields 0x1105.
                    Port = value.RoutingPort;
                    IpAddress = System.Net.IPAddress.Parse(value.RoutingIPAddress);
                    IndividualAddress = ParseIndividualAddress(value.RoutingCYTEZAAddress);
                }
                // KNXnet/IP Tunneling
                else if (value.ConfigType == Sydefen.Definitions.CYTEZA.CYTEZAConfigType.KNXNET_IP_TUNNELING || value.ConfigType == Sydefen.Definitions.CYTEZA.CYTEZAConfigType.KNXNET_IP_TUNNELING_2)
                {
                    // Two tunneling profiles share this code; the fields ending in _2 are read for
                    // KNXNET_IP_TUNNELING_2.
                    string sIndividualAddress = string.Empty;
                    bool bUseNat = false;
                    bool autoReconnect = false;
                    // Placeholder protocol value; each of the two profile branches below
                    // overwrites it.
                    IpProtocol protocolType = (IpProtocol)0;
                    bool bPromiscousMode = false;
                    
                    _useRouting = false;

                    if (value.ConfigType == Sydefen.Definitions.CYTEZA.CYTEZAConfigType.KNXNET_IP_TUNNELING)
                    {
                        sIndividualAddress = value.TunnelingIndividualAddress;
                        Port = value.TunnelingPort;
                        IpAddress = System.Net.IPAddress.Parse(value.TunnelingIPAddress);
                        IndividualAddress = ParseIndividualAddress(sIndividualAddress);
                        bUseNat = value.TunnelingUseNAT;
                        autoReconnect = value.AutoReconnect;
                        protocolType = value.IpProtocolType;
                        bPromiscousMode = value.PromiscousMode;
                    }
                    else
                    {
                        sIndividualAddress = value.TunnelingIndividualAddress_2;
                        Port = value.TunnelingPort_2;
                        IpAddress = System.Net.IPAddress.Parse(value.TunnelingIPAddress_2);
                        IndividualAddress = ParseIndividualAddress(sIndividualAddress);
                        bUseNat = value.TunnelingUseNAT_2;
                        autoReconnect = value.AutoReconnect_2;
                        protocolType = value.IpProtocolType_2;
                        bPromiscousMode = value.PromiscousMode_2;
                    }

                    // The connector is built from IpAddress.ToString() and Port as just parsed.
                    // The Falcon parser parses its IndividualAddress again from the same string,
                    // separately from ParseIndividualAddress.
                    _BusConfigParams = new IpTunnelingConnectorParameters(IpAddress.ToString(), Port, protocolType, bUseNat);
                    ((IpTunnelingConnectorParameters)_BusConfigParams).IndividualAddress = Cyteza.Falcon.IndividualAddress.Parse(sIndividualAddress);
                    ((IpTunnelingConnectorParameters)_BusConfigParams).AutoReconnect = _AutoReconnect;
                    ((IpTunnelingConnectorParameters)_BusConfigParams).PromiscuousMode = bPromiscousMode;
                    // Waited for, so the keys are loaded before Start connects.
                    if (string.IsNullOrEmpty(value.TunnelSecurityKey) == false)
                        Task.Run(() => ((IpTunnelingConnectorParameters)_BusConfigParams).LoadSecurityDataAsync(Sydefen.Utils.Cyteza.CytezaFalconHelper.GetStreamFromString(value.TunnelSecurityKey), Sydefen.Utils.Cyteza.CytezaFalconHelper.GetSecureStringFromString(value.TunnelingKeyExportPwd ?? string.Empty))).GetAwaiter().GetResult();
                }
            }
        }
             
        /// <summary>
        /// Leaves the group address structure at eUnknown and Falcon logging untouched. The queue
        /// and consumer task exist only if queuing is enabled at this moment; a later change of the
        /// setting does not create them.
        /// </summary>
        public EIBFalconEibnetWrapper()
        {
            if (QueueTelegramsToSend)
            {
                _FalconTelegramQueue = new BlockingCollection<FalconTelegram>();
                StartConsumerThread();
            }
        }

        /// <summary>
        /// Same queue setup as the parameterless constructor, plus the group address notation used
        /// to turn byte addresses into strings.
        /// </summary>
        public EIBFalconEibnetWrapper(GroupAddressStructure grpAddressStructure)
        {
            // disable falcon sdk logging
            Logger.Factory = new NullLoggerFactory();

            if (QueueTelegramsToSend)
            {
                _FalconTelegramQueue = new BlockingCollection<FalconTelegram>();
                StartConsumerThread();
            }

            _GrpAddressStructure = grpAddressStructure;
        }

        /// <summary>
        /// Re-reads the server check and the setting on each access. Dispose consults it again to
        /// decide whether to stop the consumer.
        /// </summary>
        public bool QueueTelegramsToSend => AppFunctions.IsServer() && ServerConfigSettingsManager.Singleton.GetCYTEZAQueueTelegramsToSend();

        private void StartConsumerThread()
        {
            OnDebugMessage?.Invoke("Info: Falcon Eib Wrapper Consumer Thread");
            // LongRunning requests a dedicated thread, since ConsumerTask blocks on Take for the
            // wrapper's whole lifetime.
            _ConsumerTask = Task.Factory.StartNew(ConsumerTask, TaskCreationOptions.LongRunning);
        }

        private void StopConsumerThread()
        {
            OnDebugMessage?.Invoke("Info: Falcon Eib Wrapper Consumer Thread");
            // CompleteAdding lets the consumer drain what is left and exit. Wait then blocks the
            // caller until it has, so Dispose moves on only after queued telegrams are written or
            // dropped.
            _FalconTelegramQueue.CompleteAdding();
            _ConsumerTask.Wait();
        }

        /// <summary>
        /// Single consumer of the telegram queue. Each item is written only while the bus is
        /// connected, otherwise it is dropped, and each item is followed by a _TelegramDelay pause.
        /// Queued writes are therefore spaced at least that far apart; at 50 ms that is at most 20
        /// writes per second.
        /// </summary>
        private void ConsumerTask()
        {
            try
            {
                do
                {
                    // Take blocks until an item arrives. If CompleteAdding is called while the
                    // queue is empty, Take throws InvalidOperationException; the inner catch logs
                    // it, and the loop condition then ends the loop.
                    FalconTelegram telegram = _FalconTelegramQueue.Take();

                    try
                    {
                        if (_started)
                        {
                            _CytezaBus.WriteGroupValue(telegram.Address, telegram.Value, MessagePriority.Low);
                        }

                        Thread.Sleep(_TelegramDelay);

                        // After CompleteAdding, the rest of the queue is drained in one pass,
                        // pausing before each write, and the loop is then left with break.
                        if (_FalconTelegramQueue.IsAddingCompleted)
                        {
                            if (_FalconTelegramQueue.IsCompleted == false)
                            {
                                var ret = _FalconTelegramQueue.GetConsumingEnumerable();
                                foreach (var el in ret)
                                {
                                    if (_started)
                                    {
                                        Thread.Sleep(_TelegramDelay);
                                        _CytezaBus.WriteGroupValue(el.Address, el.Value, MessagePriority.Low);
                                    }
                                }
                            }

                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing write is logged and the loop continues, so one bad telegram
                        // does not stop the consumer.
                        OnDebugMessage?.Invoke("Error: Falcon Eib Wrapper ConsumerTask " + e.Message);

                        SimpleTrace.DebugError(e.ToString());
                    }
                }
                while (_FalconTelegramQueue.IsAddingCompleted == false);
            }
            catch (ThreadAbortException tai)
            {
                OnDebugMessage?.Invoke("Error: Falcon Eib Wrapper ConsumerTask " + tai.Message);

                // ResetAbort cancels the automatic rethrow that a ThreadAbortException would
                // otherwise cause at the end of this catch block.
                Thread.ResetAbort();
            }
            catch (Exception e)
            {
                OnDebugMessage?.Invoke("Error: Falcon Eib Wrapper ConsumerTask " + e.Message);

                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// Of these events, this class raises eisDataEvent, BCUStateChangedEvent, L_Data_reqEvent
        /// and OnDebugMessage.
        /// </summary>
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

        /// <summary>
        /// Sends Data to a Group address.
        /// </summary>
        public string EISSendData(byte[] grpAddr, EISData data)
        {
            // The result is the hex string of the locally built telegram. It is empty when the bus
            // is not connected at entry or when anything throws, and in the first case nothing is
            // sent or reported.
            string rawTelegram = string.Empty;
            try
            {
                if (_started)
                {
                    // The byte address is rendered in the configured notation and parsed back as a
                    // Falcon GroupAddress.
                    string destinationGroupAddress = GAUtils.GroupAddressToString(grpAddr, _GrpAddressStructure);
                    var destGrpAddr = new GroupAddress(destinationGroupAddress);
                    var value = GetGroupValueFromEisData(data);

                    // Send by queue
                    if (_FalconTelegramQueue != null && AppFunctions.IsServer() && ServerConfigSettingsManager.Singleton.GetCYTEZAQueueTelegramsToSend())
                    {
                        // Queued path: EISSendData returns at once and the consumer task writes
                        // later, so a write error there never reaches this caller.
                        _FalconTelegramQueue.Add(new FalconTelegram(destGrpAddr, value));
                    }
                    else
                    {
                        // Direct path: the caller itself waits _TelegramDelay before each write,
                        // which spaces consecutive direct sends.
                        Thread.Sleep(_TelegramDelay);
                        _CytezaBus.WriteGroupValue(destGrpAddr, value, MessagePriority.Low);
                    }

                    // The local individual address split into high and low byte; for example
                    // 0xFF0F gives {0xFF, 0x0F}. It becomes the source of the packet used for the
                    // raw telegram and for the event.
                    byte[] ia = new byte[]
                    {
                        (byte)(_lLocalIndividualAddress >> 8),
                        (byte)(_lLocalIndividualAddress & 0xFF),
                    };

                    // The packet exists only to produce the raw telegram string. Its first
                    // argument is false here and true in requestValue.
                    EIBEibnetPacket packet = new EIBEibnetPacket(false, ia, grpAddr, data.AsByteArray());

                    // L_Data_reqEvent carries no arguments; it only signals that a send happened.
                    L_Data_reqEvent?.Invoke();


                    // Sydefen behavior for a llocal reqest value - read from eibnet driver the value - wait for confirmation (lconfirmation)
                    // The LConfirmation shows, if telegram is sended on the bus successfully - falcon not official behavior
                    // We simulate falcon correct behavior in these case 
                    if (_useRouting == false)
                    {
                        // Tunneling: the packet's cEMI telegram is rendered as it is.
                        rawTelegram = GetRawTelegramForSending(packet.Buffer.cEmiTel.GetRawTelegram());
                    }
                    else
                    {
                        // Routing: the cEMI service of the telegram is changed before rendering,
                        // so the raw string differs from the tunneling one.
                        Sydefen.CYTEZA.Eibnet.cEmiTelegram cemiTelegram = packet.Buffer.cEmiTel;
                        cemiTelegram.Service = Sydefen.CYTEZA.Eibnet.cEmiTelegram.cEmiService.LDataInd;
                        cemiTelegram.Service = Sydefen.CYTEZA.Eibnet.cEmiTelegram.cEmiService.LDataCon;
                        rawTelegram = GetRawTelegramForSending(cemiTelegram.GetRawTelegram());
                    }

                    // Reported to listeners with bIntern true and the local address as source.
                    // Received telegrams raise the same event with bIntern false.
                    OnEisDataEvent(ia, data, grpAddr, true, rawTelegram);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> EISSendData -> " + e.Message);
            }

            return rawTelegram;
        }

        /// <summary>
        /// Stores nTelegramDelay into the shared _TelegramDelay, so it also changes the spacing of
        /// later direct sends and of the consumer task. Returns false only when the bus is absent
        /// or not connected at entry. Otherwise it returns true with RawTelegram set from
        /// EISSendData, which is empty if that send threw.
        /// </summary>
        public bool EISSendDataAndWaitForEIBConfirmation(byte[] srcAddr, byte[] grpAddr, EISData data, int nTelegramDelay, ref string RawTelegram)
        {
            bool succ = true;

            _TelegramDelay = nTelegramDelay;

            if (_CytezaBus?.ConnectionState == BusConnectionState.Connected)
            {
                RawTelegram = EISSendData(grpAddr, data);
            }
            else
                succ = false;

            return succ;
        }

        /// <summary>
        /// Device memory is not read over KNXnet/IP, as over USB.
        /// </summary>
        public byte[] ReadDeviceMemory(byte[] physAddr, byte[] memoryPos, byte length)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sends a group read request and fills RawTelegram. It returns null at once, leaving
        /// RawTelegram unchanged, when the bus is missing or not connected.
        /// </summary>
        public EISData requestValue(byte[] grpAddr, ref string RawTelegram)
        {
            if (_CytezaBus == null)
                return null;

            if (_CytezaBus.ConnectionState != BusConnectionState.Connected)
                return null;

            EISData ret = null;

            try
            {
                if (_started)
                {
                    string destinationGroupAddress = GAUtils.GroupAddressToString(grpAddr, _GrpAddressStructure);
                    var destGrpAddr = new GroupAddress(destinationGroupAddress);
                    _CytezaBus.RequestGroupValue(destGrpAddr, MessagePriority.Low);

                    byte[] ia = new byte[]
                    {
                        (byte)(_lLocalIndividualAddress >> 8),
                        (byte)(_lLocalIndividualAddress & 0xFF),
                    };

                    // Built with the flag set and a single zero data byte, only to render
                    // RawTelegram.
                    EIBEibnetPacket packet = new EIBEibnetPacket(true, ia, grpAddr, new byte[1]);

                    var cemiTelegram = packet.Buffer.cEmiTel;
                    RawTelegram = GetRawTelegramForSending(packet.Buffer.cEmiTel.GetRawTelegram());
                }
            }
            catch (Exception e)
            {
                OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> requestValue -> " + e.Message);
            }

            return ret;
        }

        /// <summary>
        /// Records the bytes of the latest incoming message as hex without separators; for example
        /// {0x29, 0x00} becomes "2900". The group handler attaches whatever string is stored when
        /// it runs.
        /// </summary>
        void _conRouting_CytezaMessageReceived(object sender, CytezaMessageEventArgs obj)
        {
            try
            {
                byte[] RawTelegramData = obj.RawMessage.ToArray();
                LastReceivedRawDataString = BitConverter.ToString(RawTelegramData).Replace("-", "");
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// Maps bus states to BCU states: Connected gives SERVER and stops the connect stopwatch,
        /// while Connecting, Disconnected and Lost all report UNITIALIZED. Other states raise
        /// nothing. A sender that is not a CytezaBus throws inside the try and is only logged.
        /// </summary>
        void _conRouting_ConnectionStateChanged(object sender, EventArgs e)
        {
            try
            {
                SimpleTrace.DebugError($"STATE CHANGED TO: {(sender as CytezaBus)?.ConnectionState}");
                OnDebugMessage?.Invoke($"Connection state changed event was fired: {(sender as CytezaBus)?.ConnectionState}");

                var state = BCUState.UNITIALIZED;

                switch ((sender as CytezaBus).ConnectionState)
                {
                    case BusConnectionState.Connecting:
                        BCUStateChangedEvent?.Invoke(state);
                        break;

                    case BusConnectionState.Disconnected:
                        state = BCUState.UNITIALIZED;
                        BCUStateChangedEvent?.Invoke(state);
                        break;

                    case BusConnectionState.Connected:
                        sw.Stop();
                        state = BCUState.SERVER;
                        BCUStateChangedEvent?.Invoke(state);
                        break;

                    case BusConnectionState.Lost:
                        BCUStateChangedEvent?.Invoke(state);
                        break;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Converts each received group telegram into EISData and raises eisDataEvent with bIntern
        /// false.
        /// </summary>
        void _conRouting_GroupMessageReceived(object sender, Cyteza.Falcon.GroupEventArgs obj) 
        {
            try
            {
                if (_useRouting)
                {
                    // In routing mode, messages whose source reads "0.0.0" are dropped before any
                    // conversion.
                    if (obj.SourceAddress.ToString().Equals("0.0.0"))
                        return;
                }

                bool bLlocal = false;
                IndividualAddress sAddress = obj.SourceAddress;
                GroupAddress dAddress = obj.DestinationAddress;

                var eventType = obj.EventType;
                
                string sDestAddress = dAddress.ToString();
                EIBGroupAddr dstGrpAddr = EIBGroupAddr.Create(sDestAddress);
                // The source is built from the area, line and device numbers; listeners receive
                // its DeviceAddr as the physical address.
                EIBPhysAddr srcPhysAddr = EIBPhysAddr.Create(sAddress.AreaAddress, sAddress.LineAddress, sAddress.DeviceAddress, 0);
                EISData eisData = null;

                // A read request carries no value, so an empty EISData is reported. Writes and
                // responses go through GetEisDataBytes, which adds a leading zero to values of two
                // or more bytes.
                if (eventType == GroupEventType.ValueRead) 
                {
                    eisData = new EISData();
                }
                else
                {
                    byte[] eisDataBytes = GetEisDataBytes(obj.Value.Value);
                    eisData = new EISData(eisDataBytes);
                }

                
                // The raw string is the one last stored by the raw-message handler. The event type
                // name is passed along as text, for example "ValueRead".
                OnEisDataEvent(srcPhysAddr.DeviceAddr, eisData, dstGrpAddr.Addr, bLlocal, LastReceivedRawDataString, eventType.ToString());
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                OnDebugMessage?.Invoke("Error: GroupMessageRecieved -> " + e.Message);
            }
        }

        /// <summary>
        /// The single place where eisDataEvent is raised, for both sent and received telegrams.
        /// </summary>
        private void OnEisDataEvent(byte[] pa, EISData data, byte[] destGroupAddr, bool bIntern, string RawTelegram, string eventType = null)
        {
            if (eisDataEvent != null)
            {
                eisDataEvent(pa, data, destGroupAddr, bIntern, RawTelegram, eventType);
            }
        }

        /// <summary>
        /// True only while a bus exists and reports Connected. It gates sending, read requests and
        /// consumer writes.
        /// </summary>
        private bool _started
        {
            get
            {
                return _CytezaBus?.ConnectionState == BusConnectionState.Connected;
            }
        }

        /// <summary>
        /// Builds a new bus from _BusConfigParams, so ConfigurationData must have been set first.
        /// Routing connects synchronously on the calling thread. Tunneling connects on a
        /// thread-pool task, so Start returns before the outcome is known, and failures there reach
        /// only OnDebugMessage and the trace.
        /// </summary>
        public void Start(bool bReconnect = false)
        {
            try
            {
                // On reconnect, the old bus's handlers are detached before a new CytezaBus replaces
                // it.
                if(bReconnect)
                    Stop();

                // Only reports whether the SDK unlock succeeded; startup continues either way.
                OnDebugMessage?.Invoke(AppFunctions.FalconCytezaSdkUnlocked ? "Info: Falcon Eibnet Wrapper -> Cyteza Falcon SDK is unlocked" : "Warning: Falcon Eibnet Wrapper -> Cyteza Falcon SDK unlock failed");

                if (_useRouting)
                {
                    _CytezaBus = new CytezaBus(_BusConfigParams);

                    // For secure routing, the keyring is loaded into group and device security
                    // before Connect, with the configured routing address as the device identity.
                    if (_ConfigurationData.RoutingSecurityKey != null && _ConfigurationData.RoutingSecurityKey != string.Empty)
                    {
                        _CytezaBus.GroupCommunicationSecurity = GroupCommunicationSecurity.Load(Sydefen.Utils.Cyteza.CytezaFalconHelper.GetStreamFromString(_ConfigurationData.RoutingSecurityKey),
                        Sydefen.Utils.Cyteza.CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.RoutingKeyExportPwd));
                        _CytezaBus.DeviceCommunicationSecurity = DeviceCommunicationSecurity.Load(Sydefen.Utils.Cyteza.CytezaFalconHelper.GetStreamFromString(_ConfigurationData.RoutingSecurityKey),
                        Sydefen.Utils.Cyteza.CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.RoutingKeyExportPwd), new IndividualAddress(_ConfigurationData.RoutingCYTEZAAddress));
                    }

                    // Removing before adding keeps each handler subscribed once on this instance,
                    // even if this code runs twice for it.
                    _CytezaBus.CytezaMessageReceived -= new EventHandler<CytezaMessageEventArgs>(_conRouting_CytezaMessageReceived);
                    _CytezaBus.CytezaMessageReceived += new EventHandler<CytezaMessageEventArgs>(_conRouting_CytezaMessageReceived);

                    _CytezaBus.GroupMessageReceived -= new EventHandler<Cyteza.Falcon.GroupEventArgs>(_conRouting_GroupMessageReceived);
                    _CytezaBus.GroupMessageReceived += new EventHandler<Cyteza.Falcon.GroupEventArgs>(_conRouting_GroupMessageReceived);

                    _CytezaBus.ConnectionStateChanged -= new EventHandler<EventArgs>(_conRouting_ConnectionStateChanged);
                    _CytezaBus.ConnectionStateChanged += new EventHandler<EventArgs>(_conRouting_ConnectionStateChanged);

                    OnDebugMessage?.Invoke("Try to connect to Bus - " + _BusConfigParams.ToConnectionString());
                    _CytezaBus.Connect();
                    SimpleTrace.Info($@"EstablishConnection - Sending lifetime info");

                }
                else
                {
                    _CytezaBus = new CytezaBus(_BusConfigParams);

                    _CytezaBus.CytezaMessageReceived -= new EventHandler<CytezaMessageEventArgs>(_conRouting_CytezaMessageReceived);
                    _CytezaBus.CytezaMessageReceived += new EventHandler<CytezaMessageEventArgs>(_conRouting_CytezaMessageReceived);

                    _CytezaBus.GroupMessageReceived -= new EventHandler<Cyteza.Falcon.GroupEventArgs>(_conRouting_GroupMessageReceived);
                    _CytezaBus.GroupMessageReceived += new EventHandler<Cyteza.Falcon.GroupEventArgs>(_conRouting_GroupMessageReceived);

                    _CytezaBus.ConnectionStateChanged -= new EventHandler<EventArgs>(_conRouting_ConnectionStateChanged);
                    _CytezaBus.ConnectionStateChanged += new EventHandler<EventArgs>(_conRouting_ConnectionStateChanged);

                    Task.Run(() => 
                    {
                        try
                        {
                            OnDebugMessage?.Invoke("Try to connect to Bus - " + _BusConfigParams.ToConnectionString());

                            // The stopwatch times from here until the Connected state event stops
                            // it, or until the catch below stops it.
                            sw.Reset();
                            sw.Start();

                            _CytezaBus.Connect();

                            // Unlike routing, tunneling loads security after Connect. It uses the
                            // individual address from the live connection's InterfaceConfiguration
                            // as the device identity.
                            if (_ConfigurationData.TunnelSecurityKey != null && _ConfigurationData.TunnelSecurityKey != string.Empty)
                            {
                                _CytezaBus.GroupCommunicationSecurity = GroupCommunicationSecurity.Load(Sydefen.Utils.Cyteza.CytezaFalconHelper.GetStreamFromString(_ConfigurationData.TunnelSecurityKey),
                                    Sydefen.Utils.Cyteza.CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.TunnelingKeyExportPwd));
                                _CytezaBus.DeviceCommunicationSecurity = DeviceCommunicationSecurity.Load(Sydefen.Utils.Cyteza.CytezaFalconHelper.GetStreamFromString(_ConfigurationData.TunnelSecurityKey),
                                   Sydefen.Utils.Cyteza.CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.TunnelingKeyExportPwd), _CytezaBus.InterfaceConfiguration.IndividualAddress);
                            }

                            if (_CytezaBus.ConnectionState == BusConnectionState.Connected)
                            {
                                OnDebugMessage?.Invoke("Connect to Bus succeeded!");
                            }
                        }
                        catch (Exception ex)
                        {
                            sw.Stop();
                            sw.Reset();

                            // A failed connect disposes the bus. _CytezaBus still references it until
                            // the next Start or CheckConnect replaces it.
                            _CytezaBus?.Dispose();

                            SimpleTrace.DebugError(ex.ToString());
                            OnDebugMessage?.Invoke("Connect to bus fails: " + ex.Message);
                        }
                    });

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                OnDebugMessage?.Invoke("Error in EIBFalconEibnetWrapper occured: " + ex.Message);
            }
        }
        /// <summary>
        /// Detaches all three handlers at once so no further events reach this wrapper. It then
        /// hands disposal of the old bus to a thread-pool task and reports UNITIALIZED through
        /// SendLifeTimeInfo, so Stop returns before the bus is disposed.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (_CytezaBus != null)
                {
                    _CytezaBus.CytezaMessageReceived -= new EventHandler<CytezaMessageEventArgs>(_conRouting_CytezaMessageReceived);
                    _CytezaBus.GroupMessageReceived -= new EventHandler<Cyteza.Falcon.GroupEventArgs>(_conRouting_GroupMessageReceived);
                    _CytezaBus.ConnectionStateChanged -= new EventHandler<EventArgs>(_conRouting_ConnectionStateChanged);


                    // The local copy lets the task dispose exactly this bus. CompareExchange
                    // clears _CytezaBus only if it still holds that bus, so a bus created by Start
                    // right after Stop is kept. A bus already Disconnected is neither disposed nor
                    // cleared here.
                    var bus = _CytezaBus;
                    Task.Run(() =>
                    {
                        if (bus.ConnectionState != BusConnectionState.Disconnected)
                        {
                            // DisposeAsync is started but not awaited, so the field may be cleared
                            // before disposal finishes.
                            bus.DisposeAsync();
                            Interlocked.CompareExchange(ref _CytezaBus, null, bus);
                        }
                    });
                }

                SendLifeTimeInfo(false);

                OnDebugMessage?.Invoke("Info: Falcon Eibnet Wrapper -> Stopped");
            }
            catch (Exception e)
            {
                OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> Stop " + e.Message);
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private ArrayList valueWaiters = new ArrayList();
        private valueWaiter waiter = new valueWaiter();

        /// <summary>
        /// Pause in milliseconds before each write, shared by direct sends and the consumer. It
        /// defaults to 50, and EISSendDataAndWaitForEIBConfirmation overwrites it.
        /// </summary>
        int _TelegramDelay = 50;

        /// <summary>
        /// Written by the raw-message handler and read by the group-message handler; it starts
        /// empty.
        /// </summary>
        private string LastReceivedRawDataString = string.Empty;

        private CancellationToken cancellationToken = CancellationToken.None;

        private ResetEventInterface timeoutEvent = PlatformAbstractionFactory.CreateNewAutoResetEvent(false);

        /// <summary>
        /// Returns true if timeoutEvent is signaled within timeInMs and false on timeout. The lock
        /// makes concurrent callers wait one after another, each with its own timeout, so a second
        /// caller may wait longer than timeInMs in total.
        /// </summary>
        public bool WaitForSilentBus(int timeInMs)
        {
            lock (timeoutEvent)
            {
                return timeoutEvent.Wait(timeInMs);
            }
        }

        /// <summary>
        /// Copy of the routing individual address string from the configuration.
        /// </summary>
        private string _RoutingCYTEZAAddress = string.Empty;

        /// <summary>
        /// Health check with three outcomes. With no bus it calls Reconnect. A bus not in Connected
        /// is disposed synchronously, cleared and rebuilt. A Connected bus gets an alive write to
        /// grpAddress, and only a failed write forces Reconnect(true), which restarts even though
        /// the state still reads Connected.
        /// </summary>
        public void CheckConnect(string grpAddress)
        {
            try
            {
                if (_CytezaBus == null)
                {
                    OnDebugMessage?.Invoke("Info: Falcon Eibnet Wrapper -> Knxbus is null");
                    SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: CheckConnect -> Knxbus is null");
                    Reconnect();
                }
                else if(_CytezaBus != null && _CytezaBus.ConnectionState != BusConnectionState.Connected)
                {
                    SimpleTrace.Info($@"CYTEZA - IP {IpAddress}: CheckConnect -> connection state is {_CytezaBus?.ConnectionState} - reconnect started!");
                    SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: CheckConnect -> connection state is {_CytezaBus?.ConnectionState} - reconnect started!");
                    OnDebugMessage?.Invoke($"Info: Falcon Eibnet Wrapper -> CYTEZA bus connection state is {_CytezaBus?.ConnectionState} - reconnect started!");
                    try
                    {
                        // Disposed synchronously before Reconnect creates the replacement. If
                        // Dispose throws, the catch below logs it and no reconnect happens in this
                        // call.
                        _CytezaBus.Dispose();
                        _CytezaBus = null;
                        OnDebugMessage?.Invoke("Info: Falcon Eibnet Wrapper -> CheckConnect -> bus state broken -> disconnect cyteza bus");
                        Reconnect();
                    }
                    catch(Exception ex)
                    {
                        OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> CheckConnect " + ex.Message);
                        SimpleTrace.DebugError(ex.ToString());
                    }
                }
                else
                {
                    var noAcknowledge = false;
                    if(AliveTestWrite(grpAddress, out noAcknowledge) == false)
                    {
                        OnDebugMessage?.Invoke("CYTEZA alive test failed: Reconnect started");
                        SimpleTrace.Info("CYTEZA alive test failed: Reconnect started");
                        SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: CheckConnect -> CYTEZA alive test failed: Reconnect started - reconnect started!");
                        Reconnect(noAcknowledge);
                    }
                    else
                    {
                        SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: CheckConnect -> CYTEZA alive test succeeded!");
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> CheckConnect " + e.Message);
                SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: CheckConnect -> Exception {e.Message}");
            }
        }
        
        /// <summary>
        /// Restarts through Start(true) unless the bus is connected and bNoAck is false. With
        /// bNoAck true, as after a failed alive write, it restarts whatever state is reported.
        /// </summary>
        private void Reconnect(bool bNoAck = false)
        {
            try
            {
                if (bNoAck == false && _CytezaBus != null && _CytezaBus.ConnectionState == BusConnectionState.Connected)
                {
                    return;
                }
                else
                {
                    OnDebugMessage?.Invoke("Info: Falcon Eibnet Wrapper -> Reconnect");

                    Start(true);
                }
            }
            catch(Exception e)
            {
                OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> " + e.Message);
            }
        }
        /// <summary>
        /// Measures connect duration for tunneling. It is started in Start's background task and
        /// stopped by the Connected event or by a failed connect.
        /// </summary>
        Stopwatch sw = new Stopwatch();

        /// <summary>
        /// Writes the value 1 to the configured test address, or to "31/7/255" when none is set.
        /// Returns false when the bus is null (the result then has no value), when the write
        /// returns false, or when it throws.
        /// </summary>
        private bool AcknoledgeCheck()
        {
            var succ = true;

            try
            {
                GroupValue value = GetGroupValueFromEisData(new EISData((byte)1));
                var testGrpAddress = string.IsNullOrEmpty(_ConfigurationData.TestGrpAddress) ? "31/7/255" : _ConfigurationData.TestGrpAddress;

                var groupAddress = new Cyteza.Falcon.GroupAddress(testGrpAddress);
                bool? result = _CytezaBus?.WriteGroupValue(groupAddress, value, MessagePriority.Low);

                if (result.HasValue == false || result.Value == false)
                {
                    OnDebugMessage?.Invoke("Info: AcknoledgeCheck() failed (Cyteza bus connected, no acknowledgement)!");
                    succ = false;
                }
                else
                {
                    succ = true;
                }
            }
            catch(Exception ex)
            {
                succ = false;
                OnDebugMessage?.Invoke("AcknoledgeCheck Exception: " + ex.Message);
            }

            return succ;
        }

        /// <summary>
        /// Returns false only when the write throws ConnectorException or SocketException. Other
        /// exceptions are logged and still count as success. bNoAck is true exactly when it returns
        /// false, so the caller reconnects even while the bus still reports Connected.
        /// </summary>
        private bool AliveTestWrite(string testGrpAddress, out bool bNoAck)
        {
            var succ = true;

            bNoAck = false;

            try
            {
                // An empty or null address falls back to the same default that AcknoledgeCheck
                // uses.
                if (string.IsNullOrEmpty(testGrpAddress))
                    testGrpAddress = "31/7/255";

                GroupValue value = GetGroupValueFromEisData(new EISData((byte)1));
                
                var groupAddress = new GroupAddress(testGrpAddress);
                bool? result = _CytezaBus?.WriteGroupValue(groupAddress, value, MessagePriority.Low);
            }           
            catch (Exception e)
            {
                // For a ConnectorException, its Cause is logged instead of its message.
                if(e is ConnectorException)
                {
                    OnDebugMessage?.Invoke($"Info: AliveTest failed: {(e as ConnectorException).Cause}");
                    SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: AliveTest failed: {(e as ConnectorException).Cause}");

                    succ = false;
                }
                else if (e is System.Net.Sockets.SocketException)
                {
                    succ = false;

                    OnDebugMessage?.Invoke($"Info: AliveTest failed: {e.Message}");
                    SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: AliveTest failed: {e.Message}");
                }
                else
                {
                    OnDebugMessage?.Invoke($"Info: AliveTest failed: {e.Message}");
                    SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: AliveTest failed: {e.Message}");
                }
            }

            bNoAck = !succ;
            return succ;
        }

        /// <summary>
        /// Async counterpart of CheckConnect, without the alive write. A missing bus, or one not in
        /// Connected, leads to ReconnectAsync; a Connected bus leads to nothing.
        /// </summary>
        public async Task CheckConnectAsync()
        {
            try
            {
                if (_CytezaBus == null)
                {
                    OnDebugMessage?.Invoke("Info: Falcon Eibnet Wrapper -> Knxbus is null");
                    SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: CheckConnectAsync -> Knxbus is null");

                    await ReconnectAsync();
                    return;
                }

                if (_CytezaBus != null && _CytezaBus.ConnectionState != BusConnectionState.Connected)
                {
                    SimpleTrace.Info($@"CYTEZA - IP {IpAddress}: CheckConnectAsync -> connection state is {_CytezaBus?.ConnectionState} - reconnect started!");
                    SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: CheckConnectAsync -> connection state is {_CytezaBus?.ConnectionState} - reconnect started!");
                    OnDebugMessage?.Invoke($"Info: Falcon Eibnet Wrapper -> CYTEZA bus connection state is {_CytezaBus?.ConnectionState} - reconnect started!");
                    try
                    {
                        _CytezaBus.Dispose();
                        _CytezaBus = null;

                        OnDebugMessage?.Invoke("Info: Falcon Eibnet Wrapper -> CheckConnectAsync -> bus state broken -> disconnect cyteza bus");

                        await ReconnectAsync();
                        return;
                    }
                    catch (Exception ex)
                    {
                        OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> CheckConnectAsync " + ex.Message);
                        SimpleTrace.DebugError(ex.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> CheckConnectAsync " + e.Message);

                SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: CheckConnectAsync -> Exception {e.Message}");
            }
        }

        /// <summary>
        /// Rebuilds only when no connected bus exists. StartAsync handles tunneling only, so in
        /// routing mode this does nothing beyond the debug message.
        /// </summary>
        private async Task ReconnectAsync()
        {
            try
            {
                if (_CytezaBus != null && _CytezaBus.ConnectionState == BusConnectionState.Connected)
                {
                    return;
                }
                else
                {
                    OnDebugMessage?.Invoke("Info: Falcon Eibnet Wrapper -> ReconnectAsync");

                    await StartAsync();
                }
            }
            catch(Exception e)
            {
                OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> " + e.Message);
            }
        }

        /// <summary>
        /// Writes boolean true to testGrpAddress and only logs failures; the caller learns nothing
        /// about the outcome. A null bus raises NullReferenceException, which lands in the final
        /// else branch.
        /// </summary>
        public async Task AliveTestWriteAsync(string testGrpAddress)
        {
            try
            {
                await _CytezaBus.WriteGroupValueAsync(new GroupAddress(testGrpAddress), new GroupValue(true));
            }
            catch (Exception e)
            {
                if (e is ConnectorException)
                {
                    OnDebugMessage?.Invoke($"Info: AliveTestAsync failed: {(e as ConnectorException).Cause}");
                    SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: AliveTestAsync failed: {(e as ConnectorException).Cause}");
                }
                else if(e is System.Net.Sockets.SocketException)
                {
                    OnDebugMessage?.Invoke($"Info: AliveTestAsync failed: {e.Message}");
                    SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: AliveTestAsync failed: {e.Message}");
                }
                else
                {
                    OnDebugMessage?.Invoke($"Info: AliveTestAsync failed: {e.Message}");
                    SimpleTrace.Log($@"CYTEZA - IP {IpAddress}: AliveTestAsync failed: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Only tunneling has an async start; with routing configured, the call completes without
        /// doing anything.
        /// </summary>
        public async Task StartAsync()
        {
            if (_useRouting == false)
            {
                await StartTunnelingAsync();
            }
        }

        /// <summary>
        /// Same handler wiring as the tunneling branch of Start, but it awaits ConnectAsync before
        /// loading security from the live connection's address. Exceptions are only traced, so the
        /// caller cannot tell that the start failed.
        /// </summary>
        public async Task StartTunnelingAsync()
        {
            try
            {
                _CytezaBus = new CytezaBus(_BusConfigParams);

                _CytezaBus.CytezaMessageReceived -= new EventHandler<CytezaMessageEventArgs>(_conRouting_CytezaMessageReceived);
                _CytezaBus.CytezaMessageReceived += new EventHandler<CytezaMessageEventArgs>(_conRouting_CytezaMessageReceived);

                _CytezaBus.GroupMessageReceived -= new EventHandler<Cyteza.Falcon.GroupEventArgs>(_conRouting_GroupMessageReceived);
                _CytezaBus.GroupMessageReceived += new EventHandler<Cyteza.Falcon.GroupEventArgs>(_conRouting_GroupMessageReceived);

                _CytezaBus.ConnectionStateChanged -= new EventHandler<EventArgs>(_conRouting_ConnectionStateChanged);
                _CytezaBus.ConnectionStateChanged += new EventHandler<EventArgs>(_conRouting_ConnectionStateChanged);

                await _CytezaBus.ConnectAsync();

                if (_ConfigurationData.TunnelSecurityKey != null && _ConfigurationData.TunnelSecurityKey != string.Empty)
                {
                    _CytezaBus.GroupCommunicationSecurity = GroupCommunicationSecurity.Load(Sydefen.Utils.Cyteza.CytezaFalconHelper.GetStreamFromString(_ConfigurationData.TunnelSecurityKey),
                        Sydefen.Utils.Cyteza.CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.TunnelingKeyExportPwd));
                    _CytezaBus.DeviceCommunicationSecurity = DeviceCommunicationSecurity.Load(Sydefen.Utils.Cyteza.CytezaFalconHelper.GetStreamFromString(_ConfigurationData.TunnelSecurityKey),
                       Sydefen.Utils.Cyteza.CytezaFalconHelper.GetSecureStringFromString(_ConfigurationData.TunnelingKeyExportPwd), _CytezaBus.InterfaceConfiguration.IndividualAddress);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());               
            }
        }

        /// <summary>
        /// Detaches the handlers, awaits disposal and clears the field; unlike Stop, it raises no
        /// BCU state event. With no bus, the first line throws NullReferenceException, which is
        /// caught and logged.
        /// </summary>
        public async Task StopAsync()
        {
            try
            {
                _CytezaBus.CytezaMessageReceived -= new EventHandler<CytezaMessageEventArgs>(_conRouting_CytezaMessageReceived);
                _CytezaBus.GroupMessageReceived -= new EventHandler<Cyteza.Falcon.GroupEventArgs>(_conRouting_GroupMessageReceived);
                _CytezaBus.ConnectionStateChanged -= new EventHandler<EventArgs>(_conRouting_ConnectionStateChanged);

                await _CytezaBus.DisposeAsync();
                _CytezaBus = null;

                OnDebugMessage?.Invoke("Info: Falcon Eibnet Wrapper -> Stopped");
            }
            catch (Exception e)
            {
                OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> Stop " + e.Message);
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// Parses "area.line.device" into area&lt;&lt;12 + line&lt;&lt;8 + device; for example
        /// "1.1.5" gives 4096 + 256 + 5 = 4357 (0x1105). Input with fewer than two dots, or with
        /// its first dot at index 0, returns DefaultIA. A non-numeric part throws FormatException,
        /// and null throws NullReferenceException.
        /// </summary>
        private int ParseIndividualAddress(string sIndividualAddress)
        {
            int nAddress = DefaultIA;
            string s = sIndividualAddress;
            int p = s.IndexOf('.');
            if (p > 0)
            {
                int l = s.IndexOf('.', p + 1);
                if (l > 0)
                    nAddress = ((Int32.Parse(s.Substring(0, p))) << 12) + ((Int32.Parse(s.Substring(p + 1, l - p - 1))) << 8) + Int32.Parse(s.Substring(l + 1));
            }

            return nAddress;
        }

        /// <summary>
        /// Raises the BCU state changed event for the given connection state.
        /// </summary>
        /// <param name="bConnectionOk">True if the connection is established</param>
        private void SendLifeTimeInfo(bool bConnectionOk)
        {
            if (bConnectionOk)
            {
                BCUStateChangedEvent?.Invoke(BCUState.SERVER);
            }
            else
            {
                BCUStateChangedEvent?.Invoke(BCUState.UNITIALIZED);
            }
        }

        /// <summary>
        /// Converts Falcon group value bytes into EISData bytes. A single byte is copied, and
        /// longer values get a leading zero, so {0x0C, 0x1A} becomes {0x00, 0x0C, 0x1A}. An empty
        /// array returns null, and a null array throws inside the try and also returns null.
        /// </summary>
        private byte[] GetEisDataBytes(byte[] grpValueBytes)
        {
            byte[] data = null;

            try
            {
                if (grpValueBytes.Length > 1)
                {
                    data = new byte[grpValueBytes.Length + 1];
                    data[0] = 0;
                    for (int i = 0; i < grpValueBytes.Length; i++)
                    {
                        data[i + 1] = grpValueBytes[i];
                    }
                }
                else if (grpValueBytes.Length == 1)
                {
                    data = new byte[] { grpValueBytes[0] };
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }

            return data;
        }

        /// <summary>
        /// Returns a CYTEZA raw telegram tranformed for sending over network 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string GetRawTelegramForSending(byte[] data)
        {
            // Copies data so the packet's own buffer stays unchanged, overwrites the first byte of
            // the copy with 46 and returns the hex text. An empty or null array throws inside the
            // try and yields an empty string.
            string result = string.Empty;

            try
            {
                byte[] b = new byte[data.GetLength(0)];
                data.CopyTo(b, 0);

                b[0] = 46;

                result = ByteArrayFunctions.ByteArrayToHexString(b);             
            }
            catch (Exception e)
            {
                OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> GetRawTelegramForSending -> " + e.Message);
            }

            return result;
        }

        /// <summary>
        /// Gets a falcon gropuvalue object from a eisdata object
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private GroupValue GetGroupValueFromEisData(EISData data)
        {
            // Chooses the Falcon value form from the EIS datapoint type. Boolean becomes a bool
            // value, and the three controlled and status types pass AsByte together with 2, 4 or
            // 6. In the default branch, multi-byte data drops its first byte, the inverse of
            // GetEisDataBytes, so {0x00, 0x0C, 0x1A} becomes {0x0C, 0x1A}. A single byte is used
            // as it is, empty data leaves null, and errors are logged and also return null.
            GroupValue value = null;

            try
            {
                switch (data.DtpType)
                {
                    case DatapointType.Boolean:
                        value = new GroupValue( (bool)data.AsBool());
                        break;

                    case DatapointType.Bit1Controlled:
                        value = new GroupValue(data.AsByte(), 2);
                        break;

                    case DatapointType.Bit3Controlled:
                        var dat1 = (byte)data.AsByte();
                        value = new GroupValue(data.AsByte(), 4);
                        break;

                    case DatapointType.StatusMode:
                        value = new GroupValue(data.AsByte(), 6);
                        break;

                    default:

                        if (data.AsByteArray().Length > 1)
                        {
                            byte[] bytes = new byte[data.AsByteArray().Length -1];

                            for (int i = 0; i < bytes.Length; i++)
                            {
                                bytes[i] = data.AsByteArray()[i + 1];
                            }

                            value = new GroupValue(bytes);
                        }
                        else if (data.AsByteArray().Length == 1)
                        {
                            value = new GroupValue(data.AsByteArray()[0]);
                        }

                        break;
                }
            }
            catch(Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                OnDebugMessage?.Invoke("Error: Falcon Eibnet Wrapper -> GetGroupValueFromEisData -> " + e.Message);
            }

            return value;
        }

        /// <summary>
        /// Stops the queue consumer first, so remaining telegrams can be written while the bus may
        /// still be connected, then runs Stop. For routing it also disposes, synchronously,
        /// whatever bus the field still holds; exceptions are only traced.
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

                if (_useRouting && _CytezaBus != null)
                {
                    _CytezaBus.Dispose();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }
    }
}
