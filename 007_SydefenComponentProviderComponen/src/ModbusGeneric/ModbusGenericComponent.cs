/*
 * Runs one Modbus master connection as a component and maps its channels to shared properties. A
 * single low-priority background thread does all device traffic. InitModbus opens the wrapper,
 * builds ReadBlocks from the readable channels and starts UpdateThreadFunction. Every 50 ms that
 * thread uses the cyclic timers, the manual request flags and the write queue to decide whether to
 * read all blocks, send all output values or drain queued writes. Values arriving on channel
 * shared properties pass through the handlers into _WriteRequests, which
 * PerformAssynchronousWriteRequests drains under lockWrite, also before each block read. CleanUp
 * sets _StopRequested, waits for the thread and closes the wrapper; turning off, simulation off,
 * Dispose, a new device id and driver-off each run it on a task.
 */
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.Paths;
using Sydefen.Utils;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.ModbusGeneric
{
    /// <summary>
    /// Implements IDataConfigAccess so the device id can also be kept in a separate runtime config
    /// store, keyed by this instance's AutoIncrementID, and override the designed value after load.
    /// </summary>
    public class ModbusGenericComponent : SydefenComponent, IDataConfigAccess
    {
        #region Component properties

        /// <summary>
        /// Each property below is a typed view over the base component's value store. The cast in
        /// the getter throws if the stored value has another type, so setters and the defaults
        /// registered in InitStaticProperties must use the same type.
        /// </summary>
        public string _Property_DeviceType
        {
            get
            {
                return (string)GetValue("DeviceType");
            }
            set
            {
                SetValue("DeviceType", value);
            }
        }

        /// <summary>
        /// Designed slave number, default 1. TriggerDeviceId and SPHandler_DeviceId copy it into
        /// every channel as a byte, so all channels of this component address the same slave after
        /// such a change.
        /// </summary>
        public int _Property_DeviceId
        {
            get
            {
                return (int)GetValue("DeviceId");
            }
            set
            {
                SetValue("DeviceId", value);
            }
        }

        /// <summary>
        /// Designed on/off state. The runtime state is kept separately in _DriverOn, which the
        /// shared property handler can change without touching this value.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        /// <summary>
        /// Milliseconds, default 5000. It is passed to the wrapper on open, and CleanUp is given
        /// this value plus 2000 ms to wait for the update thread.
        /// </summary>
        public int _Property_Timeout
        {
            get
            {
                return (int)GetValue("Timeout");
            }
            set
            {
                SetValue("Timeout", value);
            }
        }

        /// <summary>
        /// Seconds between cyclic reads, default 1. It is copied into _CyclicUpdateDelay, which the
        /// thread multiplies by 1000.
        /// </summary>
        public int _Property_UpdateDelay
        {
            get
            {
                return (int)GetValue("UpdateDelay");
            }
            set
            {
                SetValue("UpdateDelay", value);
            }
        }

        /// <summary>
        /// Seconds between cyclic full sends, default 1. It is copied into _CyclicSendDelay in the
        /// same way as UpdateDelay.
        /// </summary>
        public int _Property_SendDelay
        {
            get
            {
                return (int)GetValue("SendDelay");
            }
            set
            {
                SetValue("SendDelay", value);
            }
        }

        /// <summary>
        /// Stored under the key "CyclicUpdate", not under the property name. Only its start-up
        /// value is used: SendValuesAfterAllComponentsAreTurnedOn copies it into _CyclicUpdate.
        /// </summary>
        public bool _Property_AutoUpdateAutoStart
        {
            get
            {
                return (bool)GetValue("CyclicUpdate");
            }
            set
            {
                SetValue("CyclicUpdate", value);
            }
        }

        /// <summary>
        /// Stored under the key "CyclicSend". It sets the initial _CyclicSend when the component
        /// starts.
        /// </summary>
        public bool _Property_AutoSendAutoStart
        {
            get
            {
                return (bool)GetValue("CyclicSend");
            }
            set
            {
                SetValue("CyclicSend", value);
            }
        }

        /// <summary>
        /// When true, the thread closes the connection after each work pass and reopens it before
        /// the next one (see TemporaryDisconnection_Disconnect and TemporaryDisconnection_Connect).
        /// </summary>
        public bool _Property_AutoDisconnect
        {
            get
            {
                return (bool)GetValue("AutoDisconnect");
            }
            set
            {
                SetValue("AutoDisconnect", value);
            }
        }

        /// <summary>
        /// Channel definitions keyed by channel ID string. The SP-name map, the read/write block
        /// builders and every shared property handler look channels up in this list.
        /// </summary>
        public ModbusChannelList _Property_Channels
        {
            get
            {
                return (ModbusChannelList)GetValue("Channels");
            }
            set
            {
                SetValue("Channels", value);
            }
        }
        /// <summary>
        /// Connection settings given to the wrapper constructor. ConnectionType selects TCP or
        /// serial handling in CheckAndReenableConnection.
        /// </summary>
        public Connection _Property_Connection
        {
            get
            {
                return (Connection)GetValue("Connection");
            }
            set
            {
                SetValue("Connection", value);
            }
        }

        #region properties - advanced

        /// <summary>
        /// Passed to PrepareBlockRequests when ReadBlocks is built in InitModbus, so a change only
        /// applies at the next init.
        /// </summary>
        public bool _Property_UseBlockRead
        {
            get
            {
                return (bool)GetValue("UseBlockRead");
            }
            set
            {
                SetValue("UseBlockRead", value);
            }
        }
        /// <summary>
        /// Default 120. It is handed to the block builders as the limit for one block request.
        /// </summary>
        public int _Property_MaxBlockSize
        {
            get
            {
                return (int)GetValue("MaxBlockSize");
            }
            set
            {
                SetValue("MaxBlockSize", value);
            }
        }
        /// <summary>
        /// Default true. It is passed to both block builders together with the per-register used
        /// flags computed in InitModbus.
        /// </summary>
        public bool _Property_OnlyReadConnectedObjects
        {
            get
            {
                return (bool)GetValue("OnlyReadConnectedObjects");
            }
            set
            {
                SetValue("OnlyReadConnectedObjects", value);
            }
        }
        /// <summary>
        /// Passed to the write-request helper twice, once as given and once negated. It decides how
        /// an incoming value is queued or retained.
        /// </summary>
        public bool _Property_ImmediateSendOnChange
        {
            get
            {
                return (bool)GetValue("ImmediateSendOnChange");
            }
            set
            {
                SetValue("ImmediateSendOnChange", value);
            }
        }

        /// <summary>
        /// Selects the path in SendAllValidChannels: block writes through WriteBlocks, or one
        /// queued request per channel value.
        /// </summary>
        public bool _Property_UseBlockWrite
        {
            get
            {
                return (bool)GetValue("UseBlockWrite");
            }
            set
            {
                SetValue("UseBlockWrite", value);
            }
        }

        /// <summary>
        /// Passed to the ModbusMasterWrapper constructor, so it only takes effect on the next
        /// ModbusOpen.
        /// </summary>
        public bool _Property_UseLegacy
        {
            get
            {
                return (bool)GetValue("UseLegacy");
            }
            set
            {
                SetValue("UseLegacy", value);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Delay handed to the register update helper only during the first read pass;
        /// InitStaticProperties overrides it from the editor or server settings when they return a
        /// value.
        /// </summary>
        private int _spUpdateDelayOnInit = 20;

        /// <summary>
        /// Runtime on/off flag. The manual request and channel handlers return early while it is
        /// false, and SPHandler_DriverOnOff compares against it to detect a real transition.
        /// </summary>
        bool _DriverOn = true;

        private SharedProperty _SPInSingleRequest = null;           // bool: literal -> request all channels (outside cyclic update) / bool: TRUE=request / FALSE=ignore
        private SharedProperty _SPInOutCyclicRequest = null;        // bool: literal -> save/send: use cyclic send

        private SharedProperty _SPInOutCyclicRequestDelay = null;   // uint: literal -> save/send: set delay seconds to next cyclic send

        private SharedProperty _SPInSingleSend = null;              // bool: literal -> send all channels (outside cyclic send) / bool: TRUE=send / FALSE=ignore
        private SharedProperty _SPInOutCyclicSend = null;           // bool: literal -> save/send: use cyclic send

        private SharedProperty _SPInOutCyclicSendDelay = null;      // uint: literal -> save/send: set delay seconds to next cyclic send

        private SharedProperty _SPOutDebug = null;                  // string: last exception (or other failures)

        private SharedProperty _SPInOutDriverOnOff = null;          // bool: literal -> ON/OFF  - number: if > 0 ON if 0 OFF
        private SharedProperty _SPOutUpdateTime = null;             // uint32: time elapsed to update all channels
        private SharedProperty _SPOutUpdateInProgress = null;       // bool: indicates if update is in progress
        private SharedProperty _SPOutWriteAllTime = null;           // uint32: time elapsed to write all channels
        private SharedProperty _SPOutWriteAllInProgress = null;     // bool: indicates if writeall is in progress
        private SharedProperty _SPOutPingState = null;              // bool: indicates if device ping is not okay - this will be null in cases of disabled ping check
        private SharedProperty _SPInOutDeviceId = null;             // short: (Modbus connections) set slave number to contact - in/out because slave number may change
        private SharedProperty _SPOutConnected = null;              // bool: returns the connection state
        private SharedProperty _SPOutDeviceState = null;            // bool: returns the device state (indicates if at least one register of a device has been read correctly)

        private ConfigDbAccessManager _RTConfigValues;    // store the values of the properties below

        bool _Connected = false;            // indicates if the connection is open or not
        /// <summary>
        /// Set only by TemporaryDisconnection_Disconnect and cleared when
        /// TemporaryDisconnection_Connect reopens successfully; while it is set, _Connected stays
        /// true.
        /// </summary>
        bool _TemporaryDisconnected = false;    // indicates if the modbus connection was temporary disconnected

        /// <summary>
        /// At most one update thread. InitModbus creates it only when this is null, and CleanUp
        /// clears it after joining.
        /// </summary>
        private Thread _UpdateThread = null;
        private Task _DriverOnOffTask = null;   // last Init or CleanUp task started by SPHandler_DriverOnOff; the next one runs after it
        /// <summary>
        /// Volatile because it is written on cleanup tasks and read by the update thread, which
        /// checks it between blocks, channels and write requests.
        /// </summary>
        private volatile bool _StopRequested = false;
        /// <summary>
        /// These flags and delays are set by shared property handlers on other threads and polled
        /// by UpdateThreadFunction, hence volatile.
        /// </summary>
        private volatile bool _CyclicUpdate = false;
        private volatile bool _CyclicSend = false;
        private volatile bool _ManualChannelReadRequested = false;
        private volatile bool _ManualChannelSendRequested = false;
        private volatile int _CyclicUpdateDelay = 0;
        private volatile int _CyclicSendDelay = 0;
        private volatile bool _UpdateThreadWorking = false;         // documents that update, sending or connect can not be processed (possibly stuck with timeout)

        private ModbusMasterWrapper _Modbus;        // implementation of modbus driver library
        /// <summary>
        /// Rebuilt by FillChannelMap. Keys are value, factor and bit SP names; the value is the
        /// owning channel's ID string. Unit SP names are not mapped.
        /// </summary>
        private Dictionary<string, string> _spNameMapToChannelId = new Dictionary<string, string>();    // map input sp names to channel ids

        /// <summary>
        /// Built in InitModbus as device id, then function, then blocks and channels. The sorted
        /// keys make reads run in ascending device id and function order.
        /// </summary>
        private SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>> ReadBlocks = new SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>>();                  // store read blocks per deviceid and function
        /// <summary>
        /// Replaced as a whole by PrepareWriteBlocks whenever retained output values change, and
        /// read by SendAllValidChannels.
        /// </summary>
        private SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>> WriteBlocks = new SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>>();                 // store write blocks per deviceid and function

        /// <summary>
        /// FIFO of pending single writes. Handlers and WriteBlock enqueue under a lock on the queue
        /// itself; PerformAssynchronousWriteRequests dequeues.
        /// </summary>
        private Queue<ModbusWriteRequest> _WriteRequests = new Queue<ModbusWriteRequest>();
        /// <summary>
        /// Serializes queue draining so that only one caller at a time sends queued writes to the
        /// device.
        /// </summary>
        private Object lockWrite = new Object();

        /// <summary>
        /// Device ids whose reads and writes are performed. It is restored from runtime values and
        /// toggled by the device activation shared properties.
        /// </summary>
        private List<int> ActiveDevices = new List<int>();                  // store active modbus devices to work with
        /// <summary>
        /// Filled once at start from the channels; the device state output is reported for these
        /// ids after each read pass.
        /// </summary>
        private List<int> AllDevices = new List<int>();                     // store all used modbus device ids
        /// <summary>
        /// Collects device ids with a failed read or write during the current pass; UpdateChannels
        /// snapshots and clears it at the start of each pass.
        /// </summary>
        private List<int> ErrorneousDevices = new List<int>();              // store modbus device ids where at least one register read operation fails
        private Object lockOutputList = new Object();

        /// <summary>
        /// When false, messages marked verboseOnly are dropped by PrintMessageToDebugSp.
        /// </summary>
        private bool Verbose = false;

        /// <summary>
        /// Keeps the accessor used by ConfigValuesLoad and ConfigValuesStore until
        /// DisconnectFromRTConfigDataStore clears it.
        /// </summary>
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Reads the value stored under sName for this instance, keyed by AutoIncrementID.
        /// AfterLoad uses it for "DeviceId".
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(this.AutoIncrementID, sName);
        }

        /// <summary>
        /// Does nothing while no store is connected, so device id changes made before connection
        /// are not persisted there.
        /// </summary>
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(this.AutoIncrementID, sName, Value);
            }
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        /// <summary>
        /// Lists the property names kept in the runtime config store; only DeviceId is.
        /// </summary>
        public Definitions.Common.StringList GetPropertyNames()
        {
            Definitions.Common.StringList lst = new Definitions.Common.StringList();
            lst.Add("DeviceId");

            return lst;
        }

        /// <summary>
        /// Registers configuration properties with their defaults and creates the static shared
        /// properties, binding the input ones to their handlers. The defaults must match the casts
        /// in the typed getters.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            object obj = null;
            // In the editor or the server the init delay comes from the matching settings manager;
            // elsewhere, or when that returns null, the default of 20 is kept.
            if (Definitions.AppFunctions.IsEditor())
            {
                obj = Utils.Settings.EditorConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }
            else if (Definitions.AppFunctions.IsServer())
            {
                obj = Utils.Settings.ServerConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }
            if (obj != null)
            {
                _spUpdateDelayOnInit = Convert.ToInt32(obj);
            }


            // Channels default to an empty list and are flagged as a set list; DriverOnOff
            // defaults to false, so a new component starts with the driver off.
            base.AddProperty("Channels", typeof(ModbusChannelList), SydefenComponent.Flags.SetList, new ModbusChannelList());
            base.AddProperty("DeviceType", typeof(string), SydefenComponent.Flags.Advanced, null);
            base.AddProperty("DeviceId", typeof(int), SydefenComponent.Flags.None, 1);
            base.AddProperty("Connection", typeof(Connection), SydefenComponent.Flags.None, new Connection());
            base.AddProperty("UseBlockRead", typeof(bool), SydefenComponent.Flags.None, true);
            base.AddProperty("UseBlockWrite", typeof(bool), SydefenComponent.Flags.None, true);
            base.AddProperty("UseLegacy", typeof(bool), SydefenComponent.Flags.None, false);
            base.AddProperty("OnlyReadConnectedObjects", typeof(bool), SydefenComponent.Flags.None, true);
            base.AddProperty("Timeout", typeof(int), SydefenComponent.Flags.None, 5000);
            base.AddProperty("MaxBlockSize", typeof(int), SydefenComponent.Flags.None, 120);

            base.AddProperty("AutoDisconnect", typeof(bool), SydefenComponent.Flags.None, false);
            base.AddProperty("UpdateDelay", typeof(int), SydefenComponent.Flags.None, 1);
            base.AddProperty("CyclicUpdate", typeof(bool), SydefenComponent.Flags.None, true);
            base.AddProperty("SendDelay", typeof(int), SydefenComponent.Flags.None, 1);
            base.AddProperty("CyclicSend", typeof(bool), SydefenComponent.Flags.None, false);
            base.AddProperty("ImmediateSendOnChange", typeof(bool), SydefenComponent.Flags.None, true);
            base.AddProperty("DriverOnOff", typeof(bool), SydefenComponent.Flags.None, false);


            // Output-only status properties; the update thread writes the read and write-all
            // timings and progress flags to them.
            _SPOutUpdateTime = base.SharedProperties.AddSharedProperty(base.GetID, "LastReadTime", typeof(uint), null);
            _SPOutUpdateInProgress = base.SharedProperties.AddSharedProperty(base.GetID, "UpdateInProgress", typeof(bool), null);
            _SPOutWriteAllTime = base.SharedProperties.AddSharedProperty(base.GetID, "LastWriteAllTime", typeof(uint), null);
            _SPOutWriteAllInProgress = base.SharedProperties.AddSharedProperty(base.GetID, "WriteAllTimeInProgress", typeof(bool), null);


            // The request and cyclic switches accept either a plain bool or a
            // DataPointBooleanValue; the handlers check for a boolean before converting.
            _SPInSingleRequest = base.SharedProperties.AddSharedProperty(base.GetID, "SpSingleUpdateAllChannels", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleRequestAllChannels, null);
            _SPInOutCyclicRequest = base.SharedProperties.AddSharedProperty(base.GetID, "SpCyclicUpdate", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicRequestAllChannels, null);
            // Delay inputs are ushort, so the handlers accept 0..65535 seconds.
            _SPInOutCyclicRequestDelay = base.SharedProperties.AddSharedProperty(base.GetID, "SpUpdateDelay", typeof(ushort), new Type[] { typeof(ushort) }, SPHandler_PerformCyclicRequestDelay, null);
            _SPInSingleSend = base.SharedProperties.AddSharedProperty(base.GetID, "SpSingleSendAllChannels", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleSendAllChannels, null);
            _SPInOutCyclicSend = base.SharedProperties.AddSharedProperty(base.GetID, "SpCyclicSend", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicSendAllChannels, null);
            _SPInOutDeviceId = base.SharedProperties.AddSharedProperty(base.GetID, "SpDeviceId", typeof(ushort), new Type[] { typeof(ushort) }, SPHandler_DeviceId, null);
            _SPInOutCyclicSendDelay = base.SharedProperties.AddSharedProperty(base.GetID, "SpSendDelay", typeof(ushort), new Type[] { typeof(ushort) }, SPHandler_PerformCyclicSendDelay, null);
            _SPOutDebug = base.SharedProperties.AddSharedProperty(base.GetID, "Debug", typeof(string), null);
            _SPOutConnected = base.SharedProperties.AddSharedProperty(base.GetID, "Connected", typeof(bool), null);
            _SPOutDeviceState = base.SharedProperties.AddSharedProperty(base.GetID, "DeviceState", typeof(bool), null);
            // Accepts bool or DataPointBooleanValue but echoes back as DataPointBooleanValue,
            // matching the value sent in SendValuesAfterAllComponentsAreTurnedOn.
            _SPInOutDriverOnOff = base.SharedProperties.AddSharedProperty(base.GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null);
            _SPOutPingState = base.SharedProperties.AddSharedProperty(base.GetID, "PingState", typeof(bool), null);


            // Read from the editor settings in both editor and server.
            Verbose = EditorConfigSettingsManager.Singleton.IsVerboseActive();
        }

        /// <summary>
        /// Start-up hook that runs after all components are on. It starts the connection when the
        /// driver is on and loads the active devices. It then sends unit strings to the unit shared
        /// properties and publishes the current runtime settings on the in/out shared properties.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // InitModbus runs on a task so a slow or failing open does not hold up the start of
            // the other components.
            if (_DriverOn)
            {
                // startup: connect
                Task.Factory.StartNew(() => {
                    InitModbus(); // run in task to prevent blocking during startup phase (because of exception)
                });
            }
            else
            {
                // With the driver off, the status outputs are nulled so they do not show values
                // left over from a previous run.
                _SPOutConnected.SendValue(null);
                _SPOutDeviceState.SendValue(null);
                _SPOutPingState.SendValue(null);
            }

            // Loads ActiveDevices from runtime values, or marks every channel's device active when
            // nothing was stored.
            RuntimeValuesLoad();

            // send dynamic unit values to configured sp
            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                // AllDevices is collected here without duplicates; UpdateChannels later reports a
                // device state for each entry.
                if (!AllDevices.Contains(channel.DeviceID))
                {
                    AllDevices.Add(channel.DeviceID);
                }

                // Unit names follow the same numbering as InitDynamicProperties: index 0 for a
                // single value, 1..Count for a channel with several values. A lookup that finds no
                // shared property, as for bit-access channels, is skipped.
                if (channel.Count == 1)
                {
                    SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(channel.GetName(), 0));
                    if (sp != null)
                    {
                        sp.SendValue(channel.Unit);
                    }
                }
                else
                {
                    for (int i = 0; i < channel.Count; i++)
                    {
                        SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(channel.GetName(), i + 1));
                        if (sp != null)
                        {
                            sp.SendValue(channel.Unit);
                        }
                    }
                }
            }

            // The in/out shared properties are echoed with the values now in effect, so connected
            // objects see the start state.
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
            _SPInOutDeviceId.SendValue(_Property_DeviceId);
            // The designed auto-start and delay values are copied into the volatile runtime fields
            // the thread polls; later shared property inputs change only these copies.
            _CyclicUpdate = _Property_AutoUpdateAutoStart;
            _SPInOutCyclicRequest.SendValue(_CyclicUpdate);  // yes, this possibly forces sp "autostart on: update cyclic" - although it may not start! It will start as soon as _DriverOn were true!
            _CyclicUpdateDelay = _Property_UpdateDelay;
            _SPInOutCyclicRequestDelay.SendValue(_CyclicUpdateDelay);
            _CyclicSend = _Property_AutoSendAutoStart;
            _SPInOutCyclicSend.SendValue(_CyclicSend);
            _CyclicSendDelay = _Property_SendDelay;
            _SPInOutCyclicSendDelay.SendValue(_CyclicSendDelay);
        }

        /// <summary>
        /// Cleanup runs on a task with a wait limit of Timeout plus 2000 ms (7000 ms with the
        /// default 5000), and base.SimulationOff continues without waiting for it.
        /// </summary>
        public override void SimulationOff()
        {
            int _waitMilliseconds = _Property_Timeout;

            Task.Factory.StartNew(() =>
            {
                // invoke clean up function - but do it in a different thread
                CleanUp(_waitMilliseconds + 2000);
            });

            base.SimulationOff();
        }

        /// <summary>
        /// Stops the update thread, nulls the status outputs and releases the wrapper. The stop
        /// flag is set first, then the method polls every 100 ms until the thread clears
        /// _UpdateThreadWorking or maxWait elapses. A thread still working is aborted and joined.
        /// </summary>
        private void CleanUp(int maxWait)
        {
            try
            {
                _StopRequested = true;
                // Environment.TickCount is a millisecond counter; TimeFunctions compares against
                // this start value.
                int t1 = Environment.TickCount;
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(t1, maxWait))
                {
                    Thread.Sleep(100);
                }
                // Abort runs only when the thread has not left its loop within maxWait, for
                // example when it is blocked in a device call for longer than the timeout.
                if (_UpdateThreadWorking && _UpdateThread != null)
                {
                    _UpdateThread.Abort();
                }
                // Join is bounded by maxWait again, so this method can take up to about twice
                // maxWait in total.
                _UpdateThread?.Join(maxWait);
                _UpdateThread = null;


                // Null-conditional because cleanup can run for a component whose static properties
                // were never created.
                _SPOutConnected?.SendValue(null);
                _SPOutPingState?.SendValue(null);
                _SPOutDeviceState?.SendValue(null);

                // Close and dispose errors are swallowed here so that the status outputs above are
                // already reset whatever the wrapper does.
                try
                {
                    ModbusClose();
                    _Modbus?.Dispose();
                    _Modbus = null;
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Builds a display name for dynamic shared properties from the suffix in the internal
        /// name, using localized resource strings and '#' as the folder separator. Static
        /// properties are left unchanged.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Definitions.Info.SharedPropertyInfo spinf)
        {
            // Nothing is done for an empty name or missing info object.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            if (!spinf.IsStatic)
            {
                // Suffixes are checked in this order and the first match wins. A name with none of
                // them is treated as a plain value and placed in the value folder.
                if (spName.EndsWith("Suffix_DeviceState"))
                {
                    spinf.DisplayName = spName.Replace("Suffix_DeviceState", PDRes.GetString("Modbus.Suffix_DeviceState"));
                }
                else if (spName.EndsWith("Suffix_DeviceDeActivation"))
                {
                    spinf.DisplayName = spName.Replace("Suffix_DeviceDeActivation", PDRes.GetString("Modbus.Suffix_DeviceDeActivation"));
                }
                else if (spName.EndsWith("_Suffix_Unit"))
                {
                    // Example: "Temp_Suffix_Unit" becomes the localized unit folder name, then
                    // '#', then "Temp" followed by the localized unit suffix.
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

                // A "Devices#" segment is replaced afterwards, so it is localized whichever suffix
                // branch was taken.
                if (spName.Contains("Devices#"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("Devices#", PDRes.GetString("Modbus.Suffix_Devices") + "#");
                }
            }

            // The computed name is also stored on the live shared property, but only when one
            // exists and the name is not empty.
            if (sp != null)
            {
                if (!string.IsNullOrEmpty(spinf.DisplayName))
                {
                    sp.DisplayName = spinf.DisplayName;
                }
            }
        }

        /// <summary>
        /// Creates the per-channel shared properties. Byte and packed arrays get one value
        /// property. Other plain channels get a value property, a unit property and, for outputs
        /// with a factor-capable type, a factor property, once per value. Bit-access channels get
        /// 16 bit properties per register. FillChannelMap must produce the same names so that
        /// incoming values can be routed.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            List<int> devices = new List<int>();
            // loop through channels and add channel to properties
            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                if (!devices.Contains(channel.DeviceID))
                {
                    devices.Add(channel.DeviceID);
                }

                // Arrays are exchanged whole, so a single property is created whatever Count is.
                if (channel.ValueType == ModbusValueTypes.ModbusPackedArray || channel.ValueType == ModbusValueTypes.ModbusByteArray)
                {
                    // special case
                    // add one $Value -> is read and written as it is... no pack/unpack
                    base.SharedProperties.AddSharedProperty(GetID, channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived);
                }
                else if (!channel.IsBitAccess())
                {
                    // Add normal channels

                    if (channel.Count == 1)
                    {
                        // add property with generic type. we need to use generic values internally otherwise we need to do a cast for each value type...
                        base.SharedProperties.AddSharedProperty(GetID, channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived);

                        // Factor properties exist only for output channels whose value type
                        // supports a factor; SPHandler_ChannelReceivedFactor converts their values
                        // back to raw values.
                        if (HelperFunctions.ChannelIsOutput(channel) && HelperFunctions.ChannelSupportsFactor(channel.ValueType))
                        {
                            base.SharedProperties.AddSharedProperty(
                                GetID,
                                HelperFunctions.GetFactorValueSpName(channel.GetName(), 0),
                                channel.GetTypeSendingFactor(),
                                channel.GetTypeReceivingFactor(),
                                SPHandler_ChannelReceivedFactor
                            );
                        }

                        // add unit
                        base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUnitSpName(channel.GetName(), 0), typeof(string));
                    }
                    else
                    {
                        // loop through channel counts and add properties
                        for (int i = 1; i <= channel.Count; i++)
                        {
                            // add property with generic type. we need to use generic values internally otherwise we need to do a cast for each value type...
                            base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiCountChannelName(channel.GetName(), i), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived);

                            if (HelperFunctions.ChannelIsOutput(channel) && HelperFunctions.ChannelSupportsFactor(channel.ValueType))
                            {
                                base.SharedProperties.AddSharedProperty(
                                    GetID,
                                    HelperFunctions.GetFactorValueSpName(channel.GetName(), i),
                                    channel.GetTypeSendingFactor(),
                                    channel.GetTypeReceivingFactor(),
                                    SPHandler_ChannelReceivedFactor
                                );
                            }

                            // add unit
                            base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUnitSpName(channel.GetName(), i), typeof(string));
                        }
                    }
                }
                else
                {
                    // bit access type
                    // special handling!

                    if (channel.Count == 1)
                    {
                        // add properties for all 16 bit values
                        for (int i = 0; i < 16; i++)
                        {
                            // Count 1 gives 16 bit properties; the multi-count branch below gives
                            // 16 per value, so Count 3 creates 48 properties.
                            base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetBitAccessChannelName(channel.GetName(), i), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived);
                        }
                    }
                    else
                    {
                        // add properties for all 16 bit values for ALL DEVICE VALUES!!!
                        for (int k = 1; k <= channel.Count; k++)
                        {
                            for (int i = 0; i < 16; i++)
                            {
                                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), k, i), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived);
                            }
                        }
                    }

                    // DON'T ADD UNIT/FACTOR FOR BIT VALUES!
                }
            }

        }

        /// <summary>
        /// Runs after configuration load. It restores the runtime delay, links each channel to the
        /// SPID of its shared property, resets _DriverOn to the designed value and applies a stored
        /// runtime device id. It then rebuilds the SP-name map.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Only the update delay is restored here; the send delay and cyclic switches are set
            // in SendValuesAfterAllComponentsAreTurnedOn.
            _CyclicUpdateDelay = _Property_UpdateDelay;

            // update inner channel map
            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                // Looked up by channel.Name; channels without a matching shared property keep
                // their previous SPID.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            _DriverOn = _Property_DriverOnOff;	// changes on runtime need to be set to current value until changed on runtime with sp

            // Only an int stored in the runtime store overrides the designed id; any other type or
            // null keeps the designed value.
            object objRT = ConfigValuesLoad("DeviceId");
            if (objRT != null && objRT.GetType() == typeof(int))
            {
                _Property_DeviceId = (int)objRT;
            }

            // The map is rebuilt last so it reflects the channel list as loaded.
            FillChannelMap();
        }

        /// <summary>
        /// Starts cleanup on a task and calls base.Dispose at once; the update thread may still be
        /// stopping while the base is disposed.
        /// </summary>
        public override void Dispose()
        {
            // stop write/read thread

            int _waitMilliseconds = _Property_Timeout;

            Task.Factory.StartNew(() =>
            {
                // invoke clean up function - but do it in a different thread
                CleanUp(_waitMilliseconds + 2000);
            });

            base.Dispose();
        }

        /// <summary>
        /// Only restores the runtime on/off flag; the connection is started later in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            _DriverOn = _Property_DriverOnOff;
        }

        /// <summary>
        /// Same background cleanup as SimulationOff and Dispose, with Timeout plus 2000 ms as the
        /// wait limit.
        /// </summary>
        public override void TurnOff()
        {
            int _waitMilliseconds = _Property_Timeout;

            Task.Factory.StartNew(() =>
            {
                // invoke clean up function - but do it in a different thread
                CleanUp(_waitMilliseconds + 2000);
            });

            base.TurnOff();
        }

        /// <summary>
        /// Applies a property change at design time or run time. The base gets the first chance,
        /// and only when it reports failure is the name dispatched to a local Trigger method.
        /// Unknown names leave the result false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!success)
            {
                if (sInternalPropertyName == "DriverOnOff")
                {
                    success = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DeviceId")
                {
                    success = TriggerDeviceId(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseLegacy")
                {
                    success = TriggerUseLegacy(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DeviceType")
                {
                    success = TriggerDeviceTypeChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Channels")
                {
                    success = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateDelay")
                {
                    success = TriggerUpdateDelayChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ImmediateSendOnChange")
                {
                    success = TriggerImmediateWriteValues(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicUpdate")
                {
                    success = TriggerAutoUpdateAutoStartChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SendDelay")
                {
                    success = TriggerSendDelayChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicSend")
                {
                    success = TriggerAutoSendAutoStartChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "AutoDisconnect")
                {
                    success = TriggerAutoDisconnect(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Timeout")
                {
                    success = TriggerTimeoutChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxBlockSize")
                {
                    success = TriggerMaxBlockSize(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    success = TriggerConnectionChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseBlockRead")
                {
                    success = TriggerUseBlockRead(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseBlockWrite")
                {
                    success = TriggerUseBlockWrite(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "OnlyReadConnectedObjects")
                {
                    success = TriggerOnlyReadConnectedObjects(value, ref errorMessage);
                }
            }

            return success;
        }

        /// <summary>
        /// The new flag only affects the next ModbusOpen, since it is passed to the wrapper
        /// constructor.
        /// </summary>
        private bool TriggerUseLegacy(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_UseLegacy = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Sets the device id, copies it into every channel and persists it to the runtime store.
        /// Unlike SPHandler_DeviceId it does not reconnect; existing ReadBlocks keep their device
        /// keys until the next InitModbus.
        /// </summary>
        private bool TriggerDeviceId(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                // Convert.ToInt16 throws for values outside -32768..32767 or non-numeric input;
                // the catch then returns false with the exception message.
                _Property_DeviceId = Convert.ToInt16(Value);

                foreach (ModbusChannel channel in _Property_Channels.Values)
                {
                    channel.DeviceID = (byte)_Property_DeviceId;
                }

                ConfigValuesStore("DeviceId", _Property_DeviceId);
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Loads a channel set from a "*.modbus" file whose name matches the new device type,
        /// applies it to the dynamic shared properties and rebuilds the map. If the devices folder
        /// is missing it returns false without an error message and the type is not stored.
        /// </summary>
        private bool TriggerDeviceTypeChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                if (Directory.Exists(PathDef.InstallalationPath + "\\devices"))
                {
                    _Property_DeviceType = Convert.ToString(Value);

                    ModbusChannelList import = new ModbusChannelList();
                    // Only the top level of the devices folder is searched, and the first file
                    // whose name matches wins.
                    List<string> files = Directory.GetFiles(PathDef.InstallalationPath + "\\devices", "*.modbus").ToList<string>();
                    foreach (string file in files)
                    {
                        FileInfo fi = new FileInfo(file);
                        // Example: "Meter.modbus" gives "Meter", which must equal the device type
                        // exactly, including case.
                        string filename = fi.Name.Replace(fi.Extension, "");
                        if (filename.Equals(_Property_DeviceType))
                        {
                            import = Import(file);
                            break;
                        }
                    }

                    // When no file matches, the empty list created above is applied.
                    SetDynamicSharedProperties(import);

                    FillChannelMap();

                    success = true;
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Reads a channel list from an XML file and assigns the current device id to every
        /// channel. If reading or deserializing fails, the error is traced and the empty list is
        /// returned.
        /// </summary>
        private ModbusChannelList Import(string file)
        {
            TextReader reader = null;
            ModbusChannelList import = new ModbusChannelList();
            try
            {
                // The reader is closed in finally, so the file is released even if deserialization
                // throws.
                reader = new StreamReader(file);
                System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(import.GetType());
                import = (ModbusChannelList)deserializer.Deserialize(reader);

                int id = 1;
                foreach (ModbusChannel channel in import.Values)
                {
                    if (channel.ID >= id)
                    {
                        id = (int)channel.ID + 1;
                    }
                }

                // Imported channels all take the component's device id, whatever the file
                // contained.
                foreach (ModbusChannel channel in import.Values)
                {
                    channel.DeviceID = (byte)_Property_DeviceId;
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error("ModbusGeneric - Error importing channels: " + ex.Message);
            }
            finally
            {
                reader?.Close();
            }

            return import;
        }


        /// <summary>
        /// The value must already be a Connection; anything else throws InvalidCastException and
        /// the method returns false. The new settings are only used at the next ModbusOpen.
        /// </summary>
        private bool TriggerConnectionChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_Connection = (Connection)Value;
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Convert.ToBoolean accepts bools, numbers (non-zero is true) and "True"/"False" strings;
        /// anything else throws and the method returns false with the message.
        /// </summary>
        private bool TriggerOnlyReadConnectedObjects(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_OnlyReadConnectedObjects = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        private bool TriggerUseBlockWrite(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_UseBlockWrite = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Only affects ReadBlocks built by the next InitModbus.
        /// </summary>
        private bool TriggerUseBlockRead(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_UseBlockRead = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Sets the designed value and the runtime flag together but neither connects nor cleans
        /// up; SPHandler_DriverOnOff is the path that starts or stops the connection at run time.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                // Unboxing requires a boxed bool; any other type throws and the method returns
                // false.
                _Property_DriverOnOff = (bool)Value;
                _DriverOn = _Property_DriverOnOff;
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// A null value returns false with no message. Unboxing with (int) requires exactly a boxed
        /// int, so a long or short also fails.
        /// </summary>
        private bool TriggerMaxBlockSize(object Value, ref string ErrorMessage)
        {
            bool success = false;
            if (Value != null)
            {
                try
                {
                    _Property_MaxBlockSize = (int)Value;
                    success = true;
                }
                catch (Exception ex)
                {
                    Definitions.SimpleTrace.Error(ex.ToString());
                    ErrorMessage = ex.Message;
                }
            }
            return success;
        }

        /// <summary>
        /// Same null and boxed-int rules as TriggerMaxBlockSize; the new timeout applies from the
        /// next ModbusOpen.
        /// </summary>
        private bool TriggerTimeoutChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            if (Value != null)
            {
                try
                {
                    _Property_Timeout = (int)Value;
                    success = true;
                }
                catch (Exception ex)
                {
                    Definitions.SimpleTrace.Error(ex.ToString());
                    ErrorMessage = ex.Message;
                }
            }
            return success;
        }

        private bool TriggerAutoUpdateAutoStartChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_AutoUpdateAutoStart = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        private bool TriggerImmediateWriteValues(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_ImmediateSendOnChange = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Also updates the live delay, so a running thread uses the new period from its next cycle
        /// check. Int16 conversion limits the value to -32768..32767.
        /// </summary>
        private bool TriggerUpdateDelayChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_UpdateDelay = Convert.ToInt16(Value);
                _CyclicUpdateDelay = _Property_UpdateDelay;
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerAutoSendAutoStartChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_AutoSendAutoStart = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        private bool TriggerAutoDisconnect(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_AutoDisconnect = Convert.ToBoolean(Value);
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Like TriggerUpdateDelayChanged, but for the send cycle.
        /// </summary>
        private bool TriggerSendDelayChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                _Property_SendDelay = Convert.ToInt16(Value);
                _CyclicSendDelay = _Property_SendDelay;
                success = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Applies a new channel list to the dynamic shared properties and always rebuilds the map
        /// afterwards, even when the cast or the trim failed.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                // A value that is not a ModbusChannelList throws here and skips the property
                // update.
                ModbusChannelList newList = (ModbusChannelList)Value;

                // set dynamic properties
                success = SetDynamicSharedProperties(newList);
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            FillChannelMap();

            return success;
        }

        /// <summary>
        /// Rebuilds the map from shared property names to channel ID strings, using the naming
        /// rules of InitDynamicProperties. When two channels produce the same name, the first one
        /// in the list keeps the entry.
        /// </summary>
        private void FillChannelMap()
        {
            // Cleared first so names of removed channels stop routing to channels that no longer
            // exist.
            _spNameMapToChannelId.Clear();

            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                if (channel.ValueType == ModbusValueTypes.ModbusPackedArray || channel.ValueType == ModbusValueTypes.ModbusByteArray)
                {
                    // special case
                    // add one $Value -> is read and written as it is... no pack/unpack
                    if (!_spNameMapToChannelId.ContainsKey(channel.GetName()))
                    {
                        _spNameMapToChannelId.Add(channel.GetName(), channel.ID.ToString());
                    }
                }
                else if (!channel.IsBitAccess())
                {
                    // normal channels
                    bool hasFactorSp = HelperFunctions.ChannelIsOutput(channel) && HelperFunctions.ChannelSupportsFactor(channel.ValueType);
                    // Example: channel "Flow" with Count 1 maps "Flow" and its factor name with
                    // index 0; with Count 2 it maps the names numbered 1 and 2.
                    if (channel.Count == 1)
                    {
                        if (!_spNameMapToChannelId.ContainsKey(channel.GetName()))
                        {
                            _spNameMapToChannelId.Add(channel.GetName(), channel.ID.ToString());
                        }
                        if (hasFactorSp && !_spNameMapToChannelId.ContainsKey(HelperFunctions.GetFactorValueSpName(channel.GetName(), 0)))
                        {
                            _spNameMapToChannelId.Add(HelperFunctions.GetFactorValueSpName(channel.GetName(), 0), channel.ID.ToString());
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= channel.Count; i++)
                        {
                            if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.GetMultiCountChannelName(channel.GetName(), i)))
                            {
                                _spNameMapToChannelId.Add(HelperFunctions.GetMultiCountChannelName(channel.GetName(), i), channel.ID.ToString());
                            }
                            if (hasFactorSp && !_spNameMapToChannelId.ContainsKey(HelperFunctions.GetFactorValueSpName(channel.GetName(), i)))
                            {
                                _spNameMapToChannelId.Add(HelperFunctions.GetFactorValueSpName(channel.GetName(), i), channel.ID.ToString());
                            }
                        }
                    }
                }
                else
                {
                    // bit access channels

                    if (channel.Count == 1)
                    {
                        // Bit-access channels map all 16 bit names per value; no factor or unit
                        // names are added.
                        for (int i = 0; i < 16; i++)
                        {
                            if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.GetBitAccessChannelName(channel.GetName(), i)))
                            {
                                _spNameMapToChannelId.Add(HelperFunctions.GetBitAccessChannelName(channel.GetName(), i), channel.ID.ToString());
                            }
                        }
                    }
                    else
                    {
                        for (int k = 1; k <= channel.Count; k++)
                        {
                            for (int i = 0; i < 16; i++)
                            {
                                if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), k, i)))
                                {
                                    _spNameMapToChannelId.Add(HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), k, i), channel.ID.ToString());
                                }
                            }
                        }
                    }

                    // DON'T ADD UNIT/FACTOR FOR BIT VALUES!
                }
            }
        }

        /// <summary>
        /// Hands the new channel list to the trimmer together with this component's handlers, so it
        /// can add, remove or keep dynamic shared properties. Returns false only if the trimmer
        /// throws.
        /// </summary>
        private bool SetDynamicSharedProperties(ModbusChannelList newList)
        {
            bool success = true;

            try
            {
                ModbusGenericChannelSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SPHandler_ChannelReceived,
                    SpHandler_DeviceActivation,
                    SPHandler_ChannelReceivedFactor,
                    newList,
                    _Property_Channels,
                    ComponentCommunicationFacade.Singleton
                );

            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Only sets a flag; the update thread runs a full read pass within about 50 ms and clears
        /// the flag. Requests arriving while the driver is off are dropped, not queued.
        /// </summary>
        private void SPHandler_PerformSingleRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // manual update for all channels

            if (!_DriverOn)
            {
                // driver is off, do not continue!
                return;
            }

            try
            {
                _ManualChannelReadRequested = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Non-boolean values are ignored. The flag only enables the cycle; reads also need a
        /// connection and a running thread.
        /// </summary>
        private void SPHandler_PerformCyclicRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // enable or disable cyclic update
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Convert.ToUInt16 throws for values outside 0..65535; the error is traced and the old
        /// delay kept. A delay of 0 makes the thread read on every loop pass, about every 50 ms
        /// plus the read time.
        /// </summary>
        private void SPHandler_PerformCyclicRequestDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // set the cyclic update delay
            // no additional store here - it's already stored in sp and will be stored as such
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    _CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the flag for one full send pass in the update thread; dropped while the driver is
        /// off.
        /// </summary>
        private void SPHandler_PerformSingleSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // manual write for ALL channels

            if (!_DriverOn)
            {
                // driver is off, do not continue!
                return;
            }

            try
            {
                _ManualChannelSendRequested = true;
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Switches the driver at run time. Only a real transition starts work: off to on chains
        /// InitModbus, on to off nulls the status outputs and chains CleanUp.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool newOnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    // Each new task continues after the previous one, so a quick off-on-off
                    // sequence runs CleanUp, InitModbus and CleanUp in that order instead of
                    // overlapping.
                    if (newOnOff && !_DriverOn)
                    {
                        // run in task to prevent blocking during startup phase (because of exception)
                        _DriverOnOffTask = (_DriverOnOffTask == null) ? Task.Factory.StartNew(() => InitModbus()) : _DriverOnOffTask.ContinueWith(t => InitModbus());
                    }
                    else if (!newOnOff && _DriverOn)
                    {
                        _SPOutConnected.SendValue(null);
                        _SPOutDeviceState.SendValue(null);
                        _SPOutPingState.SendValue(null);

                        // The timeout is read here, so the wait limit reflects the value at switch
                        // time, not when the task runs.
                        int _waitMilliseconds = _Property_Timeout;

                        // invoke clean up function - but do it in a different thread
                        _DriverOnOffTask = (_DriverOnOffTask == null) ? Task.Factory.StartNew(() => CleanUp(_waitMilliseconds + 2000)) : _DriverOnOffTask.ContinueWith(t => CleanUp(_waitMilliseconds + 2000));
                    }

                    // The flag changes immediately, before the chained task has run, so handlers
                    // start or stop accepting values at once.
                    _DriverOn = newOnOff;
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error("Modbus SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }

        private void SPHandler_PerformCyclicSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // enable or disable cyclic send
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicSend = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Changes the slave number at run time. On a task it stops the driver, stores and applies
        /// the new id to all channels, then runs InitModbus, which rebuilds ReadBlocks with the new
        /// device key.
        /// </summary>
        private void SPHandler_DeviceId(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // set the device id
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp(_Property_Timeout + 2000);

                        // ConvertToInt32 returns a nullable; .Value is read directly after the
                        // numeric check above.
                        _Property_DeviceId = SydefenValueConverter.ConvertToInt32(value).Value;
                        ConfigValuesStore("DeviceId", _Property_DeviceId);

                        // Every channel gets the same id, so per-channel device ids from an
                        // imported file are overwritten.
                        foreach (ModbusChannel channel in _Property_Channels.Values)
                        {
                            channel.DeviceID = (byte)_Property_DeviceId;
                        }

                        InitModbus();
                    });
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_PerformCyclicSendDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // set the cyclic send delay
            // no additional store here - it's already stored in sp and will be stored as such
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    _CyclicSendDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Adds or removes one device from ActiveDevices, according to the boolean received on its
        /// activation shared property, and persists the list. Non-boolean values are ignored.
        /// </summary>
        private void SpHandler_DeviceActivation(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool activation = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                int modbusDeviceId = -1;

                // find device id
                string spName = sharedProperty.Name;
                // The device id is parsed from the shared property name; the helper's result is
                // used as is.
                modbusDeviceId = HelperFunctions.GetDeviceIdFromSpName(spName);

                if (!activation && ActiveDevices.Contains(modbusDeviceId))
                {
                    ActiveDevices.Remove(modbusDeviceId);
                }
                else if (activation && !ActiveDevices.Contains(modbusDeviceId))
                {
                    ActiveDevices.Add(modbusDeviceId);
                }

                // Stored after every change so the active set is restored by RuntimeValuesLoad on
                // the next start.
                RuntimeValuesStore();
            }
        }

        /// <summary>
        /// Handles a new raw value for a channel. The value is converted through the channel's
        /// factor and offset for the factor shared property, then passed on as a write request.
        /// Names missing from the map, or mapped to a channel no longer in the list, are ignored.
        /// </summary>
        private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                // driver is off, do not continue!
                return;
            }

            if (_spNameMapToChannelId.ContainsKey(sharedProperty.Name))
            {
                if (_Property_Channels.Contains(_spNameMapToChannelId[sharedProperty.Name]))
            {
                ModbusChannel channel = _Property_Channels[_spNameMapToChannelId[sharedProperty.Name]];

            try
            {
                            // The factor property looked up is always the index-0 name built from
                            // channel.Name.
                            SharedProperty spFactor = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(channel.Name, 0));
                            if (spFactor != null)
                {
                                spFactor.SendValue(Convert.ToDouble(value) * channel.Factor + channel.Offset);
                }
            }
            catch
            {
            }

                        // The unscaled value is what gets written to the device.
                        HandleWriteRequest(channel, value, sharedProperty.Name);
            }
            }
        }

        /// <summary>
        /// Handles a scaled value from a factor shared property. The inverse conversion (value
        /// minus offset, divided by factor) is echoed to the raw value property, then the value is
        /// written to the device.
        /// </summary>
        private void SPHandler_ChannelReceivedFactor(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                // driver is off, do not continue!
                return;
            }

            if (_spNameMapToChannelId.ContainsKey(sharedProperty.Name))
            {
                if (_Property_Channels.Contains(_spNameMapToChannelId[sharedProperty.Name]))
                {
                    ModbusChannel channel = _Property_Channels[_spNameMapToChannelId[sharedProperty.Name]];

                    try
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                        if (sp != null)
                        {
                            // Example: scaled 3 with Offset 2 and Factor 0.1 gives (3 - 2) / 0.1 =
                            // 10, the raw value.
                            sp.SendValue((Convert.ToDouble(value) - channel.Offset) / channel.Factor);
                        }
                    }
                    catch
                    {
                    }

                    // including factor
                    if (HelperFunctions.ChannelSupportsFactor(channel.ValueType))
                    {
                        try
                        {
                            // The value is replaced by its raw form only for value types that
                            // support a factor; otherwise the scaled value is written unchanged.
                            value = (Convert.ToDouble(value) - channel.Offset) / channel.Factor;
                        }
                        catch
                        {
                        }
                    }
                
                HandleWriteRequest(channel, value, sharedProperty.Name);
            }
            }
        }
        
        /// <summary>
        /// The helper queues or retains the value depending on ImmediateSendOnChange. When it
        /// reports a retained change, WriteBlocks is rebuilt so later block writes use the new
        /// value.
        /// </summary>
        private void HandleWriteRequest(ModbusChannel channel, object value, string spName)
        {
            bool saveToRetain = ModbusWrapperHelperFunctions.HandleWriteRequest(channel, value, spName, ref _WriteRequests, _Property_ImmediateSendOnChange, !_Property_ImmediateSendOnChange);

            if (saveToRetain)
            {
                PrepareWriteBlocks();
            }
        }

        /// <summary>
        /// Rebuilds WriteBlocks from the writable channels (write-only plus read/write functions)
        /// with the current block and size settings. Build errors go to the debug output and the
        /// trace.
        /// </summary>
        private void PrepareWriteBlocks()
        {
            // write blocks need to contain only writable channels (by component's function definition):
            // --> 5 (Write Single Coil), 6 (Write Single Register), 15 (Write Multiple Coils), 16 (Write Multiple Registers), 104 (Write Single Coil Using FORCE), 105 (Write Multiple Coils Using FORCE), 102 (Write Single Register Using PRESET), 103 (Write Multiple Registers Using PRESET)

            List<ModbusChannel> writableChannels = GetChannelList(false);

            lock (WriteBlocks)
            {
                try
                {
                    WriteBlocks = ModbusWrapperHelperFunctions.PrepareBlockRequests(writableChannels, false, _Property_OnlyReadConnectedObjects, _Property_UseBlockWrite, _Property_MaxBlockSize, false, false);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("error preparing blocks: " + ex.Message, true);
                }
            }
        }

        // open connection
        private void ModbusOpen()
        {
            // Opens a new connection. Any existing wrapper is closed first, then a new one is
            // built from the current settings. The handler is attached before Open so connection
            // events raised during opening reach the Connected and PingState outputs.
            ModbusClose();

            try
            {
                // A new wrapper is created on every open, so changed Connection, Timeout and
                // UseLegacy values are used here.
                _Modbus = new ModbusMasterWrapper(_Property_Connection, _Property_Timeout, out var retries, _Property_UseLegacy, "");
                _Modbus.OnConnection += _Modbus_OnConnection;

                string msg;

                // Open returns the connection state and a message; the message is always sent to
                // the debug output, success or not.
                _Connected = _Modbus.Open(out msg, true);

                PrintMessageToDebugSp("Open() -> " + msg);

                _SPOutConnected.SendValue(_Connected);
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Open() Exception -> " + ex.Message, true);

                // On an exception _Connected is still false from ModbusClose, so false is
                // published and the thread retries later through CheckAndReenableConnection.
                _SPOutConnected.SendValue(_Connected);
            }
        }

        /// <summary>
        /// Forwards connection and ping changes from the wrapper to the status outputs. Each
        /// nullable field is handled only when the event carries it.
        /// </summary>
        private void _Modbus_OnConnection(ConnectionEventArgs Args)
        {
            if (Args.Connected != null)
            {
                _SPOutConnected?.SendValue(Args.Connected);

                // The Connected output is sent on every event, but _Connected and the debug
                // message change only on a real state change.
                if (Args.Connected != _Connected)
                {
                    _Connected = (bool)Args.Connected;
                    if (Args.Connected == true)
                    {
                        PrintMessageToDebugSp("Connection established.");
                    }
                    else
                    {
                        PrintMessageToDebugSp("Connection failed.");
                    }
                }
            }

            // PingState is sent whenever present; a ping check that is switched off never fills
            // it, so the output keeps the null set at start or cleanup.
            if (Args.PingState != null)
            {
                _SPOutPingState?.SendValue(Args.PingState);

                PrintMessageToDebugSp(string.Format("Ping check changed -> {0}", Args.PingState));
            }
        }

        /// <summary>
        /// closes the modbus connection
        /// </summary>
        private void ModbusClose()
        {
            // The handler is detached before Close, so closing raises no connection event into
            // this component. _Modbus stays assigned, which lets CheckAndReenableConnection still
            // query serial port names afterwards.
            if (_Modbus != null)
            {
                try
                {
                    _Modbus.OnConnection -= _Modbus_OnConnection;

                    _Modbus.Close(true);
                    // A fixed 500 ms pause after every close; each reopen through ModbusOpen
                    // therefore costs at least this much.
                    Thread.Sleep(500);
                }
                catch (Exception)
                {
                }
            }

            // Cleared even when there is no wrapper, so the thread treats the connection as down
            // and tries to reopen.
            _Connected = false;
        }

        /// <summary>
        /// Persists ActiveDevices as a runtime value under "ActiveDevices".
        /// </summary>
        private void RuntimeValuesStore()
        {
            SetRTValue("ActiveDevices", ActiveDevices);
        }

        /// <summary>
        /// Restores the active device set. Without a stored list, every device used by a channel
        /// starts active.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            List<int> l = (List<int>)GetRTValue("ActiveDevices");
            if (l != null)
            {
                // The stored list object replaces the field, so device activations keep editing
                // that same list.
                this.ActiveDevices = l;
            }
            else
            {
                foreach (ModbusChannel channel in _Property_Channels.Values)
                {
                    if (!this.ActiveDevices.Contains(channel.DeviceID))
                    {
                        this.ActiveDevices.Add(channel.DeviceID);
                    }
                }
            }
        }

        /// <summary>
        /// Prepares and starts the driver. It opens the connection, resets readable channels and
        /// marks their used registers, then builds ReadBlocks. After that it starts the update
        /// thread if none exists and resets all channels' masks and the write queue. A failed open
        /// does not throw here, so the thread still starts and keeps retrying the connection.
        /// </summary>
        private void InitModbus()
        {
            try
            {
                ModbusOpen();

                // Only readable channels are reset here; the loop further below resets every
                // channel.
                List<ModbusChannel> channels = GetChannelList(true);

                foreach (ModbusChannel channel in channels)
                {
                    channel.LastValue = null;

                    // One flag per value; Count 4 gives four flags. The block builder uses them to
                    // skip registers with no connected shared property.
                    channel.RegisterUsedFlags = new bool[channel.Count];
                    for (int r = 0; r < channel.Count; r++)
                    {
                        channel.RegisterUsedFlags[r] = Components.ModbusNew.ModbusHelperFunctions.IsRegisterUsed(base.SharedProperties, channel, r);
                    }
                }


                try
                {
                    // If block building fails, ReadBlocks keeps its previous content and the error
                    // goes to the debug output only.
                    ReadBlocks = ModbusWrapperHelperFunctions.PrepareBlockRequests(channels, true, _Property_OnlyReadConnectedObjects, _Property_UseBlockRead, _Property_MaxBlockSize, false, false);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("error preparing blocks: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Open() failed
                PrintMessageToDebugSp("Init failed: " + ex.Message, true);
                // Reached when something outside the inner try throws, for example the
                // used-register check; the thread is then not started.
                return;
            }

            // start write/read thread
            if (_UpdateThread == null)
            {
                // The stop flag is cleared before starting, so a stop request left by an earlier
                // CleanUp does not end the new loop at once.
                _StopRequested = false;
                _UpdateThread = new Thread(new ThreadStart(UpdateThreadFunction));
                // Lowest priority keeps polling from competing with other work; timing comes from
                // the delays and the 50 ms sleep.
                _UpdateThread.Priority = ThreadPriority.Lowest;
                _UpdateThread.Start();
            }


            // Fresh zeroed arrays with one entry per value; masking and resource writes read them
            // by register index, so their length must match Count.
            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                channel.LastValue = null;
                channel.bitAccessWriteMasks = null;
                channel.bitAccessWriteValues = null;
                channel.bitAccessWriteMasks = new UInt16[channel.Count];
                channel.bitAccessWriteValues = new UInt16[channel.Count];
            }
            // Pending writes from before the restart are dropped.
            _WriteRequests.Clear();
        }

        /// <summary>
        /// Filters channels by function code: true returns read functions, false returns write
        /// functions, and the read/write group appears in both. Example: a Masking channel is read
        /// in ReadBlocks and also written in WriteBlocks.
        /// </summary>
        private List<ModbusChannel> GetChannelList(bool readableChannels)
        {
            List<ModbusChannel> channels = new List<ModbusChannel>();
            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                // Functions not listed in any case are in neither list, so they are neither read
                // nor block-written.
                switch (channel.Function)
                {
                    // readable
                    case ModbusFunction.ReadCoilStatus:  // 1
                    case ModbusFunction.ReadDiscreteInput: // 2
                    case ModbusFunction.ReadHoldingRegisters: // 3
                    case ModbusFunction.ReadInputRegisters: // 4
                    case ModbusFunction.ReadEventObject: // 101
                    case ModbusFunction.ReadDeviceIdentification: // 107

                        if (readableChannels)
                        {
                            channels.Add(channel);
                        }
                        break;
                    // writable
                    case ModbusFunction.ForceSingleCoil: // 5
                    case ModbusFunction.PresetSingleRegister: // 6
                    case ModbusFunction.ForceMultipleCoils: // 15
                    case ModbusFunction.PresetMultipleRegisters: // 16
                    case ModbusFunction.ResourceOperations: // 106

                        if (!readableChannels)
                        {
                            channels.Add(channel);
                        }
                        break;
      
                    // readable and writable
                    case ModbusFunction.Masking: // 100
                    case ModbusFunction.ForceSingleCoilUsingForce: // 104
                    case ModbusFunction.ForceMultipleCoilsUsingForce: // 105
                    case ModbusFunction.PresetSingleRegisterUsingPreset: // 102
                    case ModbusFunction.PresetMultipleRegistersUsingPreset: // 103

                        channels.Add(channel);
                        break;
                }
            }
            return channels;
        }

        /// <summary>
        /// Makes sure a connection exists before a work pass and returns the resulting state. TCP
        /// simply reopens when disconnected. Serial follows the presence of the configured COM
        /// port: it closes when the port disappears and opens when it appears.
        /// </summary>
        private bool CheckAndReenableConnection()
        {
            if (_Property_Connection.ConnectionType == ConnectionTypes.ModbusTCP)
            {
                if (!_Connected)
                {
                    ModbusOpen();
                }
            }
            else if (_Modbus != null)
            {
                // A failure listing ports counts as "port not found".
                bool newPortNameFound = false;
                try
                {
                    newPortNameFound = _Modbus.GetPortNames().Contains(_Property_Connection.Serial_ComPort);
                }
                catch (Exception)
                {
                }

                // A connected serial link with a port that is still present needs no action and
                // reports true.
                if (_Connected && !newPortNameFound)
                {
                    // okay -> device has been removed --> close
                    ModbusClose();
                }
                else if (!_Connected & newPortNameFound)
                {
                    // okay -> device has been inserted --> open
                    ModbusOpen();
                }
                else if (!_Connected && !newPortNameFound)
                {
                    // wait, otherwise we get "check" messages in this thread until next write/read...
                    Thread.Sleep(1000);
                }
            }
            else
            {
                // No wrapper yet, on a non-TCP connection: a first open is attempted.
                ModbusOpen();
            }

            return _Connected;
        }

        /// <summary>
        /// One full read pass. For each active device and function it reads every block, flattens
        /// the results into an address map, decodes each channel value from that map and pushes it
        /// to the shared properties. It then publishes timing, drains writes and reports device
        /// states that changed.
        /// </summary>
        private void UpdateChannels(bool firstUpdate)
        {
            // The previous pass's error set is kept for comparison, then cleared so only failures
            // from this pass count.
            List<int> allDevicesErrorneous = new List<int>(ErrorneousDevices);
            ErrorneousDevices.Clear();


            // start update in progress indicator
            _SPOutUpdateInProgress.SendValue(true);


            // measure time elapsed for reading all channels
            int t1 = Environment.TickCount;


            // update function: iterate over all read blocks and execute read operations....

            Dictionary<int, Object> executedRegisterReads;
            Object regData;
            int wordCounter;
            int i;
            Object regDataSingle;

            int registersPerValue;
            int regAddress;
            Object result;
            string errorMessage = null;

            // Devices that are not active are skipped entirely, so their blocks are not read and
            // they are not marked erroneous.
            foreach (byte deviceId in ReadBlocks.Keys)
            {
                // check if device is marked as active / else do not send
                if (!ActiveDevices.Contains(deviceId))
                {
                    continue;
                }

                foreach (ModbusFunction function in ReadBlocks[deviceId].Keys)
                {
                    // store already executed read registers as <registerAddress, value>
                    executedRegisterReads = new Dictionary<int, object>();

                    // Blocks are read one at a time; any pending queued write goes out before each
                    // read, so writes wait at most one block read.
                    foreach (RegisterBlock block in ReadBlocks[deviceId][function].RegisterBlocks)
                    {
                        try
                        {
                            // execute all pending write requests for assync writable channels (ALL_DEVICE_VALUES / EVENT_TRIGGER / BLOCK) before each read call!
                            PerformAssynchronousWriteRequests();
                            
                            // request block
                            regData = RequestBlock(deviceId, block);

                            if (regData != null)
                            {
                                wordCounter = 0;
                                // Example: a block at 100 with Count 4 fills keys 100..103 from
                                // array indexes 0..3. Results of any other array type are stored
                                // as null.
                                for (i = block.StartAddress; i < block.StartAddress + block.Count; i++)
                                {
                                    regDataSingle = null;
                                    if (regData.GetType() == typeof(bool[]))
                                    {
                                        regDataSingle = ((bool[])regData)[wordCounter];
                                    }
                                    else if (regData.GetType() == typeof(Int16[]))
                                    {
                                        regDataSingle = ((Int16[])regData)[wordCounter];
                                    }

                                    wordCounter++;

                                    // When blocks overlap, the first value read for an address is
                                    // kept.
                                    if (!executedRegisterReads.ContainsKey(i))
                                    {
                                        executedRegisterReads.Add(i, regDataSingle);
                                    }
                                }
                            }

                            // Returning here skips the progress reset, the final write drain and
                            // the device state update.
                            if (_StopRequested)
                            {
                                // break thread
                                return;
                            }
                        }
                        catch (Exception)
                        {
                            Definitions.SimpleTrace.Error("Modbus Error updating block.");
                        }
                    }


                    // foreach channel 
                    foreach (ModbusChannel channel in ReadBlocks[deviceId][function].Channels)
                    {
                        // This break only leaves the channel loop of the current function; the
                        // outer loops go on to their next keys, where the stop flag is checked
                        // again after each block.
                        if (_StopRequested)
                        {
                            // break thread
                            break;
                        }

                        // when count=1 --> create dp without count nr
                        // when count>1 --> create dp with count nr starting at 1 ((i + 1)) + loop through all count values -> for (count=0; count-- ...)
                        for (i = 0; i < channel.Count; i++)
                        {
                            // Each value's address is the base address plus i times the word count
                            // of one value. Example: Address 40 with two-word values gives 40, 42
                            // and 44 for i = 0, 1, 2.
                            try
                            {
                                // we need the word count of one value
                                registersPerValue = HelperFunctions.GetWordCountOfOneValue(channel);

                                // start address = base address + i * registersPerValue;
                                regAddress = channel.Address + i * registersPerValue;

                                //Getting data from Blocks using Helper
                                result = ModbusWrapperHelperFunctions.GetRegisterDataFromBlock(channel, executedRegisterReads, regAddress, out errorMessage);

                                // A null result with an empty message means the register was not
                                // in the read results, for example because its block read failed;
                                // nothing is reported then.
                                if (result != null)
                                {
                                    // result is okay
                                    UpdateRegisterValue(channel, i, result, firstUpdate);

                                }
                                else if (!string.IsNullOrEmpty(errorMessage))
                                {
                                    // output error message only if existing
                                    // empty message means that the register could not be read from block result (some error during read handling)
                                    PrintMessageToDebugSp(errorMessage, false);
                                }




                            // Arrays are decoded once from index 0 whatever Count is.
                            if (channel.ValueType == ModbusValueTypes.ModbusPackedArray || channel.ValueType == ModbusValueTypes.ModbusByteArray)
                            {
                                // special case
                                // stop after first iteration ($Value)
                                break;
                            }
                        }
                        catch
                        {
                            }
                        }
                    }
                }
            }


            // stop in progress indicator
            int elapsed = Environment.TickCount - t1;
            // TickCount difference in int; it remains correct across the counter wrap for
            // intervals under about 24.8 days.
            if (_SPOutUpdateTime != null)
            {
                _SPOutUpdateTime.SendValue(elapsed);
            }

            // Queued writes that arrived during the read are drained right after the progress flag
            // is reset.
            if (_SPOutUpdateInProgress != null)
            {
                _SPOutUpdateInProgress.SendValue(false);
            }


            // execute all pending assync write requests for valid but assync writable channels (ALL_DEVICE_VALUES / EVENT_TRIGGER / BLOCK) after read block operation!
            PerformAssynchronousWriteRequests();

            // Update Device States
            foreach (int deviceId in AllDevices)
            {
                // A device state is sent on the first pass, and afterwards only when the device
                // moved into or out of the error set. Example: device 2 failing last pass and
                // reading fine now sends true once.
                if (firstUpdate || (allDevicesErrorneous.Contains(deviceId) && !ErrorneousDevices.Contains(deviceId)) || (!allDevicesErrorneous.Contains(deviceId) && ErrorneousDevices.Contains(deviceId)))
                {
                    _SPOutDeviceState?.SendValue(!ErrorneousDevices.Contains(deviceId));
                }
            }
        }

        /// <summary>
        /// Writes one register block using the current values of the given channels. Single-value
        /// functions and masking are turned into queued requests and drained at once.
        /// Multi-register and multi-coil functions encode every value falling inside the block and
        /// write the block in one call.
        /// </summary>
        private void WriteBlock(byte deviceId, RegisterBlock block, List<ModbusChannel> channels)
        {
            int arrayAddress = 0;
            short[] encodedValues;
            bool[] arrCoils;

            switch (block.Function)
            {
                case ModbusFunction.ForceSingleCoil:
                case ModbusFunction.PresetSingleRegister:
                case ModbusFunction.PresetSingleRegisterUsingPreset:
                case ModbusFunction.ForceSingleCoilUsingForce:
                    // single write
                    foreach (ModbusChannel channel in channels)
                    {
                        // we always use the last value from the channel....
                        // guess this is no problem because register definitions are single value and every value in a register get extracted into a $Value sp
                        ModbusWriteRequest req = new ModbusWriteRequest
                        {
                            channel = channel,
                            value = channel.GetLastValue()
                        };

                        // Channels with no value yet are skipped, so nothing is written for them.
                        if (req.value != null)
                        {
                            lock (_WriteRequests)
                            {
                                try
                                {
                                    _WriteRequests.Enqueue(req);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                    PerformAssynchronousWriteRequests();

                    break;
                // Resource operations carry no value; PerformAssynchronousWriteRequests writes the
                // channel's first bitAccessWriteValues entry.
                case ModbusFunction.ResourceOperations:
                    // single write
                    foreach (ModbusChannel channel in channels)
                    {
                        ModbusWriteRequest req = new ModbusWriteRequest();
                        req.channel = channel;
                        req.registerNumber = 0;
                        
                        lock (_WriteRequests)
                        {
                            try
                            {
                                _WriteRequests.Enqueue(req);
                            }
                            catch
                            {
                            }
                    }
                    }

                    PerformAssynchronousWriteRequests();

                    break;
                case ModbusFunction.Masking:
                    // special case
                    // Mask write access
                    // single write
                    foreach (ModbusChannel channel in channels)
                    {
                        for (ushort r = 0; r < channel.Count; r++)
                        {
                            // Under the standard mask-write rule, the complement of the write mask
                            // keeps untouched bits. Example: mask 0x0005 and values 0x0004 give
                            // AndMask 0xFFFA and OrMask 0x0004, so bit 0 is cleared, bit 2 is set
                            // and the other bits are kept.
                            ModbusWriteRequest req = new ModbusWriteRequest
                            {
                                channel = channel,
                                registerNumber = r,
                                bitAccessAndMask = (ushort)~channel.bitAccessWriteMasks[r],
                                bitAccessOrMask = channel.bitAccessWriteValues[r]
                            };

                            lock (_WriteRequests)
                            {
                                try
                                {
                                    _WriteRequests.Enqueue(req);
                            }
                            catch
                            {
                                }
                            }
                        }
                    }

                    PerformAssynchronousWriteRequests();

                    break;
                case ModbusFunction.PresetMultipleRegisters:
                case ModbusFunction.PresetMultipleRegistersUsingPreset:
                    // write multiple registers

                    encodedValues = new short[block.Count];

                    // The buffer starts zero-filled, so registers in the block not covered by any
                    // channel value are written as 0.
                    foreach (ModbusChannel channel in channels)
                    {
                        for (int i = 0; i < channel.Count; i++)
                        {
                            // Example: a channel at 10 with two-word values in a block starting at
                            // 8 with Count 6 puts value 0 at 10..11, which is buffer index 2.
                            int encodedValueAddress = channel.Address + i * HelperFunctions.GetWordCountOfOneValue(channel);
                            int encodedValueEndAddress = encodedValueAddress + HelperFunctions.GetWordCountOfOneValue(channel) - 1;


                            // A value that extends past either end of the block is left out of
                            // this block.
                            if (encodedValueAddress >= block.StartAddress && encodedValueEndAddress < block.StartAddress + block.Count)
                        {
                            short[] tmpWordToWrite = ModbusWrapperHelperFunctions.EncodeValue(channel.GetLastValue(i), channel.ValueType);

                            // A single value that cannot be encoded cancels the whole block, so no
                            // partial block is sent.
                            if (tmpWordToWrite == null)
                                {
                                    PrintMessageToDebugSp(string.Format("WriteBlock() Error encoding the value of channel {0} [{1}] - Don't write the block at all.", channel.Name, i));

                                    return;
                            }

                            arrayAddress = encodedValueAddress - block.StartAddress;

                            // copy tmpWordToWrite to encodedValues from index arrayAddress for count = tmpWordToWrite.Length
                            Array.Copy(tmpWordToWrite, 0, encodedValues, arrayAddress, tmpWordToWrite.Length);
                        }
                    }
                }

                try
                {
                        Result res = _Modbus.WriteMultipleRegisters(deviceId, (ushort)block.StartAddress, (ushort)encodedValues.Length, encodedValues);
                        
                    }
                    catch (Exception ex)
                    {
                    PrintMessageToDebugSp(string.Format("WriteBlock() Exception while writing multiple ({0}) register values to start address {1} -> (close component): ", encodedValues.Length, block.StartAddress) + Environment.NewLine + ex.Message, true);
                    // A failed block write closes the connection; the next loop pass reopens it
                    // through CheckAndReenableConnection.
                    ModbusClose();
                }

                break;
                case ModbusFunction.ForceMultipleCoils:
                case ModbusFunction.ForceMultipleCoilsUsingForce:
                    // write multiple coils

                    arrCoils = new bool[block.Count];

                    // Coil buffer starts all false; uncovered coils in the block are written as
                    // false.
                    foreach (ModbusChannel channel in channels)
                    {
                        for (int i = 0; i < channel.Count; i++)
                    {
                            int encodedValueAddress = channel.Address + i * HelperFunctions.GetWordCountOfOneValue(channel);
                            int encodedValueEndAddress = encodedValueAddress + HelperFunctions.GetWordCountOfOneValue(channel) - 1;


                            if (encodedValueAddress >= block.StartAddress && encodedValueEndAddress < block.StartAddress + block.Count)
                        {
                            short[] tmpWordToWrite = ModbusWrapperHelperFunctions.EncodeValue(channel.GetLastValue(i), channel.ValueType);

                            if (tmpWordToWrite == null)
                                {
                                    PrintMessageToDebugSp(string.Format("WriteBlock() Error encoding the value of channel {0} [{1}] - Don't write the block at all.", channel.Name, i));

                                    return;
                            }

                            // Each encoded word becomes one coil, true when non-zero.
                            arrayAddress = encodedValueAddress - block.StartAddress;

                            // copy tmpWordToWrite to encodedValues from index arrayAddress for count = tmpWordToWrite.Length
                                Array.Copy(tmpWordToWrite.Select(w => w != 0).ToArray(), 0, arrCoils, arrayAddress, tmpWordToWrite.Length);
                        }
                    }
                }

                try
                {
                        Result res = _Modbus.WriteMultipleCoils(deviceId, (ushort)block.StartAddress, (ushort)arrCoils.Length, arrCoils);

                    }
                    catch (Exception ex)
                    {
                    PrintMessageToDebugSp(string.Format("WriteBlock() Exception while writing multiple ({0}) coil values to start address {1} -> (close component): ", arrCoils.Length, block.StartAddress) + Environment.NewLine + ex.Message, true);
                    ModbusClose();
                }
                break;
                default:
                    // not a write function
                    break;
            }
        }

        /// <summary>
        /// Reads one block and returns a bool array for coils and discrete inputs or a short array
        /// for registers, or null on any failure. Force and preset write functions read back their
        /// current state. On a failure the device is marked erroneous and its channels' outputs may
        /// be nulled.
        /// </summary>
        private object RequestBlock(byte deviceId, RegisterBlock block)
        {
            object result = null;
            Result err = Result.Okay;
            // Result arrays are sized to the block count before the call; the wrapper fills them.
            int count = block.Count;
            bool[] arrBoolResult = new bool[count];
            Int16[] arrShortResult = new Int16[count];

            try
            {
                switch (block.Function)
                {
                    case ModbusFunction.ReadDiscreteInput:
                        err = _Modbus.ReadDiscreteInputs(deviceId, (UInt16)block.StartAddress, (UInt16)count, arrBoolResult);
                        result = arrBoolResult;
                        break;
                    case ModbusFunction.ReadCoilStatus:
                    // Coil write functions with the FORCE variants are read back with the coil
                    // read function so their current state is shown.
                    case ModbusFunction.ForceSingleCoilUsingForce:
                    case ModbusFunction.ForceMultipleCoilsUsingForce:
                        err = _Modbus.ReadCoils(deviceId, (UInt16)block.StartAddress, (UInt16)count, arrBoolResult);
                        result = arrBoolResult;
                        break;
                    case ModbusFunction.ReadInputRegisters:
                    case ModbusFunction.ReadEventObject:
                        err = _Modbus.ReadInputRegisters(deviceId, (UInt16)block.StartAddress, (UInt16)count, arrShortResult);

                        result = arrShortResult;
                        break;
                    case ModbusFunction.ReadHoldingRegisters:
                    // Masking and the PRESET register functions are read back as holding
                    // registers.
                    case ModbusFunction.Masking:
                    case ModbusFunction.PresetSingleRegisterUsingPreset:
                    case ModbusFunction.PresetMultipleRegistersUsingPreset:
                    case ModbusFunction.ReadDeviceIdentification:
                        err = _Modbus.ReadHoldingRegisters(deviceId, (UInt16)block.StartAddress, (UInt16)count, arrShortResult);

                        // error can be Result.ResponseTimeout
                        result = arrShortResult;
                        break;
                    // Nothing is read; the result stays null with an Okay code, so the caller gets
                    // null and the device is not marked erroneous.
                    case ModbusFunction.ResourceOperations:
                        // nothing to read - exit
                        break;
                    default:
                        result = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("RequestBlock() " + block.Function.ToString() + " Exception: " + ex.Message, true);
                // An exception during the read closes the connection and returns before error
                // bookkeeping, so the device is not added to the error set on this path.
                ModbusClose();
                return null;
            }

            // store occurred error for each device -> as shown in sp: deviceActivation ||DeviceState for alle connected blocks of that device
            if (err != Result.Okay)
            {
                // The failing device counts as erroneous for this pass, which drives the
                // DeviceState output after the pass.
                if (!ErrorneousDevices.Contains(deviceId))
                {
                    ErrorneousDevices.Add(deviceId);
                }

                // set nulls to outputs depending on dp parameter
                foreach (ModbusChannel channel in block.Channels)
                {
                    // Channels configured for it have their outputs set to null instead of keeping
                    // stale values.
                    SetNullToOutput(channel);
                }
            }

            // Protocol errors close the connection so the next pass reopens it; a response timeout
            // keeps it open and is only reported.
            switch (err)
            {
                case Result.Okay:
                    return result;
                case Result.UnsupportedFunction:
                case Result.IllegalDataAddress: // -> register address out of range (written number of registers exceed maximum)
                case Result.IllegalDataValue:
                case Result.LastErrorCode:
                    PrintMessageToDebugSp("RequestBlock() " + block.Function.ToString() + " Error reading channel (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " count=" + block.Count.ToString() + "): " + err.ToString(), true);
                    ModbusClose();
                    break;
                case Result.ResponseTimeout:
                    PrintMessageToDebugSp("RequestBlock() " + block.Function.ToString() + " ResponseTimeout reading register (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " count=" + block.Count.ToString() + " (maybe register with the given address does not exist)", true);
                    break;
                default:
                    PrintMessageToDebugSp("RequestBlock() " + block.Function.ToString() + " other error (" + _Modbus.GetLastErrorString() + ") reading register (device=" + deviceId.ToString() + " address=" + block.StartAddress.ToString() + " count=" + block.Count.ToString() + ")");
                    break;
            }

            return null;
        }
    
        /// <summary>
        /// Sends the current value of every output channel, either block by block through
        /// WriteBlocks or as one queued request per value. In both cases the queue is drained
        /// before returning.
        /// </summary>
        private void SendAllValidChannels()
        {
            // The block path writes only for active devices and stops at once when a stop is
            // requested, skipping the timing outputs.
            if (_Property_UseBlockWrite)
            {
                // measure time elapsed for sending all channels
                int t1 = Environment.TickCount;

                // check write blocks and create write requests for all used registers
                // this happens asynchronously at the end of read block or perform asynchronous write request operation.

                lock (WriteBlocks)
                {
                    try
                    {
                        foreach (byte deviceId in WriteBlocks.Keys)
                        {
                            // check if device is marked as active
                            if (!ActiveDevices.Contains(deviceId))
                            {
                                continue;
                            }

                            foreach (ModbusFunction function in WriteBlocks[deviceId].Keys)
                            {
                                foreach (RegisterBlock block in WriteBlocks[deviceId][function].RegisterBlocks)
                                {
                                    try
                                    {
                                        // Each block gets the channel list of its device and
                                        // function; WriteBlock picks out the values that fall
                                        // inside the block.
                                        WriteBlock(deviceId, block, WriteBlocks[deviceId][function].Channels);
                                        if (_StopRequested)
                                        {
                                            // break sending all channels
                                            return;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        Definitions.SimpleTrace.Error("Modbus Error writing block.");
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // stop write reset sends indicator
                int elapsed = Environment.TickCount - t1;
                // The write-all time and progress outputs are updated only on the block path.
                if (_SPOutWriteAllTime != null)
                {
                    _SPOutWriteAllTime.SendValue(elapsed);
                }

                if (_SPOutWriteAllInProgress != null)
                {
                    _SPOutWriteAllInProgress.SendValue(false);
                }
            }
            else
            {
                if (_Property_Channels != null)
                {
                    // iterate over saved values
                    foreach (ModbusChannel channel in _Property_Channels.Values)
                    {
                        // These functions send the last stored value; masking and resource
                        // operations are handled in the branches below.
                        if (channel.Function == ModbusFunction.ForceSingleCoil
                            || channel.Function == ModbusFunction.PresetSingleRegister
                            || channel.Function == ModbusFunction.ForceMultipleCoils
                            || channel.Function == ModbusFunction.PresetMultipleRegisters
                            || channel.Function == ModbusFunction.ForceSingleCoilUsingForce
                            || channel.Function == ModbusFunction.ForceMultipleCoilsUsingForce
                            || channel.Function == ModbusFunction.PresetSingleRegisterUsingPreset
                            || channel.Function == ModbusFunction.PresetMultipleRegistersUsingPreset
                            )
                        {
                            // Single Value Write Operation

                            try
                            {
                                // With Count 1 the register number stays at its default, so the
                                // request targets the channel's own address.
                                if (channel.Count == 1)
                                {
                                    ModbusWriteRequest req = new ModbusWriteRequest();
                                    req.channel = channel;
                                    req.value = channel.GetLastValue();
                                    if (req.value != null)
                                    {
                                        lock (_WriteRequests)
                                        {
                                            try
                                            {
                                                _WriteRequests.Enqueue(req);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < channel.Count; i++)
                                    {
                                        ModbusWriteRequest req = new ModbusWriteRequest();
                                        req.channel = channel;
                                        req.value = channel.GetLastValue(i);
                                        // The register number is the value index; the dequeue side
                                        // scales it by the word count for multi-register writes.
                                        req.registerNumber = (byte)i;
                                        if (req.value != null)
                                        {
                                            lock (_WriteRequests)
                                            {
                                                try
                                                {
                                                    _WriteRequests.Enqueue(req);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                }

                                // A stop request ends the channel loop, but the drain below still
                                // runs and then checks the flag itself.
                                if (_StopRequested)
                                {
                                    // break sending all channels
                                    break;
                                }
                            }
                            catch(Exception ex)
                            {
                                Definitions.SimpleTrace.Error("Modbus: SendChannels() Esception: " + ex.Message);
                            }
                        }
                        else if (channel.Function == ModbusFunction.Masking)
                        {
                            // Mask write access

                            for (int k = 0; k < channel.Count; k++)
                            {
                                // One mask request per register, built from the channel's mask and
                                // value arrays in the same way as in WriteBlock.
                                ModbusWriteRequest req = new ModbusWriteRequest
                                {
                                    channel = channel,
                                    registerNumber = (byte)k,
                                    bitAccessAndMask = (ushort)~channel.bitAccessWriteMasks[k],
                                    bitAccessOrMask = channel.bitAccessWriteValues[k]
                                };

                                lock (_WriteRequests)
                                {
                                    try
                                    {
                                _WriteRequests.Enqueue(req);
                                    }
                                    catch
                                    {
                            }
                        }
                    }
                }
                        else if (channel.Function == ModbusFunction.ResourceOperations)
                        {
                            // Resource operation requests carry no value and always target
                            // register 0.
                            ModbusWriteRequest req = new ModbusWriteRequest();
                            req.channel = channel;
                            req.registerNumber = 0;

                            lock (_WriteRequests)
                            {
                                try
                                {
                                    _WriteRequests.Enqueue(req);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                // Execute remaining write requests!!! Important!!!
                PerformAssynchronousWriteRequests();
            }
        }

        /// <summary>
        /// Drains the write queue on the calling thread, one request at a time, until it is empty
        /// or a stop is requested. Exceptions from a device call close the connection and stop the
        /// drain, leaving the rest queued for the next pass.
        /// </summary>
        private void PerformAssynchronousWriteRequests()
        {
            // write each enqueued channel on the current thread to the device
            Result result = Result.Okay;

            // Callers on the update thread and elsewhere all go through this lock, so queued
            // writes never interleave on the link.
            lock (lockWrite)
            {
                try
                {
                    ModbusWriteRequest req = null;
                    while (_WriteRequests.Count > 0 && !_StopRequested)
                    {
                        // Only the dequeue itself is under the queue lock; producers can keep
                        // enqueuing while a request is being sent.
                        lock (_WriteRequests)
                        {
                            try
                            {
                                req = _WriteRequests.Dequeue();
                            }
                            catch
                            {
                            }
                        }

                        // Requests for inactive devices are dropped, not re-queued.
                        if (!ActiveDevices.Contains(req.channel.DeviceID))
                        {
                            // device is not active
                            continue;
                        }

                        // special handling for writing single registers
                        if (req.channel.Function == ModbusFunction.ForceSingleCoil || req.channel.Function == ModbusFunction.ForceSingleCoilUsingForce)
                        {
                            // single write
                            // encode value

                            try
                            {
                                // Single coils go to the channel address plus the register number;
                                // Convert.ToBoolean turns the value into the coil state.
                                result = _Modbus.WriteSingleCoil(req.channel.DeviceID, (UInt16)(req.channel.Address + req.registerNumber), Convert.ToBoolean(req.value));
                            }
                            catch (Exception ex)
                    {
                                PrintMessageToDebugSp("PerformWriteRequests() Exception while writing single coil value " + req.value?.ToString() + " of channel " + req.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
                                ModbusClose();
                                break;
                            }
                        }
                        else if (req.channel.Function == ModbusFunction.PresetSingleRegister || req.channel.Function == ModbusFunction.PresetSingleRegisterUsingPreset)
                        {
                            // single write
                            // encode value
                            short[] encodedWord = ModbusWrapperHelperFunctions.EncodeValue(req.value, req.channel.ValueType);
                            // Only the first encoded word is written for single-register
                            // functions.
                            if (encodedWord != null)
                            {
                                try
                                {
                                    result = _Modbus.WriteSingleRegister(req.channel.DeviceID, (UInt16)(req.channel.Address + req.registerNumber), encodedWord[0]);
                                }
                                catch(Exception ex)
                                {
                                    PrintMessageToDebugSp("PerformWriteRequests() Exception while writing single register value " + req.value?.ToString() + " of channel " + req.channel.Name + "(close component): " + Environment.NewLine + ex.Message);
                                    ModbusClose();
                                    break;
                                }
                            }
                            else
                            {
                                // encoding failed
                                // some error encoding this datatype -> output debug and do nothing else
                                PrintMessageToDebugSp("PerformWriteRequests() Error (no encoding) while writing single register value " + req.value?.ToString() + " of channel " + req.channel.Name + " (close component): " + Environment.NewLine);
                            }
                        }
                        else if (req.channel.Function == ModbusFunction.ForceMultipleCoils || req.channel.Function == ModbusFunction.ForceMultipleCoilsUsingForce)
                        {
                            // A multi-coil channel value is written as a one-coil request through
                            // the multiple-coils function.
                            bool[] arrCoils = new bool[]
                        {
                                Convert.ToBoolean(req.value)
                        };

                            try
                            {
                                result = _Modbus.WriteMultipleCoils(req.channel.DeviceID, (UInt16)(req.channel.Address + req.registerNumber), 1, arrCoils);
                            }
                            catch (Exception ex)
                            {
                                PrintMessageToDebugSp("PerformWriteRequests() Exception while writing multi coil value " + req.value?.ToString() + " of channel " + req.channel.Name + "(close component): " + Environment.NewLine + ex.Message);
                                ModbusClose();
                                break;
                            }
                        }
                        else if (req.channel.Function == ModbusFunction.PresetMultipleRegisters || req.channel.Function == ModbusFunction.PresetMultipleRegistersUsingPreset)
                        {
                            // single write
                            // encode value
                            short[] encodedWord = ModbusWrapperHelperFunctions.EncodeValue(req.value, req.channel.ValueType);
                            if (encodedWord != null)
                            {
                                try
                                {
                                    // The register number is scaled by the encoded length.
                                    // Example: Address 100, register number 2 and a two-word value
                                    // give 104, matching the read addressing in UpdateChannels.
                                    UInt16 regAddress = (UInt16)(req.channel.Address + req.registerNumber * encodedWord.Length);

                                    result = _Modbus.WriteMultipleRegisters(req.channel.DeviceID, regAddress, (UInt16)encodedWord.Length, encodedWord);
                                }
                                catch(Exception ex)
                                {
                                    PrintMessageToDebugSp("PerformWriteRequests() Exception while writing multi register value " + req.value?.ToString() + " of channel " + req.channel.Name + "(close component): " + Environment.NewLine + ex.Message);
                                    ModbusClose();
                                    break;
                            }
                            }
                            else
                            {
                                // encoding failed
                                // some error encoding this datatype -> output debug and do nothing else
                                PrintMessageToDebugSp("PerformWriteRequests() Error (no encoding) while writing multi register value " + req.value?.ToString() + " of channel " + req.channel.Name + " (close component): " + Environment.NewLine);
                            }
                        }
                        else if (req.channel.Function == ModbusFunction.Masking)
                        {
                            try
                            {
                                // Masks are taken from the request, so masking requests need no
                                // value.
                                result = _Modbus.MaskWriteRegister(req.channel.DeviceID, (ushort)(req.channel.Address + req.registerNumber), req.bitAccessAndMask, req.bitAccessOrMask);
                            }
                            catch(Exception ex)
                            {
                                PrintMessageToDebugSp("PerformWriteRequests() Exception while writing value " + req.value?.ToString() + " of channel " + req.channel.Name + "(close component): " + Environment.NewLine + ex.Message);
                                ModbusClose();
                                break;
                            }
                        }
                        else if (req.channel.Function == ModbusFunction.ResourceOperations)
                        {
                            try
                            {
                                // The first write-value entry is sent as a signed short;
                                // InitModbus makes sure the array exists with Count entries.
                                result = _Modbus.WriteSingleRegister(req.channel.DeviceID, (UInt16)(req.channel.Address + req.registerNumber), (short)req.channel.bitAccessWriteValues[0]);
                            }
                            catch (Exception ex)
                            {
                                PrintMessageToDebugSp("PerformWriteRequests() Exception while writing value " + req.value?.ToString() + " of channel " + req.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
                                ModbusClose();
                                break;
                            }
                        }

                        // report errors (usually a step in write all values)
                        string tmpWriteVal = "";
                        // Masking writes are logged with both masks in four-digit hex, for example
                        // 0xfffa; other writes with the value text.
                        if (req.channel.Function == ModbusFunction.Masking)
                        {
                            tmpWriteVal = "AndMask=0x" + req.bitAccessAndMask.ToString("x4") + " / OrMask=0x" + req.bitAccessOrMask.ToString("x4");
                        }
                        else if (req.value != null)
                        {
                            tmpWriteVal = req.value.ToString();
                        }

                        // Any non-Okay result marks the device erroneous for the current read
                        // pass's device state report.
                        if (result != Result.Okay)
                        {
                            if (!ErrorneousDevices.Contains(req.channel.DeviceID))
                            {
                                ErrorneousDevices.Add(req.channel.DeviceID);
                            }
                        }

                        switch (result)
                        {
                            case Result.Okay:
                                break;
                            // These codes close the connection; the loop continues with the next
                            // request, which then runs against the closed link.
                            case Result.UnsupportedFunction:
                            case Result.LastErrorCode:
                                Definitions.SimpleTrace.DebugError("Modbus  - PerformWriteRequests() Error (device=" + req.channel.DeviceID.ToString() + " address=" + req.channel.Address.ToString() + " value=" + tmpWriteVal + "): " + result.ToString());
                                PrintMessageToDebugSp("PerformWriteRequests() Error writing channel (device=" + req.channel.DeviceID.ToString() + " address=" + req.channel.Address.ToString() + " value=" + tmpWriteVal + "): " + result.ToString());
                                ModbusClose();
                                break;
                            // A timeout is reported to the trace and debug output but keeps the
                            // connection open.
                            case Result.ResponseTimeout:
                                Definitions.SimpleTrace.DebugError("Modbus PerformWriteRequests() ResponseTimeout writing register (device=" + req.channel.DeviceID.ToString() + " address=" + req.channel.Address.ToString() + " value=" + tmpWriteVal + " (maybe register with the given address does not exist)");
                                PrintMessageToDebugSp("PerformWriteRequests() ResponseTimeout writing register (device=" + req.channel.DeviceID.ToString() + " address=" + req.channel.Address.ToString() + " value=" + tmpWriteVal + " (maybe register with the given address does not exist)");
                                break;

                            default:
                                PrintMessageToDebugSp("PerformWriteRequests() other error writing register (device=" + req.channel.DeviceID.ToString() + " address=" + req.channel.Address.ToString() + " value=" + tmpWriteVal + ")");
                                break;
                        }
                    }
                }
                catch (Exception ex)
            {
                    // An unexpected error closes the connection and leaves the remaining requests
                    // in the queue.
                    PrintMessageToDebugSp("Unknown PerformWriteRequests() Exception: " + ex.Message, true);
                    ModbusClose();
                    return;
                }
            }
        }

        /// <summary>
        /// Sets a channel's outputs to null after a read error, but only for channels configured
        /// with NullOnReadError and only while the channel holds a value, so repeated errors do not
        /// resend nulls.
        /// </summary>
        private void SetNullToOutput(ModbusChannel channel)
        {
            // check if we need to set nulls to outputs
            if (!channel.NullOnReadError)
            {
                return;
            }

            // check channel values (if null return)
            if (channel.GetLastValue() == null)
            {
                return;
            }

            // when count=1 --> create dp without count nr
            // when count>1 --> create dp with count nr starting at 1 ((i + 1)) + loop through all count values -> for (count=0; count-- ...)

            if (channel.ValueType == ModbusValueTypes.ModbusPackedArray || channel.ValueType == ModbusValueTypes.ModbusByteArray)
            {
                // special case
                // stop after first iteration (early null = number of channels is unknown so that null is sent regardless..)
                UpdateRegisterValue(channel, 0, null);
            }
            else if (channel.Count == 1)
            {
                // just one device channel
                UpdateRegisterValue(channel, 0, null);
            }
            else
            {
                // device channel with count -> create multiple $ChannelName# sp's....
                for (int i = 0; i < channel.Count; i++)
                {
                    // One null per value index; for bit-access channels the helper decides which
                    // bit properties that covers.
                    UpdateRegisterValue(channel, i, null);
                }
            }
        }

        /// <summary>
        /// Delegates decoding and sending to the shared helper. The start-up delay is passed only
        /// on the first pass; a reported retain change makes WriteBlocks rebuild.
        /// </summary>
        private void UpdateRegisterValue(ModbusChannel channel, int channelNumber, object registerData, bool firstUpdate = false)
        {
            bool writeToRetain = Components.ModbusNew.ModbusHelperFunctions.UpdateRegisterValue(channel, channelNumber, registerData, base.SharedProperties, out var changes, out var errorMessage, firstUpdate ? this._spUpdateDelayOnInit : 0);
         
            if (writeToRetain)
            {
                // update write blocks... there have been changes in output values
                PrepareWriteBlocks();
            }

            // Decoding problems go only to the debug output, not the trace log.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                PrintMessageToDebugSp(errorMessage, false);
            }
        }

        /// <summary>
        /// Sends a message to the debug output and, when traceLog is set, also to the error trace
        /// with a fixed prefix. Messages marked verboseOnly are dropped unless Verbose is on.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false)
        {
            if (!verboseOnly || Verbose)
            {
                string tmpMessage = message;

                if (_SPOutDebug != null)
                {
                    _SPOutDebug.SendValue(tmpMessage);
                }

                if (traceLog)
                {
                    Definitions.SimpleTrace.Error("ModbusNew: " + message);
                }
            }
        }

        /// <summary>
        /// Body of the update thread. Each loop pass latches elapsed cycles, decides whether there
        /// is work and, if there is, makes sure of a connection and runs a read pass, a send pass
        /// or a queue drain. It sleeps 50 ms between passes until a stop is requested.
        /// </summary>
        public void UpdateThreadFunction()
        {
            _UpdateThreadWorking = true;

            // Starting true makes the first pass read at once; starting false makes the first
            // cyclic send wait one full send delay.
            bool canUpdate = true;	// TRUE if cycle has passed
            bool canSend = false;	// TRUE if cycle has passed
            int t2 = Environment.TickCount;
            int t3 = Environment.TickCount;
            bool firstRun = true;

            while (!_StopRequested)
            {
                try
                {
                    // Also leaves the loop when a stop arrives while disconnected and not
                    // auto-disconnected; otherwise the while condition ends it.
                    if (!_Connected && !_TemporaryDisconnected && _StopRequested)
                    {
                        break;
                    }

                    // check cycles
                    if (TimeFunctions.IsTimeoutEllapsed(t2, _CyclicUpdateDelay * 1000))
                    {
                        // Delays are seconds, so 1 means 1000 ms. Once elapsed, a flag stays true
                        // until the matching pass resets it, even while that cycle is switched
                        // off.
                        canUpdate = true;
                    }

                    if (TimeFunctions.IsTimeoutEllapsed(t3, _CyclicSendDelay * 1000))
                    {
                        canSend = true;
                    }

                    // check if something has to be done
                    bool loop = (_ManualChannelReadRequested
                        || _ManualChannelSendRequested
                        || (_CyclicUpdate && canUpdate)
                        || (_CyclicSend && canSend)
                        || _WriteRequests.Count > 0);


                    // Nothing is done, and no connection is attempted, unless a manual request, an
                    // enabled cycle that has elapsed or a queued write is pending.
                    if (loop)
                    {
                        // Reopens a link closed by AutoDisconnect before the connection check
                        // runs.
                        TemporaryDisconnection_Connect();

                        // Open Connection
                        if (CheckAndReenableConnection())
                        {
                            // update
                            if ((_CyclicUpdate && canUpdate) || _ManualChannelReadRequested)
                            {
                                try
                    {
                                    // firstRun is cleared only after a pass that did not throw, so
                                    // the start-up delay also applies to a retried first pass.
                                    UpdateChannels(firstRun);
                                    firstRun = false;
                                    _ManualChannelReadRequested = false;
                                    // The timer restarts after the pass, so the effective period
                                    // is the delay plus the read time.
                                    t2 = Environment.TickCount;
                                    canUpdate = false;
                                }
                        catch (Exception ex)
                        {
                                    Definitions.SimpleTrace.Error("Modbus UpdateThreadFunction() Exception receiving all channels: " + ex.Message);
                                }
                            }



                            // write other random queued txs
                            if ((_CyclicSend && canSend) || _ManualChannelSendRequested)
                            {
                                // A full send drains the queue itself; otherwise pending queued
                                // writes are drained on their own.
                                try
                        {
                                    SendAllValidChannels();
                                    _ManualChannelSendRequested = false;
                                    t3 = Environment.TickCount;
                                    canSend = false;
                                }
                                catch (Exception)
                        {
                                    PrintMessageToDebugSp("Error sending all channels", true);
                                }
                            }
                            else if (_WriteRequests.Count > 0)
                            {
                                try
                                {
                                    PerformAssynchronousWriteRequests();
                                }
                                catch (Exception)
                                {
                                    PrintMessageToDebugSp("Error sending  assync write requests.", true);
                                }
                            }

                            // With AutoDisconnect on, the link is closed after the work of this
                            // pass.
                            TemporaryDisconnection_Disconnect();
                        }
                        else
                        {
                            // Without a connection, every channel gets its null-on-error handling
                            // instead of keeping stale values.
                            foreach (ModbusChannel channel in _Property_Channels.Values)
                            {
                                this.SetNullToOutput(channel);
				    }
				}
                        }
                }
                catch(Exception ex)
            {
                    PrintMessageToDebugSp("UpdateThreadFunction() Exception: " + ex.Message, true);
                }

                // The 50 ms sleep bounds the loop rate, and with it how quickly flags and stop
                // requests are noticed.
                Thread.Sleep(50);
            }

            // Cleared on exit so CleanUp can stop waiting without aborting the thread.
            _UpdateThreadWorking = false;
        }

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Connection data point info is created by a separate builder for this component.
        /// </summary>
        public override Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<Definitions.Info.SharedPropertyInfoList> lst)
        {
            return ModbusGenericConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// After a work pass, closes the link while keeping the wrapper, when AutoDisconnect is on.
        /// _Connected stays true, so CheckAndReenableConnection does not reopen;
        /// TemporaryDisconnection_Connect does.
        /// </summary>
        private void TemporaryDisconnection_Disconnect()
        {
            // auto disconnection/connection - close connection if autodisconnect on after call
            if (_Property_AutoDisconnect && _Connected && !_TemporaryDisconnected)
            {
                if (_Modbus != null)
                {
                    _Modbus.Close(false); // don't disable the connection!
                    PrintMessageToDebugSp("AutoDisconnect: Close()");
                }
                _TemporaryDisconnected = true;
            }
        }

        /// <summary>
        /// Reopens a link closed by TemporaryDisconnection_Disconnect. On failure the flag stays
        /// set and the reopen is tried again on the next pass with work.
        /// </summary>
        private void TemporaryDisconnection_Connect()
        {
            // integrate temporary disconnection... access network only if necessary
            if (_Property_AutoDisconnect && _Connected && _TemporaryDisconnected)
            {
                if (_Modbus != null)
                {
                    bool bSuccess = _Modbus.Open(out var msg, true);
                    PrintMessageToDebugSp("AutoDisconnect: Open() -> " + bSuccess.ToString() + " / " + msg);
                    if (bSuccess)
                    {
                        _TemporaryDisconnected = false;
                    }
                }
            }
        }

        public override bool IsConnection()
        {
            return true;
        }
    }
}
