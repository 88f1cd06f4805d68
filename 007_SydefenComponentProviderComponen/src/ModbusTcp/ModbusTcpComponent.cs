/*
 * Connects to Modbus devices through a WSMBTControl client and exposes each configured channel as
 * shared properties, reading device values into them and writing changes back. The lifecycle
 * overrides register the properties, and InitModbusTcp opens the link, builds a block read plan
 * per device and starts one background loop. Every 100 ms that loop resends all writable channels
 * cyclically or on request, drains the queue that SPHandler_ChannelReceived fills, and reads each
 * active device block by block. Read values are decoded by word order and published when they
 * change. Volatile flags link the handlers to the loop, lock objects guard the write queue and
 * channel list, an optional ping closes or reopens the link, and CleanUp stops the loop and closes
 * the connection.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Modbus;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using WSMBT;

namespace Sydefen.ComponentProvider.Components.ModbusTcp
{
    public class ModbusTcpComponent : SydefenComponent
    {
        /// <summary>
        /// When true, RequestChannel returns the constant 10 instead of reading the bus. No shown
        /// code sets it.
        /// </summary>
        private bool _DEBUGMODE;
        /// <summary>
        /// True after TemporaryDisconnection_Disconnect has closed the client between loop passes.
        /// TemporaryDisconnection_Connect clears it only when Connect returns SUCCESS, so a failed
        /// reconnect is retried on the next transfer.
        /// </summary>
        private bool _TemporaryDisconnected;
        /// <summary>
        /// Reachability probe. InitModbusTcp creates a new one and CleanUp disposes it. Its
        /// completion handler calls ModbusOpen or ModbusClose depending on whether the reply status
        /// is Success.
        /// </summary>
        private Ping _Pinger;
        /// <summary>
        /// Created by ModbusOpen after a successful connect when CyclicPingCheck is on. Each tick
        /// starts one asynchronous ping, and CleanUp stops and disposes it.
        /// </summary>
        private System.Timers.Timer _ConnectionCheckTimer;
        /// <summary>
        /// Runs UpdateThreadFunction. InitModbusTcp starts a thread only while this is null, so a
        /// repeated Init reuses a running loop. CleanUp sets it back to null so the next Init
        /// starts a fresh one.
        /// </summary>
        private Thread _UpdateThread;
        /// <summary>
        /// Last Init or CleanUp task started by SPHandler_DriverOnOff; the next one runs after it.
        /// </summary>
        private Task _DriverOnOffTask;
        /// <summary>
        /// Set by CleanUp to end the loop after its current pass. UpdateChannels, UpdateBlock and
        /// SendChannels also test it so that a long round stops early. It is cleared only when
        /// InitModbusTcp creates a new thread.
        /// </summary>
        private volatile bool _StopRequested;
        /// <summary>
        /// Enables periodic read rounds. It starts from AutoUpdateAutoStart in
        /// SendValuesAfterAllComponentsAreTurnedOn and is later switched by the
        /// CyclicRequestAllChannels property.
        /// </summary>
        private volatile bool _CyclicUpdate;
        /// <summary>
        /// Enables periodic full send rounds. It starts from AutoSendAutoStart and is later
        /// switched by the CyclicSendAllChannels property.
        /// </summary>
        private volatile bool _CyclicSend;
        /// <summary>
        /// One-shot request for a read round on the next loop pass, regardless of the cycle timer.
        /// The loop clears it after that round, even when the connection could not be reopened.
        /// </summary>
        private volatile bool _ManualChannelReadRequested;
        /// <summary>
        /// One-shot request for a send round. SPHandler_ChannelReceived also sets it after every
        /// accepted write, so each single write is followed by a full SendChannels pass that drains
        /// the queue.
        /// </summary>
        private volatile bool _ManualChannelSendRequested;
        /// <summary>
        /// Seconds between read rounds. The loop multiplies it by 1000 and measures from the end of
        /// the previous round. Example: 5 makes the next round due 5000 ms after the last
        /// UpdateChannels returned.
        /// </summary>
        private volatile int _CyclicUpdateDelay;
        /// <summary>
        /// Seconds between cyclic send rounds, used the same way as the read delay but measured
        /// from the end of the last send round.
        /// </summary>
        private volatile int _CyclicSendDelay;
        /// <summary>
        /// True only while one loop pass runs, not during its 100 ms sleep. CleanUp polls it to
        /// decide whether the thread stopped in time or must be aborted.
        /// </summary>
        private volatile bool _UpdateThreadWorking;
        /// <summary>
        /// Current Modbus client. ModbusOpen disposes it and creates a new instance on every open,
        /// so other code reads this field at each use rather than keeping its own reference.
        /// </summary>
        private WSMBTControl _ModbusControl;
        /// <summary>
        /// Handles for the fixed shared properties created in InitStaticProperties. Ones marked In
        /// are only received through their handlers, ones marked Out are only sent by this class,
        /// and ones marked InOut are both received and echoed back.
        /// </summary>
        private SharedProperty _SPInSingleRequest;
        private SharedProperty _SPInOutCyclicRequest;
        private SharedProperty _SPInOutCyclicRequestDelay;
        private SharedProperty _SPInSingleSend;
        private SharedProperty _SPInOutCyclicSend;
        private SharedProperty _SPInOutCyclicSendDelay;
        private SharedProperty _SPOutDebug;
        private SharedProperty _SPOutConnected;
        private SharedProperty _SPOutPingState;
        private SharedProperty _SPInOutDriverOnOff;
        private SharedProperty _SPOutUpdateTime;
        private SharedProperty _SPOutUpdateInProgress;
        /// <summary>
        /// Outcome of the previous ping. PingState is sent only when the outcome flips. Because it
        /// starts false, a first failed ping sends nothing and a first successful ping sends true.
        /// </summary>
        private bool LastPingResult;
        /// <summary>
        /// Whether the client is regarded as connected. ModbusClose clears it and ModbusOpen sets
        /// it after a successful Connect. AutoDisconnect's temporary closes leave it true, and
        /// CheckAndReenableConnection reopens the link whenever it is false.
        /// </summary>
        private bool _Connected = true;
        /// <summary>
        /// Runtime driver switch. TurnOn loads it from DriverOnOff, and SPHandler_DriverOnOff and
        /// TriggerDriverOnOff update it. While false, channel writes and manual read or send
        /// requests are ignored.
        /// </summary>
        private bool _DriverOn = true;
        /// <summary>
        /// Maps every value property name, including the per-register and per-bit names, to its
        /// channel's ID string. SPHandler_ChannelReceived uses it to find the channel behind the
        /// property that fired. FillChannelMap rebuilds it from the channel list.
        /// </summary>
        private Dictionary<string, string> _spNameMapToChannelId = new Dictionary<string, string>();
        /// <summary>
        /// Device IDs that are read and written. Requests for other devices are skipped. It is kept
        /// as a runtime value through RuntimeValuesStore and RuntimeValuesLoad, and
        /// SpHandler_DeviceActivation changes it.
        /// </summary>
        private List<int> ActiveDevices = new List<int>();
        /// <summary>
        /// Every distinct device ID in the channel list, collected in
        /// SendValuesAfterAllComponentsAreTurnedOn. It drives the per-device activation broadcast
        /// and the device state check at the end of each read round.
        /// </summary>
        private List<int> AllDevices = new List<int>();
        /// <summary>
        /// Devices whose most recent request returned anything but SUCCESS. UpdateChannels
        /// snapshots and clears it at the start of each round and compares the two sets afterwards
        /// to send state changes.
        /// </summary>
        private List<int> ErrorneousDevices = new List<int>();
        /// <summary>
        /// Upper limit, in coils or registers, for a single block read. Example: adjacent holding
        /// channels of 100 and 30 registers exceed 120 together, so PrepareBlockRequests puts the
        /// second one in a new block.
        /// </summary>
        private int maxBlockSize = 120;
        /// <summary>
        /// Read plan built by PrepareBlockRequests. It maps device ID to the normalised read
        /// function (INPUT, COIL, HOLD_READ or HOLD) and then to an ordered list of blocks, each
        /// holding a start address, a total count and its channels in address order.
        /// </summary>
        private Dictionary<byte, Dictionary<ModbusFunction, List<RequestBlock>>> blocks = new Dictionary<byte, Dictionary<ModbusFunction, List<RequestBlock>>>();
        /// <summary>
        /// Held while SetDynamicSharedProperties changes the channel set and while SendChannels
        /// walks it, so a channel is not added or removed in the middle of building a send round.
        /// </summary>
        private object lockOutputList = new object();
        /// <summary>
        /// FIFO of pending writes. SPHandler_ChannelReceived and SendChannels enqueue, and
        /// PerformWriteRequests dequeues on the update thread, both under lockWriteList.
        /// </summary>
        private Queue<ModbusWriteRequest> _WriteRequests = new Queue<ModbusWriteRequest>();
        private object lockWriteList = new object();
        /// <summary>
        /// Taken for the whole of PerformWriteRequests, so that only one caller at a time drains
        /// the queue and issues write calls on the client.
        /// </summary>
        private object lockWrite = new object();

        #region Property

        /// <summary>
        /// Each property wraps one persisted component value registered in InitStaticProperties
        /// under the key shown. The getters cast without checking, so the stored object must have
        /// exactly the declared type or the cast throws InvalidCastException.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        public string _Property_IpAddress
        {
            get { return (string)GetValue("IPAddress"); }
            set { SetValue("IPAddress", value); }
        }

        public int _Property_Port
        {
            get { return (int)GetValue("Port"); }
            set { SetValue("Port", value); }
        }

        /// <summary>
        /// Milliseconds. ModbusOpen uses it as the client's ResponseTimeout, and CleanUp callers
        /// add 2000 to it for their shutdown wait.
        /// </summary>
        public int _Property_Timeout
        {
            get { return (int)GetValue("TimeOut"); }
            set { SetValue("TimeOut", value); }
        }

        public bool _Property_PingCheck
        {
            get { return (bool)GetValue("CyclicPingCheck"); }
            set { SetValue("CyclicPingCheck", value); }
        }

        /// <summary>
        /// Seconds. ModbusOpen multiplies it by 1000 for the ping timer, so the default of 30 gives
        /// a ping every 30000 ms.
        /// </summary>
        public int _Property_PingCheckIntervall
        {
            get { return (int)GetValue("PingCheckIntervall"); }
            set { SetValue("PingCheckIntervall", value); }
        }

        public ModbusTcpModes _Property_Mode
        {
            get { return (ModbusTcpModes)GetValue("Mode"); }
            set { SetValue("Mode", value); }
        }

        /// <summary>
        /// Seconds between cyclic read rounds. It is copied into _CyclicUpdateDelay at load time
        /// and when the property changes.
        /// </summary>
        public int _Property_UpdateDelay
        {
            get { return (int)GetValue("AutoUpdateDelay"); }
            set { SetValue("AutoUpdateDelay", value); }
        }

        /// <summary>
        /// When true, the loop closes the client after each pass and reconnects before the next
        /// transfer, instead of keeping the link open.
        /// </summary>
        public bool _Property_AutoDisconnect
        {
            get { return (bool)GetValue("AutoDisconnect"); }
            set { SetValue("AutoDisconnect", value); }
        }

        public int _Property_SendDelay
        {
            get { return (int)GetValue("AutoSendDelay"); }
            set { SetValue("AutoSendDelay", value); }
        }

        public bool _Property_AutoUpdateAutoStart
        {
            get { return (bool)GetValue("AutoUpdateAutoStart"); }
            set { SetValue("AutoUpdateAutoStart", value); }
        }

        public bool _Property_AutoSendAutoStart
        {
            get { return (bool)GetValue("AutoSendAutoStart"); }
            set { SetValue("AutoSendAutoStart", value); }
        }

        /// <summary>
        /// When false, PrepareBlockRequests closes the block before every channel, so each channel
        /// gets its own read request.
        /// </summary>
        public bool _Property_UseBlockRead
        {
            get { return (bool)GetValue("UseBlockRead"); }
            set { SetValue("UseBlockRead", value); }
        }

        /// <summary>
        /// When true, channels with no connected value or factor property (checked by
        /// IsChannelUsed) are left out of the read plan, and they also break a contiguous block
        /// into two.
        /// </summary>
        public bool _Property_OnlyReadConnectedObjects
        {
            get { return (bool)GetValue("OnlyReadConnectedObjects"); }
            set { SetValue("OnlyReadConnectedObjects", value); }
        }

        public ModbusChannelList _Property_Channels
        {
            get { return (ModbusChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        #endregion

        #region Befehle

        /// <summary>
        /// Registers the persisted settings with their defaults, then the fixed shared properties.
        /// The defaults are 1 s cycles with both auto-starts on, port 502, a 5000 ms timeout, ping
        /// checking off with a 30 s interval, TCP client mode, block reads on, and the driver off.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("Channels", typeof(ModbusChannelList), (ushort)PropertyFlags.None, new ModbusChannelList());
            AddProperty("AutoUpdateDelay", typeof(int), (ushort)PropertyFlags.None, 1);
            AddProperty("AutoUpdateAutoStart", typeof(bool), (ushort)PropertyFlags.None, true);
            AddProperty("AutoSendDelay", typeof(int), (ushort)PropertyFlags.None, 1);
            AddProperty("AutoDisconnect", typeof(bool), (ushort)PropertyFlags.None, false);
            AddProperty("AutoSendAutoStart", typeof(bool), (ushort)PropertyFlags.None, true);
            AddProperty("IPAddress", typeof(string), (ushort)PropertyFlags.None, "127.0.0.1");
            AddProperty("Port", typeof(int), (ushort)PropertyFlags.None, 502);
            AddProperty("TimeOut", typeof(int), (ushort)PropertyFlags.None, 5000);
            AddProperty("CyclicPingCheck", typeof(bool), (ushort)PropertyFlags.None, false);
            AddProperty("PingCheckIntervall", typeof(int), (ushort)PropertyFlags.None, 30);
            AddProperty("Mode", typeof(ModbusTcpModes), (ushort)PropertyFlags.None, ModbusTcpModes.TCP_CLIENT);
            AddProperty("DriverOnOff", typeof(bool), (ushort)PropertyFlags.None, false);
            AddProperty("UseBlockRead", typeof(bool), (ushort)PropertyFlags.None, true);
            AddProperty("OnlyReadConnectedObjects", typeof(bool), (ushort)PropertyFlags.None, true);

            
            // Output-only properties: LastReadTime receives the duration of each read round in
            // milliseconds, and UpdateInProgress is true while a round runs.
            _SPOutUpdateTime = SharedProperties.AddSharedProperty(GetID, "LastReadTime", typeof(uint), null, true);
            _SPOutUpdateInProgress = SharedProperties.AddSharedProperty(GetID, "UpdateInProgress", typeof(bool), null, true);

            // A trigger input accepting bool or DataPointBooleanValue. Its handler ignores the
            // value, so any received value, even false, requests one read round.
            _SPInSingleRequest = SharedProperties.AddSharedProperty(GetID, "SingleRequestAllChannels", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleRequestAllChannels, null, true);
            // An InOut property: it accepts bool or DataPointBooleanValue to switch cyclic
            // reading, and it is sent once at start so connected objects see the initial state.
            _SPInOutCyclicRequest = SharedProperties.AddSharedProperty(GetID, "CyclicRequestAllChannels", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicRequestAllChannels, null, true);
            // The read cycle delay in seconds as ushort. Its handler takes any numeric value that
            // fits a ushort.
            _SPInOutCyclicRequestDelay = SharedProperties.AddSharedProperty(GetID, "CyclicRequestDelay", typeof(ushort), new Type[] { typeof(ushort) }, SPHandler_PerformCyclicRequestDelay, null, true);

            // The send-side counterparts of the three read properties above, wired to the send
            // flags and the send delay.
            _SPInSingleSend = SharedProperties.AddSharedProperty(GetID, "SingleSendAllChannels", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleSendAllChannels, null, true);
            _SPInOutCyclicSend = SharedProperties.AddSharedProperty(GetID, "CyclicSendAllChannels", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicSendAllChannels, null, true);
            _SPInOutCyclicSendDelay = SharedProperties.AddSharedProperty(GetID, "CyclicSendDelay", typeof(ushort), new Type[] { typeof(ushort) }, SPHandler_PerformCyclicSendDelay, null, true);
            
            // Debug receives timestamped messages from PrintDebugSPMessage. Connected mirrors
            // _Connected and is sent by ModbusOpen and ModbusClose.
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
            _SPOutConnected = SharedProperties.AddSharedProperty(GetID, "Connected", typeof(bool), null, true);

            // Sent only when the ping outcome changes, as tracked by LastPingResult.
            _SPOutPingState = SharedProperties.AddSharedProperty(GetID, "PingState", typeof(bool), null, true);
            
            // The runtime on/off switch. Its handler starts or stops the connection on each edge
            // without changing the persisted DriverOnOff setting.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true);
        }

        /// <summary>
        /// Runs once every component is on. It starts the connection in the background if the
        /// driver is on, restores the active device set, and publishes units, per-device activation
        /// flags, the driver state and the initial cyclic settings.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverOn)
            {
                // InitModbusTcp runs on a pool task, so connecting (which can wait up to the
                // response timeout) does not hold up component start.
                Task.Factory.StartNew(() => InitModbusTcp());
            }
            else
            {
                _SPOutConnected.SendValue(new DataPointBooleanValue(false));
            }

            // This must run before the activation loop below, because that loop reports each
            // device's membership in ActiveDevices.
            RuntimeValuesLoad();

            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                if (!AllDevices.Contains(channel.DeviceID))
                    AllDevices.Add(channel.DeviceID);

                // Unit properties follow the naming used in InitDynamicProperties: index 0 for a
                // single-count channel and 1..Count otherwise. A lookup that finds no property, as
                // for string or bit-access channels, is skipped.
                if (channel.Count == 1)
                {
                    SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(channel.GetName(), 0));
                    if (sp != null) sp.SendValue(channel.Unit);
                }
                else
                {
                    for (int i = 0; i < channel.Count; i++)
                    {
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetUnitSpName(channel.GetName(), i + 1));
                        if (sp != null) sp.SendValue(channel.Unit);
                    }
                }
            }

            // Each device gets true if it is active, so a restored runtime state that deactivated
            // a device shows up as false.
            foreach (int id in AllDevices)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceDeActivation"));
                if (sp != null) sp.SendValue(ActiveDevices.Contains(id));
            }

            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));

            // Both cyclic flags and delays come from the persisted auto-start and delay settings
            // and are echoed to their InOut properties, so the properties and the loop start from
            // the same values.
            _CyclicUpdate = _Property_AutoUpdateAutoStart;
            _SPInOutCyclicRequest.SendValue(_CyclicUpdate);
            _CyclicUpdateDelay = _Property_UpdateDelay;
            _SPInOutCyclicRequestDelay.SendValue(_CyclicUpdateDelay);

            _CyclicSend = _Property_AutoSendAutoStart;
            _SPInOutCyclicSend.SendValue(_CyclicSend);
            _CyclicSendDelay = _Property_SendDelay;
            _SPInOutCyclicSendDelay.SendValue(_CyclicSendDelay);
        }

        /// <summary>
        /// Shuts down in the background with a wait of Timeout + 2000 ms. With the default 5000 ms
        /// timeout, CleanUp waits up to 7000 ms for the loop.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => CleanUp(_Property_Timeout+2000));
            base.SimulationOff();
        }

        /// <summary>
        /// Stops the ping timer and the pinger first, so that no ping completion calls ModbusOpen
        /// while shutting down. It then asks the loop to stop, waits for the current pass, aborts
        /// the thread if the pass overruns, and closes the connection. Any exception is only
        /// logged, and the elapsed time is traced.
        /// </summary>
        private void CleanUp(int maxWait)
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);

            int time = Environment.TickCount;
            try
            {
                if (_ConnectionCheckTimer != null)
                {
                    _ConnectionCheckTimer.Stop();
                    _ConnectionCheckTimer.Elapsed -= ConnectionCheckTimer_Elapsed;
                    _ConnectionCheckTimer.Dispose();
                    _ConnectionCheckTimer = null;
                }

                if (_Pinger != null)
                {
                    _Pinger.PingCompleted -= _Pinger_PingCompleted;
                    _Pinger.Dispose();
                    _Pinger = null;
                }

                // The loop tests this flag between passes, and the read and send rounds test it
                // between blocks.
                _StopRequested = true;
                int roundTime = Environment.TickCount;
                // Polls every 100 ms until the current pass ends or maxWait elapses. Example: with
                // maxWait 7000 this is at most about 70 polls.
                while (_UpdateThreadWorking && (!TimeFunctions.IsTimeoutEllapsed(roundTime, maxWait)))
                {
                    Thread.Sleep(100);
                }

                // Abort is used only when a pass is still running after maxWait. Join then waits
                // up to maxWait again for the thread to finish.
                if (_UpdateThreadWorking)
                {
                    _UpdateThread?.Abort();
                }
                _UpdateThread?.Join(maxWait);

                // ModbusClose sends Connected false and clears _Connected. Clearing _UpdateThread
                // afterwards lets the next InitModbusTcp create a new loop.
                ModbusClose();
                _UpdateThread = null;
            }
            catch(Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(
                $"Component CleanUp done: {Name} -> {Environment.TickCount - time}ms");
        }

        /// <summary>
        /// Builds a localized display name from the suffix of the internal property name. The
        /// device state and device activation names are renamed in place. Unit and factor names get
        /// their own folder, and any other name goes under the value folder; "#" separates folder
        /// and name.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if(string.IsNullOrEmpty(spName) || spinf == null) return;

            // Looked up before the name is rewritten, so the lookup uses the internal name. The
            // result receives the final display name at the end.
            SharedProperty sharedProperty = SharedProperties.GetSharedPropertyByInternalName(spName);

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
                // Example: "Speed_Suffix_Unit" becomes the unit folder text, "#", then "Speed"
                // followed by the localized unit suffix; the leading underscore is consumed by the
                // replacement.
                spinf.DisplayName = PDRes.GetString("Modbus.FolderUnit") + "#" + spName.Replace("_Suffix_Unit", PDRes.GetString("Modbus.Suffix_Unit"));
            }
            else if (spName.EndsWith("_Suffix_ValueFactor"))
            {
                spinf.DisplayName = PDRes.GetString("Modbus.FolderValueFactor") + "#" + spName.Replace("_Suffix_ValueFactor", PDRes.GetString("Modbus.Suffix_ValueFactor"));
            }
            else
            {
                spinf.DisplayName = PDRes.GetString("Modbus.FolderValue") + "#" +spName;
            }
            
            // A "Devices#" path segment in any of the names above is also replaced by its
            // localized folder name.
            if (spName.Contains("Devices#"))
                spinf.DisplayName = spinf.DisplayName.Replace("Devices#", PDRes.GetString("Modbus.Suffix_Devices") + "#");

            if (sharedProperty != null && string.IsNullOrEmpty(spinf.DisplayName) == false)
                sharedProperty.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Creates the per-channel shared properties. A string channel gets one value property. Any
        /// other non-bit-access channel gets a value, a factor and a unit property per register. A
        /// bit-access channel gets 16 boolean properties per register. Every device also gets
        /// activation and state properties. Example: a bit-access channel with Count 3 yields 48
        /// properties.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            List<int> deviceIdsWithSuffice = new List<int>();

            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                if (!deviceIdsWithSuffice.Contains(channel.DeviceID))
                    deviceIdsWithSuffice.Add(channel.DeviceID);

                // String channels have no factor or unit properties; FillChannelMap and
                // IsChannelUsed follow the same rule.
                if ((channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
                {
                    SharedProperties.AddSharedProperty(GetID, channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);
                }
                else if (channel.IsBitAccess() == false)
                {
                    if (channel.Count == 1)
                    {
                        // All value properties take SPHandler_ChannelReceived as handler, so
                        // writes from connected objects reach the write queue. The factor and unit
                        // properties have no handler and are output only.
                        SharedProperties.AddSharedProperty(GetID, channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetFactorValueSpName(channel.GetName(), 0), typeof(float), null, null, null, false, false);
                        SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUnitSpName(channel.GetName(), 0), typeof(string), null, null, null, false, false);
                    }
                    else
                    {
                        // Multi-count names are 1-based, while a single-count channel uses its
                        // plain name for the value and index 0 for the factor and unit names.
                        for (int i = 1; i <= channel.Count; i++)
                        {
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiCountChannelName(channel.GetName(), i), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetFactorValueSpName(channel.GetName(), i), typeof(float), null, null, null, false, false);
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetUnitSpName(channel.GetName(), i), typeof(string), null, null, null, false, false);

                        }
                    }
                }
                else
                {
                    if (channel.Count == 1)
                    {
                        // One property per bit, numbered 0 to 15 from the least significant bit,
                        // matching the bit masks built in SPHandler_ChannelReceived and
                        // UpdateChannelValue.
                        for (int j = 0; j < 16; j++)
                        {
                            SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetBitAccessChannelName(channel.GetName(), j), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= channel.Count; i++)
                        {
                            for (int j = 0; j < 16; j++)
                            {
                                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, j), channel.GetTypeSending(), channel.GetTypeReceiving(), SPHandler_ChannelReceived, null, false, false);
                            }
                        }
                    }
                }
            }

            foreach (int id in deviceIdsWithSuffice)
            {
                // The activation property is writable and handled by SpHandler_DeviceActivation.
                // The state property is output only and is sent by UpdateChannels.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceDeActivation"), typeof(bool), new Type[] { typeof(bool) }, SpHandler_DeviceActivation, null, false, false);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDevicespecificSpName(id, "Suffix_DeviceState"), typeof(bool), null, null, null, false, false);
            }
        }

        /// <summary>
        /// Copies the read delay into the runtime field, records each channel's SPID from the
        /// property named channel.Name, and builds the name map, so that incoming writes can be
        /// resolved before the connection starts.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            _CyclicUpdateDelay = _Property_UpdateDelay;

            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

            FillChannelMap();
        }

        /// <summary>
        /// Cleanup is started in the background, and base.Dispose runs without waiting for it.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() => CleanUp(_Property_Timeout + 2000));
            base.Dispose();
        }

        /// <summary>
        /// Only records the persisted driver switch. The connection itself starts later in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverOn = _Property_DriverOnOff;
        }

        public override void TurnOff()
        {
            Task.Factory.StartNew(() => CleanUp(_Property_Timeout + 2000));
            base.TurnOff();
        }

        /// <summary>
        /// The base class is asked first. Only if it does not accept the name is the value
        /// dispatched to the matching Trigger method. An unknown name returns whatever the base
        /// returned.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ok = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (ok == false)
            {
                // DriverOnOff is tested on its own. For that key none of the branches of the
                // following chain match, so ok keeps TriggerDriverOnOff's result.
                if (sInternalPropertyName == "DriverOnOff") ok = TriggerDriverOnOff(value, ref errorMessage);
                if (sInternalPropertyName == "Channels") ok = TriggerChannelsChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "AutoUpdateDelay") ok = TriggerUpdateDelayChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "AutoDisconnect") ok = TriggerAutoDisconnect(value, ref errorMessage);
                else if (sInternalPropertyName == "AutoUpdateAutoStart") ok = TriggerAutoUpdateAutoStartChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "AutoSendDelay") ok = TriggerSendDelayChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "AutoSendAutoStart") ok = TriggerAutoSendAutoStartChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "IPAddress") ok = TriggerIpAddressChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "Port") ok = TriggerPortChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "Mode") ok = TriggerModeChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "CyclicPingCheck") ok = TriggerPingCheckChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "PingCheckIntervall") ok = TriggerPingCheckIntervallChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "TimeOut") ok = TriggerTimeoutChanged(value, ref errorMessage);
                else if (sInternalPropertyName == "UseBlockRead") ok = TriggerUseBlockRead(value, ref errorMessage);
                else if (sInternalPropertyName == "OnlyReadConnectedObjects") ok = TriggerOnlyReadConnectedObjects(value, ref errorMessage);
            }
            return ok;
        }

        /// <summary>
        /// Each Trigger method converts the value, stores it in the persisted property and returns
        /// true. On any exception it logs it, returns the message through ErrorMessage and returns
        /// false. Convert.ToBoolean also accepts "true"/"false" strings and numbers, while the
        /// direct casts used elsewhere require exactly the boxed type.
        /// </summary>
        private bool TriggerOnlyReadConnectedObjects(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_OnlyReadConnectedObjects = Convert.ToBoolean(Value);
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Only the persisted setting changes. The read plan is rebuilt the next time InitModbusTcp
        /// runs PrepareBlockRequests.
        /// </summary>
        private bool TriggerUseBlockRead(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_UseBlockRead = Convert.ToBoolean(Value);
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// A null value returns false without setting ErrorMessage. The unboxing cast requires a
        /// boxed int, so a boxed long or short fails with InvalidCastException and is reported.
        /// </summary>
        private bool TriggerTimeoutChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            if (Value != null)
            {
                try
                {
                    _Property_Timeout = (int)Value;
                    ok = true;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    ErrorMessage = ex.Message;
                }
            }
            return ok;
        }

        /// <summary>
        /// Updates the persisted setting and _DriverOn together, but does not open or close the
        /// connection; only SPHandler_DriverOnOff schedules InitModbusTcp or CleanUp.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_DriverOnOff = (bool)Value;
                _DriverOn = _Property_DriverOnOff;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Only the persisted mode changes. ModbusOpen reads it on its next call.
        /// </summary>
        private bool TriggerModeChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_Mode = (ModbusTcpModes)Value;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// The ping check setting is read by ModbusOpen and InitModbusTcp, so a change takes effect
        /// on the next open or Init.
        /// </summary>
        private bool TriggerPingCheckChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_PingCheck = (bool)Value;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        private bool TriggerPingCheckIntervallChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_PingCheckIntervall = (int)Value;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Port and IP address are read on every Connect call in ModbusOpen and
        /// TemporaryDisconnection_Connect, so a change takes effect on the next connect.
        /// </summary>
        private bool TriggerPortChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_Port = (int)Value;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        private bool TriggerIpAddressChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_IpAddress = (string)Value;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        private bool TriggerAutoUpdateAutoStartChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_AutoUpdateAutoStart = Convert.ToBoolean(Value);
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        private bool TriggerAutoDisconnect(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_AutoDisconnect = Convert.ToBoolean(Value);
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Convert.ToInt16 limits the delay to -32768..32767 seconds. Example: 40000 throws
        /// OverflowException and returns false. A valid value is also copied into the running
        /// loop's delay at once.
        /// </summary>
        private bool TriggerUpdateDelayChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_UpdateDelay = Convert.ToInt16(Value);
                _CyclicUpdateDelay = _Property_UpdateDelay;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        private bool TriggerAutoSendAutoStartChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_AutoSendAutoStart = Convert.ToBoolean(Value);
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Same conversion and range as the update delay; a valid value takes effect in the running
        /// loop immediately.
        /// </summary>
        private bool TriggerSendDelayChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_SendDelay = Convert.ToInt16(Value);
                _CyclicSendDelay = _Property_SendDelay;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Passes the new list to the trimmer, which adds and removes shared properties.
        /// FillChannelMap runs whether or not that succeeded and rebuilds from whatever
        /// _Property_Channels holds at that point.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                ModbusChannelList changes = (ModbusChannelList)Value;
                ok = SetDynamicSharedProperties(changes);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            FillChannelMap();

            return ok;
        }

        /// <summary>
        /// Rebuilds the name-to-channel map using the same naming rules as InitDynamicProperties.
        /// When two channels produce the same name, the first one keeps it, because existing keys
        /// are not replaced. Example: a non-bit channel N with Count 2 adds the names for N#1 and
        /// N#2 as produced by GetMultiCountChannelName, both pointing at N's ID.
        /// </summary>
        private void FillChannelMap()
        {
            _spNameMapToChannelId.Clear();

            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                if ((channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
                {
                    if (!_spNameMapToChannelId.ContainsKey(channel.GetName()))
                    {
                        _spNameMapToChannelId.Add(channel.GetName(), channel.ID.ToString());
                    }
                }
                else if (channel.IsBitAccess() == false)
                {
                    if (channel.Count == 1)
                    {
                        if (!_spNameMapToChannelId.ContainsKey(channel.GetName()))
                        {
                            _spNameMapToChannelId.Add(channel.GetName(), channel.ID.ToString());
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
                        }
                    }
                }
                else
                {
                    if (channel.Count == 1)
                    {
                        for (int j = 0; j < 16; j++)
                        {
                            if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.GetBitAccessChannelName(channel.GetName(), j)))
                            {
                                _spNameMapToChannelId.Add(HelperFunctions.GetBitAccessChannelName(channel.GetName(), j), channel.ID.ToString());
                            }
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= channel.Count; i++)
                        {
                            for (int j = 0; j < 16; j++)
                            {
                                if (!_spNameMapToChannelId.ContainsKey(HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, j)))
                                {
                                    _spNameMapToChannelId.Add(HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, j), channel.ID.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Diese Methode sorgt dafür, dass für alle Kanäle die entsprechenden SPs angelegt und ggf entfernt werden.
        /// </summary>
        /// <param name="newList">Liste der neu gewünschten Kanäle.</param>
        private bool SetDynamicSharedProperties(ModbusChannelList newList)
        {
            // The lock keeps SendChannels from walking the channel list while the trimmer changes
            // it. The trimmer gets both lists and both handlers, so the properties it creates are
            // wired like those made in InitDynamicProperties. Any exception is logged and returns
            // false.
            bool ok = true;
            try
            {
                lock (this.lockOutputList)
                {
                    ModbusTcpChannelSharedPropertyCandidateListTrimmer.Trim(GetID,
                        SharedProperties,
                        SPHandler_ChannelReceived,
                        SpHandler_DeviceActivation,
                        newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Acts only on edges. Off to on schedules InitModbusTcp. On to off reports disconnected
        /// and schedules CleanUp. Each task is chained after the previous one with ContinueWith, so
        /// quick toggles run in order. Example: on, off, on in quick succession runs Init, CleanUp,
        /// Init one after another, never overlapping.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool v = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // A value equal to the current state schedules nothing.
                    if (v && (!_DriverOn))
                    {
                        _DriverOnOffTask = (_DriverOnOffTask == null) ? Task.Factory.StartNew(() => InitModbusTcp()) : _DriverOnOffTask.ContinueWith(t => InitModbusTcp());
                    }
                    else if ((!v) && (_DriverOn))
                    {
                        _SPOutConnected.SendValue(new DataPointBooleanValue(false));
                        _DriverOnOffTask = (_DriverOnOffTask == null) ? Task.Factory.StartNew(() => CleanUp(_Property_Timeout + 2000)) : _DriverOnOffTask.ContinueWith(t => CleanUp(_Property_Timeout + 2000));
                    }

                    // Set after scheduling but before the task runs, so the other handlers see the
                    // new state at once.
                    _DriverOn = v;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ModbusTCP SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Ignored while the driver is off. The value is not inspected, so any received value
        /// requests one read round.
        /// </summary>
        private void SPHandler_PerformSingleRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;

            try
            {
                _ManualChannelReadRequested = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_PerformCyclicRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Non-boolean values are ignored and leave the flag unchanged.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_PerformCyclicRequestDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Negative values or values above 65535 throw in ToUInt16; the error is logged
                    // and the delay is unchanged.
                    _CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Ignored while the driver is off. Otherwise any value requests one full send round on the
        /// next loop pass.
        /// </summary>
        private void SPHandler_PerformSingleSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;

            try
            {
                _ManualChannelSendRequested = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_PerformCyclicSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicSend = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Parses the device ID from the property name, adds the device to or removes it from
        /// ActiveDevices, and stores the set as a runtime value. This works whether or not the
        /// driver is on, and non-boolean values are ignored.
        /// </summary>
        private void SpHandler_DeviceActivation(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool v = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                int deviceid = -1;

                string sHandlerName = sharedProperty.Name;
                deviceid = HelperFunctions.GetDeviceIdFromSpName(sHandlerName);

                // Both branches only change the list when membership actually differs, so a
                // repeated value leaves no duplicate entries.
                if ((v == false) && ActiveDevices.Contains(deviceid))
                {
                    ActiveDevices.Remove(deviceid);
                }
                else if (v && (ActiveDevices.Contains(deviceid) == false))
                {
                    ActiveDevices.Add(deviceid);
                }

                // Stored on every boolean value, including values that did not change membership.
                RuntimeValuesStore();
            }
        }

        private void SPHandler_PerformCyclicSendDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    _CyclicSendDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Resolves the channel through the name map, converts the value to the channel's .NET
        /// type, builds a write request with register and bit information, and enqueues it. Values
        /// that are not numeric, boolean or string are ignored, as are names not in the map.
        /// Conversion errors, such as overflow, are logged and nothing is queued.
        /// </summary>
        private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverOn == false) return;

            if (_spNameMapToChannelId.ContainsKey(sharedProperty.Name) && _Property_Channels.Contains(_spNameMapToChannelId[sharedProperty.Name]))
            {
                ModbusChannel channel = _Property_Channels[_spNameMapToChannelId[sharedProperty.Name]];
                try
                {
                    if (SydefenValueChecker.IsNumeric(value) || SydefenValueChecker.IsBoolean(value) || SydefenValueChecker.IsString(value))
                    {
                        value = CastValue(value, channel.ValueType);

                        ModbusWriteRequest req = new ModbusWriteRequest();
                        req.channel = channel;

                        // These functions address one register or coil per index. String channels
                        // and single-count channels use index 0; otherwise the index comes from
                        // the property name.
                        if ((channel.Function == ModbusFunction.SINGLE_BIT_ACCESS) || (channel.Function == ModbusFunction.SINGLE_COIL) || (channel.Function == ModbusFunction.SINGLE_REGISTER) ||
                            (channel.Function == ModbusFunction.MULTI_COIL) || (channel.Function == ModbusFunction.MULTI_REGISTER) ||
                            (channel.Function == ModbusFunction.SINGLE_COIL_WITH_PREFIX) || (channel.Function == ModbusFunction.SINGLE_REGISTER_WITH_PREFIX) ||
                            (channel.Function == ModbusFunction.MULTI_COIL_WITH_PREFIX) || (channel.Function == ModbusFunction.MULTI_REGISTER_WITH_PREFIX))
                        {
                            if ((channel.Count == 1) || (channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
                            {
                                req.registerNumber = 0;
                            }
                            else
                            {
                                req.registerNumber = HelperFunctions.GetRegisterNumberFromSpName(sharedProperty.Name);
                            }
                        }

                        if (channel.Function == ModbusFunction.SINGLE_BIT_ACCESS)
                        {
                            req.bitNumber = HelperFunctions.GetBitnumberFromSpName(sharedProperty.Name);
                            // Modbus mask write computes (current AND AndMask) OR (OrMask AND NOT
                            // AndMask). Example, bit 3: AndMask is 0xFFF7, and OrMask is 0x0008
                            // when the value is true or 0 when false, so only bit 3 is changed.
                            req.bitAccessAndMask = (ushort)~(ushort)(1 << req.bitNumber);
                            req.bitAccessOrMask = 0;
                            if (Convert.ToBoolean(value))
                            {
                                req.bitAccessOrMask = (ushort)(1 << req.bitNumber);
                            }

                            // The arrays are normally created by InitModbusTcp; this covers a
                            // write that arrives before that, with one entry per register.
                            if (channel.bitAccessWriteValues == null)
                            {
                                channel.bitAccessWriteMasks = new ushort[channel.Count];
                                channel.bitAccessWriteValues = new ushort[channel.Count];
                            }
                            // The mask remembers every bit written so far, and the values keep
                            // their last written state, so SendChannels can resend exactly those
                            // bits. Example: true to bit 3, then false to bit 5 on register 0,
                            // gives mask 0x0028 and values 0x0008.
                            channel.bitAccessWriteMasks[req.registerNumber] |= (ushort)(1 << req.bitNumber);
                            if ((bool)value)
                            {
                                channel.bitAccessWriteValues[req.registerNumber] |= (ushort)(1 << req.bitNumber);
                            }
                            else
                            {
                                channel.bitAccessWriteValues[req.registerNumber] &= (ushort)~(1 << req.bitNumber);
                            }
                        }
                        else if (channel.Function == ModbusFunction.MASK_WRITE_WITH_PREFIX)
                        {
                            // For this function only the stored word changes. PerformWriteRequests
                            // later writes the whole word with a single-register write.
                            req.bitNumber = HelperFunctions.GetBitnumberFromSpName(sharedProperty.Name);
                            if (channel.bitAccessWriteValues == null)
                            {
                                channel.bitAccessWriteValues = new ushort[channel.Count];
                            }
                            if ((bool)value)
                            {
                                channel.bitAccessWriteValues[req.registerNumber] |= (ushort)(1 << req.bitNumber);
                            }
                            else
                            {
                                channel.bitAccessWriteValues[req.registerNumber] &= (ushort)~(1 << req.bitNumber);
                            }
                        }
                        else
                        {
                            // The written value becomes LastValue, so the next cyclic send repeats
                            // it and a read returning the same value is not published again. A
                            // multi-count channel keeps one slot per register.
                            req.value = value;
                            if ((channel.Count == 1) || (channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
                            {
                                channel.LastValue = value;
                            }
                            else
                            {
                                if (channel.LastValue == null)
                                {
                                    channel.LastValue = new object[channel.Count];
                                }
                                channel.SetLastValue(value, req.registerNumber);
                            }
                        }

                        // The queue is shared with the update thread, so enqueueing takes the same
                        // lock that PerformWriteRequests uses to dequeue.
                        lock (lockWriteList)
                        {
                            _WriteRequests.Enqueue(req);
                        }

                        // Makes the next loop pass run a send round, which also drains this
                        // request.
                        _ManualChannelSendRequested = true;
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Brings an incoming value to the .NET type that EncodeValue and the change comparison
        /// expect. String and boolean values convert only when the checker accepts them and
        /// otherwise pass through. Numeric values go through Convert, which throws
        /// OverflowException out of range; for example 40000 on VT_INTEGER_16BIT is rejected and
        /// its write dropped. Unlisted types return the value unchanged.
        /// </summary>
        private object CastValue(object value, ModbusValueTypes modbusValueType)
        {
            object ret = value;
            switch (modbusValueType)
            {
                case ModbusValueTypes.VT_STRING_8BIT:
                case ModbusValueTypes.VT_STRING_16BIT:
                    {
                        if (SydefenValueChecker.IsString(value))
                        {
                            ret = SydefenValueConverter.ConvertToStringDotNetType(value);
                        }
                        break;
                    }
                case ModbusValueTypes.VT_BOOLEAN:
                    if (SydefenValueChecker.IsBoolean(value)) ret = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    break;
                // All four real-number types become double, matching EncodeValue, which encodes
                // them as 8-byte values.
                case ModbusValueTypes.VT_REAL_NUMBER_32BIT:
                case ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV:
                case ModbusValueTypes.VT_REAL_NUMBER_64BIT:
                case ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV:
                    ret = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case ModbusValueTypes.VT_FLOAT32_ABCD:
                case ModbusValueTypes.VT_FLOAT32_BADC:
                case ModbusValueTypes.VT_FLOAT32_CDAB:
                case ModbusValueTypes.VT_FLOAT32_DCBA:
                    ret = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case ModbusValueTypes.VT_INTEGER_16BIT:
                case ModbusValueTypes.VT_INTEGER_16BIT_REV:
                    ret = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case ModbusValueTypes.VT_INTEGER_32BIT_ABCD:
                case ModbusValueTypes.VT_INTEGER_32BIT_BADC:
                case ModbusValueTypes.VT_INTEGER_32BIT_CDAB:
                case ModbusValueTypes.VT_INTEGER_32BIT_DCBA:
                    ret = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case ModbusValueTypes.VT_INTEGER_64BIT_ABCD:
                case ModbusValueTypes.VT_INTEGER_64BIT_BADC:
                case ModbusValueTypes.VT_INTEGER_64BIT_CDAB:
                case ModbusValueTypes.VT_INTEGER_64BIT_DCBA:
                    ret = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case ModbusValueTypes.VT_UINTEGER_16BIT:
                case ModbusValueTypes.VT_UINTEGER_16BIT_REV:
                    ret = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case ModbusValueTypes.VT_UINTEGER_32BIT_ABCD:
                case ModbusValueTypes.VT_UINTEGER_32BIT_BADC:
                case ModbusValueTypes.VT_UINTEGER_32BIT_CDAB:
                case ModbusValueTypes.VT_UINTEGER_32BIT_DCBA:
                    ret = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case ModbusValueTypes.VT_UINTEGER_64BIT_ABCD:
                case ModbusValueTypes.VT_UINTEGER_64BIT_BADC:
                case ModbusValueTypes.VT_UINTEGER_64BIT_CDAB:
                case ModbusValueTypes.VT_UINTEGER_64BIT_DCBA:
                    ret = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Closes any existing link, replaces the client, applies mode and response timeout, and
        /// connects. On success it sets _Connected and, if enabled, a new ping timer; on failure it
        /// closes again. The final state is sent even after an exception, so a successful open
        /// sends false from the initial close and then true.
        /// </summary>
        private void ModbusOpen()
        {
            ModbusClose();

            try
            {
                _ModbusControl?.Dispose();
                _ModbusControl = new WSMBTControl();

                _ModbusControl.LicenseKey("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX");
                // A mode not listed here leaves the client's own default.
                switch (_Property_Mode)
                {
                    case ModbusTcpModes.TCP_CLIENT:
                        _ModbusControl.Mode = Mode.TCP_CLIENT;
                        break;
                    case ModbusTcpModes.UDP_CLIENT:
                        _ModbusControl.Mode = Mode.UDP_CLIENT;
                        break;
                    case ModbusTcpModes.UDP_CLIENT_BROADCAST:
                        _ModbusControl.Mode = Mode.UDP_CLIENT_BROADCAST;
                        break;
                    case ModbusTcpModes.UDP_CLIENT_MULTICAST:
                        _ModbusControl.Mode = Mode.UDP_CLIENT_MULTICAST;
                        break;
                }
                _ModbusControl.ResponseTimeout = _Property_Timeout;

                Result res = Result.SUCCESS;
                if (_ModbusControl != null)
                {
                    res = _ModbusControl.Connect(_Property_IpAddress, _Property_Port);
                    PrintDebugSPMessage("ModbusOpen() " + res);

                    if (res == Result.SUCCESS)
                    {
                        _Connected = true;

                        if (_Property_PingCheck)
                        {
                            // The handler is detached from any previous timer before a new one is
                            // created, so ticks from the old timer no longer start pings.
                            if (_ConnectionCheckTimer != null)
                            {
                                _ConnectionCheckTimer.Elapsed -= ConnectionCheckTimer_Elapsed;
                            }

                            // Seconds become milliseconds. Example: the default 30 gives a 30000
                            // ms interval.
                            _ConnectionCheckTimer = new System.Timers.Timer(_Property_PingCheckIntervall * 1000);
                            _ConnectionCheckTimer.Elapsed += ConnectionCheckTimer_Elapsed;
                            _ConnectionCheckTimer.Start();
                        }
                    }
                    else
                    {
                        ModbusClose();
                    }
                }
            }
            catch (Exception ex)
            {
                PrintDebugSPMessage("ModbusOpen() Exception" + ex.Message);
            }

            _SPOutConnected.SendValue(_Connected);
        }

        /// <summary>
        /// Reports disconnected first, then closes the client if one exists, then clears the flag.
        /// Calling it again when already closed sends false again and does nothing else.
        /// </summary>
        private void ModbusClose()
        {
            _SPOutConnected.SendValue(false);
            _ModbusControl?.Close();
            _Connected = false;
        }


        /// <summary>
        /// Persists the active device list as a runtime value so that deactivations survive a
        /// restart.
        /// </summary>
        private void RuntimeValuesStore()
        {
            SetRTValue("ActiveDevices", ActiveDevices);
        }

        /// <summary>
        /// Restores the active devices. With nothing stored, every device ID in the channel list
        /// starts active.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            List<int> activeTemp = (List<int>)GetRTValue("ActiveDevices");
            if (activeTemp != null)
            {
                ActiveDevices = activeTemp;
            }
            else
            {
                foreach (ModbusChannel channel in _Property_Channels.Values)
                {
                    if (ActiveDevices.Contains(channel.DeviceID) == false)
                        ActiveDevices.Add(channel.DeviceID);
                }
            }
        }

        /// <summary>
        /// Opens the link, builds the block read plan, creates a new pinger, starts the loop if
        /// none is running, and resets each channel's cached values and bit state. It then drops
        /// pending writes and sends a first ping. The step durations are traced.
        /// </summary>
        private void InitModbusTcp()
        {
            SimpleTrace.Info("Component Init started: " + Name);

            int time = Environment.TickCount;

            lockWriteList = new object();
            lockOutputList = new object();

            ModbusOpen();

            // Whether a channel counts as used is evaluated now, so linking or unlinking
            // properties later does not change the plan until the next Init.
            PrepareBlockRequests();

            if (_Pinger != null)
            {
                _Pinger.PingCompleted -= _Pinger_PingCompleted;
            }
            _Pinger = new Ping();
            _Pinger.PingCompleted += _Pinger_PingCompleted;

            // A running loop is kept, and _StopRequested is reset only together with creating a
            // new thread.
            if (_UpdateThread == null)
            {
                _StopRequested = false;
                _UpdateThread = new Thread(UpdateThreadFunction);
                _UpdateThread.Priority = ThreadPriority.Lowest;
                _UpdateThread.Start();
            }

            // Clearing LastValue makes the first read publish every value. The bit arrays are
            // sized to Count, one word per register.
            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                channel.LastValue = null;
                channel.bitAccessWriteMasks = null;
                channel.bitAccessWriteValues = null;
                channel.bitAccessWriteMasks = new ushort[channel.Count];
                channel.bitAccessWriteValues = new ushort[channel.Count];
            }


            // Writes queued before this Init are discarded.
            _WriteRequests.Clear();

            // An immediate ping sets PingState without waiting one full timer interval. Errors
            // from starting the ping are ignored.
            if (_Property_PingCheck)
            {
                try
                {
                    _Pinger.SendAsyncCancel();
                    _Pinger.SendAsync(_Property_IpAddress, null);
                }
                catch (Exception)
                {
                }
            }

            SimpleTrace.Info(
                $"Component Init done: {Name} -> {Environment.TickCount - time}ms");
        }

        /// <summary>
        /// Cancels a ping still in flight before starting the next. Any exception, for example from
        /// a disposed pinger, closes the link.
        /// </summary>
        private void ConnectionCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                _Pinger.SendAsyncCancel();
                _Pinger.SendAsync(_Property_IpAddress, null);
            }
            catch (Exception)
            {
                ModbusClose();
            }
        }

        /// <summary>
        /// Treats only a reply with status Success as reachable; a cancelled or failed ping counts
        /// as unreachable. Success reopens the link only if it is closed. Failure always calls
        /// ModbusClose, so an unreachable host keeps the link closed until a later ping succeeds.
        /// </summary>
        private void _Pinger_PingCompleted(object sender, PingCompletedEventArgs e)
        {
            bool status = false;
            string statusString = "";
            try
            {
                if ((e != null) && (e.Reply != null))
                {
                    IPStatus ping = e.Reply.Status;
                    if (ping == IPStatus.Success)
                    {
                        status = true;
                    }
                    statusString = e.Reply.Status.ToString();
                }
            }
            catch (Exception)
            {
            }

            if (status)
            {
                if (LastPingResult == false) _SPOutPingState.SendValue(true);
                LastPingResult = true;
                if (_Connected == false) ModbusOpen();
            }
            else
            {
                if (LastPingResult) _SPOutPingState.SendValue(false);
                LastPingResult = false;
                ModbusClose();
            }
        }

        /// <summary>
        /// Drains the write queue under lockWrite, taking each request under lockWriteList.
        /// Requests for inactive devices are dropped. Each remaining request is written with the
        /// call matching its channel function at the channel address plus the register offset.
        /// Results are logged, connection-level failures close the link, and a thrown exception
        /// stops draining and leaves later requests queued.
        /// </summary>
        private void PerformWriteRequests()
        {
            Result result = Result.SUCCESS;
            lock (lockWrite)
            {
                try
                {
                    ModbusWriteRequest nextRequest = null;
                    while (_WriteRequests.Count > 0)
                    {
                        lock (lockWriteList)
                        {
                            try
                            {
                                nextRequest = _WriteRequests.Dequeue();
                            }
                            catch { }
                        }

                        // Requests for devices not in ActiveDevices are dequeued and discarded
                        // without a write.
                        if (ActiveDevices.Contains(nextRequest.channel.DeviceID) == true)
                        {
                            // Je nach Channel-Function (5/15/6/16) den Value-PDU-Wert (uint16) bearbeiten
                            if ((nextRequest.channel.Function == ModbusFunction.SINGLE_COIL) || (nextRequest.channel.Function == ModbusFunction.SINGLE_COIL_WITH_PREFIX))
                            {
                                try
                                {
                                    // Example: a channel at address 100 with register number 2
                                    // writes coil 102.
                                    result = _ModbusControl.WriteSingleCoil(nextRequest.channel.DeviceID, (ushort)(nextRequest.channel.Address + nextRequest.registerNumber), Convert.ToBoolean(nextRequest.value));
                                }
                                catch (Exception ex)
                                {
                                    PrintDebugSPMessage("PerformWriteRequests() Exception while writing single coil value " + nextRequest.value + " of channel " + nextRequest.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
                                    ModbusClose();
                                    break;
                                }

                            }
                            else if ((nextRequest.channel.Function == ModbusFunction.SINGLE_REGISTER) || (nextRequest.channel.Function == ModbusFunction.SINGLE_REGISTER_WITH_PREFIX))
                            {
                                // Function 6 carries one register, so only the first encoded word
                                // is sent.
                                short[] encodedRegisterData = EncodeValue(nextRequest.value, nextRequest.channel.ValueType);
                                if (encodedRegisterData != null)
                                {
                                    try
                                    {
                                        result = _ModbusControl.WriteSingleRegister(nextRequest.channel.DeviceID, (ushort)(nextRequest.channel.Address + nextRequest.registerNumber), encodedRegisterData[0]);
                                    }
                                    catch (Exception ex)
                                    {
                                        PrintDebugSPMessage("PerformWriteRequests() Exception while writing single register value " + nextRequest.value + " of channel " + nextRequest.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
                                        ModbusClose();
                                        break;
                                    }
                                }
                                else
                                {
                                    PrintDebugSPMessage("PerformWriteRequests() Error (no encoding) while writing single register value " + nextRequest.value + " of channel " + nextRequest.channel.Name + " (close component): " + Environment.NewLine);
                                }
                            }
                            else if ((nextRequest.channel.Function == ModbusFunction.MULTI_COIL) || (nextRequest.channel.Function == ModbusFunction.MULTI_COIL_WITH_PREFIX))
                            {
                                // Each request writes exactly one coil, at the channel address
                                // plus the register number.
                                bool[] rowData = new bool[1] { Convert.ToBoolean(nextRequest.value) };
                                try
                                {
                                    result = _ModbusControl.WriteMultipleCoils(nextRequest.channel.DeviceID, (ushort)(nextRequest.channel.Address + nextRequest.registerNumber), 1, rowData);
                                }
                                catch (Exception ex)
                                {
                                    PrintDebugSPMessage("PerformWriteRequests() Exception while writing multi coil value " + nextRequest.value + " of channel " + nextRequest.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
                                    ModbusClose();
                                    break;
                                }
                            }
                            else if ((nextRequest.channel.Function == ModbusFunction.MULTI_REGISTER) || (nextRequest.channel.Function == ModbusFunction.MULTI_REGISTER_WITH_PREFIX))
                            {
                                short[] rowData = EncodeValue(nextRequest.value, nextRequest.channel.ValueType);
                                if (rowData != null)
                                {
                                    try
                                    {
                                        // The offset is the register number times the words per
                                        // value. Example: float32 values take 2 words, so register
                                        // 3 of a channel at address 200 is written at 206 with 2
                                        // registers.
                                        ushort address = (ushort)(nextRequest.channel.Address + (nextRequest.registerNumber * rowData.Length));
                                        result = _ModbusControl.WriteMultipleRegisters(nextRequest.channel.DeviceID, address, (ushort)rowData.Length, rowData);
                                    }
                                    catch (Exception ex)
                                    {
                                        PrintDebugSPMessage("PerformWriteRequests() Exception while writing multi register value " + nextRequest.value + " of channel " + nextRequest.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
                                        ModbusClose();
                                        break;
                                    }
                                }
                                else
                                {
                                    PrintDebugSPMessage("PerformWriteRequests() Error (no encoding) while writing multi register value " + nextRequest.value + " of channel " + nextRequest.channel.Name + " (close component): " + Environment.NewLine);
                                }
                            }
                            else if (nextRequest.channel.Function == ModbusFunction.SINGLE_BIT_ACCESS)
                            {
                                try
                                {
                                    // Sends the masks prepared in SPHandler_ChannelReceived or
                                    // SendChannels as a Modbus mask write.
                                    result = _ModbusControl.MaskWriteRegister(nextRequest.channel.DeviceID, (ushort)(nextRequest.channel.Address + nextRequest.registerNumber), nextRequest.bitAccessAndMask, nextRequest.bitAccessOrMask);
                                }
                                catch (Exception ex)
                                {
                                    PrintDebugSPMessage("PerformWriteRequests() Exception while writing value " + nextRequest.value + " of channel " + nextRequest.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
                                    ModbusClose();
                                    break;
                                }
                            }
                            else if (nextRequest.channel.Function == ModbusFunction.MASK_WRITE_WITH_PREFIX)
                            {
                                try
                                {
                                    // Writes the whole accumulated word from
                                    // bitAccessWriteValues[0] as one register.
                                    result = _ModbusControl.WriteSingleRegister(nextRequest.channel.DeviceID, (ushort)(nextRequest.channel.Address + nextRequest.registerNumber), (short)nextRequest.channel.bitAccessWriteValues[0]);
                                }
                                catch (Exception ex)
                                {
                                    PrintDebugSPMessage("PerformWriteRequests() Exception while writing value " + nextRequest.value + " of channel " + nextRequest.channel.Name + " (close component): " + Environment.NewLine + ex.Message);
                                    ModbusClose();
                                    break;
                                }
                            }

                            // Text used only in log messages. For bit access it shows both masks
                            // in hex, for example "AndMask=0xfff7 / OrMask=0x0008".
                            string valueToWrite = "";
                            if (nextRequest.channel.Function == ModbusFunction.SINGLE_BIT_ACCESS)
                            {
                                valueToWrite = "AndMask=0x" + nextRequest.bitAccessAndMask.ToString("x4") + " / OrMask=0x" + nextRequest.bitAccessOrMask.ToString("x4");
                            }
                            else if (nextRequest.value != null)
                            {
                                valueToWrite = nextRequest.value.ToString();
                            }

                            // Any failed write marks the device erroneous for the current round,
                            // which UpdateChannels reports through the device state property.
                            if ((result != Result.SUCCESS) && (ErrorneousDevices.Contains(nextRequest.channel.DeviceID) == false))
                            {
                                ErrorneousDevices.Add(nextRequest.channel.DeviceID);
                            }

                            switch (result)
                            {
                                case Result.SUCCESS:
                                    PrintDebugSPMessage("PerformWriteRequests() Succeed writing register (device=" + nextRequest.channel.DeviceID + " address=" + (nextRequest.channel.Address + nextRequest.registerNumber).ToString() + " value=" + valueToWrite + ")");
                                    break;

                                // Connection-level failures close the link, and
                                // CheckAndReenableConnection reopens it in a later pass. A
                                // response timeout keeps the link open and only logs the error.
                                case Result.CONNECT_ERROR:
                                case Result.CONNECT_TIMEOUT:
                                case Result.ISCLOSED:
                                case Result.DEMO_TIMEOUT:
                                    {
                                        SimpleTrace.Error("Modbus TCP - PerformWriteRequests() Error (device=" + nextRequest.channel.DeviceID + " address=" + nextRequest.channel.Address + " value=" + valueToWrite + "): " + result);
                                        PrintDebugSPMessage("PerformWriteRequests() Error writing channel (device=" + nextRequest.channel.DeviceID + " address=" + nextRequest.channel.Address + " value=" + valueToWrite + "): " + result);
                                        ModbusClose();
                                        break;
                                    }
                                case Result.RESPONSE_TIMEOUT:
                                    SimpleTrace.Error("ModbusTCP PerformWriteRequests() ResponseTimeout writing register (device=" + nextRequest.channel.DeviceID + " address=" + nextRequest.channel.Address + " value=" + valueToWrite + " (maybe register with the given address does not exist)");
                                    PrintDebugSPMessage("PerformWriteRequests() ResponseTimeout writing register (device=" + nextRequest.channel.DeviceID + " address=" + nextRequest.channel.Address + " value=" + valueToWrite + " (maybe register with the given address does not exist)");
                                    break;

                                default:
                                    PrintDebugSPMessage("PerformWriteRequests() other error writing register (device=" + nextRequest.channel.DeviceID + " address=" + nextRequest.channel.Address + " value=" + valueToWrite + ")");
                                    break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Unknown ModbusTCP PerformWriteRequests() Exception. " + ex.Message);
                    PrintDebugSPMessage("Unknown PerformWriteRequests() Exception: " + ex.Message);
                    ModbusClose();
                }
            }
        }

        /// <summary>
        /// Turns a value into the 16-bit words sent on the wire, most significant byte first within
        /// each word. The word order depends on the type. BitConverter gives host byte order, and
        /// the reversals below put the bytes in order assuming a little-endian host. Example:
        /// VT_FLOAT32_ABCD 1.0 gives bytes 3F 80 00 00, that is, words 0x3F80 and 0x0000.
        /// </summary>
        private short[] EncodeValue(object value, ModbusValueTypes modbusValueType)
        {
            byte[] retBytes = new byte[] { };

            switch (modbusValueType)
            {
                case ModbusValueTypes.VT_STRING_8BIT:
                case ModbusValueTypes.VT_STRING_16BIT:
                    if (value.GetType() == typeof(string))
                    {
                        // One byte per character plus a zero terminator, padded to an even count.
                        // Example: "ABC" gives 41 42 43 00 (words 0x4142, 0x4300), and "AB" gives
                        // 41 42 00 00. Characters above 255 keep only their low byte.
                        string inputstring = (string)value;
                        // Wenn länge ungerade dann + 1 für Null
                        // Wenn länge gerade dann + 2 für Null
                        if ((inputstring.Length % 2) == 0)
                        {
                            retBytes = new byte[inputstring.Length + 2];
                        }
                        else
                        {
                            retBytes = new byte[inputstring.Length + 1];
                        }

                        for (int i = 0; i < inputstring.Length; i++)
                        {
                            retBytes[i] = (byte)inputstring[i];
                        }
                        retBytes[inputstring.Length] = 0;

                        // Swaps the bytes of each word. Example: "ABC" becomes 42 41 00 43, that
                        // is, words 0x4241 and 0x0043.
                        if (modbusValueType == ModbusValueTypes.VT_STRING_16BIT)
                        {
                            byte[] tmp = new byte[retBytes.Length];
                            for (int i = 1; i <= retBytes.Length; i++)
                            {
                                if ((i % 2) > 0)
                                {
                                    tmp[i - 1] = retBytes[i];
                                }
                                else
                                {
                                    tmp[i - 1] = retBytes[i - 2];
                                }
                            }
                            retBytes = tmp;
                        }
                    }
                    break;

                // Example: 1000 gives bytes E8 03, reversed to 03 E8, which is word 0x03E8.
                case ModbusValueTypes.VT_UINTEGER_16BIT:
                case ModbusValueTypes.VT_INTEGER_16BIT:
                    if (modbusValueType == ModbusValueTypes.VT_INTEGER_16BIT)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_UINTEGER_16BIT)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(retBytes);
                    break;

                // No reversal, so the host's low byte goes first. Example: 1000 becomes word
                // 0xE803.
                case ModbusValueTypes.VT_UINTEGER_16BIT_REV:
                case ModbusValueTypes.VT_INTEGER_16BIT_REV:
                    if (modbusValueType == ModbusValueTypes.VT_INTEGER_16BIT_REV)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_UINTEGER_16BIT_REV)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    break;

                case ModbusValueTypes.VT_INTEGER_32BIT_ABCD:
                case ModbusValueTypes.VT_UINTEGER_32BIT_ABCD:
                case ModbusValueTypes.VT_FLOAT32_ABCD:
                    if (modbusValueType == ModbusValueTypes.VT_INTEGER_32BIT_ABCD)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_UINTEGER_32BIT_ABCD)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_FLOAT32_ABCD)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(retBytes);
                    break;

                // Host order unchanged. Example: 0x11223344 gives bytes 44 33 22 11, that is,
                // words 0x4433 and 0x2211.
                case ModbusValueTypes.VT_INTEGER_32BIT_DCBA:
                case ModbusValueTypes.VT_UINTEGER_32BIT_DCBA:
                case ModbusValueTypes.VT_FLOAT32_DCBA:
                    if (modbusValueType == ModbusValueTypes.VT_INTEGER_32BIT_DCBA)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_UINTEGER_32BIT_DCBA)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_FLOAT32_DCBA)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    break;

                // Big-endian bytes with each pair swapped. Example: 0x11223344 gives 22 11 44 33,
                // that is, words 0x2211 and 0x4433.
                case ModbusValueTypes.VT_INTEGER_32BIT_BADC:
                case ModbusValueTypes.VT_UINTEGER_32BIT_BADC:
                case ModbusValueTypes.VT_FLOAT32_BADC:
                    if (modbusValueType == ModbusValueTypes.VT_INTEGER_32BIT_BADC)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_UINTEGER_32BIT_BADC)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_FLOAT32_BADC)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(retBytes);
                    Array.Reverse(retBytes, 0, 2);
                    Array.Reverse(retBytes, 2, 2);
                    break;

                // Reversing the pair-swapped bytes yields low word first, each word big-endian.
                // Example: 0x11223344 gives words 0x3344 and 0x1122.
                case ModbusValueTypes.VT_INTEGER_32BIT_CDAB:
                case ModbusValueTypes.VT_UINTEGER_32BIT_CDAB:
                case ModbusValueTypes.VT_FLOAT32_CDAB:
                    if (modbusValueType == ModbusValueTypes.VT_INTEGER_32BIT_CDAB)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_UINTEGER_32BIT_CDAB)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_FLOAT32_CDAB)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(retBytes);
                    Array.Reverse(retBytes, 0, 2);
                    Array.Reverse(retBytes, 2, 2);
                    Array.Reverse(retBytes);
                    break;

                // Fully big-endian 8 bytes. Example: the double 1.0 gives words 0x3FF0, 0, 0, 0.
                case ModbusValueTypes.VT_INTEGER_64BIT_ABCD:
                case ModbusValueTypes.VT_UINTEGER_64BIT_ABCD:
                case ModbusValueTypes.VT_REAL_NUMBER_64BIT:
                    if (modbusValueType == ModbusValueTypes.VT_INTEGER_64BIT_ABCD)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_UINTEGER_64BIT_ABCD)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_REAL_NUMBER_64BIT)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(retBytes);
                    break;

                case ModbusValueTypes.VT_INTEGER_64BIT_BADC:
                case ModbusValueTypes.VT_UINTEGER_64BIT_BADC:
                case ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV:
                    if (modbusValueType == ModbusValueTypes.VT_INTEGER_64BIT_BADC)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_UINTEGER_64BIT_BADC)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(retBytes);
                    Array.Reverse(retBytes, 0, 2);
                    Array.Reverse(retBytes, 2, 2);
                    Array.Reverse(retBytes, 4, 2);
                    Array.Reverse(retBytes, 6, 2);
                    break;

                // Low word first, each word big-endian. Example: 0x0102030405060708 gives words
                // 0x0708, 0x0506, 0x0304, 0x0102. VT_REAL_NUMBER_32BIT is encoded here as an
                // 8-byte double, matching ConvertValue and its 4-register size.
                case ModbusValueTypes.VT_INTEGER_64BIT_CDAB:
                case ModbusValueTypes.VT_UINTEGER_64BIT_CDAB:
                case ModbusValueTypes.VT_REAL_NUMBER_32BIT:
                    if (modbusValueType == ModbusValueTypes.VT_INTEGER_64BIT_CDAB)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_UINTEGER_64BIT_CDAB)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_REAL_NUMBER_32BIT)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(retBytes);
                    Array.Reverse(retBytes, 0, 2);
                    Array.Reverse(retBytes, 2, 2);
                    Array.Reverse(retBytes, 4, 2);
                    Array.Reverse(retBytes, 6, 2);
                    Array.Reverse(retBytes);
                    break;

                case ModbusValueTypes.VT_INTEGER_64BIT_DCBA:
                case ModbusValueTypes.VT_UINTEGER_64BIT_DCBA:
                case ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV:
                    if (modbusValueType == ModbusValueTypes.VT_INTEGER_64BIT_DCBA)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_UINTEGER_64BIT_DCBA)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if (modbusValueType == ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV)
                    {
                        retBytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    break;
            }

            short[] ret = null;

            // Packs byte pairs into words, high byte first. Example: 3F and 80 give 0x3F80. A high
            // byte of 0x80 or more gives a negative short with the same bit pattern.
            if (retBytes != null)
            {
                ret = new short[retBytes.Length / 2];
                for (int i = 0; i < ret.Length; i++)
                {
                    ret[i] = (short)(retBytes[i * 2] << 8);
                    ret[i] += retBytes[(i * 2) + 1];
                }
            }

            return ret;
        }

        /// <summary>
        /// Prefixes the message with the local long date and time; both formats follow the current
        /// culture.
        /// </summary>
        private void PrintDebugSPMessage(string message)
        {
            _SPOutDebug.SendValue(string.Concat(new object[] { DateTime.Now.ToLongDateString(), " ", DateTime.Now.ToLongTimeString(), " ", message }));
        }

        /// <summary>
        /// Nachdem ein Channel abgefragt und ausgewertet ist, werden neue Telegramme an die NET-Schicht gesendet
        /// </summary>
        private void UpdateChannelValue(ModbusChannel channel, object value)
        {
            // Publishes a decoded value when it differs from the channel's LastValue. Word
            // channels send the value and, when present, value times Factor. Bit-access channels
            // send one boolean per changed bit. LastValue is replaced at the end even after an
            // exception, so a failed publish is not retried for the same value.
            bool modifiedValue = true;
            object castValue = null;

            try
            {
                // Bit-access channels and mask-read channels skip this branch and are decomposed
                // bit by bit below.
                if ((channel.Function != ModbusFunction.SINGLE_BIT_ACCESS) && (channel.Function != ModbusFunction.MASK_READ_WITH_PREFIX))
                {
                    if ((channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
                    {
                        if (channel.LastValue != null)
                        {
                            modifiedValue = !channel.LastValue.Equals(value);
                        }
                        if (modifiedValue)
                        {
                            castValue = GetCastedValue(value, channel.ValueType);
                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                            if (sp != null)
                            {
                                sp.SendValue(castValue);
                            }
                            else
                            {
                                SimpleTrace.Error("ModbusTCP - UpdateChannelValue(): SP not found (" + channel.Name + ").");
                            }
                        }
                    }
                    else if (channel.Count == 1)
                    {
                        if (channel.LastValue != null)
                        {
                            // Equals on boxed values compares both type and value. Example: a
                            // boxed short 5 equals a boxed short 5, so an unchanged reading sends
                            // nothing.
                            modifiedValue = !channel.LastValue.Equals(value);
                        }
                        if (modifiedValue)
                        {
                            castValue = GetCastedValue(value, channel.ValueType);
                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                            if (sp != null)
                            {
                                sp.SendValue(castValue);
                            }
                            else
                            {
                                SimpleTrace.Error("ModbusTCP - UpdateChannelValue(): SP not found (" + channel.Name + ").");
                            }

                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(channel.Name, 0));
                            if (sp != null)
                            {
                                try
                                {
                                    // Example: a reading of 215 with Factor 0.1 sends 21.5. If
                                    // castValue cannot be converted to double, the factor property
                                    // is not sent.
                                    sp.SendValue(Convert.ToDouble(castValue) * channel.Factor);
                                }
                                catch { }
                            }
                        }
                    }
                    else
                    {
                        object current = new object();
                        for (int i = 0; i < channel.Count; i++)
                        {
                            // Coils and inputs arrive as bool[]; register values arrive as
                            // object[] from ConvertValue. Each element is compared with its slot
                            // in LastValue.
                            if (value.GetType() == typeof(bool[]))
                            {
                                if (channel.LastValue != null)
                                {
                                    bool valueNew = ((bool[])value)[i];
                                    bool valueOld = Convert.ToBoolean(channel.GetLastValue(i));
                                    modifiedValue = valueNew != valueOld;
                                    current = valueNew;
                                }
                                else
                                {
                                    current = ((bool[])value)[i];
                                }
                            }
                            else
                            {
                                // Each cast unboxes the exact type ConvertValue produced for this
                                // value type. A mismatch throws and is caught by the outer
                                // handler, so the remaining registers of this channel are not
                                // published.
                                switch (channel.ValueType)
                                {
                                    case ModbusValueTypes.VT_INTEGER_16BIT:
                                    case ModbusValueTypes.VT_INTEGER_16BIT_REV:
                                        {
                                            if (channel.LastValue != null)
                                            {
                                                short valueNew = (short)((object[])value)[i];
                                                short valueOld = Convert.ToInt16(channel.GetLastValue(i));
                                                modifiedValue = valueNew != valueOld;
                                                current = valueNew;
                                            }
                                            else
                                            {
                                                current = (short)((object[])value)[i];
                                            }
                                            break;
                                        }
                                    case ModbusValueTypes.VT_UINTEGER_16BIT:
                                    case ModbusValueTypes.VT_UINTEGER_16BIT_REV:
                                        {
                                            if (channel.LastValue != null)
                                            {
                                                ushort valueNew = (ushort)((object[])value)[i];
                                                ushort valueOld = Convert.ToUInt16(channel.GetLastValue(i));
                                                modifiedValue = valueNew != valueOld;
                                                current = valueNew;
                                            }
                                            else
                                            {
                                                current = (ushort)((object[])value)[i];
                                            }
                                            break;
                                        }
                                    case ModbusValueTypes.VT_FLOAT32_ABCD:
                                    case ModbusValueTypes.VT_FLOAT32_BADC:
                                    case ModbusValueTypes.VT_FLOAT32_CDAB:
                                    case ModbusValueTypes.VT_FLOAT32_DCBA:
                                        {
                                            if (channel.LastValue != null)
                                            {
                                                float valueNew = (float)((object[])value)[i];
                                                float valueOld = Convert.ToSingle(channel.GetLastValue(i));
                                                modifiedValue = valueNew != valueOld;
                                                current = valueNew;
                                            }
                                            else
                                            {
                                                current = (float)((object[])value)[i];
                                            }
                                            break;
                                        }
                                    case ModbusValueTypes.VT_INTEGER_32BIT_ABCD:
                                    case ModbusValueTypes.VT_INTEGER_32BIT_BADC:
                                    case ModbusValueTypes.VT_INTEGER_32BIT_CDAB:
                                    case ModbusValueTypes.VT_INTEGER_32BIT_DCBA:
                                        {
                                            if (channel.LastValue != null)
                                            {
                                                int valueNew = (int)((object[])value)[i];
                                                int valueOld = Convert.ToInt32(channel.GetLastValue(i));
                                                modifiedValue = valueNew != valueOld;
                                                current = valueNew;
                                            }
                                            else
                                            {
                                                current = (int)((object[])value)[i];
                                            }
                                            break;
                                        }
                                    case ModbusValueTypes.VT_UINTEGER_32BIT_ABCD:
                                    case ModbusValueTypes.VT_UINTEGER_32BIT_BADC:
                                    case ModbusValueTypes.VT_UINTEGER_32BIT_CDAB:
                                    case ModbusValueTypes.VT_UINTEGER_32BIT_DCBA:
                                        {
                                            if (channel.LastValue != null)
                                            {
                                                uint valueNew = (uint)((object[])value)[i];
                                                uint valueOld = Convert.ToUInt32(channel.GetLastValue(i));
                                                modifiedValue = valueNew != valueOld;
                                                current = valueNew;
                                            }
                                            else
                                            {
                                                current = (uint)((object[])value)[i];
                                            }
                                            break;
                                        }

                                    case ModbusValueTypes.VT_REAL_NUMBER_64BIT:
                                    case ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV:
                                    case ModbusValueTypes.VT_REAL_NUMBER_32BIT:
                                    case ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV:
                                        {
                                            if (channel.LastValue != null)
                                            {
                                                double valueNew = (double)((object[])value)[i];
                                                double valueOld = Convert.ToDouble(channel.GetLastValue(i));
                                                modifiedValue = valueNew != valueOld;
                                                current = valueNew;
                                            }
                                            else
                                            {
                                                current = (double)((object[])value)[i];
                                            }
                                            break;
                                        }


                                    case ModbusValueTypes.VT_INTEGER_64BIT_ABCD:
                                    case ModbusValueTypes.VT_INTEGER_64BIT_BADC:
                                    case ModbusValueTypes.VT_INTEGER_64BIT_CDAB:
                                    case ModbusValueTypes.VT_INTEGER_64BIT_DCBA:
                                        {
                                            if (channel.LastValue != null)
                                            {
                                                long valueNew = (long)((object[])value)[i];
                                                long valueOld = Convert.ToInt64(channel.GetLastValue(i));
                                                modifiedValue = valueNew != valueOld;
                                                current = valueNew;
                                            }
                                            else
                                            {
                                                current = (long)((object[])value)[i];
                                            }
                                            break;
                                        }

                                    case ModbusValueTypes.VT_UINTEGER_64BIT_ABCD:
                                    case ModbusValueTypes.VT_UINTEGER_64BIT_BADC:
                                    case ModbusValueTypes.VT_UINTEGER_64BIT_CDAB:
                                    case ModbusValueTypes.VT_UINTEGER_64BIT_DCBA:
                                        {
                                            if (channel.LastValue != null)
                                            {
                                                ulong valueNew = (ulong)((object[])value)[i];
                                                ulong valueOld = Convert.ToUInt64(channel.GetLastValue(i));
                                                modifiedValue = valueNew != valueOld;
                                                current = valueNew;
                                            }
                                            else
                                            {
                                                current = (ulong)((object[])value)[i];
                                            }
                                            break;
                                        }
                                }
                            }

                            if (modifiedValue)
                            {
                                castValue = GetCastedValue(current, channel.ValueType);
                                // Register properties are numbered from 1, matching
                                // InitDynamicProperties.
                                string spName = HelperFunctions.GetMultiCountChannelName(channel.GetName(), i + 1);
                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                                if (sp != null)
                                {
                                    sp.SendValue(castValue);
                                }
                                else
                                {
                                    SimpleTrace.Error("ModbusTCP - UpdateChannelValue(): SP not found (" + spName + ").");
                                }

                                sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(channel.Name, i + 1));
                                if (sp != null)
                                {
                                    try
                                    {
                                        sp.SendValue(Convert.ToDouble(castValue) * channel.Factor);
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }

                else if (channel.Count == 1)
                {
                    // A single bit-access channel compares the whole word first and decomposes it
                    // only if it changed.
                    if (channel.LastValue != null)
                    {
                        modifiedValue = !channel.LastValue.Equals(value);
                    }
                    if (modifiedValue)
                    {
                        ushort incomingBits = 0;
                        ushort oldBits = 0;
                        try
                        {
                            // Convert.ToUInt16(null) is 0, so with no LastValue every bit counts
                            // as changed and all 16 are sent. Example: old 0x0005, new 0x0004
                            // sends only bit 0 as false. A negative decoded value fails this
                            // conversion and is logged.
                            incomingBits = Convert.ToUInt16(value);
                            oldBits = Convert.ToUInt16(channel.LastValue);

                            for (int i = 0; i < 16; i++)
                            {
                                bool oldBit = false;
                                bool newBit = false;

                                if ((oldBits & (1 << i)) > 0)
                                {
                                    oldBit = true;
                                }
                                if ((incomingBits & (1 << i)) > 0)
                                {
                                    newBit = true;
                                }

                                if ((channel.LastValue == null) || (oldBit != newBit))
                                {
                                    string spName = HelperFunctions.GetBitAccessChannelName(channel.GetName(), i);
                                    SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                                    DataPointBooleanValue dp = new DataPointBooleanValue(newBit);
                                    if (sp != null)
                                    {
                                        sp.SendValue(dp);
                                    }
                                    else
                                    {
                                        SimpleTrace.Error("ModbusTCP - UpdateChannelValue(): SP not found (" + spName + ").");
                                    }

                                }
                            }

                            // Keeps only the bits the user wrote, taken from the device's current
                            // word. Example: mask 0x0028 with a read of 0x0020 gives 0x0020. A
                            // later cyclic send then writes back what the device holds for those
                            // bits.
                            channel.bitAccessWriteValues[0] = (ushort)(channel.bitAccessWriteMasks[0] & incomingBits);
                        }
                        catch (Exception)
                        {
                            SimpleTrace.Error("ModbusTCP: Error converting value for bit decomposer");
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < channel.Count; i++)
                    {
                        ushort incomingBits = 0;
                        ushort oldBits = 0;
                        try
                        {
                            // Each register of a multi-count channel is decoded and compared on
                            // its own; an unchanged register publishes nothing.
                            incomingBits = Convert.ToUInt16(((object[])value)[i]);
                            if (channel.LastValue != null)
                            {
                                oldBits = Convert.ToUInt16(channel.GetLastValue(i));
                            }

                            if ((channel.LastValue == null) || (incomingBits != oldBits))
                            {
                                for (int j = 0; j < 16; j++)
                                {
                                    bool oldBit = false;
                                    bool newBit = false;

                                    if ((oldBits & (1 << j)) > 0)
                                    {
                                        oldBit = true;
                                    }
                                    if ((incomingBits & (1 << j)) > 0)
                                    {
                                        newBit = true;
                                    }

                                    if ((channel.LastValue == null) || (oldBit != newBit))
                                    {
                                        string spName = HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i + 1, j);
                                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                                        DataPointBooleanValue dp = new DataPointBooleanValue(newBit);
                                        if (sp != null)
                                        {
                                            sp.SendValue(dp);
                                        }
                                        else
                                        {
                                            SimpleTrace.Error("ModbusTCP - UpdateChannelValue(): SP not found (" + spName + ").");
                                        }
                                    }
                                }
                            }
                            // Refreshes each register's write values from the device, as in the
                            // single-register case.
                            channel.bitAccessWriteValues[i] = (ushort)(channel.bitAccessWriteMasks[i] & incomingBits);
                        }
                        catch (Exception)
                        {
                            SimpleTrace.Error("ModbusTCP: Error converting value for bit decomposer");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ModbusTCP UpdateChannelValue() Exception: " + ex.Message);
            }
            channel.LastValue = value;
        }

        /// <summary>
        /// Maps a decoded .NET value to the type sent on the property: data point objects for
        /// integers and floats, strings for string channels. Types that are not listed pass through
        /// unchanged. A string channel whose value is not an object[], or whose conversion fails,
        /// yields null.
        /// </summary>
        private object GetCastedValue(object value, ModbusValueTypes type)
        {
            object ret = null;
            switch (type)
            {
                case ModbusValueTypes.VT_STRING_8BIT:
                case ModbusValueTypes.VT_STRING_16BIT:
                    string res = "";
                    Type t = value.GetType();
                    if (t == typeof(object[]))
                    {
                        try
                        {
                            // Joins the decoded characters, one per array element, in read order.
                            foreach (object s in (object[])value)
                            {
                                res += ((char)s).ToString();
                            }
                            // Separates even and odd positions and interleaves them back, dropping
                            // zero characters. Example: "BA", zero, "C" gives o1 "AC" and o2 "B"
                            // plus zero, which rebuilds "ABC". An odd-length input gets its last
                            // odd character appended.
                            if (type == ModbusValueTypes.VT_STRING_16BIT)
                            {
                                string o1 = "";
                                string o2 = "";
                                for (int i = 1; i <= res.Length; i++)
                                {
                                    if ((i % 2) == 0)
                                    {
                                        o1 += res[i - 1];
                                    }
                                    else
                                    {
                                        o2 += res[i - 1];
                                    }
                                }

                                string o = "";
                                for (int i = 0; i < o1.Length; i++)
                                {
                                    if (o1[i] != 0)
                                    {
                                        o += o1[i];
                                    }
                                    if (o2[i] != 0)
                                    {
                                        o += o2[i];
                                    }
                                }
                                if (o2.Length > o1.Length)
                                {
                                    o += o2[o2.Length - 1];
                                }

                                res = o;
                            }
                            ret = res.Replace("\0", string.Empty);
                        }
                        catch { }
                    }
                    break;

                case ModbusValueTypes.VT_BOOLEAN:
                    ret = new DataPointBooleanValue((bool)value);
                    break;

                case ModbusValueTypes.VT_REAL_NUMBER_64BIT:
                case ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV:
                case ModbusValueTypes.VT_REAL_NUMBER_32BIT:
                case ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV:
                    // Values a 4-octet float holds exactly go out as one; all others stay
                    // double.
                    if ((double)Convert.ToSingle(value) == (double)value)
                    {
                        // Example: 0.5 passes the test and is sent as a 4-octet float, while 0.1
                        // fails because 0.1f widened to double is 0.100000001490116..., so it is
                        // sent as a double.
                        ret = new DataPoint4OctetFloatValue(Convert.ToSingle(value));
                    }
                    else
                    {
                        ret = Convert.ToDouble(value);
                    }
                    break;

                case ModbusValueTypes.VT_FLOAT32_ABCD:
                case ModbusValueTypes.VT_FLOAT32_BADC:
                case ModbusValueTypes.VT_FLOAT32_CDAB:
                case ModbusValueTypes.VT_FLOAT32_DCBA:
                    ret = new DataPoint4OctetFloatValue(Convert.ToSingle(value));
                    break;

                case ModbusValueTypes.VT_INTEGER_16BIT:
                case ModbusValueTypes.VT_INTEGER_16BIT_REV:
                    ret = new DataPoint2OctetSignedValue(Convert.ToInt16(value));
                    break;

                case ModbusValueTypes.VT_INTEGER_32BIT_ABCD:
                case ModbusValueTypes.VT_INTEGER_32BIT_BADC:
                case ModbusValueTypes.VT_INTEGER_32BIT_CDAB:
                case ModbusValueTypes.VT_INTEGER_32BIT_DCBA:
                    ret = new DataPoint4OctetSignedValue(Convert.ToInt32(value));
                    break;

                case ModbusValueTypes.VT_INTEGER_64BIT_ABCD:
                case ModbusValueTypes.VT_INTEGER_64BIT_BADC:
                case ModbusValueTypes.VT_INTEGER_64BIT_CDAB:
                case ModbusValueTypes.VT_INTEGER_64BIT_DCBA:
                    ret = new DataPoint8OctetSignedValue(Convert.ToInt64(value));
                    break;

                case ModbusValueTypes.VT_UINTEGER_16BIT:
                case ModbusValueTypes.VT_UINTEGER_16BIT_REV:
                    ret = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(value));
                    break;

                case ModbusValueTypes.VT_UINTEGER_32BIT_ABCD:
                case ModbusValueTypes.VT_UINTEGER_32BIT_BADC:
                case ModbusValueTypes.VT_UINTEGER_32BIT_CDAB:
                case ModbusValueTypes.VT_UINTEGER_32BIT_DCBA:
                    ret = new DataPoint4OctetUnsignedValue(Convert.ToUInt32(value));
                    break;

                case ModbusValueTypes.VT_UINTEGER_64BIT_ABCD:
                case ModbusValueTypes.VT_UINTEGER_64BIT_BADC:
                case ModbusValueTypes.VT_UINTEGER_64BIT_CDAB:
                case ModbusValueTypes.VT_UINTEGER_64BIT_DCBA:
                    // Values up to long.MaxValue go out as signed 8-octet values. Example: 2^63
                    // exceeds that and is sent as a raw ulong.
                    if ((ulong)value <= long.MaxValue)
                    {
                        ret = new DataPoint8OctetSignedValue(Convert.ToInt64(value));
                    }
                    else
                    {
                        ret = Convert.ToUInt64(value);
                    }
                    break;

                default:
                    ret = value;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Under lockOutputList, queues one write per writable channel from its cached state: word
        /// and coil channels from LastValue (one request per register when multi-count), bit-access
        /// channels as per-register masks, and mask-write channels as a single word write. Null
        /// values are skipped. It then drains the queue, even when no channel list exists.
        /// </summary>
        private void SendChannels()
        {
            if (_Property_Channels != null)
            {
                lock (lockOutputList)
                {
                    foreach (ModbusChannel channel in _Property_Channels.Values)
                    {
                        if ((channel.Function == ModbusFunction.SINGLE_COIL) || (channel.Function == ModbusFunction.SINGLE_REGISTER) ||
                            (channel.Function == ModbusFunction.MULTI_COIL) || (channel.Function == ModbusFunction.MULTI_REGISTER) ||
                            (channel.Function == ModbusFunction.SINGLE_COIL_WITH_PREFIX) || (channel.Function == ModbusFunction.MULTI_COIL_WITH_PREFIX) ||
                            (channel.Function == ModbusFunction.SINGLE_REGISTER_WITH_PREFIX) || (channel.Function == ModbusFunction.MULTI_REGISTER_WITH_PREFIX))
                        {
                            try
                            {
                                // LastValue holds whichever came last, a read or a user write, so
                                // a cyclic send writes back the most recent value on either side.
                                if ((channel.Count == 1) || (channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
                                {
                                    ModbusWriteRequest req = new ModbusWriteRequest();
                                    req.channel = channel;
                                    req.value = channel.LastValue;
                                    // A read leaves a string channel's characters as an object[];
                                    // they are joined into one string here.
                                    if (req.value is object[])
                                    {
                                        req.value = GetCastedValue(req.value, channel.ValueType);
                                    }

                                    if (req.value != null)
                                    {
                                        lock (lockWriteList)
                                        {
                                            _WriteRequests.Enqueue(req);
                                        }
                                    }
                                }
                                else
                                {
                                    // The register index is stored as a byte, and GetLastValue(i)
                                    // supplies that register's cached value.
                                    for (int i = 0; i < channel.Count; i++)
                                    {
                                        ModbusWriteRequest req = new ModbusWriteRequest();
                                        req.channel = channel;
                                        req.value = channel.GetLastValue(i);
                                        req.registerNumber = (byte)i;
                                        if (req.value != null)
                                        {
                                            lock (lockWriteList)
                                            {
                                                _WriteRequests.Enqueue(req);
                                            }
                                        }
                                    }
                                }

                                // The stop flag is tested only after word and coil channels.
                                if (_StopRequested) break;
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error("ModbusTCP: SendChannels() Esception: " + ex.Message);
                            }
                        }
                        else if (channel.Function == ModbusFunction.SINGLE_BIT_ACCESS)
                        {
                            // Example: mask 0x0028 with values 0x0008 gives AndMask 0xFFD7 and
                            // OrMask 0x0008, so bit 3 is set, bit 5 is cleared, and all other bits
                            // stay as the device has them.
                            for (int i = 0; i < channel.Count; i++)
                            {
                                ModbusWriteRequest req = new ModbusWriteRequest();
                                req.channel = channel;
                                req.registerNumber = (byte)i;
                                req.bitAccessAndMask = (ushort)(~(channel.bitAccessWriteMasks[i]));    // vom Benutzer geschriebene Bits sind jetzt <0> zum Nullen dieser Bits
                                req.bitAccessOrMask = channel.bitAccessWriteValues[i];                 // vom Benutzer geschriebene Bits sind jetzt <1>
                                lock (lockWriteList)
                                {
                                    _WriteRequests.Enqueue(req);
                                }
                            }
                        }
                        else if (channel.Function == ModbusFunction.MASK_WRITE_WITH_PREFIX)
                        {
                            // The word itself comes from bitAccessWriteValues when
                            // PerformWriteRequests sends it.
                            ModbusWriteRequest req = new ModbusWriteRequest();
                            req.channel = channel;
                            req.registerNumber = 0;
                            lock (lockWriteList)
                            {
                                _WriteRequests.Enqueue(req);
                            }
                        }
                    }
                }
            }
            PerformWriteRequests();
        }

        /// <summary>
        /// Reads one channel directly rather than through a block. It sizes the request in coils or
        /// registers, calls the matching read function, decodes the result as
        /// GetChannelDataFromBlock does, and marks the device erroneous on any non-success.
        /// Connection-level errors close the link, and every failure returns null.
        /// </summary>
        private object RequestChannel(ModbusChannel channel)
        {
            if (_DEBUGMODE) return 10;

            object value = null;

            Result res = Result.SUCCESS;
            ushort count = 1;
            switch (channel.Function)
            {
                case ModbusFunction.INPUT:
                case ModbusFunction.COIL:
                case ModbusFunction.SINGLE_BIT_ACCESS:
                case ModbusFunction.MASK_READ_WITH_PREFIX:
                case ModbusFunction.SINGLE_COIL_WITH_PREFIX:
                case ModbusFunction.MULTI_COIL_WITH_PREFIX:
                    // Coil, input and bit-access functions read one coil or register per index.
                    count = channel.Count;
                    break;
                case ModbusFunction.HOLD:
                case ModbusFunction.HOLD_READ:
                case ModbusFunction.SINGLE_REGISTER_WITH_PREFIX:
                case ModbusFunction.MULTI_REGISTER_WITH_PREFIX:
                    switch (channel.ValueType)
                    {
                        case ModbusValueTypes.VT_INTEGER_16BIT:
                        case ModbusValueTypes.VT_UINTEGER_16BIT:
                        case ModbusValueTypes.VT_INTEGER_16BIT_REV:
                        case ModbusValueTypes.VT_UINTEGER_16BIT_REV:
                        case ModbusValueTypes.VT_STRING_8BIT:
                        case ModbusValueTypes.VT_STRING_16BIT:
                            count = 1;
                            break;

                        case ModbusValueTypes.VT_INTEGER_32BIT_ABCD:
                        case ModbusValueTypes.VT_INTEGER_32BIT_BADC:
                        case ModbusValueTypes.VT_INTEGER_32BIT_CDAB:
                        case ModbusValueTypes.VT_INTEGER_32BIT_DCBA:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_ABCD:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_BADC:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_CDAB:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_DCBA:
                        case ModbusValueTypes.VT_FLOAT32_ABCD:
                        case ModbusValueTypes.VT_FLOAT32_BADC:
                        case ModbusValueTypes.VT_FLOAT32_CDAB:
                        case ModbusValueTypes.VT_FLOAT32_DCBA:
                            count = 2;
                            break;

                        case ModbusValueTypes.VT_INTEGER_64BIT_ABCD:
                        case ModbusValueTypes.VT_INTEGER_64BIT_BADC:
                        case ModbusValueTypes.VT_INTEGER_64BIT_CDAB:
                        case ModbusValueTypes.VT_INTEGER_64BIT_DCBA:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_ABCD:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_BADC:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_CDAB:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_DCBA:
                        case ModbusValueTypes.VT_REAL_NUMBER_64BIT:
                        case ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV:
                        case ModbusValueTypes.VT_REAL_NUMBER_32BIT:
                        case ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV:
                            count = 4;
                            break;

                        default:
                            count = 1;
                            break;
                    }
                    // Example: Count 3 of a float32 type reads 6 registers.
                    count *= channel.Count;
                    break;
            }

            bool[] resultColl = new bool[count];
            short[] resultRow = new short[count];
            bool useRowResult = false;
            try
            {
                switch (channel.Function)
                {
                    case ModbusFunction.INPUT:
                        res = _ModbusControl.ReadDiscreteInputs(channel.DeviceID, channel.Address, count, resultColl);
                        // One coil gives a plain bool; more give the whole bool[].
                        if (count == 1) value = resultColl[0];
                        else value = resultColl;
                        break;
                    case ModbusFunction.COIL:
                    case ModbusFunction.SINGLE_COIL_WITH_PREFIX:
                    case ModbusFunction.MULTI_COIL_WITH_PREFIX:
                        res = _ModbusControl.ReadCoils(channel.DeviceID, channel.Address, count, resultColl);
                        if (count == 1) value = resultColl[0];
                        else value = resultColl;
                        break;
                    case ModbusFunction.HOLD_READ:
                    case ModbusFunction.MASK_READ_WITH_PREFIX:
                        res = _ModbusControl.ReadInputRegisters(channel.DeviceID, channel.Address, count, resultRow);
                        useRowResult = true;
                        break;
                    case ModbusFunction.HOLD:
                    case ModbusFunction.SINGLE_BIT_ACCESS:
                    case ModbusFunction.SINGLE_REGISTER_WITH_PREFIX:
                    case ModbusFunction.MULTI_REGISTER_WITH_PREFIX:
                        res = _ModbusControl.ReadHoldingRegisters(channel.DeviceID, channel.Address, count, resultRow);
                        useRowResult = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                PrintDebugSPMessage("RequestChannel() Exception: " + ex.Message);
                ModbusClose();
                return null;
            }

            if ((res != Result.SUCCESS) && (ErrorneousDevices.Contains(channel.DeviceID) == false))
            {
                ErrorneousDevices.Add(channel.DeviceID);
            }

            switch (res)
            {
                case Result.SUCCESS:
                    {
                        if (useRowResult)
                        {
                            // A single non-string value is decoded from all words at once;
                            // otherwise the words are split into valueLength slices.
                            if ((channel.Count == 1) && (channel.ValueType != ModbusValueTypes.VT_STRING_8BIT) && (channel.ValueType != ModbusValueTypes.VT_STRING_16BIT))
                            {
                                value = ConvertValue(resultRow, channel.ValueType);
                            }
                            else
                            {
                                int valueLength = 1;

                                switch (channel.ValueType)
                                {
                                    case ModbusValueTypes.VT_INTEGER_16BIT:
                                    case ModbusValueTypes.VT_UINTEGER_16BIT:
                                    case ModbusValueTypes.VT_INTEGER_16BIT_REV:
                                    case ModbusValueTypes.VT_UINTEGER_16BIT_REV:
                                    case ModbusValueTypes.VT_STRING_8BIT:
                                    case ModbusValueTypes.VT_STRING_16BIT:
                                        valueLength = 1;
                                        break;

                                    case ModbusValueTypes.VT_INTEGER_32BIT_ABCD:
                                    case ModbusValueTypes.VT_INTEGER_32BIT_BADC:
                                    case ModbusValueTypes.VT_INTEGER_32BIT_CDAB:
                                    case ModbusValueTypes.VT_INTEGER_32BIT_DCBA:
                                    case ModbusValueTypes.VT_UINTEGER_32BIT_ABCD:
                                    case ModbusValueTypes.VT_UINTEGER_32BIT_BADC:
                                    case ModbusValueTypes.VT_UINTEGER_32BIT_CDAB:
                                    case ModbusValueTypes.VT_UINTEGER_32BIT_DCBA:
                                    case ModbusValueTypes.VT_FLOAT32_ABCD:
                                    case ModbusValueTypes.VT_FLOAT32_BADC:
                                    case ModbusValueTypes.VT_FLOAT32_CDAB:
                                    case ModbusValueTypes.VT_FLOAT32_DCBA:
                                        valueLength = 2;
                                        break;

                                    case ModbusValueTypes.VT_INTEGER_64BIT_ABCD:
                                    case ModbusValueTypes.VT_INTEGER_64BIT_BADC:
                                    case ModbusValueTypes.VT_INTEGER_64BIT_CDAB:
                                    case ModbusValueTypes.VT_INTEGER_64BIT_DCBA:
                                    case ModbusValueTypes.VT_UINTEGER_64BIT_ABCD:
                                    case ModbusValueTypes.VT_UINTEGER_64BIT_BADC:
                                    case ModbusValueTypes.VT_UINTEGER_64BIT_CDAB:
                                    case ModbusValueTypes.VT_UINTEGER_64BIT_DCBA:
                                    case ModbusValueTypes.VT_REAL_NUMBER_64BIT:
                                    case ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV:
                                    case ModbusValueTypes.VT_REAL_NUMBER_32BIT:
                                    case ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV:
                                        valueLength = 4;
                                        break;
                                }
                                object[] values = new object[channel.Count];
                                if ((channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
                                {
                                    values = new object[channel.Count * 2];
                                }
                                for (int i = 0; i < channel.Count; i++)
                                {
                                    try
                                    {
                                        short[] subRow = new short[valueLength];
                                        Array.Copy(resultRow, i * valueLength, subRow, 0, valueLength);

                                        if ((channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
                                        {
                                            // Each register holds two characters, high byte first.
                                            // Example: 0x4142 yields 'A' and then 'B'. Each is
                                            // passed on its own because ConvertValue returns the
                                            // low byte of the first word.
                                            char c1 = (char)((subRow[0] & 0xff00) >> 8);
                                            char c2 = (char)(subRow[0] & 0x00ff);

                                            subRow[0] = (short)c1;
                                            values[i * 2] = ConvertValue(subRow, channel.ValueType);
                                            subRow[0] = (short)c2;
                                            values[(i * 2) + 1] = ConvertValue(subRow, channel.ValueType);
                                        }
                                        else
                                        {
                                            values[i] = ConvertValue(subRow, channel.ValueType);
                                        }

                                    }
                                    catch (Exception)
                                    {
                                        SimpleTrace.Error("ModbusTCP: Error converting some of read values");
                                    }
                                }
                                value = values;
                            }
                        }
                        break;
                    }
                // Connection-level results close the link and return null, so no channel is
                // updated from this read.
                case Result.CONNECT_ERROR:
                case Result.CONNECT_TIMEOUT:
                case Result.ISCLOSED:
                case Result.DEMO_TIMEOUT:
                    {
                        SimpleTrace.Error("Modbus TCP - RequestChannel() Error (device=" + channel.DeviceID + " address=" + channel.Address + "): " + res);
                        PrintDebugSPMessage("RequestChannel() Error reading channel (device=" + channel.DeviceID + " address=" + channel.Address + "): " + res);
                        ModbusClose();
                        return null;
                    }
                case Result.RESPONSE_TIMEOUT:
                    SimpleTrace.Error("ModbusTCP ResponseTimeout reading register (device=" + channel.DeviceID + " address=" + channel.Address + " (maybe register with the given address does not exist)");
                    PrintDebugSPMessage("RequestChannel() ResponseTimeout reading register (device=" + channel.DeviceID + " address=" + channel.Address + " (maybe register with the given address does not exist)");
                    return null;

                default:
                    SimpleTrace.Error("ModbusTCP: Other Read Error: " + res);
                    PrintDebugSPMessage("RequestChannel() Other Read Error: " + res);
                    return null;
            }

            return value;
        }

        /// <summary>
        /// Splits each word into two bytes, high byte first, and then reorders them for
        /// BitConverter by word order, assuming a little-endian host. A byte count that does not
        /// fit the type is logged and a plain object is returned. Example: VT_INTEGER_16BIT word
        /// 0x03E8 gives bytes 03 E8, reversed to E8 03, which is 1000.
        /// </summary>
        private object ConvertValue(short[] data, ModbusValueTypes dataType)
        {
            object ret = new object();

            byte[] bytes = new byte[data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                bytes[i * 2] = (byte)((data[i] & 0xff00) >> 8);
                bytes[(i * 2) + 1] = (byte)(data[i] & 0x00ff);
            }

            switch (dataType)
            {
                // Uses only the low byte of the first word; callers place one character per word
                // before calling.
                case ModbusValueTypes.VT_STRING_8BIT:
                case ModbusValueTypes.VT_STRING_16BIT:
                    ret = (char)bytes[1];   // von der Klassen-Methode GetCastedValue() wird hier ausgewertet
                    break;

                // VT_BOOLEAN decodes as a ushort, because only VT_INTEGER_16BIT takes the signed
                // path.
                case ModbusValueTypes.VT_BOOLEAN:
                case ModbusValueTypes.VT_INTEGER_16BIT:
                case ModbusValueTypes.VT_UINTEGER_16BIT:
                    {
                        if (bytes.Length == 2)
                        {
                            Array.Reverse(bytes);
                            if (dataType == ModbusValueTypes.VT_INTEGER_16BIT)
                            {
                                ret = BitConverter.ToInt16(bytes, 0);
                            }
                            else
                            {
                                ret = BitConverter.ToUInt16(bytes, 0);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP: ConvertValue() wrong number of bytes received.");
                        }
                        break;
                    }
                // No reversal. Example: word 0x03E8 decodes as 0xE803, which is 59395 unsigned.
                case ModbusValueTypes.VT_INTEGER_16BIT_REV:
                case ModbusValueTypes.VT_UINTEGER_16BIT_REV:
                    {
                        if (bytes.Length == 2)
                        {
                            if (dataType == ModbusValueTypes.VT_INTEGER_16BIT_REV)
                            {
                                ret = BitConverter.ToInt16(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_UINTEGER_16BIT_REV)
                            {
                                ret = BitConverter.ToUInt16(bytes, 0);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP: ConvertValue() wrong number of bytes received.");
                        }
                        break;
                    }
                // Example: words 0x3F80 and 0x0000 give 3F 80 00 00, reversed to 00 00 80 3F,
                // which is 1.0f.
                case ModbusValueTypes.VT_INTEGER_32BIT_ABCD:
                case ModbusValueTypes.VT_UINTEGER_32BIT_ABCD:
                case ModbusValueTypes.VT_FLOAT32_ABCD:
                    {
                        if (bytes.Length == 4)
                        {
                            Array.Reverse(bytes);
                            if (dataType == ModbusValueTypes.VT_INTEGER_32BIT_ABCD)
                            {
                                ret = BitConverter.ToInt32(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_UINTEGER_32BIT_ABCD)
                            {
                                ret = BitConverter.ToUInt32(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_FLOAT32_ABCD)
                            {
                                ret = BitConverter.ToSingle(bytes, 0);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP: ConvertValue() wrong number of bytes received.");
                        }
                        break;
                    }
                // Example: words 0x803F and 0x0000 give 80 3F 00 00; swapping the pairs gives 3F
                // 80 00 00, and the full reversal then decodes as 1.0f.
                case ModbusValueTypes.VT_INTEGER_32BIT_BADC:
                case ModbusValueTypes.VT_UINTEGER_32BIT_BADC:
                case ModbusValueTypes.VT_FLOAT32_BADC:
                    {
                        if (bytes.Length == 4)
                        {
                            Array.Reverse(bytes, 0, 2);
                            Array.Reverse(bytes, 2, 2);
                            Array.Reverse(bytes);
                            if (dataType == ModbusValueTypes.VT_INTEGER_32BIT_BADC)
                            {
                                ret = BitConverter.ToInt32(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_UINTEGER_32BIT_BADC)
                            {
                                ret = BitConverter.ToUInt32(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_FLOAT32_BADC)
                            {
                                ret = BitConverter.ToSingle(bytes, 0);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP: ConvertValue() wrong number of bytes received.");
                        }
                        break;
                    }
                // Example: words 0x0000 and 0x3F80 give 00 00 3F 80; after reverse, pair swap and
                // reverse the bytes are 00 00 80 3F, which is 1.0f.
                case ModbusValueTypes.VT_INTEGER_32BIT_CDAB:
                case ModbusValueTypes.VT_UINTEGER_32BIT_CDAB:
                case ModbusValueTypes.VT_FLOAT32_CDAB:
                    {
                        if (bytes.Length == 4)
                        {
                            Array.Reverse(bytes);
                            Array.Reverse(bytes, 0, 2);
                            Array.Reverse(bytes, 2, 2);
                            Array.Reverse(bytes);
                            if (dataType == ModbusValueTypes.VT_INTEGER_32BIT_CDAB)
                            {
                                ret = BitConverter.ToInt32(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_UINTEGER_32BIT_CDAB)
                            {
                                ret = BitConverter.ToUInt32(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_FLOAT32_CDAB)
                            {
                                ret = BitConverter.ToSingle(bytes, 0);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP: ConvertValue() wrong number of bytes received.");
                        }
                        break;
                    }
                // Bytes are used in received order. Example: words 0x0000 and 0x803F decode as
                // 1.0f.
                case ModbusValueTypes.VT_INTEGER_32BIT_DCBA:
                case ModbusValueTypes.VT_UINTEGER_32BIT_DCBA:
                case ModbusValueTypes.VT_FLOAT32_DCBA:
                    {
                        if (bytes.Length == 4)
                        {
                            if (dataType == ModbusValueTypes.VT_INTEGER_32BIT_DCBA)
                            {
                                ret = BitConverter.ToInt32(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_UINTEGER_32BIT_DCBA)
                            {
                                ret = BitConverter.ToUInt32(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_FLOAT32_DCBA)
                            {
                                ret = BitConverter.ToSingle(bytes, 0);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP: ConvertValue() wrong number of bytes received.");
                        }
                        break;
                    }

                // Fully big-endian. Example: words 0x3FF0, 0, 0, 0 decode as the double 1.0.
                case ModbusValueTypes.VT_INTEGER_64BIT_ABCD:
                case ModbusValueTypes.VT_UINTEGER_64BIT_ABCD:
                case ModbusValueTypes.VT_REAL_NUMBER_64BIT:
                    {
                        if (bytes.Length == 8)
                        {
                            Array.Reverse(bytes);
                            if (dataType == ModbusValueTypes.VT_INTEGER_64BIT_ABCD)
                            {
                                ret = BitConverter.ToInt64(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_UINTEGER_64BIT_ABCD)
                            {
                                ret = BitConverter.ToUInt64(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_REAL_NUMBER_64BIT)
                            {
                                ret = BitConverter.ToDouble(bytes, 0);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP: ConvertValue() wrong number of bytes received.");
                        }
                        break;
                    }
                // Swaps the bytes inside each word, then reverses all 8 bytes.
                case ModbusValueTypes.VT_INTEGER_64BIT_BADC:
                case ModbusValueTypes.VT_UINTEGER_64BIT_BADC:
                case ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV:
                    {
                        if (bytes.Length == 8)
                        {
                            Array.Reverse(bytes, 0, 2);
                            Array.Reverse(bytes, 2, 2);
                            Array.Reverse(bytes, 4, 2);
                            Array.Reverse(bytes, 6, 2);
                            Array.Reverse(bytes);
                            if (dataType == ModbusValueTypes.VT_INTEGER_64BIT_BADC)
                            {
                                ret = BitConverter.ToInt64(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_UINTEGER_64BIT_BADC)
                            {
                                ret = BitConverter.ToUInt64(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV)
                            {
                                ret = BitConverter.ToDouble(bytes, 0);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP: ConvertValue() wrong number of bytes received.");
                        }
                        break;
                    }
                // Low word first. Example: words 0, 0, 0, 0x3FF0 end up as 00 00 00 00 00 00 F0
                // 3F, which is 1.0. VT_REAL_NUMBER_32BIT is decoded here as an 8-byte double.
                case ModbusValueTypes.VT_INTEGER_64BIT_CDAB:
                case ModbusValueTypes.VT_UINTEGER_64BIT_CDAB:
                case ModbusValueTypes.VT_REAL_NUMBER_32BIT:
                    {
                        if (bytes.Length == 8)
                        {
                            Array.Reverse(bytes);
                            Array.Reverse(bytes, 0, 2);
                            Array.Reverse(bytes, 2, 2);
                            Array.Reverse(bytes, 4, 2);
                            Array.Reverse(bytes, 6, 2);
                            Array.Reverse(bytes);
                            if (dataType == ModbusValueTypes.VT_INTEGER_64BIT_CDAB)
                            {
                                ret = BitConverter.ToInt64(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_UINTEGER_64BIT_CDAB)
                            {
                                ret = BitConverter.ToUInt64(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_REAL_NUMBER_32BIT)
                            {
                                ret = BitConverter.ToDouble(bytes, 0);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP: ConvertValue() wrong number of bytes received.");
                        }
                        break;
                    }

                // Bytes are used in received order, without any reordering.
                case ModbusValueTypes.VT_INTEGER_64BIT_DCBA:
                case ModbusValueTypes.VT_UINTEGER_64BIT_DCBA:
                case ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV:
                    {
                        if (bytes.Length == 8)
                        {
                            if (dataType == ModbusValueTypes.VT_INTEGER_64BIT_DCBA)
                            {
                                ret = BitConverter.ToInt64(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_UINTEGER_64BIT_DCBA)
                            {
                                ret = BitConverter.ToUInt64(bytes, 0);
                            }
                            else if (dataType == ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV)
                            {
                                ret = BitConverter.ToDouble(bytes, 0);
                            }
                        }
                        else
                        {
                            SimpleTrace.Error("ModbusTCP: ConvertValue() wrong number of bytes received.");
                        }
                        break;
                    }
            }

            return ret;
        }

        /// <summary>
        /// Each pass first runs a send round or drains queued writes, then runs a read round if one
        /// is due, then applies AutoDisconnect, then re-arms the cycle timers, and finally sleeps
        /// 100 ms. Both timers start due, so the first pass sends and reads. An exception ends only
        /// the current pass.
        /// </summary>
        public void UpdateThreadFunction()
        {
            DateTime oldDate = DateTime.Now;
            bool cyclicRead = true;
            bool cyclicWrite = true;

            int timeRead = Environment.TickCount;
            int timeWrite = Environment.TickCount;
            while (!_StopRequested)
            {
                _UpdateThreadWorking = true;
                try
                {
                    // A send round also drains queued writes, since SendChannels ends with
                    // PerformWriteRequests. The else branch handles writes queued between rounds.
                    if ((_CyclicSend && cyclicWrite) || _ManualChannelSendRequested)
                    {
                        TemporaryDisconnection_Connect();
                        // If the link cannot be reopened, the round is skipped, but the request
                        // flag is still cleared and the timer restarted, so a manual request made
                        // during an outage is not repeated.
                        if (CheckAndReenableConnection())
                        {
                            try
                            {
                                SendChannels();
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error("ModbusTCP UpdateThreadFunction() Exception sending all channels: " + ex.Message);
                                PrintDebugSPMessage("Error sending all channels");
                            }
                        }
                        _ManualChannelSendRequested = false;
                        timeWrite = Environment.TickCount;
                        cyclicWrite = false;
                    }
                    else if (_WriteRequests.Count > 0)
                    {
                        TemporaryDisconnection_Connect();
                        PerformWriteRequests();
                    }

                    if ((_CyclicUpdate && cyclicRead) || _ManualChannelReadRequested)
                    {
                        TemporaryDisconnection_Connect();
                        if (CheckAndReenableConnection())
                        {
                            try
                            {
                                UpdateChannels();
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error("ModbusTCP UpdateThreadFunction() Exception receiving all channels: " + ex.Message);
                            }
                        }
                        _ManualChannelReadRequested = false;
                        timeRead = Environment.TickCount;
                        cyclicRead = false;
                    }

                    // Closes the client after the pass only when AutoDisconnect is on and the link
                    // is up; the next transfer reconnects first.
                    TemporaryDisconnection_Disconnect();

                    // Example: a delay of 1 makes the next read due 1000 ms after the last read
                    // round ended. The check runs once per pass, so the actual spacing also
                    // includes the pass time and the 100 ms sleep.
                    if (TimeFunctions.IsTimeoutEllapsed(timeRead, _CyclicUpdateDelay * 1000))
                    {
                        cyclicRead = true;
                    }
                    if (TimeFunctions.IsTimeoutEllapsed(timeWrite, _CyclicSendDelay * 1000))
                    {
                        cyclicWrite = true;
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("ModbusTCP UpdateThreadFunction() Exception: " + ex.Message);
                    PrintDebugSPMessage("UpdateThreadFunction() Exception: " + ex.Message);
                }
                // Cleared before the sleep so that CleanUp does not wait through it.
                _UpdateThreadWorking = false;

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Closes the client directly rather than through ModbusClose, so _Connected and the
        /// Connected property keep showing the link as up.
        /// </summary>
        private void TemporaryDisconnection_Disconnect()
        {
            if (this._Property_AutoDisconnect && _Connected && !_TemporaryDisconnected)
            {
                if (_ModbusControl != null)
                {
                    _ModbusControl.Close();
                    PrintDebugSPMessage($"AutoDisconnect: Disconnect()");
                }

                _TemporaryDisconnected = true;
            }
        }

        /// <summary>
        /// Reconnects only after a temporary close. On failure the flag stays set, and the next
        /// transfer tries again.
        /// </summary>
        private void TemporaryDisconnection_Connect()
        {
            if (this._Property_AutoDisconnect && _Connected && _TemporaryDisconnected)
            {
                Result res = Result.SUCCESS;
                if (_ModbusControl != null)
                {
                    res = _ModbusControl.Connect(_Property_IpAddress, _Property_Port);
                    PrintDebugSPMessage($"AutoDisconnect: Connect() -> {res}");

                    if (res == Result.SUCCESS)
                    {
                        _TemporaryDisconnected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Tries one reopen when the link is down and returns the state after that attempt.
        /// </summary>
        private bool CheckAndReenableConnection()
        {
            if (_Connected == false)
            {
                ModbusOpen();
            }

            return _Connected;
        }

        /// <summary>
        /// Builds the block read plan for each device. Prefixed and bit-access functions are
        /// normalised to the four read functions, and write-only functions are skipped. Each
        /// function's channels are sorted by address and packed into blocks while the next channel
        /// starts exactly where the previous one ended. Example: HOLD channels at 10 (float32, 2
        /// registers), 12 (int16) and 20 (int16) give blocks (10, 3) and (20, 1).
        /// </summary>
        private void PrepareBlockRequests()
        {
            blocks.Clear();

            List<byte> deviceIds = new List<byte>();
            foreach (ModbusChannel channel in _Property_Channels.Values)
            {
                if (!deviceIds.Contains(channel.DeviceID))
                    deviceIds.Add(channel.DeviceID);
            }

            foreach (byte deviceId in deviceIds)
            {
                int startAddress = 0;
                int blockSize = 0;

                // block vorbereitung
                Dictionary<ModbusFunction, List<RequestBlock>> functionBlock = new Dictionary<ModbusFunction, List<RequestBlock>>();
                Dictionary<ModbusFunction, Dictionary<int, ModbusChannel>> functions = new Dictionary<ModbusFunction, Dictionary<int, ModbusChannel>>();
                Dictionary<ModbusFunction, List<int>> addresses = new Dictionary<ModbusFunction, List<int>>();

                // alle kanäle für dieses gerät durchlaufen
                foreach (ModbusChannel channel in _Property_Channels.Values)
                {
                    if (channel.DeviceID == deviceId)
                    {
                        ModbusFunction function = ModbusFunction.COIL;
                        switch (channel.Function)
                        {
                            case ModbusFunction.INPUT:
                                function = ModbusFunction.INPUT;
                                break;
                            case ModbusFunction.COIL:
                            case ModbusFunction.SINGLE_COIL_WITH_PREFIX:
                            case ModbusFunction.MULTI_COIL_WITH_PREFIX:
                                function = ModbusFunction.COIL;
                                break;
                            case ModbusFunction.HOLD_READ:
                            case ModbusFunction.MASK_READ_WITH_PREFIX:
                                function = ModbusFunction.HOLD_READ;
                                break;
                            case ModbusFunction.HOLD:
                            case ModbusFunction.SINGLE_BIT_ACCESS:
                            case ModbusFunction.SINGLE_REGISTER_WITH_PREFIX:
                            case ModbusFunction.MULTI_REGISTER_WITH_PREFIX:
                                function = ModbusFunction.HOLD;
                                break;
                            default:
                                continue;

                        }

                        if (!functions.ContainsKey(function))
                        {
                            functions.Add(function, new Dictionary<int, ModbusChannel>());
                        }
                        if (!addresses.ContainsKey(function))
                        {
                            addresses.Add(function, new List<int>());
                        }
                        if (!functionBlock.ContainsKey(function))
                        {
                            functionBlock.Add(function, new List<RequestBlock>());
                        }
                        // A second channel with the same address and read function on one device
                        // makes Add throw ArgumentException.
                        functions[function].Add(channel.Address, channel);
                        addresses[function].Add(channel.Address);
                    }
                }

                foreach (List<int> set in addresses.Values)
                {
                    set.Sort();
                }

                foreach (ModbusFunction function in addresses.Keys)
                {
                    blockSize = 0;
                    RequestBlock block = new RequestBlock() { StartAddress = -1, Function = function, ChannelList = new List<ModbusChannel>() };
                    foreach (int address in addresses[function])
                    {
                        ModbusChannel channel = functions[function][address];
                        int channelSize = GetCountOfChannel(channel);
                        bool used = IsChannelUsed(channel);

                        // A new block starts on an address gap, when maxBlockSize would be
                        // exceeded, when block reads are off, or before an unused channel when
                        // only connected objects are read. An unused channel is then skipped, so
                        // it also splits the block it sits in.
                        if ((channel.Address != startAddress) || ((blockSize + channelSize) > maxBlockSize) || (!_Property_UseBlockRead) || (_Property_OnlyReadConnectedObjects && !used))
                        {
                            if (blockSize > 0)
                            {
                                block.Count = (ushort)blockSize;
                                functionBlock[function].Add(block);
                                block = new RequestBlock() { StartAddress = -1, Function = function, ChannelList = new List<ModbusChannel>() };
                            }
                            blockSize = 0;
                        }
                        if (!_Property_OnlyReadConnectedObjects || used)
                        {
                            if (block.StartAddress == -1)
                            {
                                block.StartAddress = channel.Address;
                            }
                            block.ChannelList.Add(channel);
                            blockSize += channelSize;
                            // The next contiguous address is this channel's address plus its size.
                            // Example: a float32 channel at 10 expects the next channel at 12.
                            startAddress = channel.Address + channelSize;
                        }
                    }
                    if (blockSize > 0)
                    {
                        block.Count = (ushort)blockSize;
                        functionBlock[function].Add(block);
                    }
                }

                if (!blocks.ContainsKey(deviceId))
                {
                    blocks.Add(deviceId, functionBlock);
                }
            }
        }

        /// <summary>
        /// A channel counts as used when any of its value properties, or for word channels any
        /// factor property, has a non-zero NETID. Unit properties are not checked, and bit-access
        /// channels count if any of their bit properties is connected.
        /// </summary>
        private bool IsChannelUsed(ModbusChannel channel)
        {
            bool ret = false;

            SharedProperty sp = null;

            if ((channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
            {
                sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName());
                if (sp != null)
                {
                    ret = sp.NETID != 0;
                }
            }
            else if (channel.IsBitAccess() == false)
            {
                if (channel.Count == 1)
                {
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(channel.GetName(), 0));
                    if ((sp != null) && (sp.NETID != 0))
                    {
                        ret = true;
                    }

                    sp = SharedProperties.GetSharedPropertyByInternalName(channel.GetName());
                    if ((sp != null) && (sp.NETID != 0))
                    {
                        ret = true;
                    }
                }
                else
                {
                    for (int i = 1; i <= channel.Count; i++)
                    {
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetMultiCountChannelName(channel.GetName(), i));
                        if ((sp != null) && (sp.NETID != 0))
                        {
                            ret = true;
                        }

                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetFactorValueSpName(channel.GetName(), i));
                        if ((sp != null) && (sp.NETID != 0))
                        {
                            ret = true;
                        }
                    }
                }
            }
            else
            {
                if (channel.Count == 1)
                {
                    for (int i = 0; i < 16; i++)
                    {
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetBitAccessChannelName(channel.GetName(), i));
                        if ((sp != null) && (sp.NETID != 0))
                        {
                            ret = true;
                        }
                    }
                }
                else
                {
                    for (int i = 1; i <= channel.Count; i++)
                    {
                        for (int j = 0; j < 16; j++)
                        {
                            sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, j));
                            if ((sp != null) && (sp.NETID != 0))
                            {
                                ret = true;
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Gives a channel's size in coils or registers: one per index for coil, input and
        /// bit-access functions, and words per value times Count for register functions. Example:
        /// an INT64 channel with Count 3 takes 12 registers. Other functions count as 1.
        /// </summary>
        private ushort GetCountOfChannel(ModbusChannel channel)
        {
            ushort ret = 1;
            switch (channel.Function)
            {
                case ModbusFunction.INPUT:
                case ModbusFunction.COIL:
                case ModbusFunction.SINGLE_BIT_ACCESS:
                case ModbusFunction.MASK_READ_WITH_PREFIX:
                case ModbusFunction.SINGLE_COIL_WITH_PREFIX:
                case ModbusFunction.MULTI_COIL_WITH_PREFIX:
                    ret = channel.Count;
                    break;
                case ModbusFunction.HOLD:
                case ModbusFunction.HOLD_READ:
                case ModbusFunction.SINGLE_REGISTER_WITH_PREFIX:
                case ModbusFunction.MULTI_REGISTER_WITH_PREFIX:

                    switch (channel.ValueType)
                    {
                        case ModbusValueTypes.VT_INTEGER_16BIT:
                        case ModbusValueTypes.VT_UINTEGER_16BIT:
                        case ModbusValueTypes.VT_INTEGER_16BIT_REV:
                        case ModbusValueTypes.VT_UINTEGER_16BIT_REV:
                        case ModbusValueTypes.VT_STRING_8BIT:
                        case ModbusValueTypes.VT_STRING_16BIT:
                            ret = 1;
                            break;

                        case ModbusValueTypes.VT_INTEGER_32BIT_ABCD:
                        case ModbusValueTypes.VT_INTEGER_32BIT_BADC:
                        case ModbusValueTypes.VT_INTEGER_32BIT_CDAB:
                        case ModbusValueTypes.VT_INTEGER_32BIT_DCBA:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_ABCD:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_BADC:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_CDAB:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_DCBA:
                        case ModbusValueTypes.VT_FLOAT32_ABCD:
                        case ModbusValueTypes.VT_FLOAT32_BADC:
                        case ModbusValueTypes.VT_FLOAT32_CDAB:
                        case ModbusValueTypes.VT_FLOAT32_DCBA:
                            ret = 2;
                            break;

                        case ModbusValueTypes.VT_INTEGER_64BIT_ABCD:
                        case ModbusValueTypes.VT_INTEGER_64BIT_BADC:
                        case ModbusValueTypes.VT_INTEGER_64BIT_CDAB:
                        case ModbusValueTypes.VT_INTEGER_64BIT_DCBA:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_ABCD:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_BADC:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_CDAB:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_DCBA:
                        case ModbusValueTypes.VT_REAL_NUMBER_64BIT:
                        case ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV:
                        case ModbusValueTypes.VT_REAL_NUMBER_32BIT:
                        case ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV:
                            ret = 4;
                            break;

                        default:
                            ret = 1;
                            break;
                    }
                    ret *= channel.Count;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Runs one read round. It snapshots and clears the error set, marks the round in progress,
        /// and reads each block of each active device, draining queued writes before every block so
        /// user writes are not held up by a long round. It then reports the duration, drains writes
        /// again, and sends the state of each device whose error status changed.
        /// </summary>
        private void UpdateChannels()
        {
            List<int> oldErrorneousDevices = new List<int>(ErrorneousDevices);
            ErrorneousDevices.Clear();

            _SPOutUpdateInProgress.SendValue(true);
            int time = Environment.TickCount;
            foreach (byte deviceId in blocks.Keys)
            {
                if (ActiveDevices.Contains(deviceId))
                {
                    foreach (ModbusFunction function in blocks[deviceId].Keys)
                    {
                        foreach (RequestBlock block in blocks[deviceId][function])
                        {
                            try
                            {
                                PerformWriteRequests();
                                UpdateBlock(deviceId, block);
                                // Returning here on stop skips sending UpdateInProgress false, the
                                // timing and the device states.
                                if (_StopRequested) return;
                            }
                            catch (Exception)
                            {
                                SimpleTrace.Error("Modbus Error updating block.");
                            }
                        }
                    }
                }
            }
            int timeUsed = Environment.TickCount - time;

            // The round time is TickCount milliseconds.
            _SPOutUpdateTime?.SendValue(timeUsed);
            _SPOutUpdateInProgress?.SendValue(false);

            // Wenn noch Schreibbefehle aufgelaufen sind, dann diese hier ausführen
            PerformWriteRequests();

            // Änderung am Device-Error-Status prüfen und ggf SharedProperty aktualisieren
            foreach (int deviceId in AllDevices)
            {
                // True only when a device's error status differs from the previous round. Example:
                // a device that failed last round and succeeded now sends state true.
                if ((oldErrorneousDevices.Contains(deviceId) && (!ErrorneousDevices.Contains(deviceId)))
                    || ((!oldErrorneousDevices.Contains(deviceId)) && ErrorneousDevices.Contains(deviceId)))
                {
                    // Akteullen Device-Fehler-Status schicken
                    SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(deviceId, "Suffix_DeviceState"));
                    if (sp != null)
                    {
                        sp.SendValue(!ErrorneousDevices.Contains(deviceId));
                    }

                }
            }
        }

        /// <summary>
        /// Reads one block and hands each channel its slice. The offset advances by each channel's
        /// size in block order, which matches how PrepareBlockRequests built the block. Example: a
        /// block at 10 gives a float32 channel offsets 0 and 1 and a following int16 channel offset
        /// 2.
        /// </summary>
        private void UpdateBlock(byte deviceId, RequestBlock block)
        {
            if (_StopRequested) return;

            object dataBlock = RequestBlock(deviceId, block);
            if (dataBlock != null)
            {
                int offset = 0;
                foreach (ModbusChannel channel in block.ChannelList)
                {
                    object data = GetChannelDataFromBlock(channel, dataBlock, ref offset);
                    if (_StopRequested) return;
                    if (data != null)
                    {
                        UpdateChannelValue(channel, data);
                    }
                }
            }
        }

        /// <summary>
        /// Issues one read for the whole block and returns the raw bool[] or short[], or null on
        /// failure. Closed or demo-timeout results also close the link. CONNECT_ERROR and
        /// CONNECT_TIMEOUT fall into the default branch here, which only logs them.
        /// </summary>
        private object RequestBlock(byte deviceId, RequestBlock block)
        {
            object value = null;

            Result res = Result.SUCCESS;
            int count = block.Count;
            bool[] resultColl = new bool[count];
            short[] resultRow = new short[count];

            try
            {
                switch (block.Function)
                {
                    case ModbusFunction.INPUT:
                        res = _ModbusControl.ReadDiscreteInputs(deviceId, (ushort)block.StartAddress, (ushort)count, resultColl);
                        value = resultColl;
                        break;
                    case ModbusFunction.COIL:
                    case ModbusFunction.SINGLE_COIL_WITH_PREFIX:
                    case ModbusFunction.MULTI_COIL_WITH_PREFIX:
                        res = _ModbusControl.ReadCoils(deviceId, (ushort)block.StartAddress, (ushort)count, resultColl);
                        value = resultColl;
                        break;
                    case ModbusFunction.HOLD_READ:
                    case ModbusFunction.MASK_READ_WITH_PREFIX:
                        res = _ModbusControl.ReadInputRegisters(deviceId, (ushort)block.StartAddress, (ushort)count, resultRow);
                        value = resultRow;
                        break;
                    case ModbusFunction.HOLD:
                    case ModbusFunction.SINGLE_BIT_ACCESS:
                    case ModbusFunction.SINGLE_REGISTER_WITH_PREFIX:
                    case ModbusFunction.MULTI_REGISTER_WITH_PREFIX:
                        res = _ModbusControl.ReadHoldingRegisters(deviceId, (ushort)block.StartAddress, (ushort)count, resultRow);
                        value = resultRow;
                        break;
                }
            }
            catch (Exception ex)
            {
                PrintDebugSPMessage("RequestChannel() Exception: " + ex.Message);
                ModbusClose();
                return null;
            }


            if ((res != Result.SUCCESS) && (ErrorneousDevices.Contains(deviceId) == false))
            {
                ErrorneousDevices.Add(deviceId);
            }

            // The log uses the device ID of the block's first channel, or -1 for an empty block.
            int deviceIdForLog = -1;
            if (block.ChannelList.Count > 0)
            {
                deviceIdForLog = block.ChannelList[0].DeviceID;
            }
            switch (res)
            {
                case Result.SUCCESS:
                    break;
                case Result.ISCLOSED:
                case Result.DEMO_TIMEOUT:
                    {
                        SimpleTrace.DebugError("Modbus - RequestChannel() Error (device=" + deviceIdForLog + " address=" + block.StartAddress + "): " + res);
                        PrintDebugSPMessage("RequestChannel() Error reading channel (device=" + deviceIdForLog + " address=" + block.StartAddress + "): " + res);
                        ModbusClose();
                        return null;
                    }
                case Result.RESPONSE_TIMEOUT:
                    SimpleTrace.DebugError("Modbus ResponseTimeout reading register (device=" + deviceIdForLog + " address=" + block.StartAddress + " (maybe register with the given address does not exist)");
                    PrintDebugSPMessage("RequestChannel() ResponseTimeout reading register (device=" + deviceIdForLog + " address=" + block.StartAddress + " (maybe register with the given address does not exist)");
                    return null;

                default:
                    SimpleTrace.DebugError("Modbus: Other Read Error: " + res);
                    PrintDebugSPMessage("RequestChannel() Other Read Error: " + res);
                    return null;
            }

            return value;
        }

        /// <summary>
        /// Copies the channel's slice out of the block data at offset and advances offset by the
        /// channel's size. It then decodes the slice the same way RequestChannel does: a plain bool
        /// or single value for one-element channels, and an array per register or character pair
        /// otherwise.
        /// </summary>
        private object GetChannelDataFromBlock(ModbusChannel channel, object data, ref int offset)
        {
            object ret = null;
            ushort length = GetCountOfChannel(channel);

            bool[] resultColl = new bool[length];
            short[] resultRow = new short[length];

            bool useRowResult = false;

            switch (channel.Function)
            {
                case ModbusFunction.INPUT:
                case ModbusFunction.COIL:
                case ModbusFunction.SINGLE_COIL_WITH_PREFIX:
                case ModbusFunction.MULTI_COIL_WITH_PREFIX:
                    // Coil and input blocks yield one bool per coil; a single coil is returned as
                    // a plain bool.
                    Array.Copy((bool[])data, offset, resultColl, 0, length);
                    if (length == 1)
                        ret = resultColl[0];
                    else
                        ret = resultColl;
                    break;
                case ModbusFunction.HOLD:
                case ModbusFunction.HOLD_READ:
                case ModbusFunction.SINGLE_BIT_ACCESS:
                case ModbusFunction.MASK_READ_WITH_PREFIX:
                case ModbusFunction.SINGLE_REGISTER_WITH_PREFIX:
                case ModbusFunction.MULTI_REGISTER_WITH_PREFIX:
                    Array.Copy((short[])data, offset, resultRow, 0, length);
                    useRowResult = true;
                    break;
            }
            // The offset advances even when the function matched no case, so the slices of later
            // channels stay aligned.
            offset += length;

            if (useRowResult)
            {
                if ((channel.Count == 1) && (channel.ValueType != ModbusValueTypes.VT_STRING_8BIT) && (channel.ValueType != ModbusValueTypes.VT_STRING_16BIT))
                {
                    ret = ConvertValue(resultRow, channel.ValueType);
                }
                else
                {
                    int valueLength = 1;

                    switch (channel.ValueType)
                    {
                        case ModbusValueTypes.VT_INTEGER_16BIT:
                        case ModbusValueTypes.VT_UINTEGER_16BIT:
                        case ModbusValueTypes.VT_INTEGER_16BIT_REV:
                        case ModbusValueTypes.VT_UINTEGER_16BIT_REV:
                        case ModbusValueTypes.VT_STRING_8BIT:
                        case ModbusValueTypes.VT_STRING_16BIT:
                            valueLength = 1;
                            break;

                        case ModbusValueTypes.VT_INTEGER_32BIT_ABCD:
                        case ModbusValueTypes.VT_INTEGER_32BIT_BADC:
                        case ModbusValueTypes.VT_INTEGER_32BIT_CDAB:
                        case ModbusValueTypes.VT_INTEGER_32BIT_DCBA:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_ABCD:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_BADC:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_CDAB:
                        case ModbusValueTypes.VT_UINTEGER_32BIT_DCBA:
                        case ModbusValueTypes.VT_FLOAT32_ABCD:
                        case ModbusValueTypes.VT_FLOAT32_BADC:
                        case ModbusValueTypes.VT_FLOAT32_CDAB:
                        case ModbusValueTypes.VT_FLOAT32_DCBA:
                            valueLength = 2;
                            break;

                        case ModbusValueTypes.VT_INTEGER_64BIT_ABCD:
                        case ModbusValueTypes.VT_INTEGER_64BIT_BADC:
                        case ModbusValueTypes.VT_INTEGER_64BIT_CDAB:
                        case ModbusValueTypes.VT_INTEGER_64BIT_DCBA:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_ABCD:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_BADC:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_CDAB:
                        case ModbusValueTypes.VT_UINTEGER_64BIT_DCBA:
                        case ModbusValueTypes.VT_REAL_NUMBER_64BIT:
                        case ModbusValueTypes.VT_REAL_NUMBER_64BIT_REV:
                        case ModbusValueTypes.VT_REAL_NUMBER_32BIT:
                        case ModbusValueTypes.VT_REAL_NUMBER_32BIT_REV:
                            valueLength = 4;
                            break;
                    }
                    object[] values = new object[channel.Count];
                    if ((channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
                    {
                        values = new object[channel.Count * 2];
                    }
                    for (int i = 0; i < channel.Count; i++)
                    {
                        try
                        {
                            short[] subRow = new short[valueLength];
                            Array.Copy(resultRow, i * valueLength, subRow, 0, valueLength);

                            // Each register of a string channel yields two character values, high
                            // byte first, so the result has 2 times Count entries.
                            if ((channel.ValueType == ModbusValueTypes.VT_STRING_8BIT) || (channel.ValueType == ModbusValueTypes.VT_STRING_16BIT))
                            {
                                char c1 = (char)((subRow[0] & 0xff00) >> 8);
                                char c2 = (char)(subRow[0] & 0x00ff);

                                subRow[0] = (short)c1;
                                values[i * 2] = ConvertValue(subRow, channel.ValueType);
                                subRow[0] = (short)c2;
                                values[(i * 2) + 1] = ConvertValue(subRow, channel.ValueType);
                            }
                            else
                            {
                                values[i] = ConvertValue(subRow, channel.ValueType);
                            }
                        }
                        catch (Exception ex)
                        {
                            PrintDebugSPMessage("GetChannelDataFromBlock() Exception: " + ex.Message);
                            SimpleTrace.Error("ModbusGeneric: Error converting some of read values");
                        }
                    }
                    ret = values;
                }
            }

            return ret;
        }

        #endregion

        #region Connection-Facility

        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        /// <summary>
        /// Delegates the connection datapoint description to
        /// ModbusTcpConnectionComponentInfoCreator with this component and the lazy property list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return ModbusTcpConnectionComponentInfoCreator.Create(this, lst);
        }

        public override bool IsConnection()
        {
            return true;
        }

        #endregion
    }
}
