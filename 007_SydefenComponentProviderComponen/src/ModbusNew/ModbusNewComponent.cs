/*
 * Runs a Modbus master through ModbusMasterComponentWrapper and exposes channel values, per-device
 * states and control inputs as shared properties. InitStaticProperties registers the settings and
 * the fixed inputs and outputs. InitDynamicProperties creates the per-channel and per-device
 * properties. AfterLoad restores the driver flag and the active-device list, then builds the map
 * from property names to channel IDs. InitModbus runs on a background task, creates the wrapper
 * under _modbusLock and subscribes to its events; those events write register values, connection
 * states and debug text back into shared properties and forward changed values to the MQTT,
 * BACnet-server and file-logger driver connections. Values arriving from shared properties or
 * driver connections become write requests on the wrapper, and TurnOff, Dispose, SimulationOff and
 * driver-off run CleanUp on a background task to close the wrapper and reset the state outputs.
 */
namespace Sydefen.ComponentProvider.Components.ModbusNew
{
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.ComponentUtils.Modbus;
    using Sydefen.Definitions;
    using Sydefen.Definitions.DataPoint;
    using Sydefen.Definitions.Info;
    using Sydefen.Definitions.Modbus;
    using Sydefen.Utils.Conversion;
    using Sydefen.Utils.Settings;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// This component allows you to display and control modbus-devices / slaves.
    /// Any write value maps to a modbus-register.
    /// Supported datatyps: bool, uint16, int16, uint32, int32, float int64
    /// Both acquisition (read) and send (write) are possible. Cyclical or manual.
    /// ModbusTCP, ModbusRTU (RS232 / RS485) and ModbusRTUoverTCP are supported.
    /// Master functioncodes are readdiscreteinputs (f2), readholdingregister (f3), readinputregister(f4), writesinglecoil (f5), writesingleregister(f6), writemultiplecoils (f15), writemultipleregisters (f16), maskwriteregister (f22), readandwritemultipleregister (f23)
    /// </summary>
    /// <seealso cref="Sydefen.Component.Definitions.SydefenComponent" />
    public class ModbusNewComponent : SydefenComponent
    {
        #region Fields

        /// <summary>
        /// The active master wrapper. InitModbus creates it and ModbusClose sets it to null, both
        /// inside _modbusLock. The shared-property handlers read it without that lock, so they
        /// reach it only through null checks or the null-conditional operator.
        /// </summary>
        private ModbusMasterComponentWrapper _modbus;
        private SharedProperty _SPOutTraffic;
        private SharedProperty _SPInSingleRequest;
        private SharedProperty _SPInOutCyclicRequest;
        private SharedProperty _SPInOutCyclicRequestDelay;
        private SharedProperty _SPInSingleSend;
        private SharedProperty _SPInOutCyclicSend;
        private SharedProperty _SPInOutCyclicSendDelay;
        /// <summary>
        /// Receives the debug text from PrintMessageToDebugSp, prefixed with the component name and
        /// ID.
        /// </summary>
        private SharedProperty _SPOutDebug;
        private SharedProperty _SPInDebugVerbose;
        private SharedProperty _SPOutConnected;
        private SharedProperty _SPInOutDriverOnOff;
        private SharedProperty _SPOutUpdateTime;
        private SharedProperty _SPOutUpdateInProgress;
        private SharedProperty _SPOutWriteAllTime;
        private SharedProperty _SPOutWriteAllInProgress;
        private SharedProperty _SPOutPingState;
        /// <summary>
        /// Set to the negation of the AllChannelValid flag that the wrapper reports, so true means
        /// at least one channel failed validation.
        /// </summary>
        private SharedProperty _SPOutAtLeastOneInvalid;
        private SharedProperty _SPOutErrorneousDevices;
        private SharedProperty _SpInOutComPort;
        private SharedProperty _SpInOutIpAddress;
        /// <summary>
        /// This property and the BACnet-server one carry DriverConnectNetPacket values in both
        /// directions. A NETID other than zero counts as a bound driver connection in InitModbus
        /// and SendDataToDriverConnections.
        /// </summary>
        private SharedProperty _spMqttDriverConnect;
        private SharedProperty _spBacnetServerDriverConnect;
        /// <summary>
        /// Outbound only, because it has no receive delegate. SendDataToDriverConnections sends
        /// values to it as strings.
        /// </summary>
        private SharedProperty _spFileLogger;
        /// <summary>
        /// Set by the DebugVerbose input. While it is false, PrintMessageToDebugSp drops messages
        /// flagged as verbose-only.
        /// </summary>
        private bool Verbose;
        /// <summary>
        /// Pre-incremented for each wrapper that InitModbus creates, so the first wrapper gets 1,
        /// the next 2, and so on.
        /// </summary>
        private int currentWrapperId;
        /// <summary>
        /// The last connection state reported by the wrapper. It starts as null, so the first
        /// non-null report always differs from it and is logged.
        /// </summary>
        private bool? Connected;
        /// <summary>
        /// Delay passed to ModbusHelperFunctions.UpdateRegisterValue on a register's first update.
        /// It defaults to 20 unless the editor or server configuration provides a value in
        /// InitStaticProperties.
        /// </summary>
        private int _spUpdateDelayOnInit = 20;
        /// <summary>
        /// Runtime on/off switch. AfterLoad, TurnOn and TriggerDriverOnOff copy it from the
        /// DriverOnOff property, and the SpDriverOnOff input changes it. Read, send and write
        /// handlers return early while it is false.
        /// </summary>
        private bool _DriverOn = true;
        /// <summary>
        /// Maps each value and factor shared-property name to the ID string of its channel.
        /// FillChannelMap rebuilds it, and the receive handlers use it to find the channel for an
        /// incoming value.
        /// </summary>
        private Dictionary<string, string> _spNameMapToChannelId = new Dictionary<string, string>();
        /// <summary>
        /// Guards the creation of the wrapper and its event subscriptions in InitModbus against
        /// ModbusClose running at the same time.
        /// </summary>
        private object _modbusLock = new object();
        /// <summary>
        /// IDs of the devices that are switched on. It is persisted as the runtime value
        /// "ActiveDevices" and passed by reference to the wrapper constructor.
        /// </summary>
        private List<int> ActivatedDevices = new List<int>();
        /// <summary>
        /// Filled from ID and Name in SendValuesAfterAllComponentsAreTurnedOn and used in the Debug
        /// and Traffic message prefixes. Before that call it is empty.
        /// </summary>
        private string compId = "";
        private string compName = "";
        /// <summary>
        /// Device IDs last reported as connected. It decides whether a "connection established"
        /// message is printed, and it also serves as the lock object for its own updates.
        /// </summary>
        private List<int> ConnectedDevices = new List<int>();

        #endregion Fields
        #region Properties

        /// <summary>
        /// Starts or stops all activity to modbus units and aborts connections.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)this.GetValue("DriverOnOff"); }
            set { this.SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Gets or sets the timeout for all modbus communication. When reached message will be interpreted as unanswered.
        /// </summary>
        public int _Property_Timeout
        {
            get
            {
                // Falls back to 0 when the stored value is null or is not a boxed int. Unboxing
                // needs an exact int, so a boxed long or short throws, the exception is swallowed,
                // and the getter returns 0.
                int retVal = 0;
                try
                {
                    object objRetVal = this.GetValue("TimeOut");
                    if (objRetVal != null)
                    {
                        retVal = (int)objRetVal;
                    }
                }
                catch
                {
                }

                return retVal;
            }

            set { this.SetValue("TimeOut", value); }
        }

        /// <summary>
        /// True to auto disconnect: Each time a read process is done, disconnect immediately (eg for ESP8266 limit of max 4-5 concurrent connections).
        /// </summary>
        public bool _Property_AutoDisconnect
        {
            get { return (bool)this.GetValue("AutoDisconnect"); }
            set { this.SetValue("AutoDisconnect", value); }
        }

        /// <summary>
        /// Gets or sets the update delay. Used for automatic background activities reading states of the modbus device. (eg read states every 1 sec)
        /// Device communication will be disabled if set to zero (0)
        /// </summary>
        public int _Property_UpdateDelay
        {
            // Unboxes to int. TriggerUpdateDelayChanged converts the incoming value through Int16
            // first, so values it stores fit into -32768 to 32767.
            get { return (int)this.GetValue("AutoUpdateDelay"); }
            set { this.SetValue("AutoUpdateDelay", value); }
        }

        /// <summary>
        /// Gets or sets the send delay. Used for sending state values automatically to device / slave. (eg send states every 10 secs)
        /// </summary>
        public int _Property_SendDelay
        {
            get { return (int)this.GetValue("AutoSendDelay"); }
            set { this.SetValue("AutoSendDelay", value); }
        }

        /// <summary>
        /// For UpdateDelay: Start automatic background update cycle after start. Otherwise start manually by DataPoint
        /// </summary>
        public bool _Property_AutoUpdateAutoStart
        {
            get { return (bool)this.GetValue("AutoUpdateAutoStart"); }
            set { this.SetValue("AutoUpdateAutoStart", value); }
        }

        /// <summary>
        ///  For SendDelay: Start automatic background send cycle after start. Otherwise start manually by DataPoint
        /// </summary>
        public bool _Property_AutoSendAutoStart
        {
            get { return (bool)this.GetValue("AutoSendAutoStart"); }
            set { this.SetValue("AutoSendAutoStart", value); }
        }

        /// <summary>
        /// The list of modbus channels.
        /// </summary>
        public ModbusChannelList _Property_Channels
        {
            get { return (ModbusChannelList)this.GetValue("Channels"); }

            set { this.SetValue("Channels", value); }
        }

        /// <summary>
        /// Gets or sets the connection. This is fieldbus interface to network or serial port and the protocol variant, like ModbusTCP, ModbusTCPoverRTU, ModbusRTU.
        /// </summary>
        public Sydefen.Definitions.Modbus.Connection _Property_Connection
        {
            get { return (Sydefen.Definitions.Modbus.Connection)this.GetValue("Connection"); }
            set { this.SetValue("Connection", value); }
        }

        /// <summary>
        /// Gets or sets whether to use block reads. Fastest is to group adjacent read accesses into one access.
        /// </summary>
        public bool _Property_UseBlockRead
        {
            get { return (bool)this.GetValue("UseBlockRead"); }
            set { this.SetValue("UseBlockRead", value); }
        }

        /// <summary>
        /// Gets or sets the maximum block size. The maximum size of a block read.
        /// </summary>
        public int _Property_MaxBlockSize
        {
            get { return (int)this.GetValue("MaxBlockSize"); }
            set { this.SetValue("MaxBlockSize", value); }
        }

        /// <summary>
        /// True to strictly enforce reading data only for sharedproperties with inputs connected to it. If false, read all values from the device.
        /// </summary>
        public bool _Property_OnlyReadConnectedObjects
        {
            get { return (bool)this.GetValue("OnlyReadConnectedObjects"); }
            set { this.SetValue("OnlyReadConnectedObjects", value); }
        }

        /// <summary>
        /// True to immediately send change on value to device / slave. Otherwise send in cycle.
        /// </summary>
        public bool _Property_ImmediateSendOnChange
        {
            get { return (bool)this.GetValue("ImmediateSendOnChange"); }
            set { this.SetValue("ImmediateSendOnChange", value); }
        }

        /// <summary>
        /// True to use block writes. Fastest is to group adjacent write accesses into one access.
        /// </summary>
        public bool _Property_UseBlockWrite
        {
            get { return (bool)this.GetValue("UseBlockWrite"); }
            set { this.SetValue("UseBlockWrite", value); }
        }

        /// <summary>
        /// Gets a value indicating whether to retry read operations. ATTENTION: Only works for serial comm ports!
        /// </summary>
        public bool _Property_RetryRead
        {
            get { return (bool)this.GetValue("RetryRead"); }
            set { this.SetValue("RetryRead", value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use legacy driver. If false, uses NModbus driver.
        /// </summary>
        public bool _Property_UseLegacy
        {
            get { return (bool)this.GetValue("UseLegacy"); }
            set { this.SetValue("UseLegacy", value); }
        }

        /// <summary>
        /// Gets or sets the number of errors before consider device failed. This value is counted separate for every device (slave or ID).
        /// </summary>
        public int _Property_NumberOfErrorsBeforeFailure
        {
            get { return (int)this.GetValue("NumberOfErrorsBeforeFailure"); }
            set { this.SetValue("NumberOfErrorsBeforeFailure", value); }
        }
        #endregion Properties
        #region Constructors

        /// <exclude />
        public ModbusNewComponent()
        {
        }

        #endregion Constructors
        #region Methods

        /// <exclude />
        public override void InitStaticProperties()
        {
            // The base setup runs before the delay override and the property registration below.
            base.InitStaticProperties();
            object o = null;
            // Only the editor or server configuration can override the init delay. In any other
            // host, o stays null and the default of 20 is kept.
            if (AppFunctions.IsEditor())
            {
                //  Editor!
                o = EditorConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }
            else if (AppFunctions.IsServer())
            {
                //  Server!
                o = ServerConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }
            if (o != null)
            {
                // Convert.ToInt32 accepts any convertible configuration value, for example a
                // string "50" becomes 50.
                _spUpdateDelayOnInit = Convert.ToInt32(o);
            }

            #region Init Properties
            // Registers every configurable setting with its default value. For example, the
            // timeout defaults to 5000, the block size to 120 and both cycle delays to 1. These
            // defaults apply until a stored or edited value replaces them.
            this.AddProperty("Channels", typeof(ModbusChannelList), 8, new ModbusChannelList());
            this.AddProperty("Connection", typeof(Connection), 0, new Connection());
            this.AddProperty("UseBlockRead", typeof(bool), 0, true);
            this.AddProperty("UseBlockWrite", typeof(bool), 0, true);
            this.AddProperty("OnlyReadConnectedObjects", typeof(bool), 0, true);
            this.AddProperty("TimeOut", typeof(int), 0, 5000);
            this.AddProperty("MaxBlockSize", typeof(int), 0, 120);
            this.AddProperty("AutoDisconnect", typeof(bool), 0, false);
            this.AddProperty("AutoUpdateDelay", typeof(int), 0, 1);
            this.AddProperty("AutoUpdateAutoStart", typeof(bool), 0, true);
            this.AddProperty("AutoSendDelay", typeof(int), 0, 1);
            this.AddProperty("AutoSendAutoStart", typeof(bool), 0, false);
            this.AddProperty("ImmediateSendOnChange", typeof(bool), 0, true);
            this.AddProperty("RetryRead", typeof(bool), 0, false);
            this.AddProperty("UseLegacy", typeof(bool), 0, false);
            this.AddProperty("NumberOfErrorsBeforeFailure", typeof(int), 0, 1);
            // With this default, a new component keeps the driver off until the property is set,
            // because AfterLoad and TurnOn copy it into _DriverOn.
            this.AddProperty("DriverOnOff", typeof(bool), 0, false);
            #endregion Init Properties
            #region Init static Sharedproperties
            // Pure outputs. With no receive delegate they are only written by this component, from
            // the wrapper's processing events.
            _SPOutUpdateTime = this.SharedProperties.AddSharedProperty(GetID, "LastReadTime", typeof(uint), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);
            _SPOutUpdateInProgress = this.SharedProperties.AddSharedProperty(GetID, "UpdateInProgress", typeof(bool), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);
            _SPOutAtLeastOneInvalid = this.SharedProperties.AddSharedProperty(GetID, "AtLeastOneInvalid", typeof(bool), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);
            _SPOutWriteAllTime = this.SharedProperties.AddSharedProperty(GetID, "LastWriteAllTime", typeof(uint), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);
            _SPOutWriteAllInProgress = this.SharedProperties.AddSharedProperty(GetID, "WriteAllTimeInProgress", typeof(bool), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);
            // Control inputs. Each one binds a handler that forwards the command or setting to the
            // running wrapper. The cyclic and delay entries are also sent back with the current
            // settings after start-up.
            _SPInSingleRequest = this.SharedProperties.AddSharedProperty(GetID, "SingleRequestAllChannels", new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleRequestAllChannels, null, true, false);
            _SPInOutCyclicRequest = this.SharedProperties.AddSharedProperty(GetID, "CyclicRequestAllChannels", typeof(bool), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicRequestAllChannels, null, true, false);
            _SPInOutCyclicRequestDelay = this.SharedProperties.AddSharedProperty(GetID, "CyclicRequestDelay", typeof(ushort), new[] { typeof(ushort) }, SPHandler_PerformCyclicRequestDelay, null, true, false);
            _SPInSingleSend = this.SharedProperties.AddSharedProperty(GetID, "SingleSendAllChannels", new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleSendAllChannels, null, true, false);
            _SPInOutCyclicSend = this.SharedProperties.AddSharedProperty(GetID, "CyclicSendAllChannels", typeof(bool), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicSendAllChannels, null, true, false);
            _SPInOutCyclicSendDelay = this.SharedProperties.AddSharedProperty(GetID, "CyclicSendDelay", typeof(ushort), new[] { typeof(ushort) }, SPHandler_PerformCyclicSendDelay, null, true, false);

            _SPOutDebug = this.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);
            _SPOutTraffic = this.SharedProperties.AddSharedProperty(GetID, "Traffic", typeof(string), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);
            // Has no send type, only a boolean input that toggles verbose debug output.
            _SPInDebugVerbose = this.SharedProperties.AddSharedProperty(GetID, "DebugVerbose", null, new Type[] { typeof(bool) }, SPHandler_DebugVerbose);
            _SPOutConnected = this.SharedProperties.AddSharedProperty(GetID, "Connected", typeof(bool), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);
            // Switches the whole driver at runtime: SPHandler_DriverOnOff starts InitModbus or
            // CleanUp on a change of state.
            _SPInOutDriverOnOff = this.SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _SPOutPingState = this.SharedProperties.AddSharedProperty(GetID, "PingState", typeof(bool), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);
            _SPOutErrorneousDevices = this.SharedProperties.AddSharedProperty(GetID, "ErrorneousDevices", typeof(string), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);
            // Changing the port or address through these inputs rebuilds the master on the new
            // endpoint while the driver is on.
            _SpInOutComPort = this.SharedProperties.AddSharedProperty(GetID, "ComPort", typeof(string), new[] { typeof(string) }, SPHandler_ComPort, null, true, false);
            _SpInOutIpAddress = this.SharedProperties.AddSharedProperty(GetID, "IpAddress", typeof(string), new[] { typeof(string) }, SPHandler_IpAddress, null, true, false);

            // Inbound packets from the driver connection are handled by
            // SpMqttDriverConnectRecievedHandler, and outbound packets come from
            // SendDataToDriverConnections.
            _spMqttDriverConnect = this.SharedProperties.AddSharedProperty(this.GetID, "SpDriverConnectMqtt", typeof(DriverConnectNetPacket), new[] { typeof(DriverConnectNetPacket) }, SpMqttDriverConnectRecievedHandler);

            _spBacnetServerDriverConnect = this.SharedProperties.AddSharedProperty(this.GetID, "SpDriverConnectBacnetServer", typeof(DriverConnectNetPacket), new[] { typeof(DriverConnectNetPacket) }, SpBacnetServerDriverConnectRecievedHandler);

            this._spFileLogger = this.SharedProperties.AddSharedProperty(GetID, "FileLogger", typeof(DriverConnectNetPacket), ReceivedValueFromCommunicationFrameworkDelegate: null, IsStatic: true);

            #endregion Init static Sharedproperties
        }

        /// <summary>
        /// Takes a packet from the BACnet-server driver connection. The packet names an internal
        /// shared property and carries the value. If that name maps to a known channel, the value
        /// becomes a write request, and in every case it is also sent to the local shared property
        /// of the same name.
        /// </summary>
        private void SpBacnetServerDriverConnectRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Any value that is not a DriverConnectNetPacket is ignored.
                if (!(value is DriverConnectNetPacket pack))
                {
                    return;
                }

                string spName = pack.Name;
                object data = pack.Value;

                /*  Handle write values */
                if (this._spNameMapToChannelId.ContainsKey(spName) && this._Property_Channels.Contains(this._spNameMapToChannelId[spName]))
                {
                    // The map check and the Contains check above make sure the channel still
                    // exists in the current list before it is indexed.
                    ModbusChannel c = this._Property_Channels[this._spNameMapToChannelId[spName]];
                    // Nothing is written while no wrapper exists, for example while the driver is
                    // off. The value is still forwarded below.
                    this._modbus?.HandleWriteRequest(c, data, spName);
                }

                /* Forward value to other modbus values */
                var sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
                // A name without a matching shared property is skipped.
                sp?.SendValue(data);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Does the same as the BACnet-server handler for packets from the MQTT driver connection:
        /// it writes to the mapped channel, then sends the value to the local shared property of
        /// that name.
        /// </summary>
        private void SpMqttDriverConnectRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (!(value is DriverConnectNetPacket pack))
                {
                    return;
                }

                string spName = pack.Name;
                object data = pack.Value;

                /*  Handle write values */
                if (this._spNameMapToChannelId.ContainsKey(spName) && this._Property_Channels.Contains(this._spNameMapToChannelId[spName]))
                {
                    ModbusChannel c = this._Property_Channels[this._spNameMapToChannelId[spName]];
                    this._modbus?.HandleWriteRequest(c, data, spName);
                }

                /* Forward value to other modbus values */
                var sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
                sp?.SendValue(data);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <exclude />
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Cached as strings here because the message prefixes need them and this is the first
            // point where all components are on.
            this.compId = this.ID.ToString();
            this.compName = this.Name.ToString();

            /* Init components when they are started */
            if (this._DriverOn)
            {
                // Runs on the thread pool, so this method returns at once and goes on publishing
                // start values while the connection is still being set up.
                Task.Factory.StartNew(() =>
                {
                    this.InitModbus();
                });
            }
            else
            {
                // With the driver off no wrapper will report a state, so the connected and ping
                // outputs are set to false here.
                this._SPOutConnected.SendValue(new DataPointBooleanValue(false));
                this._SPOutPingState.SendValue(new DataPointBooleanValue(false));
            }

            /* Send units after start */
            List<byte> deviceIdList = new List<byte>();

            // Collects each distinct device ID and publishes the channel unit. The unit property
            // names follow InitDynamicProperties: index 0 for a single-register channel, indexes 1
            // to Count otherwise. For example, Count 3 gives units at indexes 1, 2 and 3.
            foreach (ModbusChannel actC in this._Property_Channels.Values)
            {
                if (!deviceIdList.Contains(actC.DeviceID))
                {
                    deviceIdList.Add(actC.DeviceID);
                }

                if (actC.Count == 1)
                {
                    var sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(actC.GetName(), 0));

                    if (sp != null)
                    {
                        sp.SendValue(actC.Unit);
                    }
                }
                else
                {
                    for (int i = 0; i < actC.Count; i++)
                    {
                        var sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(actC.GetName(), i + 1));

                        if (sp != null)
                        {
                            sp.SendValue(actC.Unit);
                        }
                    }
                }
            }

            /*  Set activated state for devices */
            foreach (int devId in deviceIdList)
            {
                int devid = devId;
                // Publishes whether each device is in ActivatedDevices, which AfterLoad has
                // already restored.
                var sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(devid, "Suffix_DeviceDeActivation"));

                if (sp != null)
                {
                    sp.SendValue(this.ActivatedDevices.Contains(devid));
                }
            }

            // Echoes the configured port and address into their in/out properties so that bound
            // data points show the current endpoint. Empty values are not sent.
            if (!string.IsNullOrEmpty(this._Property_Connection.Serial_ComPort))
            {
                this._SpInOutComPort.SendValue(this._Property_Connection.Serial_ComPort);
            }

            if (!string.IsNullOrEmpty(this._Property_Connection.TcpUdp_IpAddress))
            {
                this._SpInOutIpAddress.SendValue(this._Property_Connection.TcpUdp_IpAddress);
            }

            /*  Send frequency values */
            this._SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(this._DriverOn));
            // Sends the current cycle switches and delays to the in/out properties. Writing to
            // these properties does not go through their receive handlers here.
            this._SPInOutCyclicRequest.SendValue(this._Property_AutoUpdateAutoStart);
            this._SPInOutCyclicRequestDelay.SendValue(this._Property_UpdateDelay);
            this._SPInOutCyclicSend.SendValue(this._Property_AutoSendAutoStart);
            this._SPInOutCyclicSendDelay.SendValue(this._Property_SendDelay);
        }

        /// <exclude />
        public override void SimulationOff()
        {
            // The timeout and a clone of the channel list are taken now, so the background cleanup
            // works on a snapshot that later edits cannot change. With the default timeout of 5000
            // the close may wait 7000 ms.
            int to = this._Property_Timeout;
            ModbusChannelList lst = null;
            if (this._Property_Channels != null)
            {
                lst = (ModbusChannelList)this._Property_Channels.Clone();
            }

            Task.Factory.StartNew(() =>
            {
                this.CleanUp(maxWait: to + 2000, lst: lst);
            });

            // The base call does not wait for the cleanup task to finish.
            base.SimulationOff();
        }

        /// <summary>
        /// Closes the master, then resets the connected, device state, device warning and ping
        /// outputs. The device IDs come from lst, and nothing is reset per device when lst is null.
        /// Any exception is logged, and the "done" message is still printed.
        /// </summary>
        private void CleanUp(int maxWait, ModbusChannelList lst)
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            // The start tick lets the final log line report how long the cleanup took, as the
            // difference of two Environment.TickCount readings.
            int start = Environment.TickCount;

            try
            {
                /*  Close master and background threads */
                this.ModbusClose(maxWait);

                /*  Disable ping, connected and alle device states */
                this._SPOutConnected?.SendValue(new DataPointBooleanValue(false));
                if (lst != null)
                {
                    //  Erste liste mit Device Ids erstellen die für diesen Treiber konfiguriert sind
                    List<int> deviceIdList = new List<int>();
                    foreach (ModbusChannel actC in lst.Values)
                    {
                        if (!deviceIdList.Contains(actC.DeviceID))
                        {
                            deviceIdList.Add(actC.DeviceID);
                        }
                    }

                    foreach (int deviceIdInt in deviceIdList)
                    {
                        // Device IDs are stored as int but are built from the byte DeviceID of
                        // each channel, so this cast keeps their value.
                        byte deviceId = (byte)deviceIdInt;
                        // Sending null clears the warning and state properties rather than marking
                        // them false.
                        this.SharedProperties?.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(deviceId, "Suffix_DeviceWarning"))?.SendValue(null);
                        this.SharedProperties?.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(deviceId, "Suffix_DeviceState"))?.SendValue(null);
                    }
                }

                this._SPOutPingState?.SendValue(new DataPointBooleanValue(false));
            }
            catch (Exception e)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + e.Message);
            }

            SimpleTrace.Info($"Component CleanUp done: {this.Name} -> {Environment.TickCount - start}ms");
            this.PrintMessageToDebugSp("Clean up done.");
        }

        private void ModbusClose(int maxWait)
        {
            // Shares the lock with InitModbus, so a wrapper cannot be created and closed at the
            // same time.
            lock (this._modbusLock)
            {
                if (this._modbus != null)
                {
                    string reason = "";

                    try
                    {
                        // Waits up to maxWait for the wrapper to close. If Close throws, the catch
                        // below skips the unsubscribing and leaves _modbus set.
                        this._modbus.Close(maxWait, out reason);

                        // Unsubscribing stops events raised later by the closed wrapper from
                        // reaching this component's handlers.
                        this._modbus.OnConnection -= this._modbus_OnConnection;
                        this._modbus.OnDebug -= this._modbus_OnDebug;
                        this._modbus.OnProcessing -= this._modbus_OnProcessing;
                        this._modbus.OnSendDataToDriverConnection -= this._modbus_OnSendDataToDriverConnection;
                        this._modbus.OnTraffic -= this._modbus_OnTraffic;
                        this._modbus.OnUpdateRegister -= this._modbus_OnUpdateRegister;
                        // Once this is null, the handlers that check _modbus stop forwarding
                        // commands and writes until InitModbus creates a new wrapper.
                        this._modbus = null;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <exclude />
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Without a name or an info object there is nothing to label.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            var sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);

            // Static properties keep their registered names, and only dynamic ones get localized
            // display names.
            if (!spinf.IsStatic)
            {
                // The suffix checks run in this order, and each replaces only the suffix with its
                // localized text. The unit, factor and plain value properties also get a localized
                // folder text and "#" in front of the name. For example, a name ending in
                // "_Suffix_Unit" becomes the unit folder text, "#", then the name with the suffix
                // replaced.
                if (spName.EndsWith("Suffix_DeviceState"))
                {
                    spinf.DisplayName = spName.Replace("Suffix_DeviceState", PDRes.GetString("Modbus.Suffix_DeviceState"));
                }
                else if (spName.EndsWith("Suffix_DeviceWarning"))
                {
                    spinf.DisplayName = spName.Replace("Suffix_DeviceWarning", PDRes.GetString("Modbus.Suffix_DeviceWarning"));
                }
                else if (spName.EndsWith("Suffix_DeviceDeActivation"))
                {
                    spinf.DisplayName = spName.Replace("Suffix_DeviceDeActivation", PDRes.GetString("Modbus.Suffix_DeviceDeActivation"));
                }
                else if (spName.EndsWith("_Suffix_Unit"))
                {
                    spinf.DisplayName = PDRes.GetString("Modbus.FolderUnit") + "#" + spName.Replace("_Suffix_Unit", PDRes.GetString("Modbus.Suffix_Unit"));
                }
                else if (spName.EndsWith("_Suffix_ValueFactor"))
                {
                    spinf.DisplayName = PDRes.GetString("Modbus.FolderValueFactor") + "#" + spName.Replace("_Suffix_ValueFactor", PDRes.GetString("Modbus.Suffix_ValueFactor"));
                }
                else
                {
                    spinf.DisplayName = PDRes.GetString("Modbus.FolderValue") + "#" + spName;
                }

                // Applied after the branch above, so the "Devices#" part of any dynamic name is
                // also localized.
                if (spName.Contains("Devices#"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Devices#", PDRes.GetString("Modbus.Suffix_Devices") + "#");
                }
            }

            // Copies the display name to the live shared property as well, but only when the
            // property exists and a name was produced.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <exclude />
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            //  Liste für alle Device Ids der Kanäle anlegen
            List<int> deviceIdList = new List<int>();

            /* Init shared properties in CF */
            foreach (ModbusChannel actC in this._Property_Channels.Values)
            {
                // Device IDs are gathered while the channels are walked, so that each device's
                // properties are added once after the loop.
                if (!deviceIdList.Contains((int)actC.DeviceID))
                {
                    deviceIdList.Add((int)actC.DeviceID);
                }

                // String channels get a single value property whatever their Count, with no factor
                // or unit property.
                if (actC.ValueType == ModbusValueTypes.String || actC.ValueType == ModbusValueTypes.StringSw)
                {
                    this.SharedProperties.AddSharedProperty(GetID, actC.GetName(), actC.GetTypeSending(), actC.GetTypeReceiving(), SPHandler_ChannelReceived, IsStatic: false);
                }
                else if (!actC.IsBitAccess())
                {
                    // Numeric channels get a value property, a factor property when the value type
                    // supports it, and a string unit property. One register uses index 0, and
                    // several registers use indexes 1 to Count. FillChannelMap must build the same
                    // value and factor names, or incoming writes cannot be matched to their
                    // channel.
                    if (actC.Count == 1)
                    {
                        this.SharedProperties.AddSharedProperty(GetID, actC.GetName(), actC.GetTypeSending(), actC.GetTypeReceiving(), SPHandler_ChannelReceived, IsStatic: false);

                        if (HelperFunctions.ChannelSupportsFactor(actC.ValueType))
                        {
                            this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetFactorValueSpName(actC.GetName(), 0), actC.GetTypeSendingFactor(), actC.GetTypeReceivingFactor(), SPHandler_ChannelReceivedFactor, IsStatic: false);
                        }

                        this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUnitSpName(actC.GetName(), 0), typeof(string), ReceivedValueFromCommunicationFrameworkDelegate: null, RequestValueFromCommunicationFrameworkDelegate: null, IsStatic: false);
                    }
                    else
                    {
                        for (int i = 1; i <= actC.Count; i++)
                        {
                            this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiCountChannelName(actC.GetName(), i), actC.GetTypeSending(), actC.GetTypeReceiving(), SPHandler_ChannelReceived, IsStatic: false);

                            if (HelperFunctions.ChannelSupportsFactor(actC.ValueType))
                            {
                                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetFactorValueSpName(actC.GetName(), i), actC.GetTypeSendingFactor(), actC.GetTypeReceivingFactor(), SPHandler_ChannelReceivedFactor, IsStatic: false);
                            }

                            this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUnitSpName(actC.GetName(), i), typeof(string), ReceivedValueFromCommunicationFrameworkDelegate: null, RequestValueFromCommunicationFrameworkDelegate: null, IsStatic: false);
                        }
                    }
                }
                else
                {
                    // Bit-access channels get 16 properties per register, one per bit j from 0 to
                    // 15. For example, Count 2 creates 32 bit properties, and no factor or unit
                    // properties are added.
                    if (actC.Count == 1)
                    {
                        for (int j = 0; j < 16; j++)
                        {
                            this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetBitAccessChannelName(actC.GetName(), j), actC.GetTypeSending(), actC.GetTypeReceiving(), SPHandler_ChannelReceived, IsStatic: false);
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= actC.Count; i++)
                        {
                            for (int j = 0; j < 16; j++)
                            {
                                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiCountBitAccessChannelName(actC.GetName(), i, j), actC.GetTypeSending(), actC.GetTypeReceiving(), SPHandler_ChannelReceived, IsStatic: false);
                            }
                        }
                    }
                }
            }

            //  Device Ids hinzufügen
            foreach (var devId in deviceIdList)
            {
                // Each device gets a writable activation flag, handled by
                // SpHandler_DeviceActivation, and read-only state and warning outputs that the
                // wrapper's connection events fill.
                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDevicespecificSpName(devId, "Suffix_DeviceDeActivation"), typeof(bool), new[] { typeof(bool) }, SpHandler_DeviceActivation, IsStatic: false);
                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDevicespecificSpName(devId, "Suffix_DeviceState"), typeof(bool), ReceivedValueFromCommunicationFrameworkDelegate: null, RequestValueFromCommunicationFrameworkDelegate: null, IsStatic: false);
                this.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDevicespecificSpName(devId, "Suffix_DeviceWarning"), typeof(bool), ReceivedValueFromCommunicationFrameworkDelegate: null, RequestValueFromCommunicationFrameworkDelegate: null, IsStatic: false);
            }
        }

        /// <exclude />
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Stores the ID of the shared property named like each channel on the channel, and
            // leaves the channel unchanged when no such property exists.
            foreach (ModbusChannel actC in this._Property_Channels.Values)
            {
                var sp = this.SharedProperties.GetSharedPropertyByInternalName(actC.Name);

                if (sp != null)
                {
                    actC.SPID = sp.SPID;
                }
            }

            // The stored DriverOnOff property replaces the field's initial true value.
            this._DriverOn = this._Property_DriverOnOff;
            // Active devices are restored before the channel map is built. Both must be done
            // before SendValuesAfterAllComponentsAreTurnedOn and InitModbus use them.
            this.RuntimeValuesLoad();
            // The map keys must be unique. Dictionary.Add throws if two channels produce the same
            // property name.
            this.FillChannelMap();
        }

        /// <exclude />
        public override void Dispose()
        {
            // Same snapshot-and-background pattern as SimulationOff, so base.Dispose does not wait
            // for the close, which can take up to the timeout plus 2000 ms.
            int to = this._Property_Timeout;
            ModbusChannelList lst = null;
            if (this._Property_Channels != null)
            {
                lst = (ModbusChannelList)this._Property_Channels.Clone();
            }

            Task.Factory.StartNew(() =>
            {
                this.CleanUp(maxWait: to + 2000, lst: lst);
            });

            base.Dispose();
        }

        /// <exclude />
        public override void TurnOn()
        {
            // Only the flag is restored here. The master itself is started later by
            // SendValuesAfterAllComponentsAreTurnedOn.
            base.TurnOn();

            //  Set init values
            this._DriverOn = this._Property_DriverOnOff;
        }

        /// <exclude />
        public override void TurnOff()
        {
            // Takes the same snapshot as SimulationOff, so the cleanup resets device states for
            // the channels configured at this moment.
            int to = this._Property_Timeout;
            ModbusChannelList lst = null;
            if (this._Property_Channels != null)
            {
                lst = (ModbusChannelList)this._Property_Channels.Clone();
            }

            Task.Factory.StartNew(() =>
            {
                this.CleanUp(maxWait: to + 2000, lst: lst);
            });

            base.TurnOff();
        }

        /// <exclude />
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance to handle the property. The names below are
            // tried only when it reports that it did not handle it.
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            //  Falls es die GEnericschnittstelle nicht verarbeiten kann:
            if (!retVal)
            {
                // Each setter stores the new value in the component property and returns true on
                // success. InitModbus reads these properties when it builds the wrapper's Options,
                // so they reach a wrapper the next time one is created.
                if (sInternalPropertyName == "DriverOnOff")
                {
                    retVal = this.TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AutoDisconnect")
                {
                    retVal = this.TriggerAutoDisconnect(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseLegacy")
                {
                    // The UseLegacy property is handled by TriggerUseNModbus, which sets
                    // _Property_UseLegacy.
                    retVal = this.TriggerUseNModbus(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Channels")
                {
                    // Changing the channels also adjusts the dynamic shared properties, the active
                    // devices and the channel map, not just the stored list.
                    retVal = this.TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "RetryRead")
                {
                    retVal = this.TriggerRetryRead(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AutoUpdateDelay")
                {
                    retVal = this.TriggerUpdateDelayChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ImmediateSendOnChange")
                {
                    retVal = this.TriggerImmediateWriteValues(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AutoUpdateAutoStart")
                {
                    retVal = this.TriggerAutoUpdateAutoStartChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AutoSendDelay")
                {
                    retVal = this.TriggerSendDelayChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AutoSendAutoStart")
                {
                    retVal = this.TriggerAutoSendAutoStartChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "TimeOut")
                {
                    retVal = this.TriggerTimeoutChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxBlockSize")
                {
                    retVal = this.TriggerMaxBlockSize(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    retVal = this.TriggerConnectionChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseBlockRead")
                {
                    retVal = this.TriggerUseBlockRead(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseBlockWrite")
                {
                    retVal = this.TriggerUseBlockWrite(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "OnlyReadConnectedObjects")
                {
                    retVal = this.TriggerOnlyReadConnectedObjects(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NumberOfErrorsBeforeFailure")
                {
                    retVal = this.TriggerNumberOfErrorsBeforeFailure(value, ref errorMessage);
                }
            }

            return retVal;
        }

        #region Property handler

        /// <summary>
        /// Convert.ToInt32 accepts strings and other numeric types, for example "3" becomes 3. A
        /// value it cannot parse is logged, its message is returned through ErrorMessage, and the
        /// result is false.
        /// </summary>
        private bool TriggerNumberOfErrorsBeforeFailure(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this._Property_NumberOfErrorsBeforeFailure = Convert.ToInt32(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        /// <summary>
        /// A direct cast: only an actual Connection instance passes, and any other type throws and
        /// is reported through ErrorMessage.
        /// </summary>
        private bool TriggerConnectionChanged(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this._Property_Connection = (Connection)Value;
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerOnlyReadConnectedObjects(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                // Convert.ToBoolean accepts bools, numbers and the strings "true" and "false". A
                // string such as "yes" throws a FormatException, which is reported through
                // ErrorMessage.
                this._Property_OnlyReadConnectedObjects = Convert.ToBoolean(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerUseBlockWrite(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this._Property_UseBlockWrite = Convert.ToBoolean(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerUseBlockRead(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this._Property_UseBlockRead = Convert.ToBoolean(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        /// <summary>
        /// Triggers the driveroff.
        /// </summary>
        /// <param name="Value">The value.</param>
        /// <param name="ErrorMessage">The error message.</param>
        /// <returns></returns>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                // Unboxing requires a boxed bool. A string "true" throws InvalidCastException, so
                // the method returns false and leaves _DriverOn unchanged.
                this._Property_DriverOnOff = (bool)Value;
                this._DriverOn = this._Property_DriverOnOff;
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerMaxBlockSize(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            // A null value returns false without setting an error message. Any other value must be
            // a boxed int to pass the unboxing.
            if (Value != null)
            {
                try
                {
                    this._Property_MaxBlockSize = (int)Value;
                    bRet = true;
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error(exc.ToString());
                    ErrorMessage = exc.Message;
                }
            }

            return bRet;
        }

        private bool TriggerTimeoutChanged(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            if (Value != null)
            {
                try
                {
                    // Same rule as the block size: null is rejected without a message, and only a
                    // boxed int is accepted.
                    this._Property_Timeout = (int)Value;
                    bRet = true;
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error(exc.ToString());
                    ErrorMessage = exc.Message;
                }
            }

            return bRet;
        }

        private bool TriggerAutoUpdateAutoStartChanged(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this._Property_AutoUpdateAutoStart = Convert.ToBoolean(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerImmediateWriteValues(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this._Property_ImmediateSendOnChange = Convert.ToBoolean(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerRetryRead(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this._Property_RetryRead = Convert.ToBoolean(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerUpdateDelayChanged(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                // Goes through Int16, so the value must lie between -32768 and 32767. For example,
                // 40000 throws an OverflowException and the method returns false.
                this._Property_UpdateDelay = Convert.ToInt16(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerAutoSendAutoStartChanged(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this._Property_AutoSendAutoStart = Convert.ToBoolean(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerSendDelayChanged(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                // Same Int16 range applies to the send delay: 40000 fails, 500 is stored as 500.
                this._Property_SendDelay = Convert.ToInt16(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerUseNModbus(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this._Property_UseLegacy = Convert.ToBoolean(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        private bool TriggerAutoDisconnect(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                this._Property_AutoDisconnect = Convert.ToBoolean(Value);
                bRet = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return bRet;
        }

        /// <summary>
        /// Triggers the channels changed.
        /// </summary>
        /// <param name="Value">The value.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        private bool TriggerChannelsChanged(object Value, ref string errorMessage)
        {
            bool bRet = false;
            try
            {
                // The new list arrives as the trigger value. Everything below compares it with the
                // list currently stored in _Property_Channels.
                ModbusChannelList neueListe = (ModbusChannelList)Value;

                //  1. Bestehende ids nach diesem haufen sammeln.
                List<int> deviceIdListAlt = new List<int>();

                // Collects each distinct device ID of the current channels, so that new devices in
                // the incoming list can be recognized.
                foreach (ModbusChannel c in this._Property_Channels.Values)
                {
                    if (!deviceIdListAlt.Contains(c.DeviceID))
                    {
                        deviceIdListAlt.Add(c.DeviceID);
                    }
                }

                //  Liste mit allen Device Ids der neuen Liste
                List<int> deviceIdListNeu = new List<int>();

                //  Alle Device Ids in neuer Liste einmalig auslesen:
                foreach (ModbusChannel channel in neueListe.Values)
                {
                    if (!deviceIdListNeu.Contains(channel.DeviceID))
                    {
                        deviceIdListNeu.Add(channel.DeviceID);
                    }
                }

                foreach (var dev in deviceIdListNeu)
                {
                    // Devices that appear for the first time start as active. Devices no longer
                    // present are not removed from ActivatedDevices.
                    if (!deviceIdListAlt.Contains(dev))
                    {
                        //  Neue in die Liste der aktiven hinzufügen
                        this.ActivatedDevices.Add(dev);
                    }
                }

                //  Store RTValues
                this.RuntimeValuesStore();

                // Any exception from the cast or the comparison above skips this step and returns
                // false with the message.
                bRet = this.SetDynamicSharedProperties(neueListe);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                errorMessage = exc.Message;
            }

            // Rebuilt even after a failure, from whatever list _Property_Channels holds at this
            // point.
            this.FillChannelMap();
            return bRet;
        }

        #endregion Property handler

        /// <summary>
        /// Keys are built with the same naming rules as InitDynamicProperties for value and factor
        /// properties. Unit properties are left out, since they carry no write handler. For
        /// example, a numeric channel with Count 2 whose type supports a factor adds four entries:
        /// two value names and two factor names.
        /// </summary>
        private void FillChannelMap()
        {
            // Cleared first, so entries for removed channels do not outlive a rebuild.
            this._spNameMapToChannelId.Clear();

            foreach (ModbusChannel c in this._Property_Channels.Values)
            {
                if (c.ValueType == ModbusValueTypes.String || c.ValueType == ModbusValueTypes.StringSw)
                {
                    this._spNameMapToChannelId.Add(c.GetName(), c.ID.ToString());
                }
                else if (!c.IsBitAccess())
                {
                    if (c.Count == 1)
                    {
                        this._spNameMapToChannelId.Add(c.GetName(), c.ID.ToString());

                        if (HelperFunctions.ChannelSupportsFactor(c.ValueType))
                        {
                            this._spNameMapToChannelId.Add(HelperFunctions.GetFactorValueSpName(c.GetName(), 0), c.ID.ToString());
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= c.Count; i++)
                        {
                            this._spNameMapToChannelId.Add(HelperFunctions.GetMultiCountChannelName(c.GetName(), i), c.ID.ToString());

                            if (HelperFunctions.ChannelSupportsFactor(c.ValueType))
                            {
                                this._spNameMapToChannelId.Add(HelperFunctions.GetFactorValueSpName(c.GetName(), i), c.ID.ToString());
                            }
                        }
                    }
                }
                else
                {
                    if (c.Count == 1)
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            // Bit-access channels map each of their 16 bit properties per register
                            // to the same channel ID.
                            this._spNameMapToChannelId.Add(HelperFunctions.GetBitAccessChannelName(c.GetName(), i), c.ID.ToString());
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= c.Count; i++)
                        {
                            for (int j = 0; j < 16; j++)
                            {
                                this._spNameMapToChannelId.Add(HelperFunctions.GetMultiCountBitAccessChannelName(c.GetName(), i, j), c.ID.ToString());
                            }
                        }
                    }
                }
            }
        }

        private bool SetDynamicSharedProperties(ModbusChannelList newList)
        {
            bool bretVal = true;

            try
            {
                // Passes the component's own receive handlers, so properties added for the new
                // list behave like those created in InitDynamicProperties. The trimmer gets both
                // the new and the current list to compare them. Any exception is logged and makes
                // the method return false.
                ModbusChannelSharedPropertyCandidateListTrimmer.Trim(
                    this.GetID,
                    this.SharedProperties,
                    this.SPHandler_ChannelReceived,
                    this.SPHandler_ChannelReceivedFactor,
                    this.SpHandler_DeviceActivation,
                    newList,
                    this._Property_Channels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                bretVal = false;
            }

            return bretVal;
        }

        /// <summary>
        /// Selfexplaining. Send event to check channel now!
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="sharedProperty">The shared property.</param>
        private void SPHandler_PerformSingleRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Commands are ignored while the driver is off.
            if (!this._DriverOn)
            {
                return;
            }

            try
            {
                if (this._modbus != null)
                {
                    // Only sets the request flag. The wrapper performs the read itself and reports
                    // through its events.
                    this._modbus.ManualChannelReadRequested = true;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Sets the state of cyclic update and send.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="sharedProperty">The shared property.</param>
        private void SPHandler_PerformCyclicRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Values that SydefenValueChecker does not accept as boolean are ignored.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    if (this._modbus != null)
                    {
                        // Has no effect while no wrapper exists. A new wrapper takes its initial
                        // cycle state from AutoUpdateAutoStart instead.
                        this._modbus.CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Performs the cyclic update delay.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="sharedProperty">The shared property.</param>
        private void SPHandler_PerformCyclicRequestDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    if (this._modbus != null)
                    {
                        // Convert.ToUInt16 accepts 0 to 65535. For example, 70000 or -1 throws
                        // OverflowException, which is logged, and the delay stays unchanged.
                        this._modbus.CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Performs the single send all channels.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="sharedProperty">The shared property.</param>
        private void SPHandler_PerformSingleSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // As with the read request, the send request is dropped while the driver is off.
            if (!this._DriverOn)
            {
                return;
            }

            try
            {
                if (this._modbus != null)
                {
                    this._modbus.ManualChannelSendRequested = true;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Handles SPHandler_DriverOn events.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="sharedProperty">The shared property.</param>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Acts only on a change of state. Sending the same value again does nothing
                // besides reassigning the flag.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool basedOnValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // Off to on: a new wrapper is built on the thread pool.
                    if (basedOnValue && this._DriverOn == false)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            this.InitModbus();
                        });
                    }
                    else if (basedOnValue == false && this._DriverOn)
                    {
                        // On to off: closes the wrapper on a background task using a snapshot of
                        // the timeout and channels, like TurnOff.
                        int to = this._Property_Timeout;
                        ModbusChannelList lst = null;
                        if (this._Property_Channels != null)
                        {
                            lst = (ModbusChannelList)this._Property_Channels.Clone();
                        }

                        Task.Factory.StartNew(() =>
                        {
                            this.CleanUp(maxWait: to + 2000, lst: lst);
                        });
                    }

                    // Set after the tasks start, so a second value arriving at once already sees
                    // the new state. The stored DriverOnOff property is not changed, so AfterLoad
                    // and TurnOn still restore the configured value.
                    this._DriverOn = basedOnValue;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("Modbus SPHandler_DriverOnOff() Exception: " + exc.Message);
            }
        }

        /// <summary>
        /// Sets the state of cyclic update and send.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="sharedProperty">The shared property.</param>
        private void SPHandler_PerformCyclicSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    if (this._modbus != null)
                    {
                        // Has no effect while no wrapper exists. A new wrapper starts the send
                        // cycle according to AutoSendAutoStart.
                        this._modbus.CyclicSend = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Performs the cyclic send delay.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="sharedProperty">The shared property.</param>
        private void SPHandler_PerformCyclicSendDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    if (this._modbus != null)
                    {
                        // The same UInt16 range and error handling as the read delay apply.
                        this._modbus.CyclicSendDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // Non-boolean values leave the current verbosity unchanged.
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Activates the or deactivate active devices modbus id / devices.
        /// </summary>
        /// <param name="value">True / false</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="sharedProperty">The shared property.</param>
        private void SpHandler_DeviceActivation(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-boolean values are ignored, so the list is neither changed nor stored.
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                int deviceId = -1;

                string propName = sharedProperty.Name;
                // The device ID is parsed back out of the shared property name that
                // InitDynamicProperties built with GetDevicespecificSpName.
                deviceId = HelperFunctions.GetDeviceIdFromSpName(propName);

                /**     Modifiy active devices  */
                if (!newValue && this.ActivatedDevices.Contains(deviceId))
                {
                    this.ActivatedDevices.Remove(deviceId);
                }
                else if (newValue && !this.ActivatedDevices.Contains(deviceId))
                {
                    this.ActivatedDevices.Add(deviceId);
                }

                //  Store RTValues
                this.RuntimeValuesStore();
            }
        }

        /// <summary>
        /// Writes the new address into the stored connection object. While the driver is on, one
        /// background task closes the old master and then builds a new one, so the two never
        /// overlap. While it is off, the address is kept for the next InitModbus.
        /// </summary>
        private void SPHandler_IpAddress(object value, DateTime t, SharedProperty sp)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string newVal = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                //  neu initialisieren und set
                this._Property_Connection.TcpUdp_IpAddress = newVal;
                if (this._DriverOn)
                {
                    Task.Factory.StartNew(() =>
                    {
                        // Unlike TurnOff, this passes the live channel list, and it reads the
                        // timeout inside the task.
                        this.CleanUp(maxWait: this._Property_Timeout + 2000, lst: this._Property_Channels);
                        this.InitModbus();
                    });
                }
            }
        }

        private void SPHandler_ComPort(object value, DateTime t, SharedProperty sp)
        {
            if (SydefenValueChecker.IsString(value) || SydefenValueChecker.IsNumeric(value))
            {
                // The cast to string relies on ConvertToStringDotNetType returning a string for
                // string or numeric input.
                string newVal = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                //  neu initialisieren und set
                this._Property_Connection.Serial_ComPort = newVal;

                // While the driver is off, the new port is only stored and takes effect at the
                // next InitModbus.
                if (this._DriverOn)
                {
                    Task.Factory.StartNew(() =>
                    {
                        // Same order as for the IP address: close the old master first, then build
                        // a new one on the new port. The handler accepts string or numeric values,
                        // then converts them to a string for the port name.
                        this.CleanUp(maxWait: this._Property_Timeout + 2000, lst: this._Property_Channels);
                        this.InitModbus();
                    });
                }
            }
        }

        /// <summary>
        /// Handles Modbus SPHandler_ChannelReceived events.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="sharedProperty">The shared property.</param>
        private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Writes from data points are dropped while the driver is off. They are not even
            // forwarded to driver connections.
            if (!this._DriverOn)
            {
                return;
            }

            // Only names in the channel map whose channel still exists are handled. Unmapped
            // properties get no write and no forwarding.
            if (this._spNameMapToChannelId.ContainsKey(sharedProperty.Name) && this._Property_Channels.Contains(this._spNameMapToChannelId[sharedProperty.Name]))
            {
                ModbusChannel c = this._Property_Channels[this._spNameMapToChannelId[sharedProperty.Name]];

                //  Factor update auf kanal (analog zu unten)
                try
                {
                    var sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(c.Name, 0));

                    if (sp != null)
                    {
                        sp.SendValue(Convert.ToDouble(value) * c.Factor + c.Offset);
                    }
                }
                catch
                {
                }

                // The raw value, not the scaled one, goes to the wrapper.
                this._modbus?.HandleWriteRequest(c, value, sharedProperty.Name);
                //  send updates to driverconnection
                this.SendDataToDriverConnections(
                    new Dictionary<string, object>()
                {
                        { sharedProperty.Name, value }
                });
            }
        }

        /// <summary>
        /// Handles Modbus SPHandler_ChannelReceived events.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="sharedProperty">The shared property.</param>
        private void SPHandler_ChannelReceivedFactor(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Like SPHandler_ChannelReceived, but for the scaled factor properties: their values
            // are converted back to raw before they are written.
            if (!this._DriverOn)
            {
                return;
            }

            if (this._spNameMapToChannelId.ContainsKey(sharedProperty.Name) && this._Property_Channels.Contains(this._spNameMapToChannelId[sharedProperty.Name]))
            {
                ModbusChannel c = this._Property_Channels[this._spNameMapToChannelId[sharedProperty.Name]];

                try
                {
                    /*  adjust value based on faktor from channel properties */
                    var sp = this.SharedProperties.GetSharedPropertyByInternalName(c.Name);

                    if (sp != null)
                    {
                        // Inverse of the scaling in SPHandler_ChannelReceived: (value minus
                        // Offset) divided by Factor. For example, 15 with factor 0.1 and offset 5
                        // gives 100. A Factor of 0 gives an infinite or NaN double rather than an
                        // exception.
                        sp.SendValue((Convert.ToDouble(value) - c.Offset) / c.Factor);
                    }
                }
                catch
                {
                }

                // The written value is converted only for value types that support a factor. If
                // the conversion throws, value keeps what was received.
                if (HelperFunctions.ChannelSupportsFactor(c.ValueType))
                {
                    try
                    {
                        /*  adjust value based on faktor from channel properties */
                        value = (Convert.ToDouble(value) - c.Offset) / c.Factor;
                    }
                    catch
                    {
                    }
                }

                // Writes the raw value, and forwards it under the factor property's name.
                this._modbus?.HandleWriteRequest(c, value, sharedProperty.Name);
                /*  send updates to driverconnection */
                this.SendDataToDriverConnections(
                    new Dictionary<string, object>()
                {
                        { sharedProperty.Name, value }
                });
            }
        }

        private void RuntimeValuesStore()
        {
            // Stores the list object itself under "ActiveDevices". RuntimeValuesLoad reads it back
            // from the same key.
            this.SetRTValue("ActiveDevices", this.ActivatedDevices);
        }

        private void RuntimeValuesLoad()
        {
            // The cast expects the same List<int> that RuntimeValuesStore saved. A null result
            // means nothing has been stored yet.
            var actDevices = (List<int>)this.GetRTValue("ActiveDevices");

            /*  Erstmalige Inits, falls noch keine Device-Ids gespeichert worden sind */
            if (actDevices != null)
            {
                // Replaces the field with the stored list object instead of copying its contents.
                this.ActivatedDevices = actDevices;
            }
            else
            {
                /*  Alle Devices auf aktiv */
                foreach (ModbusChannel actC in this._Property_Channels.Values)
                {
                    // On first use, each configured device starts as active.
                    if (!this.ActivatedDevices.Contains(actC.DeviceID))
                    {
                        this.ActivatedDevices.Add(actC.DeviceID);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the modbus.
        /// </summary>
        private void InitModbus()
        {
            try
            {
                /* Reset state data */
                foreach (ModbusChannel chan in this._Property_Channels.Values)
                {
                    // Clears cached state from a previous wrapper. RegisterUsedFlags gets one
                    // entry per register, for example four flags for Count 4, each set by asking
                    // the shared properties whether that register is used.
                    chan.LastValue = null;
                    chan.RegisterUsedFlags = new bool[chan.Count];

                    for (int i = 0; i < chan.Count; i++)
                    {
                        chan.RegisterUsedFlags[i] = ModbusHelperFunctions.IsRegisterUsed(this.SharedProperties, chan, i);
                    }
                }

                // The wrapper receives a plain list holding the same channel objects, so later
                // changes to those objects are visible to it.
                List<ModbusChannel> channelList_orginal = new List<ModbusChannel>();

                foreach (var item in this._Property_Channels.Values)
                {
                    channelList_orginal.Add(item);
                }

                List<ModbusChannel> modifiedList = ModbusWrapperHelperFunctions.GetChannelList(channelList_orginal, true);

                //  Treibern bescheid geben
                //  Bindings und Treiberverbindungabefragen
                bool driverConnection = this._spMqttDriverConnect != null && this._spMqttDriverConnect.NETID != 0;
                if (!driverConnection)
                {
                    driverConnection = this._spBacnetServerDriverConnect != null && this._spBacnetServerDriverConnect.NETID != 0;
                }

                if (!driverConnection)
                {
                    driverConnection = this._spFileLogger != null && this._spFileLogger.NETID != 0;
                }

                try
                {
                    /*  Init modbus     */
                    Options opt = new Options()
                    {
                        AutoDisconnect = this._Property_AutoDisconnect,
                        CyclicUpdate = this._Property_AutoUpdateAutoStart,
                        CyclicUpdatePause = this._Property_UpdateDelay,
                        CyclicWrite = this._Property_AutoSendAutoStart,
                        CyclicWritePause = this._Property_SendDelay,
                        ImmediateSendOnChange = this._Property_ImmediateSendOnChange,
                        MaxBlockSize = this._Property_MaxBlockSize,
                        NumberOfErrorsBeforeFailure = this._Property_NumberOfErrorsBeforeFailure,
                        OnlyConnected = this._Property_OnlyReadConnectedObjects,
                        Timeout = this._Property_Timeout,
                        UseBlockRead = this._Property_UseBlockRead,
                        UseBlockWrite = this._Property_UseBlockWrite,
                        RetryRead = this._Property_RetryRead,
                        UseLegacy = this._Property_UseLegacy
                    };

                    //  With lock that parallel events from communication framework do not kill internal states
                    lock (this._modbusLock)
                    {
                        try
                        {
                            // The previous wrapper stored in _modbus is replaced here and is not
                            // closed by this method. The IP and port handlers call CleanUp first.
                            this._modbus = new ModbusMasterComponentWrapper(this._Property_Connection, opt, channelList_orginal, ref this.ActivatedDevices, driverConnection, this.ID.CompID, this.Name, ++this.currentWrapperId);

                            this._modbus.OnConnection += this._modbus_OnConnection;
                            this._modbus.OnDebug += this._modbus_OnDebug;
                            this._modbus.OnProcessing += this._modbus_OnProcessing;
                            this._modbus.OnSendDataToDriverConnection += this._modbus_OnSendDataToDriverConnection;
                            this._modbus.OnTraffic += this._modbus_OnTraffic;
                            this._modbus.OnUpdateRegister += this._modbus_OnUpdateRegister;
                            // Init runs after all handlers are attached, so events raised during
                            // start-up are already received.
                            this._modbus.Init();

                            this.PrintMessageToDebugSp("Modbus init initiated.");
                        }
                        catch (Exception exc)
                        {
                            // Init failures are also written to the trace log, unlike the two
                            // outer catches, which only print to the Debug output.
                            this.PrintMessageToDebugSp("Modbus init failed: " + exc.Message, traceLog: true);
                        }
                    }
                }
                catch (Exception exc)
                {
                    this.PrintMessageToDebugSp("error preparing blocks: " + exc.Message);
                }
            }
            catch (Exception exc)
            {
                this.PrintMessageToDebugSp("Init failed: " + exc.Message);
                // When the channel reset itself fails, the write buffers below are not rebuilt.
                return;
            }

            // Each channel gets fresh bit-access write masks and values, one ushort per register,
            // after a new wrapper has been set up.
            foreach (ModbusChannel chan in this._Property_Channels.Values)
            {
                chan.LastValue = null;
                chan.bitAccessWriteMasks = null;
                chan.bitAccessWriteValues = null;
                chan.bitAccessWriteMasks = new ushort[chan.Count];
                chan.bitAccessWriteValues = new ushort[chan.Count];
            }
        }

        private void _modbus_OnUpdateRegister(UpdateRegisterEventArgs Args)
        {
            // On a register's first update, the configured init delay is passed on. Later updates
            // use no delay.
            this.UpdateRegisterValue(Args.channel, Args.channelNumber, Args.registerData, out var updatedSpData, Args.firstUpdate);

            // Changed values go to the driver connections only when the wrapper marks the update
            // for gateways.
            if (Args.sendToGateways)
            {
                // send updates to driverconnection
                this.SendDataToDriverConnections(updatedSpData);
            }
        }

        private void _modbus_OnTraffic(TrafficEventArgs Args)
        {
            // The prefix is the component name, its ID in parentheses, then a fixed marker before
            // the message. PrintMessageToDebugSp builds the same form with its own marker.
            string prefix = this.compName + " (" + this.compId + ") Data$%&";

            string fullMessage = prefix + Args.Message;

            this._SPOutTraffic?.SendValue(fullMessage);
        }

        private void _modbus_OnSendDataToDriverConnection(SendDataToDriverConnectionEventArgs Args)
        {
            // The cast requires Args.Data to be a Dictionary<string, object>. Any other type
            // throws in this handler.
            this.SendDataToDriverConnections((Dictionary<string, object>)Args.Data);
        }

        private void _modbus_OnProcessing(ProcessingFlagsEventArgs Args)
        {
            // Each flag is nullable and only non-null ones are sent, so one event can update any
            // subset of these outputs.
            if (Args.UpdateInProgress != null)
            {
                this._SPOutUpdateInProgress?.SendValue(Args.UpdateInProgress);
            }

            if (Args.UpdateTime != null)
            {
                this._SPOutUpdateTime?.SendValue(Args.UpdateTime);
            }

            if (Args.WriteAllInProgress != null)
            {
                this._SPOutWriteAllInProgress?.SendValue(Args.WriteAllInProgress);
            }

            if (Args.WriteAllTime != null)
            {
                this._SPOutWriteAllTime?.SendValue(Args.WriteAllTime);
            }

            if (Args.AllChannelValid != null)
            {
                // Inverted, because the output reports whether at least one channel is invalid.
                this._SPOutAtLeastOneInvalid?.SendValue(!Args.AllChannelValid);
            }
        }

        private void _modbus_OnDebug(DebugEventArgs Args)
        {
            // Passes the wrapper's trace and verbose flags through, so verbose wrapper messages
            // follow the DebugVerbose input.
            this.PrintMessageToDebugSp(Args.Message, Args.Trace, Args.VerboseOnly);
        }

        private void _modbus_OnConnection(ModbusConnectionEventArgs Args)
        {
            if (Args.Connected != null)
            {
                // Like the processing flags, each field is published only when the event carries
                // it.
                this._SPOutConnected?.SendValue(Args.Connected);
            }

            if (Args.ErrorneousDevices != null)
            {
                this._SPOutErrorneousDevices?.SendValue(Args.ErrorneousDevices);
            }

            if (Args.DeviceId != null)
            {
                // State and warning are set separately, depending on the flags in the event, for
                // the device named in it.
                if (Args.SetDeviceState)
                {
                    this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(Args.DeviceId.Value, "Suffix_DeviceState"))?.SendValue(Args.DeviceState);
                }

                if (Args.SetDeviceWarning)
                {
                    this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(Args.DeviceId.Value, "Suffix_DeviceWarning"))?.SendValue(Args.DeviceWarning);
                }
            }

            if (Args.Ping != null)
            {
                this._SPOutPingState?.SendValue(Args.Ping);
                this.PrintMessageToDebugSp($"Ping check changed -> {Args.Ping}");
            }

            /* Print cases for connection state to DP */
            if (Args.Connected != null && Args.Connected != this.Connected)
            {
                this.Connected = Args.Connected;
                if (Args.Connected == true)
                {
                    this.PrintMessageToDebugSp("Connection established.");
                }
                else
                {
                    this.PrintMessageToDebugSp("Connection failed.");
                }
            }

            if (Args.DeviceId != null && Args.DeviceState != null)
            {
                // The list is also the lock object, so two events for devices cannot change it at
                // the same time.
                lock (this.ConnectedDevices)
                {
                    try
                    {
                        // "Established" is printed only when the device was not already listed.
                        // "Failed" is printed for every false report, even when the device was
                        // already off.
                        if (Args.DeviceState == true && !this.ConnectedDevices.Contains(Args.DeviceId.Value))
                        {
                            this.PrintMessageToDebugSp($"Connection to device {Args.DeviceId} established.");
                            this.ConnectedDevices.Add(Args.DeviceId.Value);
                        }
                        else if (Args.DeviceState == false)
                        {
                            this.PrintMessageToDebugSp($"Connection to device {Args.DeviceId} failed.");
                            if (this.ConnectedDevices.Contains(Args.DeviceId.Value))
                            {
                                this.ConnectedDevices.Remove(Args.DeviceId.Value);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Writes the decoded register data into the channel's shared properties and returns,
        /// through updatedSpData, the names and values that changed. The helper's message, if any,
        /// goes to the Debug output.
        /// </summary>
        private void UpdateRegisterValue(ModbusChannel channel, int channelNumber, object registerData, out Dictionary<string, object> updatedSpData, bool firstUpdate = false)
        {
            /* Update register value in shared property */
            bool wasModified = ModbusHelperFunctions.UpdateRegisterValue(channel, channelNumber, registerData, this.SharedProperties, out updatedSpData, out var message, delay: firstUpdate ? this._spUpdateDelayOnInit : 0);

            if (wasModified)
            {
                // A changed value makes the wrapper rebuild its write blocks so they carry the new
                // data.
                this._modbus.PrepareWriteBlocks();
            }

            if (!string.IsNullOrEmpty(message))
            {
                this.PrintMessageToDebugSp(message);
            }
        }

        /// <summary>
        /// Sends one DriverConnectNetPacket per entry to each of the three driver connections whose
        /// NETID is not zero. All three properties are created in InitStaticProperties, which must
        /// therefore have run first.
        /// </summary>
        private void SendDataToDriverConnections(Dictionary<string, object> updatedSpData)
        {
            if (this._spMqttDriverConnect.NETID != 0)
            {
                foreach (string name in updatedSpData.Keys)
                {
                    // AutoIdSender identifies this component as the sender of the packet.
                    DriverConnectNetPacket gwP = new DriverConnectNetPacket()
                    {
                        AutoIdSender = this.AutoIncrementID,
                        Name = name,
                        Value = updatedSpData[name],
                    };

                    this._spMqttDriverConnect.SendValue(gwP);
                }
            }

            /*  send updates to driverconnection */
            if (this._spBacnetServerDriverConnect.NETID != 0)
            {
                foreach (string name in updatedSpData.Keys)
                {
                    DriverConnectNetPacket gwP = new DriverConnectNetPacket()
                    {
                        AutoIdSender = this.AutoIncrementID,
                        Name = name,
                        Value = updatedSpData[name],
                    };

                    this._spBacnetServerDriverConnect.SendValue(gwP);
                }
            }

            /*  send updates to FileLogger */
            if (this._spFileLogger.NETID != 0)
            {
                foreach (string name in updatedSpData.Keys)
                {
                    DriverConnectNetPacket gwP = new DriverConnectNetPacket()
                    {
                        AutoIdSender = this.AutoIncrementID,
                        Name = name,
                        Value = updatedSpData[name].ToString(),
                    };

                    this._spFileLogger.SendValue(gwP);
                }
            }
        }

        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            // Non-verbose messages are always sent, and verbose-only ones only while Verbose is
            // true.
            if (verboseOnly == false || this.Verbose == true)
            {
                var invPrefix = this.compName + " (" + this.compId + ") Debug$%&";
                var invMessage = invPrefix + message;
                this._SPOutDebug?.SendValue(invMessage);

                if (traceLog)
                {
                    // With traceLog set, the message is also written to the trace log as an error
                    // with a "ModbusNew: " prefix.
                    SimpleTrace.Error("ModbusNew: " + message);
                }
            }
        }

        /// <exclude />
        public override bool ShowInDataPointListWindow()
        {
            // Lists this component in the data point list window.
            return true;
        }

        /// <exclude />
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // The connection data points are built by ModbusConnectionComponentInfoCreator from
            // this component and the lazily loaded property list.
            return ModbusConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <exclude />
        public override bool IsConnection() => true;

        #endregion Methods
    }
}
