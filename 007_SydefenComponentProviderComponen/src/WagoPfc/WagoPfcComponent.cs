/*
 * Connects to a PFC-type controller over Modbus TCP and mirrors its register and coil areas onto
 * the component's shared properties. InitStaticProperties, InitDynamicProperties and
 * FillChannelMap turn the configured channel list into properties and into per-area dictionaries
 * keyed by variable index. InitWagoPfc opens the link and starts a background thread that reads
 * whole areas, decodes the words into typed channel values and publishes only the values that
 * changed. Values arriving from shared properties are either queued and written one by one, or
 * written back area by area during cyclic sending. Handlers and the thread share volatile flags
 * and the lockOutputList and lockWriteList monitors, and CleanUp stops the thread and then closes
 * the link.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.WagoPfc;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;


#endregion

namespace Sydefen.ComponentProvider.Components.WagoPfc
{
    using ModbusWriteRequest = Sydefen.Definitions.WagoPfc.ModbusWriteRequest;
    using HelperFunctions = Sydefen.Definitions.WagoPfc.HelperFunctions;
    /// <summary>
    /// The suppression covers the many explicit base. qualifiers used when reaching
    /// SharedProperties and the lifecycle overrides.
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantBaseQualifier")]
    public class WagoPfcComponent : SydefenComponent
    {
        #region Private Vars

        private bool                                                           _DEBUGMODE              = false;
        /// <summary>
        /// True while AutoDisconnect has closed the socket between thread passes.
        /// TemporaryDisconnection_Disconnect sets it, and TemporaryDisconnection_Connect clears it
        /// only after Open succeeds. _Connected stays true across such a pause, which is how the
        /// next pass knows it should reopen instead of calling ModbusOpen.
        /// </summary>
        private bool                                                           _TemporaryDisconnected  = false;
        /// <summary>
        /// Starts true so nothing is reported before the first ModbusOpen. After that it follows
        /// the result of Open, the wrapper's OnConnection events and ModbusClose. UpdateSPs
        /// publishes nothing while it is false, and CheckAndReenableConnection calls ModbusOpen
        /// whenever it finds it false.
        /// </summary>
        private bool                                                           _Connected              = true;
        /// <summary>
        /// Runtime driver switch. TurnOn loads it from the persisted PropertyDriverOnOff, and
        /// SPHandler_DriverOnOff and TriggerDriverOnOff change it later. The write and request
        /// handlers return early while it is false, and SendValuesAfterAllComponentsAreTurnedOn
        /// starts the link only when it is true.
        /// </summary>
        private bool                                                           _DriverOn               = true;

        /// <summary>
        /// Created only in InitWagoPfc, and only while the field is null. CleanUp sets it back to
        /// null after Join, so the next start builds a fresh thread instead of restarting a
        /// finished one.
        /// </summary>
        private Thread                                                         _UpdateThread;
        /// <summary>
        /// Exit condition of UpdateThreadFunction. CleanUp sets it from another thread, which is
        /// why it is volatile. It is reset to false only when InitWagoPfc creates a new thread, and
        /// UpdateSPs also checks it so a stopping pass publishes nothing more.
        /// </summary>
        private          volatile bool                                         _StopRequested          = false;
        /// <summary>
        /// When true, SPHandler_ChannelReceived queues a write request for each incoming value.
        /// When false, only the channel's LastValue changes, and the value reaches the device only
        /// through a cyclic or manual send of the whole area.
        /// </summary>
        private          volatile bool                                         _SendOnValueChange      = false;
        /// <summary>
        /// Runtime copies of the auto-start settings, switched by the SpCyclicRequestAllChannels
        /// and SpCyclicSendAllChannels properties and read by the update thread on every pass.
        /// </summary>
        private          volatile bool                                         _CyclicUpdate           = false;
        private          volatile bool                                         _CyclicSend             = false;
        /// <summary>
        /// One-shot requests set by the single request and single send handlers. The update thread
        /// serves each request in its next pass and then clears the flag.
        /// </summary>
        private          volatile bool                                         _ManualChannelReadRequested = false;
        private          volatile bool                                         _ManualChannelSendRequested = false;
        /// <summary>
        /// Cyclic periods in seconds. The update thread multiplies them by 1000 before it compares
        /// them with elapsed TickCount milliseconds.
        /// </summary>
        private          volatile int                                          _CyclicUpdateDelay      = 0;
        private          volatile int                                          _CyclicSendDelay        = 0;
        /// <summary>
        /// True for the whole body of each update thread pass and false during the 100 ms sleep.
        /// CleanUp waits on it before aborting the thread. SPHandler_ChannelReceived writes
        /// directly only while it is false and otherwise leaves the queue to the thread.
        /// </summary>
        private          volatile bool                                         _UpdateThreadWorking    = false;
        /// <summary>
        /// Tail of a continuation chain. Starting from an already completed task lets the first
        /// queued InitWagoPfc or CleanUp run at once, and every later action waits for the one
        /// before it.
        /// </summary>
        private Task                                                           _DriverTask             = Task.FromResult(0);
        /// <summary>
        /// Guards the read and replace of _DriverTask so that two handlers cannot continue from the
        /// same tail and lose an action.
        /// </summary>
        private object                                                         lockDriverTask          = new object();
        /// <summary>
        /// Replaced on every ModbusOpen. Every read and write in the file goes through whichever
        /// instance is current at that moment.
        /// </summary>
        private ModbusMasterWrapper                                            _ModbusControl;

        /// <summary>
        /// Inputs that trigger a single read of all areas, switch cyclic reading and set its period
        /// in seconds. The last two also send their current state back out.
        /// </summary>
        private SharedProperty                                                 _SPInSingleRequest;
        private SharedProperty                                                 _SPInOutCyclicRequest;
        private SharedProperty                                                 _SPInOutCyclicRequestDelay;

        /// <summary>
        /// Send-side counterparts of the request properties: a single whole-area send, cyclic
        /// sending on or off, and the cyclic period.
        /// </summary>
        private SharedProperty                                                 _SPInSingleSend;
        private SharedProperty                                                 _SPInOutCyclicSend;
        private SharedProperty                                                 _SPInOutCyclicSendDelay;

        /// <summary>
        /// Outputs only, with no receive handler: timestamped debug text, link state and ping state
        /// reported by the wrapper.
        /// </summary>
        private SharedProperty                                                 _SPOutDebug;
        private SharedProperty                                                 _SPOutConnected;
        private SharedProperty                                                 _SPOutPingState;

        /// <summary>
        /// Bidirectional switches for the driver and for send-on-change. Both accept either a plain
        /// bool or a boolean data point.
        /// </summary>
        private SharedProperty                                                 _SPInOutDriverOnOff;
        private SharedProperty                                                 _SPInOutSendOnValueChange;

        /// <summary>
        /// Maps each channel's main shared property name, and the names of bit accesses 0 to 15, to
        /// the channel ID string. SPHandler_ChannelReceived uses it to find the channel behind an
        /// incoming value. When two channels produce the same name, the first one keeps the entry.
        /// </summary>
        private Dictionary<string, string>                                     _spNameMapToChannelId   = new Dictionary<string, string>();


       
        /// <summary>
        /// Held while UpdateChannels reads all areas and while SPHandler_ChannelReceived writes
        /// directly, so a poll and a direct write never share the connection at the same time.
        /// InitWagoPfc replaces this object and lockWriteList with new instances.
        /// </summary>
        private object                                                         lockOutputList          = new object();
        /// <summary>
        /// One dictionary per object type, keyed by TypeSpecificVariableIndex. FillChannelMap
        /// rebuilds them all as new instances. The keys in sorted order decide the order in which
        /// GetAllRegisterValues packs values for area writes, and UpdateSPs visits channels in the
        /// same order.
        /// </summary>
        private Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>    _PhysicalInputRegisterByIndex   = new Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>();
        private Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>    _PhysicalOutputRegisterByIndex  = new Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>();
        private Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>    _PfcInputRegisterByIndex        = new Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>();
        private Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>    _PfcOutputRegisterByIndex       = new Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>();
        private Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>    _MerkerFlagRegisterByIndex      = new Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>();
        private Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>    _PhysicalInputBitsByIndex       = new Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>();
        private Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>    _PhysicalOutputBitsByIndex      = new Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>();
        private Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>    _PfcInputBitsByIndex            = new Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>();
        private Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>    _PfcOutputBitsByIndex           = new Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>();
        private Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>    _MerkerFlagBitsByIndex          = new Dictionary<int, Sydefen.Definitions.WagoPfc.WagoPfcChannel>();
        /// <summary>
        /// Pending single-channel writes in arrival order. Producers and PerformWriteRequests
        /// access the queue under lockWriteList.
        /// </summary>
        private Queue<Sydefen.Definitions.WagoPfc.ModbusWriteRequest>          _WriteRequests          = new Queue<Sydefen.Definitions.WagoPfc.ModbusWriteRequest>();
        private object                                                         lockWriteList           = new object();

        private int                                                            numberOfPfcInRegisters;
        private int                                                            numberOfPfcOutRegisters;
        private int                                                            numberOfFlags;

        /// <summary>
        /// Word or coil counts for each area, passed to ReadArea as the number of items to fetch.
        /// CountPfcObjects fills them from the channel list when the driver starts.
        /// </summary>
        private ushort                                                         _numberOfPfcInRegisters;
        private ushort                                                         _numberOfPfcOutRegisters;
        private ushort                                                         _numberOfFlags;
        private ushort                                                         _numberOfPhysicalInputRegister;
        private ushort                                                         _numberOfPhysicalOutputRegister;
        private ushort                                                         _numberOfPhysicalInputBits;
        private ushort                                                         _numberOfPhysicalOutputBits;
        private ushort                                                         _numberOfPfcInBits;
        private ushort                                                         _numberOfPfcOutBits;
        private ushort                                                         _numberOfFlagBits;

        #endregion
        #region Properties
        #region Value Properties
        /// <summary>
        /// Each property reads or writes the component value store under the internal name
        /// registered in InitStaticProperties. The getters unbox, so the stored object must have
        /// exactly the cast type; a boxed int under DeviceId, for example, would throw
        /// InvalidCastException.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get => (bool)GetValue("PropertyDriverOnOff");
            set => SetValue("PropertyDriverOnOff", value);
        }
        /// <summary>
        /// Together with port, timeout, ping settings, mode and UseLegacy, these values are read
        /// only in ModbusOpen, so changing them affects an open link only after the next reconnect.
        /// </summary>
        public string _Property_IpAddress
        {
            get => (string)GetValue("PropertyIPAddress");
            set => SetValue("PropertyIPAddress", value);
        }
        public int _Property_Port
        {
            get => (int)GetValue("PropertyPort");
            set => SetValue("PropertyPort", value);
        }
        public int _Property_Timeout
        {
            get => (int)GetValue("PropertyTimeOut");
            set => SetValue("PropertyTimeOut", value);
        }
        public bool _Property_PingCheck
        {
            get => (bool)GetValue("PropertyCyclicPingCheck");
            set => SetValue("PropertyCyclicPingCheck", value);
        }
        public int _Property_PingCheckIntervall
        {
            get => (int)GetValue("PropertyPingCheckIntervall");
            set => SetValue("PropertyPingCheckIntervall", value);
        }
        /// <summary>
        /// Converted to a ModbusModesAll value in ModbusOpen. Any member missing from that switch
        /// falls back to TCP_Master_XML.
        /// </summary>
        public ModbusTcpModes _Property_Mode
        {
            get => (ModbusTcpModes)GetValue("PropertyMode");
            set => SetValue("PropertyMode", value);
        }
        /// <summary>
        /// Picks the address layout used by ReadArea, WriteArea and GetArrayIndexFromAddress. It is
        /// read on every call, so a change applies to the next thread pass.
        /// </summary>
        public ControllerType _Property_Controller
        {
            get => (ControllerType)GetValue("ControllerType");
            set => SetValue("ControllerType", value);
        }
        /// <summary>
        /// Seconds between cyclic reads. AfterLoad, TriggerUpdateDelayChanged and
        /// SendValuesAfterAllComponentsAreTurnedOn copy it into _CyclicUpdateDelay.
        /// </summary>
        public int _Property_UpdateDelay
        {
            get => (int)GetValue("PropertyAutoUpdateDelay");
            set => SetValue("PropertyAutoUpdateDelay", value);
        }
        /// <summary>
        /// Read on every thread pass by the temporary connect and disconnect helpers, so it applies
        /// at once without a reconnect.
        /// </summary>
        public bool _Property_AutoDisconnect
        {
            get => (bool)GetValue("PropertyAutoDisconnect");
            set => SetValue("PropertyAutoDisconnect", value);
        }
        public int _Property_SendDelay
        {
            get => (int)GetValue("PropertyAutoSendDelay");
            set => SetValue("PropertyAutoSendDelay", value);
        }
        public bool _Property_AutoUpdateAutoStart
        {
            get => (bool)GetValue("PropertyAutoUpdateAutoStart");
            set => SetValue("PropertyAutoUpdateAutoStart", value);
        }
        public bool _Property_AutoSendAutoStart
        {
            get => (bool)GetValue("PropertyAutoSendAutoStart");
            set => SetValue("PropertyAutoSendAutoStart", value);
        }
        public bool _Property_SendOnValueChange
        {
            get => (bool)GetValue("PropertySendOnChange");
            set => SetValue("PropertySendOnChange", value);
        }
        /// <summary>
        /// Unit identifier sent with every read and write request. AfterLoad replaces zero with 1.
        /// </summary>
        public byte _Property_DeviceId
        {
            get => (byte)GetValue("DeviceId");
            set => SetValue("DeviceId", value);
        }
        /// <summary>
        /// The configured channels. Channel IDs, names, object types, addresses and data types from
        /// this list drive all mapping, and the list also carries the per-area counts used by
        /// CountPfcObjects.
        /// </summary>
        public WagoPfcChannelList _Property_Channels
        {
            get => (WagoPfcChannelList)GetValue("PropertyChannels");
            set => SetValue("PropertyChannels", value);
        }
        /// <summary>
        /// Passed to the ModbusMasterWrapper constructor, so it affects only wrappers created after
        /// it changes.
        /// </summary>
        public bool _Property_Legacy
        {
            get => (bool)GetValue("UseLegacy");
            set => SetValue("UseLegacy", value);
        }

        #endregion

        #endregion

        #region SydefenComponent

        public override void InitStaticProperties ()
        {
            // The base registers its own properties first. The calls below add the persisted
            // component settings and their default values.
            base.InitStaticProperties();
            // The channel list is registered with its own empty list as the default value.
            AddProperty("PropertyChannels", typeof(WagoPfcChannelList), 0x8, new WagoPfcChannelList());
            // The delays are in seconds: 5 for reading and 30 for sending.
            AddProperty("PropertyAutoUpdateDelay",          typeof(int),                            0, 5);
            AddProperty("PropertyAutoUpdateAutoStart",      typeof(bool),                           0, true);
            AddProperty("PropertyAutoSendDelay",            typeof(int),                            0, 30);
            AddProperty("PropertyAutoDisconnect",           typeof(bool),                           0, false);
            AddProperty("PropertyAutoSendAutoStart",        typeof(bool),                           0, false);
            AddProperty("PropertyIPAddress",                typeof(string),                         0, "127.0.0.1");
            AddProperty("PropertyPort",                     typeof(int),                            0, 502);
            AddProperty("PropertyTimeOut",                  typeof(int),                            0, 5000);
            AddProperty("PropertyCyclicPingCheck",          typeof(bool),                           0, false);
            AddProperty("PropertyPingCheckIntervall",       typeof(int),                            0, 30);
            AddProperty("PropertyMode",                     typeof(ModbusTcpModes),                 0, ModbusTcpModes.TCP_Master_XML);
            AddProperty("ControllerType",                      typeof(ControllerType),                 0, ControllerType.PFC100);
            // The driver is registered as off by default, so a new component opens no connection
            // until it is switched on.
            AddProperty("PropertyDriverOnOff",              typeof(bool),                           0, false);
            AddProperty("PropertySendOnChange",             typeof(bool),                           0, true);
            AddProperty("DeviceId",                         typeof(byte),                           0, (byte)1);
            AddProperty("UseLegacy",                         typeof(bool),                          0, false);

            // Input only; its handler ignores the value and just raises the one-shot read flag.
            _SPInSingleRequest          = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpSingleRequestAllChannels",
                                                                                     new Type[]{ typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                                                                                     SPHandler_PerformSingleRequestAllChannels
                                                                                  );
            // Unlike the single request, this overload also takes a send type, so the component
            // can echo the current cyclic state through it.
            _SPInOutCyclicRequest       = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpCyclicRequestAllChannels",
                                                                                     typeof(bool),
                                                                                     new Type[]{ typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                                                                                     SPHandler_PerformCyclicRequestAllChannels
                                                                                  );
            // Accepts only UInt16, and its handler converts the value with Convert.ToUInt16, which
            // limits the period to 0 to 65535 seconds.
            _SPInOutCyclicRequestDelay  = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpCyclicRequestDelay",
                                                                                     typeof(UInt16),
                                                                                     new Type[]{ typeof(UInt16) },
                                                                                     SPHandler_PerformCyclicRequestDelay
                                                                                  );

            _SPInSingleSend             = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpSingleSendAllChannels",
                                                                                     new Type[]{ typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                                                                                     SPHandler_PerformSingleSendAllChannels
                                                                                  );
            _SPInOutCyclicSend          = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpCyclicSendAllChannels",
                                                                                     typeof(bool),
                                                                                     new Type[]{ typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                                                                                     SPHandler_PerformCyclicSendAllChannels
                                                                                  );

            _SPInOutCyclicSendDelay     = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpCyclicSendDelay",
                                                                                     typeof(UInt16),
                                                                                     new Type[]{ typeof(UInt16) },
                                                                                     SPHandler_PerformCyclicSendDelay
                                                                                  );

            // These three overloads take no receive types and no handler, so the properties only
            // carry values out of the component.
            _SPOutDebug                 = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpDebug",
                                                                                     typeof(string)
                                                                                 );
            _SPOutConnected             = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpConnected",
                                                                                     typeof(bool)
                                                                                 );
            _SPOutPingState             = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpPingState",
                                                                                     typeof(bool)
                                                                                 );
            // Sends and receives a boolean data point. SendValuesAfterAllComponentsAreTurnedOn
            // publishes the initial state through it.
            _SPInOutDriverOnOff         = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpDriverOnOff",
                                                                                     typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue),
                                                                                     new Type[]{ typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                                                                                     SPHandler_DriverOnOff
                                                                                 );
            _SPInOutSendOnValueChange   = base.SharedProperties.AddSharedProperty(
                                                                                     new GetComponentIDDelegate(GetID),
                                                                                     "SpSendOnValueChange",
                                                                                     typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue),
                                                                                     new Type[]{ typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                                                                                     SPHandler_SendOnValueChange
                                                                                 );
            // Copies the controller setting into the channel list. AfterLoad,
            // TriggerControllerType and TriggerChannelsChanged repeat the copy, so the list's
            // ControllerType always matches the component's.
            _Property_Channels.ControllerType = this._Property_Controller;
        }
        /// <summary>
        /// Runs once all components are on. It starts the link if the driver is enabled and then
        /// pushes the initial runtime settings to every bidirectional property.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverOn)
            {
                // InitWagoPfc runs on the thread pool, outside the _DriverTask chain, so this
                // callback does not wait for the connection attempt.
                Task.Factory.StartNew( () => { InitWagoPfc();} );

            }
            else
            {
                // With the driver off nothing will ever call ModbusOpen, so the disconnected state
                // is published explicitly.
                _SPOutConnected.SendValue(new Sydefen.Definitions.DataPoint.DataPointBooleanValue(false));
            }
            _SPInOutDriverOnOff.SendValue(new Sydefen.Definitions.DataPoint.DataPointBooleanValue(_DriverOn));
            // The volatile runtime fields are loaded from the persisted properties here. From then
            // on the shared property handlers change only these fields and leave the stored
            // properties as they are.
            _CyclicUpdate = _Property_AutoUpdateAutoStart;
            _SPInOutCyclicRequest.SendValue(_CyclicUpdate);
            _CyclicUpdateDelay = _Property_UpdateDelay;
            _SPInOutCyclicRequestDelay.SendValue(_CyclicUpdateDelay);
            _CyclicSend = _Property_AutoSendAutoStart;
            _SPInOutCyclicSend.SendValue(_CyclicSend);
            _CyclicSendDelay = _Property_SendDelay;
            _SPInOutCyclicSendDelay.SendValue(_CyclicSendDelay);
            _SendOnValueChange = _Property_SendOnValueChange;
            _SPInOutSendOnValueChange.SendValue(_SendOnValueChange);
        }
        /// <summary>
        /// Shuts the link down when the simulation stops.
        /// </summary>
        public override void SimulationOff()
        {
            // Damit das beenden der Simulation nicht auf den Clean up von den Communication Sockets wartet, starten wir den Clean up in einen neuen ThreadPool Task
            Task.Factory.StartNew( () => { CleanUp();} );
            // The base shutdown runs at once, while CleanUp continues on the thread pool.
            base.SimulationOff();
        }
        /// <summary>
        /// Stops the update thread and closes the link. Exceptions are logged and not rethrown,
        /// because callers start it as a fire-and-forget task or chain it behind other driver
        /// tasks.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + base.Name);
            // TickCount is read only to log how long the cleanup took.
            Int32 startTime = Environment.TickCount;
            try
            {
                _StopRequested = true;
                Int32 startStopWaiting = Environment.TickCount;
                // Waits for the current pass to finish. The thread clears _UpdateThreadWorking
                // before its 100 ms sleep, so this loop usually ends within one pass and gives up
                // after 2000 ms.
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(startStopWaiting, 2000))
                {
                    Thread.Sleep(100);
                }
                if (_UpdateThreadWorking)
                {
                    // Abort is reached only when a pass is still running after the 2 s wait.
                    _UpdateThread?.Abort();
                }
                // Join waits until the loop has seen _StopRequested. The link is closed only after
                // that, so no pass can still be using the wrapper when it closes.
                _UpdateThread?.Join();
                ModbusClose();
                // Clearing the field lets InitWagoPfc create a new thread the next time the driver
                // is started.
                _UpdateThread = null;
            }
            catch (Exception e1)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + base.Name + " -> " + e1.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", base.Name, Environment.TickCount - startTime));
        }

        /// <summary>
        /// For dynamically changeable Values you have to create SharedProperties
        /// </summary>
        public override void InitDynamicProperties()
        {
            // After the base properties, each channel gets its main shared property plus one
            // output property for each bit access.
            base.InitDynamicProperties();

            // Shared Properties for Kanalliste
            foreach (WagoPfcChannel currentItem in this._Property_Channels.Values)
            {
                // The name comes from HelperFunctions.GetMainChannelName, the same key that
                // FillChannelMap stores in _spNameMapToChannelId. The receive handler can
                // therefore find the channel again from the property's name.
                base.SharedProperties.AddSharedProperty(
                                                          new GetComponentIDDelegate(GetID),
                                                          HelperFunctions.GetMainChannelName(currentItem.GetName()),
                                                          currentItem.GetTypeSending(),
                                                          currentItem.GetTypeReceiving(),
                                                          SPHandler_ChannelReceived
                                                       );
                // Bit-access properties are registered with a send type only and no handler, so
                // they are outputs that UpdateBitAccessSps fills.
                for(Int32 a = 0; a < currentItem.GetBitAccessCount(); a++)
                {
                    base.SharedProperties.AddSharedProperty(
                                                              new GetComponentIDDelegate(GetID),
                                                              HelperFunctions.GetBitAccessChannelName(currentItem.GetName(), a),
                                                              currentItem.GetTypeSending()
                                                           );
                }
            }
        }

        /// <summary>
        /// Runs after the stored settings are loaded. It restores runtime values, links channels to
        /// their property IDs and builds the lookup tables before any traffic starts.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            // Only the read delay is restored here. The send delay is loaded later, in
            // SendValuesAfterAllComponentsAreTurnedOn.
            _CyclicUpdateDelay = _Property_UpdateDelay;
            // Set Ids of Channels in List
            foreach (WagoPfcChannel channel in _Property_Channels.Values)
            {
                // Looks up the property by channel.Name and copies its SPID into the channel. A
                // channel whose property is not found keeps the SPID it already had.
                SharedProperty property = base.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (property != null)
                {
                    channel.SPID = property.SPID;
                }
            }
            // A unit identifier of zero in the stored settings is replaced with 1, the same
            // default that InitStaticProperties registers.
            if (this._Property_DeviceId == default(byte))
            {
                this._Property_DeviceId = 0x01;
            }
            _Property_Channels.ControllerType = this._Property_Controller;

            //fill channel map
            FillChannelMap();
        }
        /// <summary>
        /// Runs the same asynchronous cleanup as SimulationOff and TurnOff before the base
        /// disposes.
        /// </summary>
        public override void Dispose()
        {
            // Damit das beenden der Simulation nicht auf den Clean up von den Communication Sockets wartet, starten wir den Clean up in einen neuen ThreadPool Task
            Task.Factory.StartNew( () => { CleanUp();} );
            base.Dispose();
        }
        /// <summary>
        /// Copies the persisted driver switch into the runtime flag.
        /// SendValuesAfterAllComponentsAreTurnedOn then decides from that flag whether to start the
        /// link.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            this._DriverOn = this._Property_DriverOnOff;
        }
        /// <summary>
        /// Turning the component off always stops the thread and closes the link, whatever the
        /// driver switch says.
        /// </summary>
        public override void TurnOff()
        {
            // Damit das beenden der Simulation nicht auf den Clean up von den Communication Sockets wartet, starten wir den Clean up in einen neuen ThreadPool Task
            Task.Factory.StartNew( () => { CleanUp();} );
            base.TurnOff();
        }
        #endregion

        /// <summary>
        /// Builds a localized display name for dynamic properties and copies the resulting name
        /// onto the shared property itself.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName))
                return;
            if (spinf == null)
                return;

            // The property is looked up under the raw internal name, before the split parts are
            // renamed.
            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Dynamic names are '#'-separated segments, with the channel part first and a trailing
            // "Value" or a "BitValues" segment near the end.
            var parts = spName.Split('#');

            // Static properties, and names with no '#', keep whatever DisplayName the caller
            // already set.
            if (!spinf.IsStatic && parts.Length >= 2)
            {
                // A second-to-last "BitValues" segment is checked first. For example
                // "Ch1#BitValues#3" becomes "Ch1#" plus the text for WagoPcf.BitValues plus "#3".
                // Only when that does not match is a last "Value" segment replaced.
                if (parts[parts.Length - 2].Equals("BitValues"))
                {
                    parts[parts.Length - 2] = PDRes.GetString("WagoPcf.BitValues");
                }
                else if (parts[parts.Length - 1].Equals("Value"))
                {
                    parts[parts.Length - 1] = PDRes.GetString("WagoPcf.Value");
                }

                var newDisplayName = "";
                // Segments are joined again with '#'. A separator is added only once the result is
                // non-empty, so an empty leading segment disappears: "#A#Value" becomes "A#" plus
                // the translated text.
                foreach (var part in parts)
                {
                    if (!string.IsNullOrEmpty(newDisplayName))
                        newDisplayName += "#";

                    newDisplayName += part;
                }
                spinf.DisplayName = newDisplayName;
            }

            // Copies the name whenever the property exists and a name is present, for static and
            // dynamic properties alike.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and replaces the rest with the
        /// resource text for resKey; "A#B#Value" becomes "A#B#" plus that text. Without a '#',
        /// LastIndexOf returns -1 and Substring throws; the exception is logged and the input comes
        /// back unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string newSaveId;

            try
            {
                int position = spName.LastIndexOf("#", StringComparison.Ordinal);

                newSaveId = spName.Substring(0, position) + "#";
                newSaveId += PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                newSaveId = spName;
            }


            return newSaveId;
        }

        #region Trigger

        /// <summary>
        /// Lets the base class handle a property first. Only names the base rejects are routed to
        /// the handlers below, and any name matched by neither returns false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool wasSet = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!wasSet)
            {
                if   (sInternalPropertyName.Equals("PropertyDriverOnOff")) 				wasSet = TriggerDriverOnOff(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyChannels")) 				wasSet = TriggerChannelsChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyAutoUpdateDelay")) 				wasSet = TriggerUpdateDelayChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyAutoDisconnect")) 				wasSet = TriggerAutoDisconnect(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyAutoUpdateAutoStart"))			wasSet = TriggerAutoUpdateAutoStartChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyAutoSendDelay"))					wasSet = TriggerSendDelayChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyAutoSendAutoStart"))				wasSet = TriggerAutoSendAutoStartChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyIPAddress")) 						wasSet = TriggerIpAddressChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyPort")) 							wasSet = TriggerPortChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyMode")) 							wasSet = TriggerModeChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("ControllerType")) 							wasSet = TriggerControllerType(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyCyclicPingCheck")) 				wasSet = TriggerPingCheckChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyPingCheckIntervall")) 			wasSet = TriggerPingCheckIntervallChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertyTimeOut")) 						wasSet = TriggerTimeoutChanged(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("PropertySendOnChange"))                    wasSet = TriggerSendOnValueChange(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("DeviceId"))								wasSet = TriggerDeviceId(value, ref errorMessage);
                else if(sInternalPropertyName.Equals("UseLegacy"))								wasSet = TriggerLegacy(value, ref errorMessage);
            }

            return wasSet;
        }

        /// <summary>
        /// A null value returns false without setting errorMessage. The value must be a boxed bool,
        /// and the new setting applies only to wrappers created by later ModbusOpen calls.
        /// </summary>
        private bool TriggerLegacy(object value, ref string errorMessage)
        {
            bool ret = false;
            if (value != null)
            {
                try
                {
                    this._Property_Legacy = (bool)value;
                    ret = true;
                }
                catch(Exception e1)
                {
                    SimpleTrace.Error(e1.ToString());
                    errorMessage = e1.Message;
                }
            }
            return ret;
        }
        /// <summary>
        /// The cast needs a boxed byte exactly; a boxed int such as 5 throws InvalidCastException,
        /// which is logged and returned as the message. The new ID is used by the very next read or
        /// write request.
        /// </summary>
        private bool TriggerDeviceId(object value, ref string errorMessage)
        {
            bool ret = false;
            if (value != null)
            {
                try
                {
                    this._Property_DeviceId = (byte)value;
                    ret = true;
                }
                catch(Exception e1)
                {
                    SimpleTrace.Error(e1.ToString());
                    errorMessage = e1.Message;
                }
            }
            return ret;
        }

        /// <summary>
        /// Changes only the stored property. The runtime _SendOnValueChange keeps its value until
        /// SendValuesAfterAllComponentsAreTurnedOn runs again or SpSendOnValueChange receives a
        /// value.
        /// </summary>
        private bool TriggerSendOnValueChange(object value, ref string errorMessage)
        {
            bool ret = false;
            if (value != null)
            {
                try
                {
                    _Property_SendOnValueChange = (bool)value;
                    ret = true;
                }
                catch(Exception e1)
                {
                    SimpleTrace.Error(e1.ToString());
                    errorMessage = e1.Message;
                }
            }
            return ret;
        }

        /// <summary>
        /// The timeout goes to the ModbusMasterWrapper constructor, so it applies only from the
        /// next ModbusOpen.
        /// </summary>
        private bool TriggerTimeoutChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            if (Value != null)
            {
                try
                {
                    this._Property_Timeout = (int)Value;
                    result = true;
                }
                catch (Exception exception)
                {
                    SimpleTrace.Error(exception.ToString());
                    ErrorMessage = exception.Message;
                }
            }
            return result;
        }
         
        /// <summary>
        /// Updates the stored switch and the runtime flag, but neither opens nor closes the link;
        /// only SPHandler_DriverOnOff queues those actions. A later SpDriverOnOff value equal to
        /// the new flag therefore triggers neither InitWagoPfc nor CleanUp.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_DriverOnOff = (bool)Value;
                this._DriverOn = this._Property_DriverOnOff;
                result = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Also refreshes the channel list's ControllerType. Address mapping follows on the next
        /// thread pass, because ReadArea, WriteArea and GetArrayIndexFromAddress read the setting
        /// on each call.
        /// </summary>
        private bool TriggerControllerType(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_Controller = (ControllerType)Value;
                this._Property_Channels.ControllerType = this._Property_Controller;
                result = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// The mode is mapped to a ModbusModesAll value only inside ModbusOpen, so an open link
        /// keeps its old mode until it reconnects.
        /// </summary>
        private bool TriggerModeChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_Mode = (ModbusTcpModes)Value;
                result = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// The ping flag and its interval are passed in the Connection object that ModbusOpen
        /// builds. Changes therefore wait for the next reconnect.
        /// </summary>
        private bool TriggerPingCheckChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_PingCheck = (bool)Value;
                result = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// ModbusOpen later casts the interval to UInt16 for the Connection object.
        /// </summary>
        private bool TriggerPingCheckIntervallChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_PingCheckIntervall = (int)Value;
                result = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Like the address, the port is read only when ModbusOpen builds a new connection, which
        /// happens on a driver start or after the link has dropped.
        /// </summary>
        private bool TriggerPortChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_Port = (int)Value;
                result = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// A null value passes the string cast and is stored as null. A non-string value throws
        /// InvalidCastException and is reported through ErrorMessage.
        /// </summary>
        private bool TriggerIpAddressChanged(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_IpAddress = (string)Value;
                result = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }
            return result;
        }
        
        /// <summary>
        /// Convert.ToBoolean accepts bools, numbers (nonzero counts as true) and the strings "True"
        /// and "False", and a null value gives false. The setting is read only by
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        private Boolean TriggerAutoUpdateAutoStartChanged(object Value, ref String ErrorMessage)
        {
            Boolean result = false;
            try
            {
                this._Property_AutoUpdateAutoStart = Convert.ToBoolean(Value);
                result = true;
            }
            catch(Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                ErrorMessage = e1.Message;
            }
            return result;
        }

        /// <summary>
        /// Takes effect on the next thread pass, because both temporary connection helpers read the
        /// property each time they run.
        /// </summary>
        private bool TriggerAutoDisconnect(object Value, ref string ErrorMessage)
        {
            bool result = false;
            try
            {
                this._Property_AutoDisconnect = Convert.ToBoolean(Value);
                result = true;
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
                ErrorMessage = exception.Message;
            }
            return result;
        }

        /// <summary>
        /// Convert.ToInt16 limits the value to the Int16 range; 40000 throws OverflowException and
        /// the delay stays as it was, while a null value becomes 0. The runtime delay is updated
        /// together with the stored one, so the running thread uses the new period at once.
        /// </summary>
        private Boolean TriggerUpdateDelayChanged(object Value, ref String ErrorMessage)
        {
            Boolean result = false;
            try
            {
                this._Property_UpdateDelay = Convert.ToInt16(Value);
                this._CyclicUpdateDelay = this._Property_UpdateDelay;
                result = true;
            }
            catch(Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                ErrorMessage = e1.Message;
            }
            return result;
        }
        
        /// <summary>
        /// Like the auto-update flag, this setting matters only when
        /// SendValuesAfterAllComponentsAreTurnedOn copies it into _CyclicSend.
        /// </summary>
        private Boolean TriggerAutoSendAutoStartChanged(object Value, ref String ErrorMessage)
        {
            Boolean result = false;
            try
            {
                this._Property_AutoSendAutoStart = Convert.ToBoolean(Value);
                result = true;
            }
            catch(Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                ErrorMessage = e1.Message;
            }
            return result;
        }

        /// <summary>
        /// Follows the same Int16 conversion as the update delay and also updates _CyclicSendDelay
        /// immediately.
        /// </summary>
        private Boolean TriggerSendDelayChanged(object Value, ref String ErrorMessage)
        {
            Boolean result = false;
            try
            {
                this._Property_SendDelay = Convert.ToInt16(Value);
                this._CyclicSendDelay = this._Property_SendDelay;
                result = true;
            }
            catch(Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                ErrorMessage = e1.Message;
            }
            return result;
        }

        /// <summary>
        /// Applies an edited channel list. Shared properties are first brought in line with the new
        /// list, then the controller type and the seven area counts are copied onto the current
        /// list.
        /// </summary>
        private Boolean TriggerChannelsChanged(object Value, ref String ErrorMessage)
        {
            Boolean result = false;
            try
            {
                // A value that is not a WagoPfcChannelList throws here. The catch logs the
                // exception, and FillChannelMap still rebuilds from the current list.
                WagoPfcChannelList newList = (WagoPfcChannelList)Value;
                result = SetDynamicSharedProperties(newList);
                this._Property_Channels.ControllerType = this._Property_Controller;
                // Only these seven counts are copied. The ushort counts used for reading are
                // refreshed only by CountPfcObjects, so a changed area size takes effect on the
                // next InitWagoPfc.
                this._Property_Channels.NumberOfPfcFlagRegister = newList.NumberOfPfcFlagRegister;
                this._Property_Channels.NumberOfPfcInputRegister = newList.NumberOfPfcInputRegister;
                this._Property_Channels.NumberOfPfcOutputRegister = newList.NumberOfPfcOutputRegister;
                this._Property_Channels.NumberOfPhysicalInputBits = newList.NumberOfPhysicalInputBits;
                this._Property_Channels.NumberOfPhysicalInputRegister = newList.NumberOfPhysicalInputRegister;
                this._Property_Channels.NumberOfPhysicalOutputBits = newList.NumberOfPhysicalOutputBits;
                this._Property_Channels.NumberOfPhysicalOutputRegister = newList.NumberOfPhysicalOutputRegister;
            }
            catch(Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                ErrorMessage = e1.Message;
            }
            // Runs after both success and failure, so the lookup tables always describe whatever
            // list _Property_Channels holds at this point.
            this.FillChannelMap();
            return result;
        }

        /// <summary>
        /// Rebuilds the name-to-ID map and the ten per-area dictionaries from the current channel
        /// list. AfterLoad and TriggerChannelsChanged call it.
        /// </summary>
        private void FillChannelMap()
        {
            this._spNameMapToChannelId.Clear();
            foreach (Sydefen.Definitions.WagoPfc.WagoPfcChannel channel in this._Property_Channels.Values)
            {
                if (!this._spNameMapToChannelId.ContainsKey(HelperFunctions.GetMainChannelName(channel.GetName())))
                {
                    this._spNameMapToChannelId.Add(HelperFunctions.GetMainChannelName(channel.GetName()), channel.ID.ToString());
                }
                // Bit names 0 to 15 are added for every channel, even when GetBitAccessCount is
                // lower, so the map may hold names that have no registered property.
                for(Int32 i = 0; i < 16; i++)
                {
                    if (!this._spNameMapToChannelId.ContainsKey(HelperFunctions.GetBitAccessChannelName(channel.GetName(), i)))
                    {
                        this._spNameMapToChannelId.Add(HelperFunctions.GetBitAccessChannelName(channel.GetName(), i), channel.ID.ToString());
                    }
                }
            }

            //refill dictionaries
            this._PhysicalInputRegisterByIndex = new Dictionary<Int32, WagoPfcChannel>();
            this._PhysicalOutputRegisterByIndex = new Dictionary<Int32, WagoPfcChannel>();
            this._PfcInputRegisterByIndex = new Dictionary<Int32, WagoPfcChannel>();
            this._PfcOutputRegisterByIndex = new Dictionary<Int32, WagoPfcChannel>();
            this._MerkerFlagRegisterByIndex = new Dictionary<Int32, WagoPfcChannel>();
            this._PhysicalInputBitsByIndex = new Dictionary<Int32, WagoPfcChannel>();
            this._PhysicalOutputBitsByIndex = new Dictionary<Int32, WagoPfcChannel>();
            this._PfcInputBitsByIndex = new Dictionary<Int32, WagoPfcChannel>();
            this._PfcOutputBitsByIndex = new Dictionary<Int32, WagoPfcChannel>();
            this._MerkerFlagBitsByIndex = new Dictionary<Int32, WagoPfcChannel>();

            // Each channel goes into the dictionary for its ObjectType. When two channels share a
            // TypeSpecificVariableIndex within one area, the first one stays and the later one
            // never appears in reads or area writes.
            foreach (WagoPfcChannel channel in this._Property_Channels.Values)
            {
                if (channel.ObjectType == ObjectType.PhysicalInputRegister)
                {
                    if (!this._PhysicalInputRegisterByIndex.ContainsKey(channel.TypeSpecificVariableIndex))
                    {
                        this._PhysicalInputRegisterByIndex.Add(channel.TypeSpecificVariableIndex, channel);
                    }
                }
                else if (channel.ObjectType == ObjectType.PhysicalOutputRegister)
                {
                    if (!this._PhysicalOutputRegisterByIndex.ContainsKey(channel.TypeSpecificVariableIndex))
                    {
                        this._PhysicalOutputRegisterByIndex.Add(channel.TypeSpecificVariableIndex, channel);
                    }
                }
                else if (channel.ObjectType == ObjectType.PfcInputRegister)
                {
                    if (!this._PfcInputRegisterByIndex.ContainsKey(channel.TypeSpecificVariableIndex))
                    {
                        this._PfcInputRegisterByIndex.Add(channel.TypeSpecificVariableIndex, channel);
                    }
                }
                else if (channel.ObjectType == ObjectType.PfcOutputRegister)
                {
                    if (!this._PfcOutputRegisterByIndex.ContainsKey(channel.TypeSpecificVariableIndex))
                    {
                        this._PfcOutputRegisterByIndex.Add(channel.TypeSpecificVariableIndex, channel);
                    }
                }
                else if (channel.ObjectType == ObjectType.MerkerFlagRegister)
                {
                    if (!this._MerkerFlagRegisterByIndex.ContainsKey(channel.TypeSpecificVariableIndex))
                    {
                        this._MerkerFlagRegisterByIndex.Add(channel.TypeSpecificVariableIndex, channel);
                    }
                }
                else if (channel.ObjectType == ObjectType.PhysicalInputBit)
                {
                    if (!this._PhysicalInputBitsByIndex.ContainsKey(channel.TypeSpecificVariableIndex))
                    {
                        this._PhysicalInputBitsByIndex.Add(channel.TypeSpecificVariableIndex, channel);
                    }
                }
                else if (channel.ObjectType == ObjectType.PhysicalOutputBit)
                {
                    if (!this._PhysicalOutputBitsByIndex.ContainsKey(channel.TypeSpecificVariableIndex))
                    {
                        this._PhysicalOutputBitsByIndex.Add(channel.TypeSpecificVariableIndex, channel);
                    }
                    // The index and name of every physical output bit channel are written to the
                    // trace.
                    var temp = channel.TypeSpecificVariableIndex;
                    SimpleTrace.Info(temp + " -> " + channel.Name);
                }
                else if (channel.ObjectType == ObjectType.PfcInputBit)
                {
                    if (!this._PfcInputBitsByIndex.ContainsKey(channel.TypeSpecificVariableIndex))
                    {
                        this._PfcInputBitsByIndex.Add(channel.TypeSpecificVariableIndex, channel);
                    }
                }
                else if (channel.ObjectType == ObjectType.PfcOutputBit)
                {
                    if (!this._PfcOutputBitsByIndex.ContainsKey(channel.TypeSpecificVariableIndex))
                    {
                        this._PfcOutputBitsByIndex.Add(channel.TypeSpecificVariableIndex, channel);
                    }
                }
                else if (channel.ObjectType == ObjectType.MerkerFlagBit)
                {
                    if (!this._MerkerFlagBitsByIndex.ContainsKey(channel.TypeSpecificVariableIndex))
                    {
                        this._MerkerFlagBitsByIndex.Add(channel.TypeSpecificVariableIndex, channel);
                    }
                }
            }
        }

        /// <summary>
        /// Hands the old and new lists to WagoPfcChannelSharedPropertyCandidateListTrimmer together
        /// with the receive handler, so any property it registers is wired to
        /// SPHandler_ChannelReceived. The result is false only when the trimmer throws.
        /// </summary>
        private Boolean SetDynamicSharedProperties(WagoPfcChannelList newList)
        {
            Boolean result = true;
            try
            {
                WagoPfcChannelSharedPropertyCandidateListTrimmer.Trim(
                                                                        new GetComponentIDDelegate(GetID),
                                                                        this.SharedProperties,
                                                                        new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(SPHandler_ChannelReceived),
                                                                        newList,
                                                                        this._Property_Channels,
                                                                        ComponentCommunicationFacade.Singleton
                                                                     );

            }
            catch(Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                result = false;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Appends an action to the _DriverTask chain so that InitWagoPfc and CleanUp never
        /// overlap. ContinueWith without options runs after success, fault or cancellation alike,
        /// so one action that throws does not stop the actions queued after it.
        /// </summary>
        private void QueueDriverTask(Action action)
        {
            lock (lockDriverTask)
            {
                _DriverTask = _DriverTask.ContinueWith(t => action(), TaskScheduler.Default);
            }
        }

        #region SharedPropertyHandler

        /// <summary>
        /// Acts only on a change of state. Off to on queues InitWagoPfc, and on to off publishes
        /// the disconnected state and queues CleanUp. Values that are not boolean are ignored.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    Boolean bValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if(bValue && !_DriverOn)
                    {//StartDriver
                        QueueDriverTask(InitWagoPfc);
                    }
                    else if(!bValue && _DriverOn)
                    {
                        // Published at once, because CleanUp may run some time later at the end of
                        // the task chain.
                        _SPOutConnected.SendValue(new Sydefen.Definitions.DataPoint.DataPointBooleanValue(false));
                        QueueDriverTask(CleanUp);
                    }
                    // Set synchronously, so the other handlers see the new state at once, even
                    // while the queued start or stop is still waiting.
                    _DriverOn = bValue;
                }
            }
            catch(Exception e1)
            {
                SimpleTrace.Error("WAGO PCF SPHandler_DriverOnOff() Exception: " + e1.Message);
            }
        }

        /// <summary>
        /// The value itself is never looked at, so even false triggers a read. The thread serves
        /// the request on its next pass, independently of _CyclicUpdate and of the read delay.
        /// </summary>
        private void SPHandler_PerformSingleRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;
            try
            {
                _ManualChannelReadRequested = true;
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        /// <summary>
        /// Changes only the runtime flag; the stored PropertySendOnChange stays as it was.
        /// </summary>
        private void SPHandler_SendOnValueChange(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if(SydefenValueChecker.IsBoolean(value))
                {
                    _SendOnValueChange = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch(Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        /// <summary>
        /// Stopping takes effect before the next read. Starting reads at once only if the cyclic
        /// period has already elapsed, because performAutoRead in the thread stays false until
        /// then.
        /// </summary>
        private void SPHandler_PerformCyclicRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }
        /// <summary>
        /// Convert.ToUInt16 throws OverflowException for negative values or values above 65535. The
        /// exception is logged and the old delay is kept.
        /// </summary>
        private void SPHandler_PerformCyclicRequestDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    _CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }


        /// <summary>
        /// Like the single request, any value raises the flag while the driver is on, and the
        /// thread serves it in its next pass.
        /// </summary>
        private void SPHandler_PerformSingleSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;
            try
            {
                _ManualChannelSendRequested = true;
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        /// <summary>
        /// Mirrors the cyclic request handler for whole-area sending.
        /// </summary>
        private void SPHandler_PerformCyclicSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _CyclicSend = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }
        /// <summary>
        /// Follows the same UInt16 range rule as the request delay.
        /// </summary>
        private void SPHandler_PerformCyclicSendDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    _CyclicSendDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        /// <summary>
        /// Turns a value received on a channel's main property into the channel's new LastValue
        /// and, when send-on-change is on, into a queued write. Names missing from
        /// _spNameMapToChannelId, and IDs missing from the list, are dropped without any message.
        /// </summary>
        private void SPHandler_ChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
                return;
            // Achtung: Die Shared Properties für Bitaccess werden hier nicht berücksichtigt!
            // Sollen die aus irgendeinem Grunde geschrieben werden, dann muss unterschieden werden, ob Bit- oder Registerzugriff.

            if (this._spNameMapToChannelId.ContainsKey(sharedProperty.Name))
            {
                if (this._Property_Channels.Contains(this._spNameMapToChannelId[sharedProperty.Name]))
                {
                    WagoPfcChannel CurrentChannel = this._Property_Channels[this._spNameMapToChannelId[sharedProperty.Name]];
                    try
                    {
                        // Numbers, booleans and strings are accepted; any other type is ignored.
                        if (SydefenValueChecker.IsNumeric(value) || SydefenValueChecker.IsBoolean(value) || SydefenValueChecker.IsString(value))
                        {
                            // CastValue throws when the value does not fit the channel type, for
                            // example 300 for a byte channel. The catch below then logs it, and no
                            // request is created and LastValue stays unchanged.
                            value = CastValue(value, CurrentChannel.DataType);
                            ModbusWriteRequest request = new ModbusWriteRequest();
                            request.channel = CurrentChannel;
                            // Runs before LastValue is replaced, so the bit properties are
                            // compared with the old value and only the bits that changed are
                            // published.
                            UpdateBitAccessSps(CurrentChannel, value);
                            request.value = value;
                            CurrentChannel.LastValue = value;
                            // These marks stop UpdateSPs from overwriting the new value with
                            // device data read before the write. A channel is skipped while the
                            // request is pending, and until a read starts after
                            // LastWriteTimeStamp. PerformWriteRequests clears the pending flag
                            // only for requests taken from the queue, and InitWagoPfc resets it on
                            // every start.
                            CurrentChannel.WriteRequestPending = true;
                            CurrentChannel.LastWriteTimeStamp = Environment.TickCount;
                            if(_SendOnValueChange)
                            {
                                lock (lockWriteList)
                                {
                                    // The catch around Enqueue is empty, so any exception from it
                                    // is dropped.
                                    try
                                    {
                                        _WriteRequests.Enqueue(request);
                                    }
                                    catch
                                    {
                                    }
                                }
                                // A running thread pass flushes the queue itself. Only while the
                                // thread sleeps is the write done here, under lockOutputList, with
                                // the temporary connection opened around it.
                                if(!_UpdateThreadWorking)
                                {
                                    lock(lockOutputList)
                                    {
                                        this.TemporaryDisconnection_Connect();
                                        PerformWriteRequests(false);
                                        this.TemporaryDisconnection_Disconnect();
                                    }
                                }
                            }
                        }
                    }
                    catch(Exception e1)
                    {
                        SimpleTrace.Error(e1.ToString());
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Converts an incoming value to the CLR type of the channel's DataType. Int8 and DptUInt16
        /// become byte and UInt8 becomes sbyte, which matches the data point types chosen in
        /// GetCastedValue. A Bool channel keeps a non-boolean value as it is, and types not listed
        /// pass through unchanged.
        /// </summary>
        private object CastValue(object value, DataType dataType)
        {
            object ret = value;
            switch(dataType)
            {
                case DataType.Bool:
                    if(SydefenValueChecker.IsBoolean(value))
                    {
                        ret = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    }
                    break;
                case DataType.Int8:
                case DataType.DptUInt16:
                    ret = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.UInt8:
                    ret = Convert.ToSByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.UInt16:
                case DataType.DptInt16:
                    ret = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.Int16:
                    ret = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.Uint32:
                case DataType.DPT_Value_1_UCount:
                    ret = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.Int32:
                    ret = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.UInt64:
                    ret = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.Real:
                    ret = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.LReal:
                    ret = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.String:
                case DataType.Char:
                    ret = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Builds a new wrapper from the current settings, opens it and publishes the result. Every
        /// reconnect, whether from InitWagoPfc or from CheckAndReenableConnection, goes through
        /// this method.
        /// </summary>
        private void ModbusOpen()
        {
            Int32 timeout;
            String errorString;
            // Close runs first. It publishes false and clears _Connected, so a throw later in this
            // method still leaves the component reported as disconnected.
            this.ModbusClose();
            try
            {
                if(this._ModbusControl != null)
                {
                    // Disposing the old wrapper prevents two instances from keeping sockets to the
                    // device.
                    this._ModbusControl.Dispose();
                }
                ModbusModesAll modbusMode = ModbusModesAll.TCP_Master_XML;
                switch (this._Property_Mode)
                {
                    case ModbusTcpModes.TCP_Master_XML:
                        modbusMode = ModbusModesAll.TCP_Master_XML;
                        break;
                    case ModbusTcpModes.TCP_Master_SVA:
                        modbusMode = ModbusModesAll.TCP_Master_SVA;
                        break;
                    case ModbusTcpModes.TCP_Master_Twincat:
                        modbusMode = ModbusModesAll.TCP_Master_Twincat;
                        break;
                    case ModbusTcpModes.TCP_Master_Phoenix:
                        modbusMode = ModbusModesAll.TCP_Master_Phoenix;
                        break;
                }
                // Only the TcpUdp fields are set. The port and ping interval are cast to UInt16
                // here, so values stored as int must fit that range to arrive unchanged.
                Connection connection = new Connection{ConnectionType = ConnectionTypes.TcpUdp, IpMode = modbusMode, TcpUdp_IpAddress = this._Property_IpAddress, TcpUdp_Port = (UInt16)this._Property_Port,TcpUdp_PingCheck = this._Property_PingCheck,TcpUdp_PingCheckInterval = (UInt16)this._Property_PingCheckIntervall};
                // The timeout out parameter is returned by the constructor but not read
                // afterwards.
                this._ModbusControl = new ModbusMasterWrapper(connection, this._Property_Timeout, out timeout, this._Property_Legacy);
                // Subscribed before Open, so connection events raised while opening already reach
                // _Modbus_OnConnection.
                this._ModbusControl.OnConnection += this._Modbus_OnConnection;
                this._Connected = this._ModbusControl.Open(out errorString);
            }
            catch(System.Exception e)
            {
                this.PrintDebugSPMessage("ModbusOpen() Exception" + e.Message);
            }
            // Publishes the final state, even when an exception ended the attempt.
            this._SPOutConnected.SendValue(this._Connected);
        }

        /// <summary>
        /// Handles connection events from the wrapper. Either field of the event arguments may be
        /// null, in which case that part is skipped.
        /// </summary>
        private void _Modbus_OnConnection(ConnectionEventArgs Args)
        {
            if(Args.Connected.HasValue)
            {
                // The comparison lifts to nullable bool, so SpConnected fires only when the state
                // really changes. The field is updated afterwards in any case.
                if(this._Connected != Args.Connected)
                {
                    this._SPOutConnected.SendValue(Args.Connected);
                }
                this._Connected = Args.Connected.Value;
            }

            if(Args.PingState.HasValue)
            {
                // Ping results are published on every event, even when the state has not changed.
                this._SPOutPingState.SendValue(Args.PingState);
            }
        }

        /// <summary>
        /// Null-conditional calls let this run before InitStaticProperties has created the shared
        /// property and before any wrapper exists.
        /// </summary>
        private void ModbusClose()
        {
            this._SPOutConnected?.SendValue(false);
            this._ModbusControl?.Close();
            this._Connected = false;
        }

        /// <summary>
        /// Prepares a fresh driver run: new locks, current area counts, an opened link and a
        /// running update thread, then cleared channel state and an empty queue. It is started
        /// through the task chain or from SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        private void InitWagoPfc()
        {	
            SimpleTrace.Info("Component Init started: " + base.Name);
            Int32 startTime = Environment.TickCount;
            try
            {
                // New lock objects are created on every start. Code that locks after this point
                // uses the new instances.
                this.lockWriteList = new object();
                this.lockOutputList = new object();
                this.CountPfcObjects();
                this.ModbusOpen();
                // Only one update thread exists at a time. An existing thread is reused as long as
                // CleanUp has not yet set the field back to null.
                if(this._UpdateThread == null)
                {
                    this._StopRequested = false;
                    this._UpdateThread = new Thread(new ThreadStart(this.UpdateThreadFunction));
                    // Lowest priority keeps polling from competing with the rest of the host
                    // process.
                    this._UpdateThread.Priority = ThreadPriority.Lowest;
                    this._UpdateThread.Start();
                }
                // Clearing LastValue makes UpdateSPs treat the first value read for every channel
                // as changed, so every channel is published once after a start.
                foreach(WagoPfcChannel currentChannel in this._Property_Channels.Values)
                {
                    currentChannel.LastValue = null;
                    currentChannel.WriteRequestPending = false;
                    currentChannel.bitAccessWriteMasks = null;
                    currentChannel.bitAccessWriteValues = null;
                    // Each channel starts with one-element bit-access mask and value buffers.
                    currentChannel.bitAccessWriteMasks = new UInt16[1];
                    currentChannel.bitAccessWriteValues = new UInt16[1];
                }
                this._WriteRequests.Clear();
            }
            catch(Exception e1)
            {
                SimpleTrace.Error("Component Init exception: " + base.Name + " -> " + e1.Message);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", base.Name, System.Environment.TickCount - startTime));
        }

        /// <summary>
        /// Copies seven area sizes from the channel list into the ushort fields used by
        /// UpdateChannels. The PfcIn, PfcOut and flag bit counts are only reset here. With a zero
        /// count ReadArea returns null, and UpdateChannels then skips that area.
        /// </summary>
        void CountPfcObjects()
        {
            this._numberOfPfcInRegisters = 0;
            this._numberOfPfcOutRegisters = 0;
            this._numberOfFlags = 0;
            this._numberOfPhysicalInputRegister = 0;
            this._numberOfPhysicalOutputRegister = 0;
            this._numberOfPhysicalInputBits = 0;
            this._numberOfPhysicalOutputBits = 0;
            this._numberOfPfcInBits = 0;
            this._numberOfPfcOutBits = 0;
            this._numberOfFlagBits = 0;

            this._numberOfPfcInRegisters = (UInt16)this._Property_Channels.NumberOfPfcInputRegister;
            this._numberOfPfcOutRegisters = (UInt16)this._Property_Channels.NumberOfPfcOutputRegister;
            this._numberOfFlags = (UInt16)this._Property_Channels.NumberOfPfcFlagRegister;
            this._numberOfPhysicalInputRegister = (UInt16)this._Property_Channels.NumberOfPhysicalInputRegister;
            this._numberOfPhysicalOutputRegister = (UInt16)this._Property_Channels.NumberOfPhysicalOutputRegister;
            this._numberOfPhysicalInputBits = (UInt16)this._Property_Channels.NumberOfPhysicalInputBits;
            this._numberOfPhysicalOutputBits = (UInt16)this._Property_Channels.NumberOfPhysicalOutputBits;
        }

        /// <summary>
        /// Reads every area in a fixed order and publishes the changed values. Afterwards it
        /// flushes queued single writes, so within one pass the reads always come before the
        /// writes.
        /// </summary>
        void UpdateChannels()
        {
            if(_Property_Channels != null)
            {
                // The lock is held for all ten reads, so a direct write from
                // SPHandler_ChannelReceived cannot fall between two of them.
                lock(lockOutputList)
                {
                    try
                    {
                        List<object> data = null;

                        // A null result stands for an empty area, an unsupported area or a failed
                        // read, and the area is then skipped without touching its channels.
                        data = this.ReadArea(ObjectType.PhysicalInputRegister, this._numberOfPhysicalInputRegister);
                        if(data != null)
                        {
                            this.UpdateSPs(ObjectType.PhysicalInputRegister, data);
                        }
                        data = this.ReadArea(ObjectType.PhysicalOutputRegister, this._numberOfPhysicalOutputRegister);
                        if(data != null)
                        {
                            this.UpdateSPs(ObjectType.PhysicalOutputRegister, data);
                        }
                        data = this.ReadArea(ObjectType.PfcInputRegister, this._numberOfPfcInRegisters);
                        if(data != null)
                        {
                            this.UpdateSPs(ObjectType.PfcInputRegister, data);
                        }
                        data = this.ReadArea(ObjectType.PfcOutputRegister, this._numberOfPfcOutRegisters);
                        if(data != null)
                        {
                            this.UpdateSPs(ObjectType.PfcOutputRegister, data);
                        }
                        data = this.ReadArea(ObjectType.MerkerFlagRegister, this._numberOfFlags);
                        if(data != null)
                        {
                            this.UpdateSPs(ObjectType.MerkerFlagRegister, data);
                        }
                        data = this.ReadArea(ObjectType.PhysicalInputBit, this._numberOfPhysicalInputBits);
                        if(data != null)
                        {
                            this.UpdateSPs(ObjectType.PhysicalInputBit, data);
                        }
                        data = this.ReadArea(ObjectType.PhysicalOutputBit, this._numberOfPhysicalOutputBits);
                        if(data != null)
                        {
                            this.UpdateSPs(ObjectType.PhysicalOutputBit, data);
                        }
                        data = this.ReadArea(ObjectType.PfcOutputBit, this._numberOfPfcOutBits);
                        if(data != null)
                        {
                            this.UpdateSPs(ObjectType.PfcOutputBit, data);
                        }
                        data = this.ReadArea(ObjectType.PfcInputBit, this._numberOfPfcInBits);
                        if(data != null)
                        {
                            this.UpdateSPs(ObjectType.PfcInputBit, data);
                        }
                        data = this.ReadArea(ObjectType.MerkerFlagBit, this._numberOfFlagBits);
                        if(data != null)
                        {
                            this.UpdateSPs(ObjectType.MerkerFlagBit, data);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // Runs outside lockOutputList but takes lockWriteList itself.
            PerformWriteRequests(false);
        }

        /// <summary>
        /// Builds the payload for an area write from the cached LastValues, in ascending key order.
        /// Values are packed back to back, so indices 0, 1 and 3 produce three items, and no
        /// placeholder is written for the missing index 2.
        /// </summary>
        List<object> GetAllRegisterValues(ObjectType objectType)
        {
            List<object> ret = new List<object>();
            List<Int32> keyList = new List<int>();
            Dictionary<Int32, WagoPfcChannel> dictionary = null;
            switch(objectType)
            {
                case ObjectType.PhysicalInputRegister:
                    dictionary = this._PhysicalInputRegisterByIndex;
                    break;
                case ObjectType.PhysicalOutputRegister:
                    dictionary = this._PhysicalOutputRegisterByIndex;
                    break;
                case ObjectType.PfcInputRegister:
                    dictionary = this._PfcInputRegisterByIndex;
                    break;
                case ObjectType.PfcOutputRegister:
                    dictionary = this._PfcOutputRegisterByIndex;
                    break;
                case ObjectType.MerkerFlagRegister:
                    dictionary = this._MerkerFlagRegisterByIndex;
                    break;
                case ObjectType.PhysicalInputBit:
                    dictionary = this._PhysicalInputBitsByIndex;
                    break;
                case ObjectType.PhysicalOutputBit:
                    dictionary = this._PhysicalOutputBitsByIndex;
                    break;
                case ObjectType.PfcInputBit:
                    dictionary = this._PfcInputBitsByIndex;
                    break;
                case ObjectType.PfcOutputBit:
                    dictionary = this._PfcOutputBitsByIndex;
                    break;
                case ObjectType.MerkerFlagBit:
                    dictionary = this._MerkerFlagBitsByIndex;
                    break;
            }
            if(dictionary == null)
            {
                return null;
            }
            keyList = dictionary.Keys.ToList();
            keyList.Sort();
            foreach(int key in keyList)
            {
                try
                {
                    WagoPfcChannel Channel = dictionary[key];
                    // A Bool channel adds one item, its LastValue or false when it has none. Other
                    // channels add the words EncodeValue produces for their Modbus type, for
                    // example two words for a 32-bit value.
                    if(Channel.DataType == DataType.Bool)
                    {
                        if(Channel.LastValue != null)
                        {
                            ret.Add(Channel.LastValue);
                        }
                        else
                        {
                            ret.Add(false);
                        }
                    }
                    else
                    {
                        Int16[] list = this.EncodeValue(Channel.LastValue, Channel.ModbusDataType);
                        foreach(Int16 data in list)
                        {
                            short tempData = data;
                            ret.Add(tempData);
                        }
                    }
                }
                catch
                {
                    // Any exception aborts the whole list, and the caller then skips the area
                    // write.
                    return null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Decodes one area read into typed channel values and publishes those that changed. It
        /// does nothing while the thread is stopping or the link is down.
        /// </summary>
        void UpdateSPs(ObjectType objectType, List<object> data)
        {
            if(_StopRequested)
                return;
            if(!this._Connected)
                return;
            List<Int32> keyList = new List<int>();
            Dictionary<Int32, WagoPfcChannel> dictionary = null;
            switch(objectType)
            {
                case ObjectType.PhysicalInputRegister:
                    dictionary = this._PhysicalInputRegisterByIndex;
                    break;
                case ObjectType.PhysicalOutputRegister:
                    dictionary = this._PhysicalOutputRegisterByIndex;
                    break;
                case ObjectType.PfcInputRegister:
                    dictionary = this._PfcInputRegisterByIndex;
                    break;
                case ObjectType.PfcOutputRegister:
                    dictionary = this._PfcOutputRegisterByIndex;
                    break;
                case ObjectType.MerkerFlagRegister:
                    dictionary = this._MerkerFlagRegisterByIndex;
                    break;
                case ObjectType.PhysicalInputBit:
                    dictionary = this._PhysicalInputBitsByIndex;
                    break;
                case ObjectType.PhysicalOutputBit:
                    dictionary = this._PhysicalOutputBitsByIndex;
                    break;
                case ObjectType.PfcInputBit:
                    dictionary = this._PfcInputBitsByIndex;
                    break;
                case ObjectType.PfcOutputBit:
                    dictionary = this._PfcOutputBitsByIndex;
                    break;
                case ObjectType.MerkerFlagBit:
                    dictionary = this._MerkerFlagBitsByIndex;
                    break;
            }
            if(dictionary == null)
            {
                return;
            }
            keyList = dictionary.Keys.ToList();
            keyList.Sort();
            foreach(Int32 key in keyList)
            {
                try
                {
                    WagoPfcChannel Channel = dictionary[key];
                    // Keeps a value from the device from overwriting a newer local write. The
                    // channel is skipped while its request is queued, and also when this read
                    // started before the last write. For example, a write at tick 1000 followed by
                    // a read started at tick 990 is skipped.
                    if(Channel.WriteRequestPending || Channel.LastReadStartTimeStamp < Channel.LastWriteTimeStamp)
                    {
                        continue;
                    }
                    object tempValue = null;
                    UInt16 tempUint16 = 0;
                    UInt16 bitMask = 0;
                    UInt16 bitValue = 0;
                    object castedValue = null;
                    // Converts the Modbus address into a position in the data list. A negative or
                    // too large index throws, and the catch below logs it for this channel only.
                    Int32 index = this.GetArrayIndexFromAddress(Channel.Address, objectType);
                    switch(Channel.DataType)
                    {
                        case DataType.Bool :
                            object tempBool = data[index];
                            // Coil areas deliver bools that are used directly. Register areas
                            // deliver words, and the channel's bit is taken out of the word: word
                            // 0x0014 with BitIndex 2 gives mask 0x0004, the masked value is
                            // nonzero, so the result is true.
                            if(tempBool.GetType() == typeof(bool))
                            {
                                tempValue = Convert.ToBoolean(tempBool);
                            }
                            else
                            {
                                Int64 tempInt64 = Convert.ToInt64(tempBool);
                                tempUint16 = Convert.ToUInt16(tempInt64 & 0xffff);
                                bitMask = (UInt16)(1<<(Channel.BitIndex));
                                bitValue = (UInt16)(tempUint16 & bitMask);
                                tempValue = bitValue > 0 ? true : false;
                            }
                            break;
                        case DataType.Int8:
                        case DataType.DptUInt16:
                            tempUint16 = Convert.ToUInt16(Convert.ToInt64(data[index]) & 0xffff);
                            // ByteIndex 0 takes the low byte and any other index the high byte:
                            // word 0x1234 gives 0x34 or 0x12.
                            if(Channel.ByteIndex == 0)
                            {
                                bitValue = (UInt16)(tempUint16 & 0xff);
                            }
                            else
                            {
                                bitValue = (UInt16)((tempUint16 & 0xff00)>>8);
                            }
                            Int16[] singleData = new Int16[] {(Int16)bitValue};
                            tempValue = this.ConvertValue(singleData, Channel.ModbusDataType);
                            break;
                        case DataType.UInt8:
                            Int16[] singleDataSByte = new Int16[1];
                            // Array.Copy unboxes the Int16 items of the object array one by one;
                            // an item of another type, such as a bool, throws
                            // InvalidCastException.
                            Array.Copy(data.ToArray(),index,singleDataSByte,0,1);
                            if(Channel.ByteIndex == 0)
                            {
                                singleDataSByte[0] = Convert.ToInt16((singleDataSByte[0] & 0xFF));
                            }
                            else
                            {
                                singleDataSByte[0] = Convert.ToInt16((singleDataSByte[0] & 0xFF00)>>8);
                            }
                            tempValue = this.ConvertValue(singleDataSByte, Channel.ModbusDataType);
                            break;
                        case DataType.UInt16:
                        case DataType.DptInt16:
                            Int16[] singleDataInt16 = new Int16[1];
                            Array.Copy(data.ToArray(),index,singleDataInt16,0,1);
                            tempValue = this.ConvertValue(singleDataInt16, Channel.ModbusDataType);
                            break;
                        case DataType.Int16:
                            Int16[] singleDataUInt16 = new Int16[1];
                            Array.Copy(data.ToArray(),index,singleDataUInt16,0,1);
                            tempValue = this.ConvertValue(singleDataUInt16, Channel.ModbusDataType);
                            break;
                        case DataType.Uint32:
                        case DataType.DPT_Value_1_UCount:
                            // Multi-word values take consecutive words from the index on: two for
                            // 32-bit types, four for 64-bit types, 41 for String and 32 for Char.
                            // Reading past the end of the list throws and the channel is skipped.
                            Int16[] doubleDataUInt32 = new Int16[2];
                            Array.Copy(data.ToArray(),index,doubleDataUInt32,0,2);
                            tempValue = this.ConvertValue(doubleDataUInt32, Channel.ModbusDataType);
                            break;
                        case DataType.Int32:
                            Int16[] doubleDataInt32 = new Int16[2];
                            Array.Copy(data.ToArray(),index,doubleDataInt32,0,2);
                            tempValue = this.ConvertValue(doubleDataInt32, Channel.ModbusDataType);
                            break;
                        case DataType.UInt64:
                            Int16[] doubleDataUInt64 = new Int16[4];
                            Array.Copy(data.ToArray(),index,doubleDataUInt64,0,4);
                            tempValue = this.ConvertValue(doubleDataUInt64, Channel.ModbusDataType);
                            break;
                        case DataType.Real:
                            Int16[] doubleDataReal = new Int16[2];
                            Array.Copy(data.ToArray(),index,doubleDataReal,0,2);
                            tempValue = this.ConvertValue(doubleDataReal, Channel.ModbusDataType);
                            break;
                        case DataType.LReal:
                            Int16[] doubleDataLReal = new Int16[4];
                            Array.Copy(data.ToArray(),index,doubleDataLReal,0,4);
                            tempValue = this.ConvertValue(doubleDataLReal, Channel.ModbusDataType);
                            break;
                        case DataType.String:
                            Int16[] dataInArrayString = new Int16[41];
                            Array.Copy(data.ToArray(),index,dataInArrayString,0,41);
                            tempValue = this.ConvertValue(dataInArrayString, Channel.ModbusDataType);
                            break;
                        case DataType.Char:
                            Int16[] dataInArrayChar = new Int16[32];
                            Array.Copy(data.ToArray(),index,dataInArrayChar,0,32);
                            tempValue = this.ConvertValue(dataInArrayChar, Channel.ModbusDataType);
                            break;
                    }

                    bool changed = false;

                    // Equals on boxed values also compares their types, so a value decoded as a
                    // different CLR type counts as changed even when the number is the same.
                    if(Channel.LastValue == null || !Channel.LastValue.Equals(tempValue))
                    {
                        changed = true;
                    }

                    if(changed)
                    {
                        // The main property receives the value wrapped as a data point, while
                        // LastValue keeps the raw decoded value for the next comparison.
                        castedValue = this.GetCastedValue(tempValue, Channel.DataType);
                        string spName = HelperFunctions.GetMainChannelName(Channel.GetName());

                        SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);
                        if(sp != null)
                        {
                            sp.SendValue(castedValue);
                        }
                        UpdateBitAccessSps(Channel, tempValue);
                        Channel.LastValue = tempValue;
                    }
                }
                catch(Exception e1)
                {
                    SimpleTrace.Error("WAGO UpdateSPs Exception: " + e1.Message);
                }
            }
        }

        /// <summary>
        /// Publishes a boolean data point for each bit-access bit whose state changed, or for all
        /// of them while the channel has no previous value. The value has to convert to a 64-bit integer; if
        /// it does not, the exception occurs before the loop, outside its try.
        /// </summary>
        void UpdateBitAccessSps(WagoPfcChannel channel, object value)
        {
            // Channels without bit access publish nothing here.
            if(channel.GetBitAccessCount() > 0)
            {
                UInt64 newBitValues = ToBitPattern(value);
                UInt64 lastBitValues = ToBitPattern(channel.LastValue);
                for (Byte bitAccessIndex = 0; bitAccessIndex < channel.GetBitAccessCount(); bitAccessIndex++)
                {
                    try
                    {
                        string spName = HelperFunctions.GetBitAccessChannelName(channel.GetName(), bitAccessIndex);
                        bool lastBitValue = false;
                        bool newBitValue = false;
                        // Checks the same bit in the old and new pattern. With an old value of 4
                        // and a new value of 5, bit 0 goes from 0 to 1 and is published, while bit
                        // 2 stays 1 and is not.
                        if(((UInt64)((Int64)lastBitValues & (1<<bitAccessIndex))) > 0)
                        {
                            lastBitValue = true;
                        }
                        if(((UInt64)((Int64)newBitValues & (1<<bitAccessIndex))) > 0)
                        {
                            newBitValue = true;
                        }
                        // With no previous value every bit is published, so the properties receive
                        // an initial state right after a start.
                        if(channel.LastValue == null || lastBitValue != newBitValue)
                        {
                            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);
                            Sydefen.Definitions.DataPoint.DataPointBooleanValue booleanValue = new Sydefen.Definitions.DataPoint.DataPointBooleanValue(newBitValue);
                            if(sp != null)
                            {
                                sp.SendValue(booleanValue);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        SimpleTrace.Error("WAGO: Error converting value for bit decomposer");
                    }
                }
            }
        }
        /// <summary>
        /// Turns a value into a 64-bit pattern for the bit-access checks. UInt64 is returned as it
        /// is. Anything else goes through Convert.ToInt64 and is reinterpreted unchecked, so -1
        /// becomes all ones, null becomes 0, true becomes 1 and a float 2.6 is rounded to 3.
        /// </summary>
        private static UInt64 ToBitPattern(object value)
        {
            if(value is UInt64)
            {
                return (UInt64)value;
            }
            return unchecked((UInt64)Convert.ToInt64(value));
        }
        /// <summary>
        /// Subtracts the per-controller base address of an area to get a zero-based index into the
        /// list ReadArea returns. On PFC200 a PfcOutputRegister at 0x3E9 gives 0x3E9 - 0x3E8 = 1.
        /// Areas and controllers with no entry use a base of 0.
        /// </summary>
        Int32 GetArrayIndexFromAddress(UInt32 address, ObjectType objectType)
        {
            // Muss wegen Speichermangel workaround sein, normal ist starAddress = 0.
            // Bei der 750-81xx sind für Merker und PfcIn/Outputbits keine Adressen frei, muss also dynamisch irgendwie gehandlet werden.
            Int32 ret = 0;
            UInt16 workAround = 0;
            if(_Property_Controller == ControllerType.PFC100)
            {
                switch (objectType)
                {
                    case ObjectType.PfcInputRegister:
                    case ObjectType.PfcOutputRegister:
                        workAround = 0x100;
                        break;
                    case ObjectType.MerkerFlagRegister:
                    case ObjectType.MerkerFlagBit:
                        workAround = 0x3000;
                        break;
                    case ObjectType.PfcInputBit:
                    case ObjectType.PfcOutputBit:
                        workAround = 0x1000;
                        break;
                    default:
                        workAround = 0;
                        break;
                }
            }
            else if(_Property_Controller == ControllerType.PFC200)
            {
                switch (objectType)
                {
                    case ObjectType.PfcOutputRegister:
                        workAround = 0x3E8;
                        break;
                    case ObjectType.MerkerFlagRegister:
                    case ObjectType.MerkerFlagBit:
                        workAround = 0x3000;
                        break;
                    case ObjectType.PfcOutputBit:
                        workAround = 0x1800;
                        break;
                    
                }
            }
            // The result may be negative when an address lies below the base, and the caller's
            // list indexing then throws.
            ret = (int)address - workAround;
            return ret;
        }

        /// <summary>
        /// Reads one area as a flat list of bools or Int16 words and returns null when the area has
        /// nothing to read or any part of the read fails. The area's start address depends on
        /// ControllerType, and large physical and flag areas are split into two address ranges.
        /// </summary>
        List<object> ReadArea(ObjectType objectType, UInt16 count)
        {
            
            List<object> ret = null;
            bool requireSecondReadAction = false;
            UInt16 startAddress = 0;
            UInt16 startAddress2 = 0;
            bool requireSecondhalf = false;
            UInt16 countStar1 = count;
            UInt16 countStar2 = 0;

            // Stamped before the request, so UpdateSPs can tell whether a channel's last write
            // happened after this read began.
            this.SetChannelsReadTimestamp(objectType);

            try
            {
                switch(this._Property_Controller)
                {
                    case ControllerType.PFC100:
                        switch (objectType)
                        {
                            case ObjectType.PhysicalInputBit:
                                requireSecondReadAction = true;
                                startAddress = 0x0000;
                                // A PFC100 physical input bit area above 512 entries is read in
                                // two ranges: for a count of 600, 512 bits from 0x0000 and 88 bits
                                // from 0x8000. The physical register areas split at 256 entries
                                // and the flag registers at 12288.
                                if(count > 512)
                                {
                                    requireSecondhalf = true;
                                    countStar1 = 512;
                                    countStar2 = (UInt16)(count - 512);
                                    startAddress2 = 0x8000;
                                }
                                break;
                            case ObjectType.PhysicalOutputBit:
                                requireSecondReadAction = true;
                                startAddress = 0x0200;
                                if(count > 512)
                                {
                                    requireSecondhalf = true;
                                    countStar1 = 512;
                                    countStar2 = (UInt16)(count - 512);
                                    startAddress2 = 0x9000;
                                }
                                break;
                            case ObjectType.PfcInputBit:
                                requireSecondReadAction = true;
                                startAddress = 0x2000;
                                break;
                            case ObjectType.PfcOutputBit:
                                requireSecondReadAction = true;
                                startAddress = 0x1000;
                                break;
                            case ObjectType.MerkerFlagBit:
                                requireSecondReadAction = true;
                                startAddress = 0x3000;
                                break;
                            case ObjectType.PhysicalInputRegister:
                                startAddress = 0x0000;
                                if(count > 256)
                                {
                                    requireSecondhalf = true;
                                    countStar1 = 256;
                                    countStar2 = (UInt16)(count - 256);
                                    startAddress2 = 0x6000;
                                }
                                break;
                            case ObjectType.PhysicalOutputRegister:
                                startAddress = 0x0200;
                                if(count > 256)
                                {
                                    requireSecondhalf = true;
                                    countStar1 = 256;
                                    countStar2 = (UInt16)(count - 256);
                                    startAddress2 = 0x7000;
                                }
                                break;
                            case ObjectType.PfcOutputRegister:
                                startAddress = 0x0100;
                                break;
                            case ObjectType.PfcInputRegister:
                                startAddress = 0x0300;
                                break;
                            case ObjectType.MerkerFlagRegister:
                                startAddress = 0x3000;
                                if(count > 12288)
                                {
                                    requireSecondhalf = true;
                                    countStar1 = 12288;
                                    countStar2 = (UInt16)(count - 12288);
                                    startAddress2 = 0x8000;
                                }
                                break;
                        }
                        break;
                    // PFC200 maps only the PFC and flag areas; the four physical areas return null
                    // and are skipped.
                    case ControllerType.PFC200:
                        switch (objectType)
                        {
                            case ObjectType.PhysicalInputRegister:
                            case ObjectType.PhysicalOutputRegister:
                            case ObjectType.PhysicalInputBit:
                            case ObjectType.PhysicalOutputBit:
                                // Keinen Bereich zum Lesen auf dem Server

                                return null;
                            case ObjectType.PfcInputBit:
                                requireSecondReadAction = true;
                                startAddress = 0x0000;
                                break;
                            case ObjectType.PfcOutputBit:
                                requireSecondReadAction = true;
                                startAddress = 0x1800;
                                break;
                            case ObjectType.MerkerFlagBit:
                                requireSecondReadAction = true;
                                startAddress = 0x3000;
                                break;
                            case ObjectType.PfcInputRegister:
                                startAddress = 0x0000;
                                break;
                            case ObjectType.PfcOutputRegister:
                                startAddress = 0x03E8;
                                break;
                            case ObjectType.MerkerFlagRegister:
                                startAddress = 0x3000;
                                break;
                        }
                    break;
                }
                // A zero count leaves the result null, so an empty area counts as nothing read.
                if (countStar1 != 0)
                {
                    ret = new List<object>();
                    object readData = null;
                    readData = this.ReadSingleArea(objectType, startAddress, countStar1);
                    if(readData != null)
                    {
                        foreach(object item in ((object[])readData))
                        {
                            ret.Add(item);
                        }
                    }

                    // A short first range rejects the whole area rather than decoding words at
                    // shifted positions.
                    if(readData == null || ret.Count < countStar1)
                    {
                        this.PrintDebugSPMessage("Unexpected data count (or null) during read.");
                        return null;
                    }
                    // The second range is appended after the first, so indices from
                    // GetArrayIndexFromAddress continue past the split point: index 512 of a
                    // 600-bit area is the first bit read from 0x8000.
                    if(countStar2 > 0)
                    {
                        if(requireSecondhalf)
                        {
                            readData = this.ReadSingleArea(objectType, startAddress2, countStar2);
                            if(readData != null)
                            {
                                foreach(object item in ((object[])readData))
                                {
                                    ret.Add(item);
                                }
                            }
                        }
                        if(readData == null || ret.Count < (countStar1 + countStar2))
                        {
                            this.PrintDebugSPMessage("Unexpected data count during read.");
                            return null;
                        }
                    }
                }
            }
            catch
            {
                this.PrintDebugSPMessage("Exception during read of memory area for objects of type " + objectType.ToString());
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Gives every channel of the area the same start time, which UpdateSPs compares with each
        /// channel's LastWriteTimeStamp.
        /// </summary>
        private void SetChannelsReadTimestamp(ObjectType objectType)
        {
            Dictionary<Int32, WagoPfcChannel> dictionary = null;
            switch(objectType)
            {
                case ObjectType.PhysicalInputRegister:
                    dictionary = this._PhysicalInputRegisterByIndex;
                    break;
                case ObjectType.PhysicalOutputRegister:
                    dictionary = this._PhysicalOutputRegisterByIndex;
                    break;
                case ObjectType.PfcInputRegister:
                    dictionary = this._PfcInputRegisterByIndex;
                    break;
                case ObjectType.PfcOutputRegister:
                    dictionary = this._PfcOutputRegisterByIndex;
                    break;
                case ObjectType.MerkerFlagRegister:
                    dictionary = this._MerkerFlagRegisterByIndex;
                    break;
                case ObjectType.PhysicalInputBit:
                    dictionary = this._PhysicalInputBitsByIndex;
                    break;
                case ObjectType.PhysicalOutputBit:
                    dictionary = this._PhysicalOutputBitsByIndex;
                    break;
                case ObjectType.PfcInputBit:
                    dictionary = this._PfcInputBitsByIndex;
                    break;
                case ObjectType.PfcOutputBit:
                    dictionary = this._PfcOutputBitsByIndex;
                    break;
                case ObjectType.MerkerFlagBit:
                    dictionary = this._MerkerFlagBitsByIndex;
                    break;
            }
            if(dictionary != null)
            {
                Int32 startTime = Environment.TickCount;
                foreach(WagoPfcChannel channel in dictionary.Values)
                {
                    channel.LastReadStartTimeStamp = startTime;
                }
            }
        }

        /// <summary>
        /// Splits one address range into requests of at most 125 items, the Modbus limit for one
        /// register read. For a count of 300 it makes 3 requests: 125 items from start, 125 from
        /// start + 125 and 50 from start + 250.
        /// </summary>
        object ReadSingleArea(ObjectType objectType, UInt16 startAddress, UInt16 count)
        {
            if(count == 0)
            {
                // A zero count gives null, which ReadArea treats like a failed read.
                return null;
            }
            List<object> ret = new List<object>();
            object data = null;

            UInt16 maxCountPerConnection = 125;
            UInt16 countToRead = count;
            int iteration = (ushort)count / maxCountPerConnection;
            if ((ushort)count % maxCountPerConnection > 0) iteration++;
            for(UInt16 i = 1; i <= iteration; i++)
            {
                try
                {
                    UInt16 start = (UInt16)(startAddress + ((i-1) * maxCountPerConnection));
                    UInt16 num = 0;
                    if (countToRead < maxCountPerConnection)
                    {
                        num = countToRead;
                    }
                    else
                    {
                        num = maxCountPerConnection;
                    }
                    countToRead -= num;

                    if(num == 0)
                    {
                        break;
                    }

                    data = this.ReadRegisters(objectType, start, num);
                    // One failed request drops the whole range, so the caller never gets a list
                    // with a gap inside it.
                    if(data == null)
                    {
                        return null;
                    }
                    // Only bool arrays and Int16 arrays are collected; a result of any other type
                    // adds no items, and the caller's count check then rejects the area.
                    Type dataType = data.GetType();
                    if(dataType == typeof(bool[]))
                    {
                        foreach(bool item in (bool[])data)
                        {
                            ret.Add(item);
                        }
                    }
                    else if(dataType == typeof(Int16[]))
                    {
                        foreach(Int16 item in (Int16[])data)
                        {
                            ret.Add(item);
                        }
                    }
                }
                catch
                {
                    this.PrintDebugSPMessage("ReadSingleArea() - Unexpected data array read from modbus.");
                    return null;
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Sends one read request: bit areas as coil reads into a bool array and register areas as
        /// input register reads into an Int16 array. The result is mapped to the data or to null.
        /// </summary>
        object ReadRegisters(ObjectType objectType, UInt16 startAddress, UInt16 count)
        {
            object ret = null;
            Result retVal = Result.Success;
            bool[] boolData = new bool[count];
            Int16[] data = new Int16[count];
            try
            {
                switch(objectType)
                {
                    case ObjectType.PhysicalInputBit:
                    case ObjectType.PhysicalOutputBit:
                    case ObjectType.PfcInputBit:
                    case ObjectType.PfcOutputBit:
                    case ObjectType.MerkerFlagBit:
                        retVal = this._ModbusControl.ReadCoils(this._Property_DeviceId, startAddress, count, boolData);
                        ret = boolData;
                        break;
                    case ObjectType.PhysicalInputRegister:
                    case ObjectType.PhysicalOutputRegister:
                    case ObjectType.PfcInputRegister:
                    case ObjectType.PfcOutputRegister:
                    case ObjectType.MerkerFlagRegister:
                        retVal = this._ModbusControl.ReadInputRegisters(this._Property_DeviceId, startAddress, count, data);
                        ret = data;
                        break;
                }
            }
            catch(Exception e)
            {
                this.PrintDebugSPMessage("ReadRegisters() Exception: "+ e.Message);
                // An exception counts as a lost link. Closing here makes the next pass reconnect
                // through CheckAndReenableConnection.
                this.ModbusClose();
                return null;
            }
            switch(retVal)
            {
                case Result.Success:
                    break;
                // Connection-level failures close the link so it is reopened on the next pass.
                case Result.DemoTimeout:
                case Result.InvalidLicenseKey:
                case Result.ConnectError:
                case Result.ConnectTimeout:
                    {
                        SimpleTrace.Error("WAGO PCF - ReadRegisters() Error (address="+ startAddress + " count=" + count + "): " + retVal);
                        this.PrintDebugSPMessage("ReadRegisters() Error reading channel (address="+ startAddress + " count=" + count + "): " + retVal);
                        this.ModbusClose();
                        return null;
                    }
                // A response timeout returns null but keeps the link open, because a missing
                // address can cause it without the connection being lost.
                case Result.ResponseTimeout:
                {
                    SimpleTrace.Error("WAGO PCF ResponseTimeout reading register (address=" + startAddress + " count=" + count +" (maybe register with the given address does not exist)");
                    this.PrintDebugSPMessage("ReadRegisters() ResponseTimeout reading register (address=" + startAddress + " count=" + count +" (maybe register with the given address does not exist)");
                    return null;
                }
                case Result.IsClosed:
                {
                    SimpleTrace.Error("WAGO PCF - ReadRegisters() Error (address="+ startAddress + " count=" + count + "): " + retVal); 
                    this.PrintDebugSPMessage("ReadRegisters() Error reading channel (address="+ startAddress + " count=" + count + "): " + retVal);
                    this.ModbusClose();
                    return null;
                 }
                default:
                    SimpleTrace.Error("WagoPFC: Other Read Error: " + retVal);
                    this.PrintDebugSPMessage("ReadRegisters() Other Read Error: " + retVal);
                    return null;
            }
            return ret;
        }

        /// <summary>
        /// Writes a whole area back to the device, choosing start addresses by controller and
        /// splitting large PFC100 areas. For example, 300 physical output registers on PFC100 go
        /// out as 256 words from 0x0000 and 44 words from 0x7000.
        /// </summary>
        bool WriteArea(ObjectType objectType, List<object> data)
        {
            bool ret = false;

            UInt16 count = (UInt16)data.Count;
            UInt16 startAdress1 = 0;
            UInt16 startAdress2 = 0;
            bool requireSecondHalf = false;
            List<object> tempList1 = new List<object>();
            List<object> tempList2 = new List<object>();
            try
            {
                switch(this._Property_Controller)
                {
                    case ControllerType.PFC100:
                        switch (objectType)
                        {
                            case ObjectType.PhysicalOutputBit:
                                {
                                    startAdress1 = 0x0000;
                                    if(count > 512)
                                    {
                                        requireSecondHalf = true;
                                        startAdress2 = 0x8000;
                                        tempList1 = data.GetRange(0, 512);
                                        tempList2 = data.GetRange(512, count - 512);
                                    }
                                    else
                                    {
                                        tempList1 = data;
                                    }
                                    break;
                                }
                            case ObjectType.PfcInputBit:
                                {
                                    startAdress1 = 0x1000;
                                    tempList1 = data;
                                    break;
                                }
                            case ObjectType.MerkerFlagBit:
                                {
                                    tempList1 = data;
                                    startAdress1 = 0x3000;
                                    break;
                                }
                            case ObjectType.PhysicalOutputRegister:
                                {
                                    startAdress1 = 0x0000;
                                    if(count > 256)
                                    {
                                        requireSecondHalf = true;
                                        startAdress2 = 0x7000;
                                        tempList1 = data.GetRange(0, 256);
                                        tempList2 = data.GetRange(256, count - 256);
                                    }
                                    else
                                    {
                                        tempList1 = data;
                                    }
                                    break;
                                }
                            case ObjectType.PfcInputRegister:
                                {
                                    startAdress1 = 0x0100;
                                    tempList1 = data;
                                    break;
                                }
                            case ObjectType.MerkerFlagRegister:
                                {
                                    startAdress1 = 0x3000;
                                    if(count > 12288)
                                    {
                                        requireSecondHalf = true;
                                        startAdress2 = 0x8000;
                                        tempList1 = data.GetRange(0, 12288);
                                        tempList2 = data.GetRange(12288, count - 12288);
                                    }
                                    else
                                    {
                                        tempList1 = data;
                                    }
                                    break;
                                }
                        }
                        break;
                    case ControllerType.PFC200:
                        switch (objectType)
                        {
                            case ObjectType.PhysicalOutputBit:
                            case ObjectType.PhysicalOutputRegister:
                                {
                                    // PFC200 has no writable physical areas, so those writes
                                    // report failure without sending anything.
                                    return false;
                                }
                            case ObjectType.PfcInputBit:
                                {
                                    startAdress1 = 0x0000;
                                    tempList1 = data;
                                    break;
                                }
                            case ObjectType.MerkerFlagBit:
                                {
                                    tempList1 = data;
                                    startAdress1 = 0x3000;
                                    break;
                                }
                            case ObjectType.PfcInputRegister:
                                {
                                    startAdress1 = 0x0000;
                                    tempList1 = data;
                                    break;
                                }
                            case ObjectType.MerkerFlagRegister:
                                {
                                    startAdress1 = 0x3000;
                                    tempList1 = data;
                                    break;
                                }
                        }
                        break;
                }
                // Both ranges are attempted even if the first fails, and the method returns the
                // result of the last write it attempted.
                ret = WriteSingleArea(objectType, startAdress1, tempList1);
                if(!ret)
                {
                    this.PrintDebugSPMessage("Error during area 1 write.");
                }
                if(requireSecondHalf)
                {
                    ret = WriteSingleArea(objectType, startAdress2, tempList2);
                    if(!ret)
                    {
                        this.PrintDebugSPMessage("Error during area 2 write.");
                    }
                }
            }
            catch
            {
                this.PrintDebugSPMessage("Error during write of memory area for objects of type " + objectType.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Splits a list into write requests of at most 123 items, the Modbus limit for one
        /// multiple-register write; coil writes use the same size. For example, 130 items go out as
        /// 123 from the start address and 7 from start + 123.
        /// </summary>
        bool WriteSingleArea(ObjectType objectType, UInt16 startAddress, List<object> data)
        {
            bool retVal = true;
            UInt16 maxRegistersPerConnection = 123;
            UInt16 countToWrite = (UInt16)data.Count;
            // One pass more than the whole multiples of 123 is planned; with 130 items that is 130
            // / 123 + 1 = 2 passes.
            int iteration = (UInt16)data.Count / maxRegistersPerConnection + 1;
            for(UInt16 i = 1; i <= iteration; i++)
            {
                UInt16 newStart = (UInt16)(startAddress + ((i-1) * maxRegistersPerConnection));
                UInt16 num = 0;
                if(countToWrite < maxRegistersPerConnection)
                {
                    num = countToWrite;
                }
                else
                {
                    num = maxRegistersPerConnection;
                }
                countToWrite -= num;
                List<object> list = new List<object>();
                int origOffset = ((i - 1) * maxRegistersPerConnection);
                list = data.GetRange(origOffset, num);
                // A failed chunk marks the result as failed, but the remaining chunks are still
                // written.
                if(!this.WriteRegisters(objectType, newStart, list))
                {
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sends one chunk. Register areas convert each item to Int16 and use
        /// WriteMultipleRegisters, and coil areas convert each item to bool and use
        /// WriteMultipleCoils. Result codes are mapped the same way as in ReadRegisters.
        /// </summary>
        bool WriteRegisters(ObjectType objectType, UInt16 startAddress, List<object> data)
        {
            Result retVal = Result.Success;
            int registerCount = 0;
            try
            {
                switch(objectType)
                {
                    case ObjectType.PhysicalOutputRegister:
                    case ObjectType.PfcInputRegister:
                    case ObjectType.MerkerFlagRegister:
                        List<short> registerData = new List<short>();
                        foreach(object item in data)
                        {
                            // Convert.ToInt16 throws for items outside the Int16 range. The catch
                            // below then closes the link and returns false.
                            registerData.Add(Convert.ToInt16(item));
                        }
                        registerCount = registerData.Count;
                        retVal = this._ModbusControl.WriteMultipleRegisters(this._Property_DeviceId, startAddress, (UInt16)registerCount, registerData.ToArray());
                        break;
                    case ObjectType.PhysicalOutputBit:
                    case ObjectType.PfcInputBit:
                    case ObjectType.MerkerFlagBit:
                        List<bool> boolData = new List<bool>();
                        foreach(object item in data)
                        {
                            boolData.Add(Convert.ToBoolean(item));
                        }
                        registerCount = boolData.Count;
                        retVal = this._ModbusControl.WriteMultipleCoils(this._Property_DeviceId, startAddress, (UInt16)registerCount, boolData.ToArray());
                        break;
                }
            }
            catch(Exception e)
            {
                this.PrintDebugSPMessage("WriteRegisters() Exception: "+ e.Message);
                this.ModbusClose();
                return false;
            }
            switch(retVal)
            {
                case Result.Success:
                    break;
                case Result.DemoTimeout:
                case Result.InvalidLicenseKey:
                case Result.ConnectError:
                case Result.ConnectTimeout:
                    {
                        SimpleTrace.Error("WAGO PCF - WriteRegisters() Error (address="+ startAddress + " count=" + registerCount + "): " + retVal);
                        this.PrintDebugSPMessage("WriteRegisters() Error writing registers (address="+ startAddress + " count=" + registerCount + "): " + retVal);
                        this.ModbusClose();
                        return false;
                    }
                case Result.ResponseTimeout:
                {
                    SimpleTrace.Error("WAGO PCF ResponseTimeout writing register (address=" + startAddress + " count=" + registerCount +" (maybe register with the given address does not exist)");
                    this.PrintDebugSPMessage("WriteRegisters() ResponseTimeout writing register (address=" + startAddress + " count=" + registerCount +" (maybe register with the given address does not exist)");
                    return false;
                }
                case Result.IsClosed:
                {
                    SimpleTrace.Error("WAGO PCF - WriteRegisters() Error (address="+ startAddress + " count=" + registerCount + "): " + retVal); 
                    this.PrintDebugSPMessage("WriteRegisters() Error writing registers (address="+ startAddress + " count=" + registerCount + "): " + retVal);
                    this.ModbusClose();
                    return false;
                }
                default:
                    SimpleTrace.Error("WagoPFC: Other Read Error: " + retVal);
                    this.PrintDebugSPMessage("WriteRegisters() Other Write Error: " + retVal);
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Drains the single-write queue under lockWriteList and, when asked, also writes every
        /// writable area in full from the cached values. The update thread calls it on every pass,
        /// and SPHandler_ChannelReceived calls it while the thread is idle.
        /// </summary>
        void PerformWriteRequests(bool performCyclicSending)
        {
            Result result = Result.Success;
            lock(lockWriteList)
            {
                try
                {
                    ModbusWriteRequest writeRequest = null;
                    while(_WriteRequests.Count > 0)
                    {
                        writeRequest = this._WriteRequests.Dequeue();
                        string valueString;
                        try
                        {
                            switch(writeRequest.channel.ObjectType)
                            {
                                case ObjectType.PhysicalOutputRegister:
                                case ObjectType.PfcInputRegister:
                                case ObjectType.MerkerFlagRegister:
                                    {
                                        UInt16 bitMask = 0;
                                        UInt16 inverseBitMask = 0;
                                        UInt16 maskedValue = 0;
                                        Int16[] singleRegisterData;
                                        UInt16 regAdress;
                                        ModbusValueTypes modbusType = writeRequest.channel.ModbusDataType;
                                        // Encoded up front for every register channel, although
                                        // the Bool branch uses only the value and the byte branch
                                        // uses only the first word.
                                        singleRegisterData = this.EncodeValue(writeRequest.value, modbusType);
                                        regAdress = (UInt16)writeRequest.channel.Address;
                                        switch(writeRequest.channel.DataType)
                                        {
                                            case DataType.Bool:
                                                // Writes a single bit with a masked register write,
                                                // which leaves the register's other bits unchanged.
                                                // With BitIndex 3 the AND mask is 0xFFF7, and the OR
                                                // mask is 0x0008 for true or 0 for false.
                                                bitMask = (UInt16)(1<<(writeRequest.channel.BitIndex));
                                                inverseBitMask = (UInt16)(~bitMask);
                                                maskedValue = 0;
                                                if(Convert.ToBoolean(writeRequest.value))
                                                {
                                                    maskedValue = bitMask;
                                                }
                                                result = this._ModbusControl.MaskWriteRegister(this._Property_DeviceId, regAdress, inverseBitMask, maskedValue);
                                                break;
                                            case DataType.Int8:
                                            case DataType.UInt8:
                                            case DataType.DptUInt16:
                                                // Writes a single byte the same way. ByteIndex 0
                                                // keeps the high byte with AND mask 0xFF00 and ORs
                                                // in the low byte. Otherwise the low byte is kept
                                                // and the value is shifted up, so 0x7F becomes OR
                                                // mask 0x7F00.
                                                if(writeRequest.channel.ByteIndex == 0)
                                                {
                                                    bitMask = 0xff;
                                                    maskedValue = (UInt16)(singleRegisterData[0] & 0xff);
                                                }
                                                else
                                                {
                                                    bitMask = 0xff00;
                                                    maskedValue = (UInt16)((singleRegisterData[0] & 0xff) <<8);
                                                }
                                                inverseBitMask = (UInt16)(~bitMask);
                                                result = this._ModbusControl.MaskWriteRegister(this._Property_DeviceId, regAdress, inverseBitMask, maskedValue);
                                                break;
                                            default:
                                                // Other types write all encoded words from the
                                                // channel address, for example two words for a
                                                // 32-bit value.
                                                result = this._ModbusControl.WriteMultipleRegisters(this._Property_DeviceId, (UInt16)writeRequest.channel.Address, (UInt16)singleRegisterData.Length, singleRegisterData);
                                                break;
                                        }
                                        break;
                                    }
                                case ObjectType.PhysicalOutputBit:
                                case ObjectType.PfcInputBit:
                                case ObjectType.MerkerFlagBit:
                                        // Coil areas write one coil per request.
                                        result = this._ModbusControl.WriteSingleCoil(this._Property_DeviceId, (UInt16)writeRequest.channel.Address, Convert.ToBoolean(writeRequest.value));
                                    break;
                            }
                        }
                        catch(Exception e1)
                        {
                            PrintDebugSPMessage("PerformWriteRequests() Exception during write of " + writeRequest.value?.ToString() + " of channel " + writeRequest.channel.Name + "(close component): " + System.Environment.NewLine + e1.Message);
                            this.ModbusClose();
                            // An exception closes the link and stops draining. Requests still in
                            // the queue wait for the next call.
                            break;
                        }

                        // Cleared whatever the result, so UpdateSPs can update the channel again
                        // once a later read starts after the write.
                        writeRequest.channel.WriteRequestPending = false;
                        valueString = "";
                        if(writeRequest.value != null)
                        {
                            valueString = writeRequest.value.ToString();
                        }
                        // Inside this switch, break leaves only the switch and not the while loop,
                        // so after a connection error the remaining requests are still attempted.
                        switch(result)
                        {
                            case Result.Success:
                                {
                                    this.PrintDebugSPMessage("PerformWriteRequests() Succeed writing register (address="+ (writeRequest.channel.Address + writeRequest.registerNumber) + " value=" + valueString + ")");
                                    continue;
                                }
                            case Result.DemoTimeout:
                            case Result.InvalidLicenseKey:
                            case Result.ConnectError:
                            case Result.ConnectTimeout:
                                {
                                    SimpleTrace.Info("Modbus TCP - PerformWriteRequests() Error (address=" + writeRequest.channel.Address + " value=" + valueString + "): " + result);
                                    this.PrintDebugSPMessage("PerformWriteRequests() Error writing channel (address=" + writeRequest.channel.Address + " value=" + valueString + "): " + result);
                                    this.ModbusClose();
                                    break;
                                }
                            case Result.ResponseTimeout:
                                {
                                    SimpleTrace.Info("WAGO PCF PerformWriteRequests() ResponseTimeout writing register (address=" + writeRequest.channel.Address + " value=" + valueString + " (maybe register with the given address does not exist)");
                                    this.PrintDebugSPMessage("PerformWriteRequests() ResponseTimeout writing register (address=" + writeRequest.channel.Address + " value=" + valueString + " (maybe register with the given address does not exist)");
                                    break;
                                }
                            case Result.IsClosed:
                                {
                                    SimpleTrace.Info("Modbus TCP - PerformWriteRequests() Error (address=" + writeRequest.channel.Address + " value=" + valueString + "): " + result);
                                    this.PrintDebugSPMessage("PerformWriteRequests() Error writing channel (address=" + writeRequest.channel.Address + " value=" + valueString + "): " + result);
                                    this.ModbusClose();
                                    break;
                                }
                            default:
                                this.PrintDebugSPMessage("PerformWriteRequests() other error writing register (address="+ writeRequest.channel.Address + " value=" + valueString + ")");
                                continue;
                        }
                    }
                    // Cyclic sending covers the six areas the component writes: physical outputs,
                    // PfcInput and flags, as registers and as bits. Each area's values come from
                    // the cache of the last received or read values.
                    if(performCyclicSending)
                    {
                        List<object> writeList = new List<object>();
                        bool retVal = false;
                        writeList = this.GetAllRegisterValues(ObjectType.PhysicalOutputRegister);
                        if(writeList != null)
                        {
                            retVal = this.WriteArea(ObjectType.PhysicalOutputRegister, writeList);
                        }
                        writeList = this.GetAllRegisterValues(ObjectType.PfcInputRegister);
                        if(writeList != null)
                        {
                            retVal = this.WriteArea(ObjectType.PfcInputRegister, writeList);
                        }
                        writeList = this.GetAllRegisterValues(ObjectType.MerkerFlagRegister);
                        if(writeList != null)
                        {
                            retVal = this.WriteArea(ObjectType.MerkerFlagRegister, writeList);
                        }
                        writeList = this.GetAllRegisterValues(ObjectType.PhysicalOutputBit);
                        if(writeList != null)
                        {
                            retVal = this.WriteArea(ObjectType.PhysicalOutputBit, writeList);
                        }
                        writeList = this.GetAllRegisterValues(ObjectType.PfcInputBit);
                        if(writeList != null)
                        {
                            retVal = this.WriteArea(ObjectType.PfcInputBit, writeList);
                        }
                        writeList = this.GetAllRegisterValues(ObjectType.MerkerFlagBit);
                        if(writeList != null)
                        {
                            retVal = this.WriteArea(ObjectType.MerkerFlagBit, writeList);
                        }
                    }
                }
                catch (Exception e1)
                {
                    SimpleTrace.Error("Unknown WAGO PCF PerformWriteRequests() Exception. " + e1.Message);
                    this.PrintDebugSPMessage("Unknown PerformWriteRequests() Exception: " + e1.Message);
                    this.ModbusClose();
                }
            }
        }

        /// <summary>
        /// Encodes a value into 16-bit words for the given Modbus type. Each word takes byte 2i as
        /// its high byte and byte 2i + 1 as its low byte. The byte order examples below assume a
        /// little-endian host, where BitConverter returns the low byte first.
        /// </summary>
        Int16[] EncodeValue(object value, ModbusValueTypes modbusValueType)
        {
            // Starts as an empty array, so a type that matches no case, or an Int8 conversion that
            // fails, yields zero words.
            Byte[] data = new Byte[]{};
            Int16[] ret;
            switch(modbusValueType)
            {
                case ModbusValueTypes.Bool:
                    // A bool becomes the bytes 0 and 1, which is the single word 0x0001 for true.
                    data = new byte[] {0x00, Convert.ToByte(value)};
                    break;
                case ModbusValueTypes.Int8:
                    try
                    {
                        data = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                        // Int8 is widened to Int16 and reversed into big-endian order, so -1
                        // becomes the word 0xFFFF.
                        Array.Reverse(data);
                    }
                    catch (System.Exception)
                    {

                    }
                    break;
                case ModbusValueTypes.Int16:
                case ModbusValueTypes.UInt16:
                    if(modbusValueType == ModbusValueTypes.Int16)
                    {
                        data = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.UInt16)
                    {
                        data = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // Reversing gives big-endian order: 0x1234 becomes the bytes 12 34 and the
                    // word 0x1234.
                    Array.Reverse(data);
                    break;
                case ModbusValueTypes.DataTypeInt16:
                case ModbusValueTypes.DataTypeUInt16:
                    if(modbusValueType == ModbusValueTypes.DataTypeInt16)
                    {
                        data = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.DataTypeUInt16)
                    {
                        data = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // The DataType variants skip the reversal, so 0x1234 is sent as the word
                    // 0x3412.
                    break;
                case ModbusValueTypes.Int32:
                case ModbusValueTypes.UInt32:
                case ModbusValueTypes.Real:
                    if(modbusValueType == ModbusValueTypes.Int32)
                    {
                        data = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.UInt32)
                    {
                        data = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.Real)
                    {
                        data = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // Reversing gives the high word first: 0x12345678 becomes the words 0x1234 and
                    // 0x5678.
                    Array.Reverse(data);
                    break;
                case ModbusValueTypes.DataTypeInt32:
                case ModbusValueTypes.DataTypeUInt32:
                case ModbusValueTypes.DataTypeFloat:
                    if(modbusValueType == ModbusValueTypes.DataTypeInt32)
                    {
                        data = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.DataTypeUInt32)
                    {
                        data = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.DataTypeFloat)
                    {
                        data = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // Without the reversal, 0x12345678 becomes the words 0x7856 and 0x3412.
                    break;
                case ModbusValueTypes.Int64:
                case ModbusValueTypes.UInt64:
                case ModbusValueTypes.LReal:
                    if(modbusValueType == ModbusValueTypes.Int64)
                    {
                        data = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.UInt64)
                    {
                        data = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.LReal)
                    {
                        data = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // The full reversal followed by a swap within each byte pair turns 0x12345678
                    // into the bytes 34 12 78 56, which are the words 0x3412 and 0x7856.
                    Array.Reverse(data);
                    Array.Reverse(data,0,2);
                    Array.Reverse(data,2,2);
                    break;
                case ModbusValueTypes.DataTypeInt64:
                case ModbusValueTypes.DataTypeUInt64:
                case ModbusValueTypes.DataTypeLFloat:
                    if(modbusValueType == ModbusValueTypes.DataTypeInt64)
                    {
                        data = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.DataTypeUInt64)
                    {
                        data = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.DataTypeLFloat)
                    {
                        data = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(data);
                    Array.Reverse(data,0,2);
                    Array.Reverse(data,2,2);
                    // The extra final reversal turns the same value into the bytes 56 78 12 34, so
                    // the low word 0x5678 comes before the high word 0x1234.
                    Array.Reverse(data);
                    break;
                case ModbusValueTypes.Dint64:
                case ModbusValueTypes.Uint64:
                case ModbusValueTypes.ReallReal:
                    if(modbusValueType == ModbusValueTypes.Dint64)
                    {
                        data = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.Uint64)
                    {
                        data = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.ReallReal)
                    {
                        data = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // Eight bytes in big-endian order give four words with the most significant
                    // word first.
                    Array.Reverse(data);
                    break;
                case ModbusValueTypes.DlLong:
                case ModbusValueTypes.UlLong:
                case ModbusValueTypes.LLreal:
                    if(modbusValueType == ModbusValueTypes.DlLong)
                    {
                        data = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.UlLong)
                    {
                        data = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.LLreal)
                    {
                        data = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // The little-endian byte order is kept, so 0x0102030405060708 becomes the
                    // words 0x0807, 0x0605, 0x0403 and 0x0201.
                    break;
                case ModbusValueTypes.DlongLong:
                case ModbusValueTypes.UlongLong:
                case ModbusValueTypes.LlongLong:
                    if(modbusValueType == ModbusValueTypes.DlongLong)
                    {
                        data = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.UlongLong)
                    {
                        data = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.LlongLong)
                    {
                        data = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    // After the reversal each word is byte-swapped, so 0x0102030405060708 becomes
                    // the words 0x0201, 0x0403, 0x0605 and 0x0807.
                    Array.Reverse(data);
                    Array.Reverse(data,0,2);
                    Array.Reverse(data,2,2);
                    Array.Reverse(data,4,2);
                    Array.Reverse(data,6,2);
                    break;
                case ModbusValueTypes.DataTypeDlongLong:
                case ModbusValueTypes.DataTypeUlongLong:
                case ModbusValueTypes.DataTypeLlongLong:
                    if(modbusValueType == ModbusValueTypes.DataTypeDlongLong)
                    {
                        data = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.DataTypeUlongLong)
                    {
                        data = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    else if(modbusValueType == ModbusValueTypes.DataTypeLlongLong)
                    {
                        data = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
                    }
                    Array.Reverse(data);
                    Array.Reverse(data,0,2);
                    Array.Reverse(data,2,2);
                    Array.Reverse(data,4,2);
                    Array.Reverse(data,6,2);
                    // The final reversal also flips the word order: 0x0102030405060708 becomes
                    // 0x0708, 0x0506, 0x0304 and 0x0102.
                    Array.Reverse(data);
                    break;
                case ModbusValueTypes.Char:
                {
                    Encoding encoding = UTF8Encoding.UTF8;
                    // The cast needs a string and throws for any other value. UTF-8 bytes are
                    // used, with a zero terminator added.
                    byte[] utf8Bytes = encoding.GetBytes((string)value);
                    Array.Resize(ref utf8Bytes, utf8Bytes.Length + 1);
                    utf8Bytes[(utf8Bytes.Length - 1)] = 0;
                    // A pad byte keeps the length even. "AB" becomes the bytes 41 42 00 00.
                    if (utf8Bytes.Length % 2 > 0) Array.Resize(ref utf8Bytes, utf8Bytes.Length + 1);
                    Array.Resize(ref data,utf8Bytes.Length);
                    // Swaps each byte pair so that the first character lands in the low byte of
                    // the first word: "AB" becomes the words 0x4241 and 0x0000. ConvertValue
                    // undoes this swap when reading.
                    for (int i = 1; i <= utf8Bytes.Length; i++)
                    {
                        if (i % 2 > 0) data[i - 1] = utf8Bytes[i];
                        else data[i - 1] = utf8Bytes[i - 2];
                    }
                    break;
                }
            }
            // Integer division drops an odd trailing byte, and an empty array gives zero words.
            ret = new Int16[data.Length / 2];
            for(int i = 0; i < ret.Length; i++)
            {
                // The high byte is shifted in first and the low byte added: bytes 12 34 give
                // 0x1200 + 0x34 = 0x1234.
                ret[i] = (short)(data[i * 2] << 8);
                ret[i] += data[(i * 2) + 1];
            }
            return ret;
        }

        /// <summary>
        /// Sends the message with the local date in long format and the local time in front of it,
        /// formatted for the current culture.
        /// </summary>
        void PrintDebugSPMessage(string message)
        {
            this._SPOutDebug.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + " " + message);
        }

        /// <summary>
        /// Wraps a decoded value in the data point type matching the channel's DataType before
        /// UpdateSPs publishes it. Types not listed, such as String and Char, pass through
        /// unchanged.
        /// </summary>
        object GetCastedValue(object value, DataType type)
        {
            object ret = null;
            switch(type)
            {
                case DataType.Bool:
                    ret = new Sydefen.Definitions.DataPoint.DataPointBooleanValue((bool)value);
                    break;
                case DataType.Int8:
                case DataType.DptUInt16:
                    ret = new Sydefen.Definitions.DataPoint.DataPoint8BitUnsignedValue(Convert.ToByte(value));
                    break;
                case DataType.UInt8:
                    ret = new Sydefen.Definitions.DataPoint.DataPoint8BitSignedValue(Convert.ToSByte(value));
                    break;
                case DataType.UInt16:
                case DataType.DptInt16:
                    ret = new Sydefen.Definitions.DataPoint.DataPoint2OctetUnsignedValue(Convert.ToUInt16(value));
                    break;
                case DataType.Int16:
                    ret = new Sydefen.Definitions.DataPoint.DataPoint2OctetSignedValue(Convert.ToInt16(value));
                    break;
                case DataType.Uint32:
                case DataType.DPT_Value_1_UCount:
                    ret = new Sydefen.Definitions.DataPoint.DataPoint4OctetUnsignedValue(Convert.ToUInt32(value));
                    break;
                case DataType.Int32:
                    ret = new Sydefen.Definitions.DataPoint.DataPoint4OctetSignedValue(Convert.ToInt32(value));
                    break;
                case DataType.UInt64:
                    // The unboxing needs a boxed UInt64 exactly. Values up to Int64.MaxValue go
                    // out as a signed 8-octet data point, and larger ones as the raw ulong.
                    if(((UInt64)value) <= Int64.MaxValue)
                    {
                        ret = new Sydefen.Definitions.DataPoint.DataPoint8OctetSignedValue(Convert.ToInt64(value));
                    }
                    else
                    {
                        ret = Convert.ToUInt64(value);
                    }
                    break;
                case DataType.Real:
                    ret = new Sydefen.Definitions.DataPoint.DataPoint4OctetFloatValue(Convert.ToSingle(value));
                    break;
                case DataType.LReal:
                        // The unboxing needs a boxed double. Values up to Single.MaxValue are
                        // narrowed into a 4-octet float data point. An exception from a wrong type
                        // is caught by UpdateSPs for that channel.
                        if((double)value <= Single.MaxValue)
                        {
                            ret = new Sydefen.Definitions.DataPoint.DataPoint4OctetFloatValue(Convert.ToSingle(value));
                        }
                        else
                        {
                            ret = Convert.ToInt64(value);
                        }
                        break;
                default:
                    ret = value;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Decodes words read from the device into a CLR value for the given Modbus type, mirroring
        /// EncodeValue. When the byte count does not fit the type, it logs the mismatch and returns
        /// the placeholder object it started with.
        /// </summary>
        object ConvertValue(Int16[] data, ModbusValueTypes dataType)
        {
            object ret = new object();

            Byte[] tempArray = new Byte[data.Length * 2];

            // Splits each word into a high and a low byte: the word 0x1234 becomes the bytes 12
            // 34.
            for(int i = 0; i < data.Length; i++)
            {
                tempArray[i * 2] = (Byte)((data[i] & 0xff00) >> 8);
                tempArray[(i * 2) + 1] = (Byte)(data[i] & 0xff);
            }

            switch(dataType)
            {
                case ModbusValueTypes.Char:
                    Byte[] byteTypeArray = new Byte[tempArray.Length];
                    // Undoes the pair swap from EncodeValue: the words 0x4241 and 0x0000 give the
                    // bytes 41 42 00 00.
                    for (int i = 1; i <= tempArray.Length; i++)
                    {
                        if (i % 2 > 0)
                        {
                            byteTypeArray[i - 1] = tempArray[i];
                        }
                        else
                        {
                            byteTypeArray[i - 1] = tempArray[i - 2];
                        }
                    }
                    int len = 0;
                    // The text ends at the first zero byte, so "AB" followed by padding decodes to
                    // "AB".
                    for (int i = 0; i < byteTypeArray.Length; i++)
                    {
                        if (byteTypeArray[i] == 0)
                        {
                            len = i;
                            break;
                        }
                    }

                    Array.Resize(ref byteTypeArray, len);
                    ret = Encoding.UTF8.GetString(byteTypeArray);
                    break;
                case ModbusValueTypes.Bool:
                case ModbusValueTypes.UInt8:
                    // Bool and UInt8 take the low byte of the first word.
                    ret = Convert.ToByte(tempArray[1]);
                    break;
                case ModbusValueTypes.Int8:
                    try
                    {
                        // The unchecked cast to SByte reinterprets the byte, so 0xFF gives -1.
                        ret = Convert.ToSByte((SByte)tempArray[1]);
                    }
                    catch(Exception)
                    {
                    }
                    break;
                case ModbusValueTypes.Int16:
                case ModbusValueTypes.UInt16:
                {
                    if(tempArray.Length != 2)
                    {
                        SimpleTrace.Error("WAGO PCF: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Reversing the two bytes lets BitConverter read the big-endian word on a
                        // little-endian host: 0xFFFE gives -2 as Int16 or 65534 as UInt16.
                        Array.Reverse(tempArray);
                        if(dataType == ModbusValueTypes.Int16)
                        {
                            ret = BitConverter.ToInt16(tempArray, 0);
                        }
                        else
                        {
                            ret = BitConverter.ToUInt16(tempArray, 0);
                        }
                    }
                    break;
                }
                case ModbusValueTypes.DataTypeInt16:
                case ModbusValueTypes.DataTypeUInt16:
                    if(tempArray.Length != 2)
                    {
                        SimpleTrace.Error("WAGO PCF: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Without the reversal, the word 0x3412 decodes to 0x1234, matching
                        // EncodeValue's DataTypeInt16 output.
                        if(dataType == ModbusValueTypes.DataTypeInt16)
                        {
                            ret = BitConverter.ToInt16(tempArray, 0);
                        }
                        else if(dataType == ModbusValueTypes.DataTypeUInt16)
                        {
                            ret = BitConverter.ToUInt16(tempArray, 0);
                        }
                    }
                    break;

                case ModbusValueTypes.Int32:
                case ModbusValueTypes.UInt32:
                case ModbusValueTypes.Real:
                {
                    if(tempArray.Length != 4)
                    {
                        SimpleTrace.Error("WAGO PCF: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // The words 0x1234 and 0x5678 give the bytes 12 34 56 78, which are
                        // reversed and read as 0x12345678.
                        Array.Reverse(tempArray);
                        if(dataType == ModbusValueTypes.Int32)
                        {
                            ret = BitConverter.ToInt32(tempArray, 0);
                        }
                        else if(dataType == ModbusValueTypes.UInt32)
                        {
                            ret = BitConverter.ToUInt32(tempArray, 0);
                        }
                        else if(dataType == ModbusValueTypes.Real)
                        {
                            ret = BitConverter.ToSingle(tempArray, 0);
                        }
                    }
                    break;
                }
                case ModbusValueTypes.DataTypeInt32:
                case ModbusValueTypes.DataTypeUInt32:
                case ModbusValueTypes.DataTypeFloat:
                    if(tempArray.Length != 4)
                    {
                        SimpleTrace.Error("WAGO PCF: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // The words 0x7856 and 0x3412 read directly as 0x12345678.
                        if(dataType == ModbusValueTypes.DataTypeInt32)
                        {
                            ret = BitConverter.ToInt32(tempArray, 0);
                        }
                        else if(dataType == ModbusValueTypes.DataTypeUInt32)
                        {
                            ret = BitConverter.ToUInt32(tempArray, 0);
                        }
                        else if(dataType == ModbusValueTypes.DataTypeFloat)
                        {
                            ret = BitConverter.ToSingle(tempArray, 0);
                        }
                    }
                    break;
                case ModbusValueTypes.Int64:
                case ModbusValueTypes.UInt64:
                case ModbusValueTypes.LReal:
                {
                    if(tempArray.Length != 4)
                    {
                        SimpleTrace.Error("WAGO PCF: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Swapping each pair and then reversing maps the words 0x3412 and 0x7856
                        // back to 0x12345678. These Int64-named cases expect exactly 4 bytes and
                        // produce 32-bit values, matching their encoding.
                        Array.Reverse(tempArray,0,2);
                        Array.Reverse(tempArray,2,2);
                        Array.Reverse(tempArray);
                        if(dataType == ModbusValueTypes.Int64)
                        {
                            ret = BitConverter.ToInt32(tempArray, 0);
                        }
                        else if(dataType == ModbusValueTypes.UInt64)
                        {
                            ret = BitConverter.ToUInt32(tempArray, 0);
                        }
                        else if(dataType == ModbusValueTypes.LReal)
                        {
                            ret = BitConverter.ToSingle(tempArray, 0);
                        }
                    }
                    break;
                }
                case ModbusValueTypes.DataTypeInt64:
                case ModbusValueTypes.DataTypeUInt64:
                case ModbusValueTypes.DataTypeLFloat:
                {
                    if(tempArray.Length != 4)
                    {
                        SimpleTrace.Error("WAGO PCF: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Four reversals map the words 0x5678 and 0x1234, low word first, back to
                        // 0x12345678.
                        Array.Reverse(tempArray);
                        Array.Reverse(tempArray,0,2);
                        Array.Reverse(tempArray,2,2);
                        Array.Reverse(tempArray);
                        if(dataType == ModbusValueTypes.DataTypeInt64)
                        {
                            ret = BitConverter.ToInt32(tempArray, 0);
                        }
                        else if(dataType == ModbusValueTypes.DataTypeUInt64)
                        {
                            ret = BitConverter.ToUInt32(tempArray, 0);
                        }
                        else if(dataType == ModbusValueTypes.DataTypeLFloat)
                        {
                            ret = BitConverter.ToSingle(tempArray, 0);
                        }
                    }
                    break;
                }
                case ModbusValueTypes.Dint64:
                case ModbusValueTypes.Uint64:
                case ModbusValueTypes.ReallReal:
                    {
                        if(tempArray.Length != 8)
                        {
                            SimpleTrace.Error("WAGO PCF: ConvertValue() wrong number of bytes received.");
                        }
                        else
                        {
                            // Reversing all eight bytes reads the four words as big-endian, most
                            // significant word first.
                            Array.Reverse(tempArray);

                            if(dataType == ModbusValueTypes.Dint64)
                            {
                                ret = BitConverter.ToInt64(tempArray, 0);
                            }
                            else if(dataType == ModbusValueTypes.Uint64)
                            {
                                ret = BitConverter.ToUInt64(tempArray, 0);
                            }
                            else if(dataType == ModbusValueTypes.ReallReal)
                            {
                                ret = BitConverter.ToDouble(tempArray, 0);
                            }
                        }
                        break;
                    }
                    case ModbusValueTypes.DlLong:
                    case ModbusValueTypes.UlLong:
                    case ModbusValueTypes.LLreal:
                        {
                            if(tempArray.Length != 8)
                            {
                                SimpleTrace.Error("WAGO PCF: ConvertValue() wrong number of bytes received.");
                            }
                            else
                            {
                                // The bytes are read as they arrive, the inverse of EncodeValue's
                                // unreversed DlLong case.
                                if(dataType == ModbusValueTypes.DlLong)
                                {
                                    ret = BitConverter.ToInt64(tempArray, 0);
                                }
                                else if(dataType == ModbusValueTypes.UlLong)
                                {
                                    ret = BitConverter.ToUInt64(tempArray, 0);
                                }
                                else if(dataType == ModbusValueTypes.LLreal)
                                {
                                    ret = BitConverter.ToDouble(tempArray, 0);
                                }
                            }
                            break;
                        }
                        case ModbusValueTypes.DlongLong:
                        case ModbusValueTypes.UlongLong:
                        case ModbusValueTypes.LlongLong:
                            {
                                if(tempArray.Length != 8)
                                {
                                    SimpleTrace.Error("WAGO PCF: ConvertValue() wrong number of bytes received.");
                                }
                                else
                                {
                                    // Swapping each pair and then reversing maps 0x0201, 0x0403,
                                    // 0x0605 and 0x0807 back to 0x0102030405060708.
                                    Array.Reverse(tempArray,0,2);
                                    Array.Reverse(tempArray,2,2);
                                    Array.Reverse(tempArray,4,2);
                                    Array.Reverse(tempArray,6,2);
                                    Array.Reverse(tempArray);
                                    if(dataType == ModbusValueTypes.DlongLong)
                                    {
                                        ret = BitConverter.ToInt64(tempArray, 0);
                                    }
                                    else if(dataType == ModbusValueTypes.UlongLong)
                                    {
                                        ret = BitConverter.ToUInt64(tempArray, 0);
                                    }
                                    else if(dataType == ModbusValueTypes.LlongLong)
                                    {
                                        ret = BitConverter.ToDouble(tempArray, 0);
                                    }
                                }
                                break;
                            }
                        case ModbusValueTypes.DataTypeDlongLong:
                        case ModbusValueTypes.DataTypeUlongLong:
                        case ModbusValueTypes.DataTypeLlongLong:
                            {
                                if(tempArray.Length != 8)
                                {
                                    SimpleTrace.Error("WAGO PCF: ConvertValue() wrong number of bytes received.");
                                }
                                else
                                {
                                    // This sequence undoes the word-order and byte-swap encoding:
                                    // 0x0708, 0x0506, 0x0304 and 0x0102 decode to
                                    // 0x0102030405060708.
                                    Array.Reverse(tempArray);
                                    Array.Reverse(tempArray,0,2);
                                    Array.Reverse(tempArray,2,2);
                                    Array.Reverse(tempArray,4,2);
                                    Array.Reverse(tempArray,6,2);
                                    Array.Reverse(tempArray);
                                    if(dataType == ModbusValueTypes.DataTypeDlongLong)
                                    {
                                        ret = BitConverter.ToInt64(tempArray, 0);
                                    }
                                    else if(dataType == ModbusValueTypes.DataTypeUlongLong)
                                    {
                                        ret = BitConverter.ToUInt64(tempArray, 0);
                                    }
                                    else if(dataType == ModbusValueTypes.DataTypeLlongLong)
                                    {
                                        ret = BitConverter.ToDouble(tempArray, 0);
                                    }
                                }
                                break;
                            }
            }
            return ret;
        }
        #region ComponentExecution

        /// <summary>
        /// Worker Thread for get asynchron Events from Filter for their channels
        /// </summary>
        public void UpdateThreadFunction()
        {
            // Both flags start true, so the first pass reads and sends at once if the cyclic modes
            // are on.
            bool performAutoRead = true;
            bool performAutoSend = true;
            Int32 cyclicReadStart = Environment.TickCount;
            Int32 cyclicSendStart = Environment.TickCount;
            while(!_StopRequested)
            {
                // Set at the start of every pass so CleanUp and SPHandler_ChannelReceived can tell
                // that a pass is using the connection.
                _UpdateThreadWorking = true;
                try
                {
                    // A manual read goes ahead even while cyclic reading is off, and it also
                    // restarts the cyclic timer.
                    if( (_CyclicUpdate && performAutoRead) ||  _ManualChannelReadRequested)
                    {
                        // Reopens a socket closed by AutoDisconnect before checking the link. The
                        // check then reconnects fully if the link was lost.
                        this.TemporaryDisconnection_Connect();
                        if(this.CheckAndReenableConnection())
                        {
                            try
                            {
                                UpdateChannels();
                            }
                            catch(Exception e1)
                            {
                                SimpleTrace.Error("WAGO PCF UpdateThreadFunction() Exception receiving all channels: " + e1.Message);
                            }
                        }
                        _ManualChannelReadRequested = false;
                        // The timer restarts after the read has finished, so the effective period
                        // is the delay plus the read time: with a delay of 5 s and a read taking 1
                        // s, reads start about every 6 s.
                        cyclicReadStart = Environment.TickCount;
                        performAutoRead = false; // Damit nach Ablauf nur einmal gesendet wird, wenn kontinuierlich gesendet werden soll, muss die Variable _CyclicUpdate auf true bleiben
                    }

                    if( (_CyclicSend && performAutoSend) ||  _ManualChannelSendRequested)
                    {
                        this.TemporaryDisconnection_Connect();
                        if(this.CheckAndReenableConnection())
                        {
                            try
                            {
                                // Passing true flushes the queue and then writes every writable
                                // area from the cached values.
                                this.PerformWriteRequests(true);
                            }
                            catch(Exception e1)
                            {
                                SimpleTrace.Error("WAGO PCF UpdateThreadFunction() Exception sending all channels: " + e1.Message);
                                PrintDebugSPMessage("Error sending all channels");
                            }
                        }
                        _ManualChannelSendRequested = false;
                        cyclicSendStart = Environment.TickCount;
                        performAutoSend = false;
                    }
                    else
                    {
                        // Without a due send the queue is still flushed on every pass, which is
                        // how queued single writes reach the device while the thread is running.
                        TemporaryDisconnection_Connect();
                        PerformWriteRequests(false);
                    }
                    // With AutoDisconnect on, the socket is closed after each pass and reopened at
                    // the start of the next.
                    this.TemporaryDisconnection_Disconnect();
                    // The delay in seconds is compared in milliseconds. A delay of 0 makes the
                    // next pass due at once, so reading repeats about every 100 ms plus the pass
                    // time.
                    if(TimeFunctions.IsTimeoutEllapsed(cyclicReadStart, _CyclicUpdateDelay * 1000))
                    {
                        performAutoRead = true;
                    }
                    if(TimeFunctions.IsTimeoutEllapsed(cyclicSendStart, _CyclicSendDelay * 1000))
                    {
                        performAutoSend = true;
                    }
                }
                catch (Exception e1)
                {
                    SimpleTrace.Error("WAGO PCF UpdateThreadFunction() Exception: " + e1.Message);
                    PrintDebugSPMessage("UpdateThreadFunction() Exception: " + e1.Message);
                }
                // Cleared before the sleep, so CleanUp's wait ends as soon as the current pass is
                // over.
                _UpdateThreadWorking = false;
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Closes the socket between passes when AutoDisconnect is on. It calls Close(false) on the
        /// wrapper instead of ModbusClose, so _Connected stays true and SpConnected does not
        /// change.
        /// </summary>
        private void TemporaryDisconnection_Disconnect()
        {
            if(this._Property_AutoDisconnect && this._Connected && !this._TemporaryDisconnected)
            {
                if(this._ModbusControl != null)
                {
                    this._ModbusControl.Close(false);
                    this.PrintDebugSPMessage("AutoDisconnect: Close()");
                }
                this._TemporaryDisconnected = true;
            }
        }
        /// <summary>
        /// Reopens a socket closed by the disconnect helper. If Open fails, the flag stays set and
        /// the next pass tries again; _Connected is not changed here.
        /// </summary>
        private void TemporaryDisconnection_Connect()
        {
            if(this._Property_AutoDisconnect && this._Connected && this._TemporaryDisconnected)
            {
                if(this._ModbusControl != null)
                {
                    bool result =false;
                    string errorString;
                    result = this._ModbusControl.Open(out errorString);
                    this.PrintDebugSPMessage("AutoDisconnect: Open() -> " + result + " / " + errorString);
                    if(result)
                    {
                        this._TemporaryDisconnected = false;
                    }
                }
            }
        }
        /// <summary>
        /// Calls ModbusOpen whenever the link is down, so every pass that reads or sends retries
        /// the connection until it succeeds. The value returned is the state after that attempt.
        /// </summary>
        private bool CheckAndReenableConnection()
        {
            if(!this._Connected)
            {
                this.ModbusOpen();
            }
            return this._Connected;
        }
        #endregion
        #region MBT
        /// <summary>
        /// Lists the component in the data point list window.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        /// <summary>
        /// The connection data points are built by WagoPfcConnectionComponentInfoCreator from this
        /// component and the supplied lazy list.
        /// </summary>
        public override Sydefen.Definitions.Info.ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return WagoPfcConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Reports the component as a connection component to the framework.
        /// </summary>
        public override Boolean IsConnection()
        {
            return true;
        }
        #endregion
    }
}
