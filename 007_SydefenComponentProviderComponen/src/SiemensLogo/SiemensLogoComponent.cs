/*
 * Drives a Siemens LOGO! controller over Modbus TCP and mirrors its input, output, flag and
 * variable memory areas as shared properties: one data point per register, plus signed, byte and
 * bit views for the word areas. Static properties hold the connection settings and how many
 * registers of each area are exposed. TriggerRegCount adds or removes the matching shared
 * properties through AddRemoveSps, while InitSiemensLogo rebuilds the per-register RegisterInfo
 * dictionaries, opens the connection and starts a background update thread. That thread calls
 * UpdateChannels to read every area and publish changed values, and PerformWriteRequests to send
 * queued single writes or, on a send-all, whole areas. Values from the network arrive in
 * SPHandler_ChannelReceived, which refreshes the other views, marks the register write-pending so
 * reads leave it alone, and queues a write; driver on/off values are chained on _DriverTask so
 * that init and cleanup run in request order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Logging;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.SiemensLogo;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.SiemensLogo
{
    /// <summary>
    /// Holds all state for one LOGO! connection: the Modbus wrapper, one RegisterInfo dictionary
    /// per memory area, the queue of pending single writes, and volatile flags. Those flags are
    /// written by shared-property handlers on their threads and read by the update thread, which is
    /// why they are declared volatile rather than guarded by a lock.
    /// </summary>
    public class SiemensLogoComponent : SydefenComponent
    {
        // Private overall Variables
        private bool _DEBUGMODE = false;
        private bool _TemporaryDisconnected = false;
        private Thread _UpdateThread = null;
        /// <summary>
        /// Set by CleanUp to end the update thread's loop, and cleared by InitSiemensLogo just
        /// before it starts a new thread; the loop tests it once per pass, after its 100 ms sleep.
        /// </summary>
        private volatile bool _StopRequested = false;
        /// <summary>
        /// When true, SPHandler_ChannelReceived queues a Modbus write for every incoming value.
        /// When false, incoming values only update the register state and reach the device on the
        /// next send-all through WriteArea.
        /// </summary>
        private volatile bool _SendOnValueChange = false;
        /// <summary>
        /// Enable periodic full reads and periodic send-all passes in UpdateThreadFunction; the
        /// intervals come from the two delay fields below.
        /// </summary>
        private volatile bool _CyclicUpdate = false;
        private volatile bool _CyclicSend = false;
        /// <summary>
        /// One-shot requests raised by the single request and single send handlers; the update
        /// thread performs the full read or send-all on its next pass and then clears the flag,
        /// whether or not the connection could be opened.
        /// </summary>
        private volatile bool _ManualChannelReadRequested = false;
        private volatile bool _ManualChannelSendRequested = false;
        /// <summary>
        /// Interval in seconds between cyclic full reads. UpdateThreadFunction multiplies it by
        /// 1000 and raises anything below 300 ms to 300 ms, so 5 gives 5000 ms and 0 or a negative
        /// value gives 300 ms.
        /// </summary>
        private volatile int _CyclicUpdateDelay = 1;
        /// <summary>
        /// Interval in seconds between cyclic send-all passes, turned into milliseconds with the
        /// same 300 ms floor as _CyclicUpdateDelay.
        /// </summary>
        private volatile int _CyclicSendDelay = 1;
	    /// <summary>
	    /// True while the update thread is inside one loop iteration and false during its 100 ms
	    /// sleep. CleanUp waits on it before closing the connection, and SPHandler_ChannelReceived
	    /// writes directly on its own thread only while it is false.
	    /// </summary>
	    private volatile bool _UpdateThreadWorking = false;

        // Private Variables for Modbus
        private ModbusMasterWrapper _ModbusControl;

        // overall shared properties.
        private SharedProperty _SPInSingleRequest;
        /// <summary>
        /// Input shared properties whose handlers set the request, cyclic and delay fields. The
        /// InOut variants are also published with their current value by
        /// SendValuesAfterAllComponentsAreTurnedOn, so the network sees the state loaded from the
        /// static properties.
        /// </summary>
        private SharedProperty _SPInOutCyclicRequest;
        private SharedProperty _SPInOutCyclicRequestDelay;
        private SharedProperty _SPInSingleSend;
        private SharedProperty _SPInOutCyclicSend;
        private SharedProperty _SPInOutCyclicSendDelay;

        /// <summary>
        /// Output shared properties: debug text written by PrintDebugSPMessage, and the connection
        /// and ping states reported by ModbusOpen, ModbusClose and the wrapper's connection events.
        /// </summary>
        private SharedProperty _SPOutDebug;
        private SharedProperty _SPOutConnected;
        private SharedProperty _SPOutPingState;
        /// <summary>
        /// Bidirectional shared properties for driver on/off and send-on-change. Each has a handler
        /// that updates the live flag and is published once after startup.
        /// </summary>
        private SharedProperty _SPInOutDriverOnOff;
        private SharedProperty _SPInOutSendOnValueChange;

        // static properties
        public bool _Property_DriverOnOff
        {
            // Each of these properties stores its value in the component property bag under a
            // fixed key. The getter unboxes with a cast, so the stored object must have exactly
            // the property's type; that is why InitStaticProperties passes its ushort defaults as
            // (ushort) values.
            get { return (bool)GetValue("PropertyDriverOnOff"); }
            set { SetValue("PropertyDriverOnOff", value); }
        }
        public string _Property_IpAddress
        {
            // Address, port, timeout, ping check and legacy mode are read only when ModbusOpen
            // builds a new wrapper, so a changed value takes effect on the next reconnect or
            // driver start.
            get { return (string)GetValue("PropertyIPAddress"); }
            set { SetValue("PropertyIPAddress", value); }
        }
        public int _Property_Port
        {
            get { return (int)GetValue("PropertyPort"); }
            set { SetValue("PropertyPort", value); }
        }
        public int _Property_Timeout
        {
            get { return (int)GetValue("PropertyTimeOut"); }
            set { SetValue("PropertyTimeOut", value); }
        }
        public bool _Property_PingCheck
        {
            get { return (bool)GetValue("PropertyCyclicPingCheck"); }
            set { SetValue("PropertyCyclicPingCheck", value); }
        }
        public int _Property_PingCheckIntervall
        {
            get { return (int)GetValue("PropertyPingCheckIntervall"); }
            set { SetValue("PropertyPingCheckIntervall", value); }
        }
        public int _Property_UpdateDelay
        {
            get { return (int)GetValue("PropertyAutoUpdateDelay"); }
            set { SetValue("PropertyAutoUpdateDelay", value); }
        }
        public int _Property_SendDelay
        {
            get { return (int)GetValue("PropertyAutoSendDelay"); }
            set { SetValue("PropertyAutoSendDelay", value); }
        }
        public bool _Property_AutoUpdateAutoStart
        {
            get { return (bool)GetValue("PropertyAutoUpdateAutoStart"); }
            set { SetValue("PropertyAutoUpdateAutoStart", value); }
        }
        public bool _Property_AutoSendAutoStart
        {
            get { return (bool)GetValue("PropertyAutoSendAutoStart"); }
            set { SetValue("PropertyAutoSendAutoStart", value); }
        }
        public bool _Property_SendOnValueChange
        {
            get { return (bool)GetValue("PropertySendOnChange"); }
            set { SetValue("PropertySendOnChange", value); }
        }
        public ushort _Property_DeviceId
        {
            // The Modbus unit id is stored as ushort, but every read and write casts it to byte;
            // TriggerDeviceId converts with Convert.ToByte, so only 0 to 255 can be stored through
            // it.
            get { return (ushort)GetValue("DeviceId"); }
            set { SetValue("DeviceId", value); }
        }
        public bool _Property_UseLegacy
        {
            // Passed unchanged to the ModbusMasterWrapper constructor in ModbusOpen.
            get { return (bool)GetValue("UseLegacy"); }
            set { SetValue("UseLegacy", value); }
        }
        public ushort _Property_RegCountDigitalInput
        {
            // Register counts per area. ReadArea uses them as read lengths, InitSiemensLogo
            // creates one RegisterInfo per register, numbered 0 to count-1, and TriggerRegCount
            // keeps the shared properties in step with them.
            get { return (ushort)GetValue("NumberOfRegisters_DigitalInput"); }
            set { SetValue("NumberOfRegisters_DigitalInput", value); }
        }
        public ushort _Property_RegCountDigitalOutput
        {
            get { return (ushort)GetValue("NumberOfRegisters_DigitalOutput"); }
            set { SetValue("NumberOfRegisters_DigitalOutput", value); }
        }
        public ushort _Property_RegCountDigitalMerker
        {
            get { return (ushort)GetValue("NumberOfRegisters_DigitalMerker"); }
            set { SetValue("NumberOfRegisters_DigitalMerker", value); }
        }
        public ushort _Property_RegCountAnalogInput
        {
            get { return (ushort)GetValue("NumberOfRegisters_AnalogInput"); }
            set { SetValue("NumberOfRegisters_AnalogInput", value); }
        }
        public ushort _Property_RegCountAnalogOutput
        {
            get { return (ushort)GetValue("NumberOfRegisters_AnalogOutput"); }
            set { SetValue("NumberOfRegisters_AnalogOutput", value); }
        }
        public ushort _Property_RegCountAnalogMerker
        {
            get { return (ushort)GetValue("NumberOfRegisters_AnalogMerker"); }
            set { SetValue("NumberOfRegisters_AnalogMerker", value); }
        }
        public ushort _Property_RegCountVariableBit
        {
            get { return (ushort)GetValue("NumberOfRegisters_VariableBits"); }
            set { SetValue("NumberOfRegisters_VariableBits", value); }
        }
        public ushort _Property_RegCountVariableWord
        {
            get { return (ushort)GetValue("NumberOfRegisters_VariableWords"); }
            set { SetValue("NumberOfRegisters_VariableWords", value); }
        }

        // Dictionaries for Updating Sps and writing values to device
        Dictionary<string, string> _spNameMapToChannelId = new Dictionary<string, string>();

        /// <summary>
        /// Per-area state keyed by 0-based register number: the last known value, the write-pending
        /// flag and the read and write timestamps. InitSiemensLogo clears and refills them.
        /// SPHandler_ChannelReceived, UpdateSPs, GetAllRegisterValues and WriteArea look registers
        /// up in them.
        /// </summary>
        Dictionary<int, RegisterInfo> _RegisterStates_AnalogInput = new Dictionary<int, RegisterInfo>();
        Dictionary<int, RegisterInfo> _RegisterStates_AnalogMerker = new Dictionary<int, RegisterInfo>();
        Dictionary<int, RegisterInfo> _RegisterStates_AnalogOutput = new Dictionary<int, RegisterInfo>();
        Dictionary<int, RegisterInfo> _RegisterStates_DigitalInput = new Dictionary<int, RegisterInfo>();
        Dictionary<int, RegisterInfo> _RegisterStates_DigitalMerker = new Dictionary<int, RegisterInfo>();
        Dictionary<int, RegisterInfo> _RegisterStates_DigitalOutput = new Dictionary<int, RegisterInfo>();
        Dictionary<int, RegisterInfo> _RegisterStates_VariableBit = new Dictionary<int, RegisterInfo>();
        Dictionary<int, RegisterInfo> _RegisterStates_VariableWord = new Dictionary<int, RegisterInfo>();

        /// <summary>
        /// Single-register writes waiting to be sent. SPHandler_ChannelReceived fills it and
        /// PerformWriteRequests drains it in arrival order, both while holding lockWriteList.
        /// </summary>
        private Queue<ModbusWriteRequest> _WriteRequests = new Queue<ModbusWriteRequest>();
        /// <summary>
        /// Guards _WriteRequests, and because PerformWriteRequests holds it for its whole body, two
        /// calls of that method never run at the same time. InitSiemensLogo assigns a new object to
        /// this field on each init.
        /// </summary>
        private object lockWriteList = new object();
        /// <summary>
        /// Local copy of the connection state. Open sets it, connection events update it and
        /// ModbusClose clears it; while it is false, UpdateSPs publishes nothing and
        /// CheckAndReenableConnection tries to reopen.
        /// </summary>
        private bool _Connected = true;
        /// <summary>
        /// Logical on/off state of the driver. While it is false, incoming channel values and
        /// single request or send triggers are ignored.
        /// </summary>
        private bool _DriverOn = true;
        /// <summary>
        /// Runs the on/off init and cleanup work one after another, in the order requested.
        /// </summary>
        private Task _DriverTask = Task.CompletedTask;
        /// <summary>
        /// Taken around every replacement of _DriverTask, so two handler calls cannot both continue
        /// from the same previous task and drop one of the two steps.
        /// </summary>
        private readonly object _DriverTaskLock = new object();

        #region SydefenComponent - Overrides
        /// <summary>
        /// Initializes component-specific properties that are needed before all components are loaded.
        /// Override this function for all components.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Each AddProperty registers a static property with its default value. The property
            // accessors above unbox these values with exact-type casts, so the type given here and
            // the type of the default must agree.
            AddProperty("PropertyAutoUpdateDelay", typeof(int), 0, 5);
            AddProperty("PropertyAutoUpdateAutoStart", typeof(bool), 0, true);

            AddProperty("PropertyAutoSendDelay", typeof(int), 0, 30);
            AddProperty("PropertyAutoSendAutoStart", typeof(bool), 0, false);

            // Connection defaults: the local address, Modbus TCP port 502, and 5000 as the timeout
            // value that ModbusOpen hands to the wrapper.
            AddProperty("PropertyIPAddress", typeof(string), 0, "127.0.0.1");
            AddProperty("PropertyPort", typeof(int), 0, 502);
            AddProperty("PropertyTimeOut", typeof(int), 0, 5000);
            AddProperty("PropertyCyclicPingCheck", typeof(bool), 0, false);
            AddProperty("PropertyPingCheckIntervall", typeof(int), 0, 30); // This interval will be used when IsConnect() returns false

            AddProperty("PropertyDriverOnOff", typeof(bool), 0, false);
            AddProperty("PropertySendOnChange", typeof(bool), 0, true);
            AddProperty("UseLegacy", typeof(bool), 0, false);
            AddProperty("DeviceId", typeof(ushort), 0, (ushort)0);

            // Default register counts match the per-area maxima in GetMaxRegCount, except for the
            // variable bits, whose default of 2000 is below the maximum of 6800.
            AddProperty("NumberOfRegisters_AnalogInput", typeof(ushort), 0, (ushort)8);
            AddProperty("NumberOfRegisters_AnalogMerker", typeof(ushort), 0, (ushort)64);
            AddProperty("NumberOfRegisters_AnalogOutput", typeof(ushort), 0, (ushort)8);
            AddProperty("NumberOfRegisters_DigitalInput", typeof(ushort), 0, (ushort)24);
            AddProperty("NumberOfRegisters_DigitalMerker", typeof(ushort), 0, (ushort)64);
            AddProperty("NumberOfRegisters_DigitalOutput", typeof(ushort), 0, (ushort)20);
            AddProperty("NumberOfRegisters_VariableBits", typeof(ushort), 0, (ushort)2000);
            AddProperty("NumberOfRegisters_VariableWords", typeof(ushort), 0, (ushort)425);

            // create sharedValues for each Register type, based on default values. Register count may change later.
            string key = "";
            // These calls run the same path as a user editing a count, so the data point shared
            // properties for the default counts exist before loading. key only receives an error
            // message, which is not read afterwards.
            TriggerRegCount(ObjectType.AnalogInput, (ushort)8, ref key);
            TriggerRegCount(ObjectType.AnalogMerker, (ushort)64, ref key);
            TriggerRegCount(ObjectType.AnalogOutput, (ushort)8, ref key);
            TriggerRegCount(ObjectType.DigitalInput, (ushort)24, ref key);
            TriggerRegCount(ObjectType.DigitalMerker, (ushort)64, ref key);
            TriggerRegCount(ObjectType.DigitalOutput, (ushort)20, ref key);
            TriggerRegCount(ObjectType.VariableBit, (ushort)2000, ref key);
            TriggerRegCount(ObjectType.VariableWord, (ushort)425, ref key);

            // Init Shared Properties
            _SPInSingleRequest = SharedProperties.AddSharedProperty(GetID, "SpSingleRequestAllChannels", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleRequestAllChannels);
            // The type array lists what each handler accepts, either a plain bool or a boolean
            // data point. The InOut variants also declare the type they send back when published.
            _SPInOutCyclicRequest = SharedProperties.AddSharedProperty(GetID, "SpCyclicRequestAllChannels", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicRequestAllChannels);
            _SPInOutCyclicRequestDelay = SharedProperties.AddSharedProperty(GetID, "SpCyclicRequestDelay", typeof(ushort), new Type[] { typeof(ushort) }, SPHandler_PerformCyclicRequestDelay);
            _SPInSingleSend = SharedProperties.AddSharedProperty(GetID, "SpSingleSendAllChannels", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformSingleSendAllChannels);
            _SPInOutCyclicSend = SharedProperties.AddSharedProperty(GetID, "SpCyclicSendAllChannels", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_PerformCyclicSendAllChannels);
            _SPInOutCyclicSendDelay = SharedProperties.AddSharedProperty(GetID, "SpCyclicSendDelay", typeof(ushort), new Type[] { typeof(ushort) }, SPHandler_PerformCyclicSendDelay);

            // Output shared properties are registered with only a sending type and no handler.
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "SpDebug", typeof(string));
            _SPOutConnected = SharedProperties.AddSharedProperty(GetID, "SpConnected", typeof(bool));
            _SPOutPingState = SharedProperties.AddSharedProperty(GetID, "SpPingState", typeof(bool));

            // Driver on/off and send-on-change send and accept boolean data points, and accept
            // plain bools as well.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff",
                typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff);
            _SPInOutSendOnValueChange = SharedProperties.AddSharedProperty(GetID, "SpSendOnValueChange",
                typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_SendOnValueChange);
        }

        private int numberOfPfcInRegisters;
        private int numberOfPfcOutRegisters;
        private int numberOfFlags;
        /// <summary>
        /// Called by the component manager after all components are loaded on all machines and the
        /// driver is started for the first time.
        /// The component can send its stored or calculated state initially.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Init takes around a second, so it runs on a task and this method goes on publishing
            // the control states at once. With the driver off, only a disconnected state is
            // published and no connection is opened.
            if (this._DriverOn)
            {
                Task.Factory.StartNew(() => InitSiemensLogo()); // duratio around 1sec
            }
            else
            {
                _SPOutConnected.SendValue(new DataPointBooleanValue(false));
            }

            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn)); ;

            // The cyclic flags and delays are loaded from the static properties and echoed on
            // their shared properties. Later values written to those shared properties replace
            // them until the next start.
            _CyclicUpdate = this._Property_AutoUpdateAutoStart;
            _SPInOutCyclicRequest.SendValue(_CyclicUpdate);

            _CyclicUpdateDelay = this._Property_UpdateDelay;
            _SPInOutCyclicRequestDelay.SendValue(_CyclicUpdateDelay);

            _CyclicSend = this._Property_AutoSendAutoStart;
            _SPInOutCyclicSend.SendValue(_CyclicSend);

            _CyclicSendDelay = this._Property_SendDelay;
            _SPInOutCyclicSendDelay.SendValue(_CyclicSendDelay);

            _SendOnValueChange = this._Property_SendOnValueChange;
            _SPInOutSendOnValueChange.SendValue(_SendOnValueChange);
        }

        /// <summary>
        /// Turns off the simulation.
        /// </summary>
        public override void SimulationOff()
        {
            // CleanUp can wait up to two seconds for the update thread, so it runs on a task
            // rather than blocking the caller.
            Task.Factory.StartNew(() => CleanUp());
            base.SimulationOff();
        }

        /// <summary>
        /// Cleaning up things. This routine will be called when the whole driver stops/unload 
        /// due to the fact that there is no running client anymore.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            int startTimeStamp = Environment.TickCount;

            try
            {
                // Asks the update thread to leave its loop. The thread tests this flag once per
                // pass, after its sleep, so it stops within about one pass plus 100 ms.
                _StopRequested = true;
                int time = Environment.TickCount;
                // Polls every 100 ms for at most 2000 ms while an iteration is still running. For
                // example, a slow read that ends 700 ms into the wait lets this loop exit after
                // about 700 to 800 ms.
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(time, 2000))
                {
                    Thread.Sleep(100);
                }
                // If the thread is still inside an iteration after the wait, Abort is requested
                // before the connection is closed.
                if ( _UpdateThreadWorking )
                {
                    _UpdateThread?.Abort();
                }
                // Closing also publishes a false connection state and clears _Connected.
                ModbusClose();
                // Clearing the reference lets the next InitSiemensLogo start a fresh thread, since
                // it only creates one when _UpdateThread is null.
                _UpdateThread = null;
            }
            catch (Exception ex)
            {
                // Any failure here, including one raised by Abort, is only traced; the completion
                // trace with the elapsed time still runs.
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - startTimeStamp));
        }

        /// <summary>
        /// Initializes dynamic properties like Shared Properties or calculated static component properties
        /// like for example a component filter color depending on a static property of a data point property.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }
        /// <summary>
        /// Called after the component with all shared properties and static properties is loaded and added to
        /// the DataStorage.
        /// The component should execute its reconnection functionality for it's input SP's (disconnect/reconnect
        /// will be called after the static properties are set and after SPs are mapped); base.AfterLoad() will
        /// automatically take care of this; furthermore, base.AfterLoad() will always call the trigger handlers
        /// for all properties.
        /// </summary>
        public override void AfterLoad()
        {
            // Call the base
            base.AfterLoad();

            // Init lokal vars
            this._CyclicUpdateDelay = this._Property_UpdateDelay;
            // Local copies are taken from the static properties after base.AfterLoad has run.
            // _DriverOn decides what SendValuesAfterAllComponentsAreTurnedOn does later.
            _DriverOn = _Property_DriverOnOff;
            
        }

        /// <summary>
        /// Disposes all resources of the class and frees them.
        /// Automatically removes all subscriptions to SPs in net and deletes them locally (and removes SPs from net)
        /// if there are no more subscriptions to them.
        /// </summary>
        public override void Dispose()
        {
            // Cleanup is started on a task before base.Dispose, so the update thread may still be
            // stopping while base.Dispose runs.
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        /// <summary>
        /// Turns ON the component functionality.
        /// Per default this function simulation ON functionality and TurnOff function turns on outputs (if
        /// simulation is off) like "ComponentOff" = TRUE.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            // Only reloads the on/off flag from the static property. It neither opens the
            // connection nor starts the thread; that happens in
            // SendValuesAfterAllComponentsAreTurnedOn or on a driver-on shared property value.
            _DriverOn = _Property_DriverOnOff;
        }

        /// <summary>
        /// Turns OFF the component functionality.
        /// Per default this function simulation OFF functionality and TurnOff function turns off outputs (if
        /// simulation is off) like "ComponentOff" = TRUE.
        /// </summary>
        public override void TurnOff()
        {
            // Stops the thread and closes the connection on a task, leaving _DriverOn as it is.
            Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }

        /// <summary>
        /// Returns text or number that will be shown after the datapointname and the shared property description of the componend in the component connection list.
        /// </summary>
        /// <param name="spName"></param>
        /// <param name="spinf"></param>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // check input values
            if (String.IsNullOrEmpty(spName) || spinf == null)
            {
                // Nothing to translate without an internal name or an info object to write to.
                return;
            }

            // get the corresponding shared property
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // extract name
            string[] spNames = spName.Split('#');

            // remove shortened object type name from display name and replace with translation from resource file (if exists)
            // Examples: DigitalInput -> Digitaler Eingang, next steps (e.g. child components) might replace the translation
            // or not. THe not longer can guess the meaning based in the short name
            if (spName.Contains("AnalogInput"))
            {
                // Only the first matching area name is replaced. For example, a name containing
                // AnalogOutput has just that token swapped for the resource text, and the later
                // branches are not tested.
                spinf.DisplayName = spinf.DisplayName.Replace("AnalogInput", PDRes.GetString("SiemensLogo.AnalogInput"));
            }
            else if (spName.Contains("AnalogMerker"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("AnalogMerker", PDRes.GetString("SiemensLogo.AnalogMerker"));
            }
            else if (spName.Contains("AnalogOutput"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("AnalogOutput", PDRes.GetString("SiemensLogo.AnalogOutput"));
            }
            else if (spName.Contains("DigitalInput"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("DigitalInput", PDRes.GetString("SiemensLogo.DigitalInput"));
            }
            else if (spName.Contains("DigitalMerker"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("DigitalMerker", PDRes.GetString("SiemensLogo.DigitalMerker"));
            }
            else if (spName.Contains("DigitalOutput"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("DigitalOutput", PDRes.GetString("SiemensLogo.DigitalOutput"));
            }
            else if (spName.Contains("VariableAnalogValue"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("VariableAnalogValue", PDRes.GetString("SiemensLogo.VariableAnalogValue"));
            }
            else if (spName.Contains("VariableDigitalValue"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("VariableDigitalValue", PDRes.GetString("SiemensLogo.VariableDigitalValue"));
            }

            // determine value type
            string dataType = "";
            // UInt16 must be tested before Int16, because a name ending in UInt16 also ends in
            // Int16; with the order reversed, unsigned views would get the signed suffix.
            if (spName.EndsWith("UInt16"))
            {
                // TranslateDynSpName replaces everything after the last '#' in the display name,
                // so the raw suffix is swapped for its translation rather than kept next to it.
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "SiemensLogo.SpSuffixValueUInt16");
            }
            else if (spName.EndsWith("Int16"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "SiemensLogo.SpSuffixValueInt16");
            }
            else if (spName.EndsWith("HighByte"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "SiemensLogo.SpSuffixValueHighByte");
            }
            else if (spName.EndsWith("LowByte"))
            {
                spinf.DisplayName = TranslateDynSpName(spinf.DisplayName, "SiemensLogo.SpSuffixValueLowByte");
            }

            // remove Bit - from display name and replace by translation string
            if (spName.Contains("BitValues"))
            {
                // The bit views carry the BitValues token, which is translated independently of
                // the area and suffix replacements above.
                spinf.DisplayName = spinf.DisplayName.Replace("BitValues", PDRes.GetString("SiemensLogo.BitValues"));
            }

            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName; // otherwise, user induced SP change, re-mapping and net subscription
            }
        }

        /// <summary>
        /// Keeps the text up to and including the last '#' and appends the translated suffix, so
        /// 'A#B#UInt16' becomes 'A#B#' plus the resource text. Without any '#', LastIndexOf returns
        /// -1, Substring throws, and the name is returned unchanged after the exception is traced.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string result;
            try
            {
                int trimPos = spName.LastIndexOf("#", StringComparison.Ordinal);
                result = spName.Substring(0, trimPos) + "#";
                result = result + PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                result = spName;
            }
            return result;
        }

        /// <summary>
        /// If a static property will be changed by using the discovery property editor, this function here will be called
        /// with the static component property name given to the AddAdequatePropertyName() function (internal name of property)
        /// <b>If this function returns TRUE/CanApply = true</b> the client is expected to confirm the change with
        /// and callimplement a TriggerComponntProperty handler routine. Otherwise (if this funciton returns false) this routine is expected
        /// to take the responsibility for ui feedback.
        /// </summary>
        /// <param name="internalPropertyName">displayname is assigned through SetPropertyName()</param>
        /// <param name="value">the new value</param>
        /// <param name="errorMessage"></param>
        /// <returns>true = can apply. false = error message shown (return false in let user correct his input error)</returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base handles its own properties first. Only names it does not accept are
            // dispatched here, and a name matched by none of the branches returns false.
            bool canBeChanged = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!canBeChanged)
            {
                // Static Properties
                if (sInternalPropertyName == "PropertyDriverOnOff")
                {
                    canBeChanged = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyAutoUpdateDelay")
                {
                    canBeChanged = TriggerUpdateDelayChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyAutoUpdateAutoStart")
                {
                    canBeChanged = TriggerAutoUpdateAutoStartChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyAutoSendDelay")
                {
                    canBeChanged = TriggerSendDelayChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyAutoSendAutoStart")
                {
                    canBeChanged = TriggerAutoSendAutoStartChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyIPAddress")
                {
                    canBeChanged = TriggerIpAddressChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyPort")
                {
                    canBeChanged = TriggerPortChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyCyclicPingCheck")
                {
                    canBeChanged = TriggerPingCheckChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyPingCheckIntervall")
                {
                    canBeChanged = TriggerPingCheckIntervallChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertyTimeOut")
                {
                    canBeChanged = TriggerTimeoutChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PropertySendOnChange")
                {
                    canBeChanged = TriggerSendOnValueChange(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DeviceId")
                {
                    canBeChanged = TriggerDeviceId(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseLegacy")
                {
                    canBeChanged = TriggerUseLegacy(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NumberOfRegisters_AnalogInput")
                {
                    // All eight count properties go through TriggerRegCount, which adds or removes
                    // the data point shared properties before it stores the new count.
                    canBeChanged = TriggerRegCount(ObjectType.AnalogInput, value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NumberOfRegisters_AnalogMerker")
                {
                    canBeChanged = TriggerRegCount(ObjectType.AnalogMerker, value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NumberOfRegisters_AnalogOutput")
                {
                    canBeChanged = TriggerRegCount(ObjectType.AnalogOutput, value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NumberOfRegisters_DigitalInput")
                {
                    canBeChanged = TriggerRegCount(ObjectType.DigitalInput, value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NumberOfRegisters_DigitalMerker")
                {
                    canBeChanged = TriggerRegCount(ObjectType.DigitalMerker, value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NumberOfRegisters_DigitalOutput")
                {
                    canBeChanged = TriggerRegCount(ObjectType.DigitalOutput, value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NumberOfRegisters_VariableBits")
                {
                    canBeChanged = TriggerRegCount(ObjectType.VariableBit, value, ref errorMessage);
                }
                else if (sInternalPropertyName == "NumberOfRegisters_VariableWords")
                {
                    canBeChanged = TriggerRegCount(ObjectType.VariableWord, value, ref errorMessage);
                }
            }

            return canBeChanged;
        }

        /// <summary>
        /// Converts the new count, brings the shared properties in line with it through
        /// AddRemoveSps, and stores it in the area's property. Convert.ToUInt16 throws for a
        /// negative value or one above 65535; that is reported through errorMessage, and neither
        /// the shared properties nor the count change. The register dictionaries are rebuilt only
        /// by InitSiemensLogo, so polling uses a new count after the next driver start.
        /// </summary>
        private bool TriggerRegCount(ObjectType type, object value, ref string errorMessage)
        {
            bool canBeChanged = false;
            if (value != null)
            {
                try
                {
                    ushort newCount = Convert.ToUInt16(value);
                    // AddRemoveSps works from newCount and the area maximum. For AnalogOutput with
                    // newCount 3, it keeps or creates registers 0 to 2 and removes 3 to 7.
                    AddRemoveSps(type, _Property_RegCountAnalogInput, newCount);
                    switch (type)
                    {
                        case ObjectType.AnalogInput:
                            _Property_RegCountAnalogInput = newCount;
                            canBeChanged = true;
                            break;
                        case ObjectType.AnalogMerker:
                            _Property_RegCountAnalogMerker = newCount;
                            canBeChanged = true;
                            break;
                        case ObjectType.AnalogOutput:
                            _Property_RegCountAnalogOutput = newCount;
                            canBeChanged = true;
                            break;
                        case ObjectType.DigitalInput:
                            _Property_RegCountDigitalInput = newCount;
                            canBeChanged = true;
                            break;
                        case ObjectType.DigitalMerker:
                            _Property_RegCountDigitalMerker = newCount;
                            canBeChanged = true;
                            break;
                        case ObjectType.DigitalOutput:
                            _Property_RegCountDigitalOutput = newCount;
                            canBeChanged = true;
                            break;
                        case ObjectType.VariableBit:
                            _Property_RegCountVariableBit = newCount;
                            canBeChanged = true;
                            break;
                        case ObjectType.VariableWord:
                            _Property_RegCountVariableWord = newCount;
                            canBeChanged = true;
                            break;
                    }

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    errorMessage = ex.Message;
                }
            }
            return canBeChanged;
        }

        /// <summary>
        /// Walks every possible register of the area up to GetMaxRegCount rather than only between
        /// two counts, so afterwards the shared properties match newCount whatever existed before.
        /// A count above the maximum creates all of them; 10 analog inputs, for example, creates 8.
        /// </summary>
        private void AddRemoveSps(ObjectType objectType, ushort oldCount, ushort newCount)
        {
            ushort maxRegCount = GetMaxRegCount(objectType);
            for ( ushort i = 0; i < maxRegCount; i++ ) // 0-based
            {
                // The name with an empty suffix is the one whose presence decides whether the
                // whole group of this register is created.
                string spName = HelperFunctions.GetSpName(objectType, i, "");
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                bool mainAdditional = AreAdditionalSpsRequired(objectType);
                if ( i < newCount )
                {
                    // Add them if they don't exist
                    if ( sp == null ) 
                    {
                        // The group is only created when that property is missing, so repeated
                        // calls with the same count add nothing. All views share
                        // SPHandler_ChannelReceived, which tells them apart by name.
                        AddSp(spName, HelperFunctions.GetSpSendingType(objectType, "UInt16"), HelperFunctions.GetSpReceivingType(objectType, "UInt16"), SPHandler_ChannelReceived);
                        if (mainAdditional)
                        {
                            AddSp(HelperFunctions.GetSpName(objectType, i, "Int16"), HelperFunctions.GetSpSendingType(objectType, "Int16"), HelperFunctions.GetSpReceivingType(objectType, "Int16"), SPHandler_ChannelReceived);
                            AddSp(HelperFunctions.GetSpName(objectType, i, "HighByte"), HelperFunctions.GetSpSendingType(objectType, "HighByte"), HelperFunctions.GetSpReceivingType(objectType, "HighByte"), SPHandler_ChannelReceived);
                            AddSp(HelperFunctions.GetSpName(objectType, i, "LowByte"), HelperFunctions.GetSpSendingType(objectType, "LowByte"), HelperFunctions.GetSpReceivingType(objectType, "LowByte"), SPHandler_ChannelReceived);
                        }
                        // Word areas also get 16 bit shared properties per register, which
                        // UpdateBitAccessSps publishes.
                        AddBitAccessSps(objectType, HelperFunctions.GetSpNameWithoutDataType(objectType, i));
                    }
                }
                else
                {
                    // Remove them if they exist
                    RemoveSp(sp);
                    // RemoveSp ignores null, so registers whose views never existed are skipped
                    // quietly.
                    if (mainAdditional)
                    {
                        RemoveSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpName(objectType, i, "Int16")));
                        RemoveSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpName(objectType, i, "HighByte")));
                        RemoveSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpName(objectType, i, "LowByte")));
                    }
                    RemoveBitAccessSps(objectType, HelperFunctions.GetSpNameWithoutDataType(objectType, i));
                }
            }
        }

        /// <summary>
        /// Deletes the 16 bit shared properties of one word register, first from the network and
        /// then locally; bits that are not found are skipped.
        /// </summary>
        private void RemoveBitAccessSps(ObjectType objectType, string spBaseName)
        {
            if (IsBitAccessType(objectType))
            {
                for (int bit = 0; bit < 16; bit++)
                {
                    SharedProperty bitSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetBitAccessChannelName(spBaseName, bit));
                    if (bitSp != null)
                    {
                        ComponentCommunicationFacade.Singleton.DeleteSPFromNet(bitSp);
                        SharedProperties.RemoveSharedProperty(bitSp);
                    }
                }
            }
        }

        /// <summary>
        /// Creates boolean shared properties for bits 0 to 15. No receive types or handler are
        /// passed, so they only carry values that UpdateBitAccessSps sends out.
        /// </summary>
        private void AddBitAccessSps(ObjectType objectType, string spBaseName)
        {
            if (IsBitAccessType(objectType))
            {
                // add extra shared properties
                for (int b = 0; b < 16; b++)
                {
                    SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetBitAccessChannelName(spBaseName, b), typeof(DataPointBooleanValue), null, null, null, false, false);
                }
            }
        }

        /// <summary>
        /// Word areas, meaning the analog ones and the variable words, have bit views; the bit
        /// areas are already single bits.
        /// </summary>
        private bool IsBitAccessType(ObjectType objectType)
        {
            bool result = false;
            switch (objectType)
                {
                    case ObjectType.AnalogInput:
                    case ObjectType.AnalogMerker:
                    case ObjectType.AnalogOutput:
                    case ObjectType.VariableWord:
                        result = true;
                        break;
                    default:
                        result = false;
                        break;
                }

            return result;
        }

        /// <summary>
        /// Same set of areas as IsBitAccessType; these get the Int16, HighByte and LowByte views
        /// next to their main value.
        /// </summary>
        private bool AreAdditionalSpsRequired(ObjectType objectType)
        {
            bool result = false;
            switch (objectType)
            {
                case ObjectType.AnalogInput:
                case ObjectType.AnalogMerker:
                case ObjectType.AnalogOutput:
                case ObjectType.VariableWord:
                    result = true;
                    break;
            }

            return result;
        }

        private void RemoveSp(SharedProperty sp)
        {
            if ( sp != null )
            {
                ComponentCommunicationFacade.Singleton.DeleteSPFromNet(sp);
                SharedProperties.RemoveSharedProperty(sp);
            }
        }

        /// <summary>
        /// Registers a data point shared property under this component's id, with its sending type,
        /// the accepted receiving types and the shared handler.
        /// </summary>
        private void AddSp(string name, Type typeSending, Type[] typeReceiving, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate spHandler)
        {
            SharedProperties.AddSharedProperty(GetID, name, typeSending, typeReceiving, spHandler, null, false, false);
        }

        /// <summary>
        /// Upper bound for AddRemoveSps' loop per area; an area not listed gets 0 and so no shared
        /// properties.
        /// </summary>
        private ushort GetMaxRegCount(ObjectType type)
        {
            ushort result = 0;
            switch (type)
            {
                case ObjectType.AnalogInput:
                    result = 8; // limited by LOGO! - see default value of property
                    break;
                case ObjectType.AnalogMerker:
                    result = 64; // limited by LOGO! - see default value of property
                    break;
                case ObjectType.AnalogOutput:
                    result = 8; // limited by LOGO! - see default value of property
                    break;
                case ObjectType.DigitalInput:
                    result = 24; // limited by LOGO! - see default value of property
                    break;
                case ObjectType.DigitalMerker:
                    result = 64; // limited by LOGO! - see default value of property
                    break;
                case ObjectType.DigitalOutput:
                    result = 20; // limited by LOGO! - see default value of property
                    break;
                case ObjectType.VariableBit:
                    // The maximum here is above the default count of 2000, so counts up to 6800
                    // create shared properties. ReadArea then splits such a read into runs of
                    // 2000, so 6800 is read as 2000, 2000, 2000 and 800.
                    result = 6800;
                    break;
                case ObjectType.VariableWord:
                    result = 425; // MaxNo1..425 available in modul
                    break;
            }

            return result;
        }

        /// <summary>
        /// Convert.ToByte rejects values outside 0 to 255, so the stored unit id always fits the
        /// byte cast used by every Modbus call.
        /// </summary>
        private bool TriggerDeviceId(object value, ref string errorMessage)
        {
            bool canBeChanged = false;
            if (value != null)
            {
                try
                {
                    _Property_DeviceId = Convert.ToByte(value);
                    canBeChanged = true;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    errorMessage = ex.Message;
                }
            }
            return canBeChanged;
        }

        /// <summary>
        /// Stores only the static property. The live _SendOnValueChange flag is loaded from it at
        /// startup, and after that it changes only through its shared property.
        /// </summary>
        private bool TriggerSendOnValueChange(object value, ref string errorMessage)
        {
            bool canBeChanged = false;
            if (value != null)
            {
                try
                {
                    // The (bool) unboxing throws for anything but a boxed bool; the message ends
                    // up in errorMessage.
                    _Property_SendOnValueChange = (bool)value;
                    canBeChanged = true;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    errorMessage = ex.Message;
                }
            }
            return canBeChanged;
        }

        /// <summary>
        /// Stored only; ModbusOpen reads it when it creates the next wrapper.
        /// </summary>
        private bool TriggerTimeoutChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            if (Value != null)
            {
                try
                {
                    _Property_Timeout = (int)Value;
                    bReturn = true;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    ErrorMessage = ex.Message;
                }
            }

            return bReturn;
        }
        /// <summary>
        /// Updates the static property and _DriverOn without opening or closing anything. A null or
        /// non-bool value fails the unboxing cast and is reported through ErrorMessage.
        /// </summary>
        public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DriverOnOff = (bool)Value;
                _DriverOn = _Property_DriverOnOff;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bReturn;
        }

        /// <summary>
        /// Stored only; used as TcpUdp_PingCheck on the next ModbusOpen.
        /// </summary>
        private bool TriggerPingCheckChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_PingCheck = (bool)Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// Stored only; ModbusOpen casts it to ushort as the ping check interval.
        /// </summary>
        private bool TriggerPingCheckIntervallChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_PingCheckIntervall = (int)Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bReturn;
        }
        
        /// <summary>
        /// Stored only; ModbusOpen casts it to ushort as the TCP port.
        /// </summary>
        private bool TriggerPortChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_Port = (int)Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// Stored only; ModbusOpen uses it as the TCP address on the next open.
        /// </summary>
        private bool TriggerIpAddressChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_IpAddress = (string)Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// Convert.ToBoolean accepts booleans, numbers and strings such as 'True'. The value only
        /// matters at the next SendValuesAfterAllComponentsAreTurnedOn, which copies it to
        /// _CyclicUpdate.
        /// </summary>
        private bool TriggerAutoUpdateAutoStartChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_AutoUpdateAutoStart = Convert.ToBoolean(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// Stored only; passed to the wrapper constructor on the next ModbusOpen.
        /// </summary>
        private bool TriggerUseLegacy(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_UseLegacy = Convert.ToBoolean(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// Convert.ToInt16 accepts only -32768 to 32767 and throws outside that. The live delay is
        /// updated as well, so the thread uses it on its next pass, and zero or negative delays end
        /// up as the 300 ms floor.
        /// </summary>
        private bool TriggerUpdateDelayChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_UpdateDelay = Convert.ToInt16(Value);
                _CyclicUpdateDelay = _Property_UpdateDelay;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// Copied to _CyclicSend only by the next SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        private bool TriggerAutoSendAutoStartChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_AutoSendAutoStart = Convert.ToBoolean(Value);
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bReturn;
        }


        /// <summary>
        /// Same conversion and range as the update delay; the live send delay is updated at once.
        /// </summary>
        private bool TriggerSendDelayChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_SendDelay = Convert.ToInt16(Value);
                _CyclicSendDelay = _Property_SendDelay;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bReturn;
        }

        #endregion

        #region SP Handlers
        /// <summary>
        /// Handles the activation / deactivation for the driver
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Values that are not boolean are ignored and leave the driver state unchanged.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool onOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    // Only a real transition schedules work: on while off chains InitSiemensLogo,
                    // and off while on chains CleanUp. A repeated value changes nothing.
                    if (onOff && !_DriverOn)
                    {
                        // ContinueWith runs InitSiemensLogo after every earlier step, so an off
                        // followed quickly by an on cannot start the init before the cleanup has
                        // finished.
                        lock (_DriverTaskLock) { _DriverTask = _DriverTask.ContinueWith(t => InitSiemensLogo()); } // duration around 1sec
                    }
                    else if (!onOff && _DriverOn)
                    {
                        // Published before the cleanup is chained, so the disconnected state shows
                        // at once even though CleanUp can take up to two seconds.
                        _SPOutConnected.SendValue(new DataPointBooleanValue(false));
                        lock (_DriverTaskLock) { _DriverTask = _DriverTask.ContinueWith(t => CleanUp()); } // duration < 100ms
                    }
                    // Set after scheduling, so the comparison above always sees the state before
                    // this value.
                    _DriverOn = onOff;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Siemens LOGO! SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Only raises the flag. The update thread reads all areas on its next pass, after its
        /// current pass and a 100 ms sleep at most.
        /// </summary>
        private void SPHandler_PerformSingleRequestAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if ( !_DriverOn )
            {
                return;
            }
            try
            {
                _ManualChannelReadRequested = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Takes effect for the next value received by SPHandler_ChannelReceived; non-boolean
        /// values are ignored.
        /// </summary>
        private void SPHandler_SendOnValueChange(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _SendOnValueChange = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Turning this on makes the next pass read at once if the interval has already passed,
        /// because the first-run flag stays set while cyclic reading is off.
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
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Convert.ToUInt16 throws for negative or too large values; the exception is traced and
        /// the delay stays as it was.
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
            catch (Exception ex )
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// The send-all writes every writable area from the stored register values, and skips an
        /// area when any of its registers has no value yet.
        /// </summary>
        private void SPHandler_PerformSingleSendAllChannels(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if ( !_DriverOn )
            {
                return;
            }
            try
            {
                _ManualChannelSendRequested = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Turning this on makes the next pass send all at once if the send interval has already
        /// passed.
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
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Conversion failures are traced and keep the previous send delay.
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
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Handles a value written to any data point shared property. It decodes the area, register
        /// and view from the name, recomputes the other views of the same register, publishes
        /// changed bits, stores the new word and queues a single-register write.
        /// </summary>
        private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if ( !_DriverOn )
            {
                return;
            }

            // Values that are neither numeric nor boolean are ignored.
            if (SydefenValueChecker.IsNumeric(value) || SydefenValueChecker.IsBoolean(value))
            {
                // extract register specification and data type
                string[] spnames = sharedProperty.Name.Split('#');
                // Names are expected as area#register#view, three parts separated by '#'; anything
                // else is reported on the debug output and dropped.
                if (spnames.Length != 3)
                {
                    PrintDebugSPMessage($"Error extracting register number / data type from SP.");
                    return;
                }

                // determine object type and address
                Dictionary<int, RegisterInfo> RegisterStates = null;
                // The register part of the name begins with the area's short prefix, which is
                // stripped below to leave the number.
                string objTypeLongName = "AI";
                ObjectType objectType = ObjectType.AnalogInput;
                switch (spnames[0])
                {
                    case "AnalogInput":
                        objTypeLongName = "AI";
                        RegisterStates = _RegisterStates_AnalogInput;
                        objectType = ObjectType.AnalogInput;
                        break;
                    case "AnalogMerker":
                        objTypeLongName = "AM";
                        RegisterStates = _RegisterStates_AnalogMerker;
                        objectType = ObjectType.AnalogMerker;
                        break;
                    case "AnalogOutput":
                        objTypeLongName = "AQ";
                        RegisterStates = _RegisterStates_AnalogOutput;
                        objectType = ObjectType.AnalogOutput;
                        break;
                    case "DigitalInput":
                        objTypeLongName = "I";
                        RegisterStates = _RegisterStates_DigitalInput;
                        objectType = ObjectType.DigitalInput;
                        break;
                    case "DigitalMerker":
                        objTypeLongName = "M";
                        RegisterStates = _RegisterStates_DigitalMerker;
                        objectType = ObjectType.DigitalMerker;
                        break;
                    case "DigitalOutput":
                        objTypeLongName = "Q";
                        RegisterStates = _RegisterStates_DigitalOutput;
                        objectType = ObjectType.DigitalOutput;
                        break;
                    case "VariableDigitalValue":
                        objTypeLongName = "V";
                        RegisterStates = _RegisterStates_VariableBit;
                        objectType = ObjectType.VariableBit;
                        break;
                    case "VariableAnalogValue":
                        objTypeLongName = "VW";
                        RegisterStates = _RegisterStates_VariableWord;
                        objectType = ObjectType.VariableWord;
                        break;
                    default:
                        PrintDebugSPMessage($"Error extracting object type number from SP");
                        return;
                }

                // convert register address
                string registerAddress = spnames[1].Replace(objTypeLongName, "");
                ushort registerNr;
                // A register part AI3 with prefix AI leaves 3, which parses and becomes register 2
                // after the decrement; text that does not parse as 0 to 65535 ends processing.
                if (!UInt16.TryParse(registerAddress, out registerNr))
                {
                    PrintDebugSPMessage($"Error extracting register number from SP");
                    return;
                }
                registerNr--; // LOGO! reports all values 1-based (V1.0, VW3, etc.), Modbus is 0-based

                // convert data type
                DataType dataType = DataType.UInt16;
                // The third part names the view the value was written to; an unknown view ends
                // processing.
                switch (spnames[2])
                {
                    case "UInt16":
                        dataType = DataType.UInt16;
                        break;
                    case "Int16":
                        dataType = DataType.Int16;
                        break;
                    case "LowByte":
                        dataType = DataType.LowByte;
                        break;
                    case "HighByte":
                        dataType = DataType.HighByte;
                        break;
                    case "Bit":
                        dataType = DataType.Bit;
                        break;
                    default:
                        PrintDebugSPMessage($"Error extracting data type number from SP");
                        return;
                }

                // find stored value and register type
                RegisterInfo info = RegisterStates[registerNr];
                // The register must exist in the dictionary built by InitSiemensLogo. CastValue
                // then brings the value to the view's .NET type, for example a byte for HighByte
                // and LowByte or a short for Int16.
                value = CastValue(value, dataType);


                // SPs need to be updated, even if channel is write request pending, otherwise the SP value could stay different from the channel value permanently (if not sent on change).

                ModbusWriteRequest r;
                try
                {
                    // Update the CheckValue
                    ushort uint16Value = 0;
                    short int16Value = 0;
                    // From the unsigned word, the signed view is its two's-complement reading
                    // (65535 becomes -1). The byte views are split from the same word, so 0x1234
                    // gives 0x12 and 0x34. The view that received the value is not sent again.
                    if (dataType == DataType.UInt16)
                    {
                        uint16Value = Convert.ToUInt16(value);
                        int16Value = Convert.ToInt16(CastToSigned(uint16Value));

                        UpdateSp(int16Value, DataType.Int16, "Int16", info);
                        UpdateSp(uint16Value, DataType.HighByte, "HighByte", info);
                        UpdateSp(uint16Value, DataType.LowByte, "LowByte", info);
                    }
                    else if (dataType == DataType.Int16)
                    {
                        // A signed value maps back to its word, so -1 gives 65535, and that word
                        // feeds the UInt16 and both byte views.
                        int16Value = Convert.ToInt16(value);
                        uint16Value = Convert.ToUInt16(CastToUnsigned(int16Value));

                        UpdateSp(uint16Value, DataType.UInt16, "UInt16", info);
                        UpdateSp(uint16Value, DataType.HighByte, "HighByte", info);
                        UpdateSp(uint16Value, DataType.LowByte, "LowByte", info);
                    }
                    else if (dataType == DataType.LowByte)
                    {
                        byte lowByteValue = Convert.ToByte(value);
                        // A byte replaces only half of the word, so the other half comes from the
                        // last stored value: stored 0x1234 with low byte 0xAB gives 0x12AB. With
                        // no stored value yet, the unboxing cast throws and the catch below drops
                        // the write.
                        uint16Value = (ushort)(((ushort)info.LastValueAsBoolOrUint16 & 0xff00) | lowByteValue);
                        int16Value = Convert.ToInt16(CastToSigned(uint16Value));

                        UpdateSp(uint16Value, DataType.UInt16, "UInt16", info);
                        UpdateSp(int16Value, DataType.Int16, "Int16", info);

                        // From here on the full word, not the byte, is compared, stored and
                        // written to the device.
                        value = uint16Value;
                    }
                    else if (dataType == DataType.HighByte)
                    {
                        // The upper half is replaced and the lower kept, so stored 0x1234 with
                        // high byte 0xAB gives 0xAB34.
                        byte highByteValue = Convert.ToByte(value);
                        uint16Value = (ushort)(((ushort)info.LastValueAsBoolOrUint16 & 0x00ff) | (highByteValue << 8));
                        int16Value = Convert.ToInt16(CastToSigned(uint16Value));

                        UpdateSp(uint16Value, DataType.UInt16, "UInt16", info);
                        UpdateSp(int16Value, DataType.Int16, "Int16", info);

                        value = uint16Value;
                    }

                    bool valueHasChanged = false;
                    // The stored value is kept unsigned, so a signed value is stored as its word.
                    object storedValue = dataType == DataType.Int16 ? (object)uint16Value : value;
                    // The change test compares boxed values, so a stored word and a new word
                    // compare equal only when both have the same type and value. A first value,
                    // with nothing stored yet, always counts as a change.
                    if ( info.LastValueAsBoolOrUint16 == null || !info.LastValueAsBoolOrUint16.Equals(storedValue) )
                    {
                        valueHasChanged = true;
                    }

                    // This will update all the bit and byte values after the we have the Uint16 or Int16 value
                    if (valueHasChanged)
                    {
                        // The old value is passed before it is overwritten, so only bits that
                        // differ are published. A Bit view value is a bool, which CastToUnsigned
                        // keeps as it is and Convert.ToUInt64 turns into 0 or 1.
                        UpdateBitAccessSps(HelperFunctions.GetSpNameWithoutDataType(objectType, registerNr), 16, value, info.LastValueAsBoolOrUint16);
                        info.LastValueAsBoolOrUint16 = storedValue;
                    }
                }
                catch
                {
                    // Any conversion or view update that throws in the block above ends up here. A
                    // word or bit value is still queued below, but a lone byte is not.
                    PrintDebugSPMessage($"Error updating SPs.");
                    // A single byte could not be combined into the full word, so it is not written.
                    if (value is byte)
                    {
                        return;
                    }
                }

                // This stays true until PerformWriteRequests has tried the write, or, when the value
                // is not sent on change, until a send-all has written it. Until then, UpdateSPs
                // leaves this register's data points alone.
                info.WriteRequestPending = true;

                // Send a write request
                info.LastWriteTimeStamp = Environment.TickCount;
                // The tick recorded just above is compared by UpdateSPs with each read's start
                // time, so a read that began before this write cannot publish the device's old
                // value over the one just set.
                r = new ModbusWriteRequest();
                r.registerInfo = info;
                r.value = value;

                // When send-on-change is off, the request is not queued. The pending flag then
                // stays set until WriteArea succeeds for this area during a send-all.
                if (_SendOnValueChange)
                {
                    lock (lockWriteList)
                    {
                        try
                        {
                            _WriteRequests.Enqueue(r);
                        }
                        catch
                        {
                        }
                    }
                    // While the update thread sleeps between passes, the queue is flushed at once
                    // on this caller's thread; otherwise the running pass drains it.
                    // PerformWriteRequests takes the same lock either way.
                    if (!_UpdateThreadWorking)
                    {
                        PerformWriteRequests(false);
                    }
                }
            }
        }

        /// <summary>
        /// Publishes one view of a register. GetCastedValue wraps the value in the view's data
        /// point type, and the shared property is looked up by area, 0-based number and suffix; a
        /// view that does not exist, for example after its count was reduced, is skipped.
        /// </summary>
        private void UpdateSp(object value, DataType dataType, string suffix, RegisterInfo info)
        {
            object newValue = GetCastedValue(value, dataType);
            string spName = HelperFunctions.GetSpName(info.Type, info. Number, suffix);
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (sp != null)
            {
                sp.SendValue(newValue);
            }
        }

        /// <summary>
        /// Converts an incoming value to the view's .NET type through the numeric converter;
        /// Convert.ToByte and the other conversions throw for values out of range, such as 300 for
        /// a byte view. A Bit view keeps a value that is not boolean unchanged.
        /// </summary>
        private object CastValue(object value, DataType dataType)
        {
            object newValue = value;
            switch (dataType)
            {
                case DataType.Bit:
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    }
                    break;
                case DataType.HighByte:
                case DataType.LowByte:
                    newValue = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.UInt16:
                    newValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
                case DataType.Int16:
                    newValue = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    break;
            }

            return newValue;
        }
        #endregion

        #region Modbus - Driver Component -  general Modbus Code

        /// <summary>
        /// Opens the Modbus Connection configured inside the Modbus Control.
        /// </summary>
        private void ModbusOpen()
        {
            // Closing first publishes false and clears _Connected, so an exception during the open
            // below leaves the component in the disconnected state.
            ModbusClose();
            try
            {
                // The previous wrapper is disposed and a new one is built, so each open uses the
                // current static properties.
                if (_ModbusControl != null)
                {
                    _ModbusControl.Dispose();
                }

                // Init Modbus Connection
                string errorMessage;
                int dummy;
                // Builds a Modbus TCP wrapper from the static properties; port and ping interval
                // are narrowed to ushort here, and the timeout and legacy flag are passed
                // unchanged.
                _ModbusControl = new ModbusMasterWrapper(
                    new Connection
                    {
                        ConnectionType = ConnectionTypes.TCP_UDP,
                        IpMode = ModbusModesAll.TCP,
                        TcpUdp_IpAddress = _Property_IpAddress,
                        TcpUdp_Port = (ushort)_Property_Port,
                        TcpUdp_PingCheck = _Property_PingCheck,
                        TcpUdp_PingCheckInterval = (ushort)_Property_PingCheckIntervall
                    },
                    this._Property_Timeout,
                    out dummy,
                    this._Property_UseLegacy,
                    "");
                // Subscribed on the new wrapper, so the connection and ping changes it reports
                // reach _Modbus_OnConnection.
                _ModbusControl.OnConnection += new ConnectionEventReceivedDelegate(_Modbus_OnConnection);

                //  Open Modbus Connection
                _Connected = _ModbusControl.Open(out errorMessage, true);
            }
            catch (Exception ex)
            {
                PrintDebugSPMessage("ModbusOpen() Exception" + ex.Message);
            }
            // Published in every case, including after an exception, so the shared property shows
            // the result of this attempt.
            _SPOutConnected.SendValue(_Connected);
        }

        /// <summary>
        /// Processes events of te connection component.
        /// </summary>
        /// <param name="Args"></param>
        private void _Modbus_OnConnection(ConnectionEventArgs Args)
        {
            // Either part of the event can be null; a null part is ignored.
            if (Args.Connected != null)
            {
                // The connection state is published only when it differs from the local flag, so
                // repeated events with the same state send nothing.
                if (_Connected != Args.Connected)
                {
                    _SPOutConnected.SendValue(Args.Connected);
                }
                // Comparing with true turns the nullable value into a plain bool.
                _Connected = Args.Connected == true;
            }

            if (Args.PingState != null)
            {
                _SPOutPingState.SendValue(Args.PingState);
            }
        }

        /// <summary>
        /// Closes the modbus connection.
        /// </summary>
        private void ModbusClose()
        {
            // Null only if InitStaticProperties has not run yet.
            if (_SPOutConnected != null)
            {
                _SPOutConnected.SendValue(false);
            }
            // _ModbusControl is null until the first ModbusOpen.
            _ModbusControl?.Close(true);
            _Connected = false;
        }
        #endregion

        #region Siemens Logo  - General Code


        /// <summary>
        /// Rebuilds all register state from the current counts, opens the connection and starts the
        /// update thread if none exists. It runs on a task or after the previous _DriverTask step,
        /// and takes around a second.
        /// </summary>
        private void InitSiemensLogo()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            int startTimeStamp = Environment.TickCount;

            // Initialisiere Modbus ControlArea
            try
            {
                lockWriteList = new object();
                // Clearing drops all last known values. After each init, the first read publishes
                // every register, and a send-all skips an area until each of its registers has a
                // stored value.
                _RegisterStates_AnalogInput.Clear();
                _RegisterStates_AnalogMerker.Clear();
                _RegisterStates_AnalogOutput.Clear();
                _RegisterStates_DigitalInput.Clear();
                _RegisterStates_DigitalMerker.Clear();
                _RegisterStates_DigitalOutput.Clear();
                _RegisterStates_VariableBit.Clear();
                _RegisterStates_VariableWord.Clear();
                // Register numbers are 0-based keys, matching the decremented number in
                // SPHandler_ChannelReceived and the list index in UpdateSPs; 8 analog inputs, for
                // example, give keys 0 to 7.
                for (ushort i = 0; i < _Property_RegCountAnalogInput; i++)
                {
                    _RegisterStates_AnalogInput.Add(i, new RegisterInfo(ObjectType.AnalogInput, i));
                }
                for (ushort i = 0; i < _Property_RegCountAnalogMerker; i++)
                {
                    _RegisterStates_AnalogMerker.Add(i, new RegisterInfo(ObjectType.AnalogMerker, i));
                }
                for (ushort i = 0; i < _Property_RegCountAnalogOutput; i++)
                {
                    _RegisterStates_AnalogOutput.Add(i, new RegisterInfo(ObjectType.AnalogOutput, i));
                }
                for (ushort i = 0; i < _Property_RegCountDigitalInput; i++)
                {
                    _RegisterStates_DigitalInput.Add(i, new RegisterInfo(ObjectType.DigitalInput, i));
                }
                for (ushort i = 0; i < _Property_RegCountDigitalMerker; i++)
                {
                    _RegisterStates_DigitalMerker.Add(i, new RegisterInfo(ObjectType.DigitalMerker, i));
                }
                for (ushort i = 0; i < _Property_RegCountDigitalOutput; i++)
                {
                    _RegisterStates_DigitalOutput.Add(i, new RegisterInfo(ObjectType.DigitalOutput, i));
                }
                for (ushort i = 0; i < _Property_RegCountVariableBit; i++)
                {
                    _RegisterStates_VariableBit.Add(i, new RegisterInfo(ObjectType.VariableBit, i));
                }
                for (ushort i = 0; i < _Property_RegCountVariableWord; i++)
                {
                    _RegisterStates_VariableWord.Add(i, new RegisterInfo(ObjectType.VariableWord, i));
                }
                // Writes queued before this init are discarded.
                _WriteRequests.Clear();
                ModbusOpen();

                // One thread per component. A thread left from an earlier init is kept, and
                // _StopRequested is reset only when a new one is created.
                if (_UpdateThread == null)
                {
                    _StopRequested = false;
                    _UpdateThread = new Thread(UpdateThreadFunction);
                    _UpdateThread.Priority = ThreadPriority.Lowest;
                    _UpdateThread.Start();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - startTimeStamp)); // duration around 1000ms
        }

        /// <summary>
        /// Reads every area in a fixed order and publishes each area that was read completely. A
        /// failed area read returns null and only that area is skipped; the others are still read.
        /// </summary>
        private void UpdateChannels()
        {
            try
            {
                // Update Values
                List<object> values = ReadArea(ObjectType.AnalogInput, _Property_RegCountAnalogInput);
                if (values != null)
                {
                    UpdateSPs(ObjectType.AnalogInput, values);
                }

                values = ReadArea(ObjectType.AnalogMerker, _Property_RegCountAnalogMerker);
                if (values != null)
                {
                    UpdateSPs(ObjectType.AnalogMerker, values);
                }

                values = ReadArea(ObjectType.AnalogOutput, _Property_RegCountAnalogOutput);
                if (values != null)
                {
                    UpdateSPs(ObjectType.AnalogOutput, values);
                }

                values = ReadArea(ObjectType.DigitalInput, _Property_RegCountDigitalInput);
                if (values != null)
                {
                    UpdateSPs(ObjectType.DigitalInput, values);
                }

                values = ReadArea(ObjectType.DigitalMerker, _Property_RegCountDigitalMerker);
                if (values != null)
                {
                    UpdateSPs(ObjectType.DigitalMerker, values);
                }
                values = ReadArea(ObjectType.DigitalOutput, _Property_RegCountDigitalOutput);
                if (values != null)
                {
                    UpdateSPs(ObjectType.DigitalOutput, values);
                }

                values = ReadArea(ObjectType.VariableBit, _Property_RegCountVariableBit);
                if (values != null)
                {
                    UpdateSPs(ObjectType.VariableBit, values);
                }

                values = ReadArea(ObjectType.VariableWord, _Property_RegCountVariableWord);
                if (values != null)
                {
                    UpdateSPs(ObjectType.VariableWord, values);
                }

            }
            catch (Exception ex)
            {
                PrintDebugSPMessage($"Error updating channels: " + ex.Message);
            }
            // Runs even when a read threw, because the catch above ends the try before this call,
            // so queued writes are still sent in this pass.
            PerformWriteRequests(false);
        }

        /// <summary>
        /// Collects the stored value of every register of a writable area, in register order, for
        /// WriteArea. Input areas return null, and so does any area with a register that has no
        /// stored value yet, so a send-all does not write unknown values to the device.
        /// </summary>
        private List<object> GetAllRegisterValues(ObjectType objectType)
        {
            List<object> values = new List<object>();
            List<int> listOfNumbers = new List<int>();
            Dictionary<int, RegisterInfo> stateDictionary = null;
            switch (objectType)
            {
                case ObjectType.AnalogInput:
                    // neglected, since currently not supported
                    break;
                case ObjectType.AnalogMerker:
                    stateDictionary = _RegisterStates_AnalogMerker;
                    break;
                case ObjectType.AnalogOutput:
                    stateDictionary = _RegisterStates_AnalogOutput;
                    break;
                case ObjectType.DigitalInput:
                    // neglected, since currently not supported;
                    break;
                case ObjectType.DigitalMerker:
                    stateDictionary = _RegisterStates_DigitalMerker;
                    break;
                case ObjectType.DigitalOutput:
                    stateDictionary = _RegisterStates_DigitalOutput;
                    break;
                case ObjectType.VariableWord:
                    stateDictionary = _RegisterStates_VariableWord;
                    break;
                case ObjectType.VariableBit:
                    stateDictionary = _RegisterStates_VariableBit;
                    break;

            }

            if (stateDictionary == null)
            {
                return null;
            }

            listOfNumbers = stateDictionary.Keys.ToList();
            listOfNumbers.Sort();  // Dictionary has no natural order (e.g. 0, 1, ..., F001, F002), here: (F001, F002, ... 0, 1)
            int registerCount = 0;
            foreach (int num in listOfNumbers)
            {
                try
                {
                    // get state
                    RegisterInfo state = stateDictionary[num];

                    // Null-Check
                    if (state.LastValueAsBoolOrUint16 == null)
                    {
                        return null;
                    }

                    // write values into the list for sending
                    if (state.Type == ObjectType.DigitalMerker || state.Type == ObjectType.DigitalOutput || state.Type == ObjectType.VariableBit)
                    {
                        // Bit areas pass the stored value as it is, a bool or a 0/1 word;
                        // WriteRegisters converts either with Convert.ToBoolean.
                        values.Add(state.LastValueAsBoolOrUint16);
                    }
                    else
                    {
                        // Word values are stored unsigned and turned back into short here, so
                        // 65534 becomes -2 and Convert.ToInt16 in WriteRegisters does not
                        // overflow.
                        values.Add(CastToSigned(state.LastValueAsBoolOrUint16));
                    }
                }
                catch
                {
                    return null;
                }
            }

            return values;
        }

        /// <summary>
        /// Publishes values that ReadArea read for one area, but only for registers whose value
        /// differs from the stored one. The list index equals the 0-based register number, so data
        /// must hold at least as many entries as the dictionary has keys, which ReadArea checks
        /// before it returns.
        /// </summary>
        private void UpdateSPs(ObjectType objectType, List<object> data)
        {
            // Nothing is published while stopping or while disconnected.
            if (_StopRequested || _Connected == false)
            {
                return;
            }

            Dictionary<int, RegisterInfo> dictToUse = GetStateListToUse(objectType);
            if (dictToUse == null)
            {
                return;
            }

            List<int> listOfNumbers = new List<int>();
            listOfNumbers = dictToUse.Keys.ToList();
            listOfNumbers.Sort();
            foreach (int num in listOfNumbers)
            {
                RegisterInfo state = dictToUse[num];
                try
                {
                    // A register is left alone while a write is pending, or when its last write
                    // happened after this read started. With a read started at tick 1000 and a
                    // write at tick 1050, the data read may still hold the old value, so
                    // publishing it would undo the write in the data points. The next read stamps
                    // a later start time, so the register is published again from then on.
                    if (state.WriteRequestPending == true || state.LastReadStartTimeStamp < state.LastWriteTimeStamp)
                    {
                        continue;
                    }

                    short[] dataToUse;
                    object value = null;
                    // Bool-Convertion
                    bool isBoolean = false;
                    int index = num;
                    object valueToUse = data[index];
                    // Bit areas have one boolean shared property per register; word areas have
                    // several views.
                    if (objectType == ObjectType.DigitalInput || objectType == ObjectType.DigitalMerker || objectType == ObjectType.DigitalOutput || objectType == ObjectType.VariableBit)
                    {
                        isBoolean = true;
                    }

                    // Update the CheckValue
                    bool hasValueChanged = false;
                    // The comparison value is the read value as an unsigned word: a short -2
                    // becomes 65534, and a bool becomes 0 or 1 through Convert.ToUInt16.
                    ushort newValue = Convert.ToUInt16(CastToUnsigned(valueToUse));
                    if (state.LastValueAsBoolOrUint16 == null || !state.LastValueAsBoolOrUint16.Equals((object)newValue))
                    {
                        hasValueChanged = true;
                    }

                    // Send Messages if value has changed
                    if (hasValueChanged)
                    {
                        if (isBoolean)
                        {
                            // A bit register's value is published as a boolean data point on its
                            // single shared property.
                            value = GetCastedValue(valueToUse, DataType.Bit);
                            string spName = HelperFunctions.GetSpName(state.Type, state.Number, "");
                            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                            if (sp != null)
                            {
                                sp.SendValue(value);
                            }
                        }
                        else
                        {
                            // UInt16
                            dataToUse = new short[1];
                            // The one raw short of this register is copied out, so ConvertValue
                            // can reinterpret it for each view.
                            Array.Copy(data.ToArray(), index, dataToUse, 0, 1);

                            // The unsigned reading, so a raw -2 gives 65534, is published on the
                            // main shared property.
                            valueToUse = ConvertValue(dataToUse, ModbusValueTypes.U_16bit);
                            value = GetCastedValue(valueToUse, DataType.UInt16);

                            UpdateSp(valueToUse, DataType.UInt16, "", state);

                            // Int16
                            valueToUse = ConvertValue(dataToUse, ModbusValueTypes.I_16bit);
                            value = GetCastedValue(valueToUse, DataType.Int16);

                            // The signed reading of the same word, -2 in that example.
                            UpdateSp(valueToUse, DataType.Int16, "Int16", state);

                            // HighByte
                            valueToUse = ConvertValue(dataToUse, ModbusValueTypes.U_16bit);
                            value = GetCastedValue(valueToUse, DataType.HighByte);

                            // HighByte and LowByte are split from the unsigned word by
                            // GetCastedValue, so 65534 gives 0xFF and 0xFE.
                            UpdateSp(valueToUse, DataType.HighByte, "HighByte", state);

                            // LowByte
                            valueToUse = ConvertValue(dataToUse, ModbusValueTypes.U_16bit);
                            value = GetCastedValue(valueToUse, DataType.LowByte);

                            UpdateSp(valueToUse, DataType.LowByte, "LowByte", state);

                            valueToUse = ConvertValue(dataToUse, ModbusValueTypes.U_16bit);
                            // This will update all the bit and byte values after the we have the Uint16 or Int16 value
                            UpdateBitAccessSps(HelperFunctions.GetSpNameWithoutDataType(state.Type, state.Number), 16, valueToUse, state.LastValueAsBoolOrUint16);
                        }

                        // Update the CheckValue
                        state.LastValueAsBoolOrUint16 = newValue;
                    }
                }
                catch (Exception ex)
                {
                    PrintDebugSPMessage($"Error updating SP { HelperFunctions.GetSpNameWithoutDataType(state.Type, state.Number)}: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Reinterprets an unsigned integer as the signed type of the same width, keeping the bit
        /// pattern in C#'s default unchecked context: ushort 65535 gives short -1 and byte 200
        /// gives sbyte -56. null stays null, and other types, including bool and signed ones, come
        /// back unchanged.
        /// </summary>
        private static object CastToSigned(object number)
        {
            if (number == null)
            {
                return null;
            }

            Type inputType = number.GetType();
            
            if (inputType == typeof(UInt32))
            {
                return (Int32)(UInt32)number;
            }
            
            if (inputType == typeof(UInt64))
            {
                return (Int64)(UInt64)number;
            }

            if (inputType == typeof(UInt16))
            {
                return (Int16)(UInt16)number;
            }
            
            if (inputType == typeof(Byte))
            {
                return (SByte)(Byte)number;
            }

            return number;
        }

        /// <summary>
        /// Inverse of CastToSigned: short -1 gives 65535 and sbyte -56 gives 200. null stays null,
        /// and other types, including bool and ushort, are returned unchanged.
        /// </summary>
        private static object CastToUnsigned(object number)
        {
            if ( number == null )
            {
                return null;
            }

            Type inputType = number.GetType();
            if ( inputType == typeof(Int32) )
            {
                return (UInt32)(Int32)number;
            }
            else if (inputType == typeof(Int64))
            {
                return (UInt64)(Int64)number;
            }
            else if (inputType == typeof(Int16))
            {
                return (UInt16)(Int16)number;
            }
            else if (inputType == typeof(SByte))
            {
                return (Byte)(SByte)number;
            }
            else
            {
                return number;
            }
        }

        /// <summary>
        /// Publishes the bits 0 to bitCount-1 of a word register that changed, each on its own
        /// boolean shared property. Both values are first made unsigned, so a negative short
        /// converts to ulong as its word, -1 as 65535, instead of making Convert.ToUInt64 throw.
        /// </summary>
        private void UpdateBitAccessSps(string spBaseName, int bitCount, object newValue, object oldValue)
        {
            try
            {
                // Input Coils
                if (bitCount > 0)
                {

                    object unsignedNewValue = CastToUnsigned(newValue);
                    object unsignedOldValue = CastToUnsigned(oldValue);
                    // Convert.ToUInt64 of null gives 0, and the null test below makes every bit
                    // count as changed for a first value.
                    ulong newBitValue = Convert.ToUInt64(unsignedNewValue);
                    ulong oldBitValue = Convert.ToUInt64(unsignedOldValue);

                    for (byte bitNumber = 0; bitNumber < bitCount; bitNumber++)
                    {
                        try
                        {
                            string spName = HelperFunctions.GetBitAccessChannelName(spBaseName, bitNumber);

                            bool oldValueBit = false;
                            bool newValueBit = false;
                            if ((oldBitValue & (1UL << bitNumber)) > 0)
                            {
                                oldValueBit = true;
                            }
                            if ((newBitValue & (1UL << bitNumber)) > 0)
                            {
                                newValueBit = true;
                            }

                            // Old 0x0005 and new 0x0004 differ only in bit 0, so only that bit's
                            // shared property receives false; the unchanged bit 2 is not sent.
                            if (oldValue == null || oldValueBit != newValueBit)
                            {
                                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                                DataPointBooleanValue bitValue = new DataPointBooleanValue(newValueBit);
                                if (sp != null)
                                {
                                    sp.SendValue(bitValue);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            PrintDebugSPMessage($"Error converting value for bit decomposer");
                        }
                    }
                }
            }
            catch
            {
                PrintDebugSPMessage($"Error during bit representation update.");
            }
        }

        /// <summary>
        /// Reads count values of one area by splitting the request into Modbus-sized runs and
        /// joining the results in order. It returns null when count is 0, when any run fails, or
        /// when fewer values than count arrive. The read start time is stamped on every register
        /// before the first request, which UpdateSPs compares with the write times.
        /// </summary>
        private List<object> ReadArea(ObjectType objectType, ushort count)
        {
            List<object> data = null;

            // Init
            bool isBoolean;
            ushort startAddress = 0;
            SetChannelsReadTimestamp(objectType);
            startAddress = GetStartAddress(objectType, out isBoolean);

            try
            {
                data = new List<object>();
                object valuesAll = null;

                // Abort here if no Values need to be read
                if (count == 0)
                {
                    // No registers configured for this area: nothing is read and the caller skips
                    // it; the start timestamps are already set.
                    return null;
                }

                // Do the Read
                List<object> valuesTotal = new List<object>();
                object valuesPerRun = null;

                ushort maxValuesPerRun = 0;
                switch (objectType)
                {
                    case ObjectType.AnalogInput:
                    case ObjectType.AnalogOutput:
                    case ObjectType.AnalogMerker:
                    case ObjectType.VariableWord:
                        maxValuesPerRun = 125; // Limit per function code is 125 for input / holding registers: Number of Input Registers: 0x0001 to 0x007D (125) ; Documentation in Modbus_Spec Page 12,
                        break;
                    case ObjectType.DigitalInput:
                    case ObjectType.DigitalOutput:
                    case ObjectType.DigitalMerker:
                    case ObjectType.VariableBit:
                        maxValuesPerRun = 2000; // Limit per function code is 2000 for discrete inputs and coils: Number of Input Registers: 0x0001 to 0x07D0 (2000); Documentation in Modbus_Spec Page 12,
                        break;
                }

                // The run count is the rounded-up quotient: 425 variable words with 125 per run
                // give 3 full runs plus 1 for the remaining 50, so runs of 125, 125, 125 and 50.
                ushort rest = (ushort)count;
                int runs = (int)count / maxValuesPerRun;
                if (count % maxValuesPerRun > 0)
                {
                    runs++;
                }

                for (ushort i = 1; i <= runs; ++i)
                {
                    try
                    {
                        // Each run starts maxValuesPerRun after the previous one: 0, 125, 250 and
                        // 375 for variable words, whose start address is 0.
                        ushort currentStartAddress = (ushort)(startAddress + ((i - 1) * maxValuesPerRun));
                        ushort currentLength = 0;

                        if (rest < maxValuesPerRun)
                        {
                            currentLength = rest;
                        }
                        else
                        {
                            currentLength = maxValuesPerRun;
                        }
                        rest -= currentLength;

                        if (currentLength == 0)
                        {
                            break;
                        }

                        valuesPerRun = ReadRegisters(objectType, currentStartAddress, currentLength);

                        if (valuesPerRun == null)
                        {
                            // One failed run discards the whole area, so a partly read area is
                            // never published.
                            return null;
                        }

                        Type type = valuesPerRun.GetType();

                        // Coil and discrete input reads give bool[], register reads give short[];
                        // each value is boxed into the joined list in order.
                        if (type == typeof(bool[]))
                        {
                            foreach (bool val in (bool[])valuesPerRun)
                            {
                                valuesTotal.Add(val);
                            }
                        }
                        else if (type == typeof(short[]))
                        {
                            foreach (short val in (short[])valuesPerRun)
                            {
                                valuesTotal.Add(val);
                            }
                        }
                    }
                    catch
                    {
                        PrintDebugSPMessage("ReadSingleArea() - Unexpected data array read from modbus.");
                        return null;
                    }
                }

                // Read
                valuesAll = valuesTotal.ToArray();

                // Write into Data
                if (valuesAll != null)
                {
                    foreach (object val in (object[])valuesAll)
                    {
                        data.Add(val);
                    }
                }

                // Error checking handling
                if (valuesAll == null || data.Count < count)
                {
                    PrintDebugSPMessage($"Unexpected data count (or null) during read.");
                    return null;
                }
            }

            catch
            {
                PrintDebugSPMessage($"Exception during read of memory area for objects of type " + objectType.ToString());
                data = null;
            }

            return data;
        }

        /// <summary>
        /// Returns the 0-based Modbus address of an area's first register and whether the area
        /// holds bits. The table values are 1-based and 1 is subtracted at the end, so the analog
        /// flags listed at 529 are read from address 528.
        /// </summary>
        private ushort GetStartAddress(ObjectType objectType, out bool isBoolean)
        {
            // Init
            ushort startAddress = 0;
            isBoolean = false;

            // Set the startadress in the PLC for the values and determine its types (bool or not)
            switch (objectType)
            {
                case ObjectType.AnalogInput:
                    isBoolean = false;
                    startAddress = 1;  // siehe Java-Code: private static final int[] ADR_ANALOG_INPUTS = { 1, 2, 3, 4, 5, 6, 7, 8 };
                    break;
                case ObjectType.AnalogMerker:
                    isBoolean = false;
                    startAddress = 529;  // siehe Java-Code: private static final int[] ADR_AM = { 529, 530, ... 592 };
                    break;
                case ObjectType.AnalogOutput:
                    isBoolean = false;
                    startAddress = 513;  // siehe Java-Code: private static final int[] ADR_AQ = { 513, 514, 515, 516, 517, 518, 519, 520 };
                    break;
                case ObjectType.DigitalInput:
                    isBoolean = true;
                    startAddress = 1;   // siehe Java-Code: private static final int[] ADR_DIGITAL_INPUTS = { 1, 2, ... 24 };
                    break;
                case ObjectType.DigitalMerker:
                    isBoolean = true;
                    startAddress = 8257; // siehe Java-Code: private static final int[] ADR_M = { 8257, 8258, ... 8320 };
                    break;
                case ObjectType.DigitalOutput:
                    isBoolean = true;
                    startAddress = 8193;  // siehe Java-Code: private static final int[] ADR_Q = { 8193, 8194, ... 8212 };
                    break;
                case ObjectType.VariableBit:
                    isBoolean = true;
                    startAddress = 1;
                    break;
                case ObjectType.VariableWord:
                    isBoolean = false;
                    startAddress = 1;
                    break;
            }

            // Modified due to different starting addresses
            startAddress -= 1;

            return startAddress;
        }

        /// <summary>
        /// Stamps one common tick on all registers of the area, since a single read covers all of
        /// them.
        /// </summary>
        private void SetChannelsReadTimestamp(ObjectType objectType)
        {
            Dictionary<int, RegisterInfo> dictToUse = GetStateListToUse(objectType);
            if (dictToUse != null)
            {
                int ts = Environment.TickCount;
                foreach (RegisterInfo info in dictToUse.Values)
                {
                    info.LastReadStartTimeStamp = ts;
                }
            }
        }

        /// <summary>
        /// Maps an area to its state dictionary; an unknown area gives null, which callers treat as
        /// nothing to do.
        /// </summary>
        private Dictionary<int, RegisterInfo> GetStateListToUse(ObjectType objectType)
        {
            Dictionary<int, RegisterInfo> result = null;
            switch (objectType)
            {
                case ObjectType.AnalogInput:
                    result = _RegisterStates_AnalogInput;
                    break;
                case ObjectType.AnalogMerker:
                    result = _RegisterStates_AnalogMerker;
                    break;
                case ObjectType.AnalogOutput:
                    result = _RegisterStates_AnalogOutput;
                    break;
                case ObjectType.DigitalInput:
                    result = _RegisterStates_DigitalInput;
                    break;
                case ObjectType.DigitalMerker:
                    result = _RegisterStates_DigitalMerker;
                    break;
                case ObjectType.DigitalOutput:
                    result = _RegisterStates_DigitalOutput;
                    break;
                case ObjectType.VariableBit:
                    result = _RegisterStates_VariableBit;
                    break;
                case ObjectType.VariableWord:
                    result = _RegisterStates_VariableWord;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Issues one Modbus read of count values with the function that fits the area: input
        /// registers for analog inputs, holding registers for analog flags, analog outputs and
        /// variable words, discrete inputs for digital inputs, and coils for the other bit areas.
        /// It returns the filled array, or null on any error.
        /// </summary>
        private object ReadRegisters(ObjectType objectType, ushort startAddress, ushort count)
        {
            object values = null;
            Sydefen.ComponentUtils.Modbus.Result result = Sydefen.ComponentUtils.Modbus.Result.NOERROR;
            // Both buffers are allocated so each branch can pass the array type its wrapper call
            // expects; only one of them is returned.
            bool[] valuesB = new bool[count];
            short[] valuesS = new short[count];

            try
            {
                switch (objectType)
                {
                    case ObjectType.AnalogInput:
                        result = _ModbusControl.ReadInputRegisters(
                            (byte)_Property_DeviceId, startAddress, count,
                            valuesS);
                        values = valuesS;
                        break;
                    case ObjectType.AnalogMerker:
                    case ObjectType.AnalogOutput:
                    case ObjectType.VariableWord:
                        result = _ModbusControl.ReadHoldingRegisters(
                            (byte)_Property_DeviceId, startAddress, count,
                            valuesS);
                        values = valuesS;
                        break;
                    case ObjectType.DigitalInput:
                        result = _ModbusControl.ReadDiscreteInputs(
                           (byte)_Property_DeviceId, startAddress, count,
                           valuesB);
                        values = valuesB;
                        break;
                    case ObjectType.DigitalMerker:
                    case ObjectType.DigitalOutput:
                    case ObjectType.VariableBit:
                        result = _ModbusControl.ReadCoils(
                           (byte)_Property_DeviceId, startAddress, count,
                           valuesB);
                        values = valuesB;

                        break;
                }
            }
            catch (Exception ex)
            {
                PrintDebugSPMessage("ReadRegisters() Exception: " + ex.Message);
                // An exception closes the connection, so the next due read or send reopens it
                // through CheckAndReenableConnection.
                ModbusClose();
                return null;
            }

            switch (result)
            {
                case Sydefen.ComponentUtils.Modbus.Result.NOERROR:
                    break;

                case Sydefen.ComponentUtils.Modbus.Result.INVALID_RESPONSE:
                case Sydefen.ComponentUtils.Modbus.Result.INCORRECT_TRANSACTION_ID:
                case Sydefen.ComponentUtils.Modbus.Result.CONNECTION_ERROR:
                case Sydefen.ComponentUtils.Modbus.Result.SOCKET_ERROR:
                case Sydefen.ComponentUtils.Modbus.Result.CONNECTION_CLOSED:
                    // Error received, but continue
                    SimpleTrace.Error("Siemens LOGO! - ReadRegisters() Error (address=" + startAddress.ToString() + " count=" + count.ToString() + "): " + result);
                    PrintDebugSPMessage("ReadRegisters() Error reading channel (address=" + startAddress.ToString() + " count=" + count.ToString() + "): " + result);
                    // Transport-level errors close the connection, so the next due pass reopens
                    // it.
                    ModbusClose();
                    return null;

                // No device response within Timeoutspanne
                case Sydefen.ComponentUtils.Modbus.Result.RESPONSE_TIMEOUT:
                    SimpleTrace.Error("Siemens LOGO! ResponseTimeout reading register (address=" + startAddress.ToString() + " count=" + count.ToString() + " (maybe register with the given address does not exist)");
                    PrintDebugSPMessage("ReadRegisters() ResponseTimeout reading register (address=" + startAddress.ToString() + " count=" + count.ToString() + " (maybe register with the given address does not exist)");
                    // A timeout returns null but leaves the connection open.
                    return null;

                default:
                    SimpleTrace.Error("SiemensLogo: Other Read Error: " + result);
                    PrintDebugSPMessage("ReadRegisters() Other Read Error: " + result);
                    return null;
            }

            // Normal way: return values
            return values;
        }

        /// <summary>
        /// Writes a complete area of adresses to the device.
        /// </summary>
        /// <param name="objectType">The area to write to.</param>
        /// <param name="data">The whole data list for all adresses of the object type.</param>
        /// <returns>True on success.</returns>
        private bool WriteArea(ObjectType objectType, List<object> data)
        {
            // Initialising data
            bool totalSuccess = true;
            // data holds one value per register, starting at register 0, as built by
            // GetAllRegisterValues.
            ushort count = (ushort)data.Count;

            // Shortcut for 0
            if (count == 0)
            {
                return true;
            }

            // Set the startadress in the PLC for the values and determine its types (bool or not)
            bool isBoolean = false;
            int startAddress = GetStartAddress(objectType, out isBoolean);
           
            // Do the actual writing; maxValuesPerRun is restricted by functioncode
            // Input Registers/HoldingRegisters: Number of Input Registers: 0x0001 to 0x007D (125); Documentation in Modbus_Spec Page 12
            // Discrete Inputs/Coils: Number of Input Registers: 0x0001 to 0x07D0 (2000); Documentation in Modbus_Spec Page 12
            ushort maxValuesPerRun = 0;
            switch (objectType)
            {
                case ObjectType.AnalogInput:
                case ObjectType.AnalogOutput:
                case ObjectType.AnalogMerker:
                case ObjectType.VariableWord:
                    maxValuesPerRun = 123; // Limit per function code is 123 for multiple register writing
                    break;
                case ObjectType.DigitalInput:
                case ObjectType.DigitalOutput:
                case ObjectType.DigitalMerker:
                case ObjectType.VariableBit:
                    maxValuesPerRun = 1968; // Limit per function code is 1968 for multiple coil writing
                    break;
            }

            // The plan always has one run more than the number of full blocks. 425 words with 123
            // per run give 4 runs of 123, 123, 123 and 56, while exactly 246 gives 3 runs whose
            // last has length 0, which WriteRegisters returns true for.
            ushort rest = (ushort)data.Count;
            // calculate how often reading is needed (divide by max values per Modbus spec)
            int runs = (int)(ushort)data.Count / maxValuesPerRun + 1;
            for (ushort i = 1; i <= runs; ++i)
            {
                ushort currentStartAddress = (ushort)(startAddress + ((i - 1) * maxValuesPerRun));
                ushort currentLength = 0;

                if (rest < maxValuesPerRun)
                {
                    currentLength = rest;
                }
                else
                {
                    currentLength = maxValuesPerRun;
                }
                rest -= currentLength;

                List<object> valuesPerRun = new List<object>();
                int start = (i - 1) * maxValuesPerRun;
                // The slice offset in data advances by the same step as the address, so register k
                // of the area is written at startAddress plus k.
                valuesPerRun = data.GetRange(start, currentLength);

                if (!WriteRegisters(objectType, currentStartAddress, valuesPerRun))
                {
                    totalSuccess = false;
                }
            }

            // The device now holds the values of the whole area, so reads resume for registers
            // whose write waited for this send.
            if (totalSuccess)
            {
                foreach (RegisterInfo info in GetStateListToUse(objectType).Values)
                {
                    info.WriteRequestPending = false;
                }
            }

            return totalSuccess;
        }

        /// <summary>
        /// Writes a list of registers/coils to the device.
        /// No check of maximum block length and starting address is done at this method.
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="startAddress"></param>
        /// <param name="data"></param>
        /// <returns>bool, true = Modbus writing succeed, false = Modbus writing failed</returns>
        private bool WriteRegisters(ObjectType objectType, ushort startAddress, List<object> data)
        {
            if (data.Count == 0)
            {
                return true;
            }

            Sydefen.ComponentUtils.Modbus.Result result = Sydefen.ComponentUtils.Modbus.Result.NOERROR;
            int count = 0;
            bool isBoolean = false;

            // Handler for Exceptions of "modbus.WriteMultipleRegisters" and "modbus.WriteMultipleCoils"
            // Input: Objecttype (e.g. analog) and startAddress      
            try
            {
                // Only writable areas have a case. For any other area the result stays NOERROR, so
                // nothing is sent and true is returned.
                switch (objectType)
                {
                    case ObjectType.AnalogOutput:
                    case ObjectType.AnalogMerker:
                    case ObjectType.VariableWord:

                        // Cast each Object to a short, insert into List
                        List<short> dataShortList = new List<short>();
                        foreach (object val in data)
                        {
                            // Values must fit a short; GetAllRegisterValues supplies word values
                            // already converted to signed.
                            dataShortList.Add(Convert.ToInt16(val));
                        }

                        count = dataShortList.Count;
                        result = _ModbusControl.WriteMultipleRegisters((byte)_Property_DeviceId, startAddress, (ushort)count, dataShortList.ToArray());
                        break;

                    case ObjectType.DigitalMerker:
                    case ObjectType.DigitalOutput:
                    case ObjectType.VariableBit:

                        // Cast each Object to a boolean, insert into List
                        List<bool> dataBoolList = new List<bool>();
                        foreach (object val in data)
                        {
                            // Convert.ToBoolean accepts bools as well as 0/1 numbers.
                            dataBoolList.Add(Convert.ToBoolean(val));
                        }

                        count = dataBoolList.Count;
                        result = _ModbusControl.WriteMultipleCoils((byte)_Property_DeviceId, startAddress, (ushort)count, dataBoolList.ToArray());
                        break;
                }
            }
            // Catch OverflowException & InvalidCastException
            catch (Exception ex)
            {
                PrintDebugSPMessage("WriteRegisters() Exception: " + ex.Message);
                ModbusClose();
                return false;
            }

            switch (result)
            {
                case Sydefen.ComponentUtils.Modbus.Result.NOERROR:
                    break;

                case Sydefen.ComponentUtils.Modbus.Result.INVALID_RESPONSE:
                case Sydefen.ComponentUtils.Modbus.Result.INCORRECT_TRANSACTION_ID:
                case Sydefen.ComponentUtils.Modbus.Result.CONNECTION_ERROR:
                case Sydefen.ComponentUtils.Modbus.Result.SOCKET_ERROR:
                case Sydefen.ComponentUtils.Modbus.Result.CONNECTION_CLOSED:
                    SimpleTrace.Error("Siemens LOGO! - WriteRegisters() Error (address=" + startAddress.ToString() + " count=" + count.ToString() + "): " + result);
                    PrintDebugSPMessage("WriteRegisters() Error writing registers (address=" + startAddress.ToString() + " count=" + count.ToString() + "): " + result);
                    // Transport errors close the connection, as on the read side.
                    ModbusClose();
                    return false;

                // No device response within Timeoutspanne
                case Sydefen.ComponentUtils.Modbus.Result.RESPONSE_TIMEOUT:
                    SimpleTrace.Error("Siemens LOGO! ResponseTimeout writing register (address=" + startAddress.ToString() + " count=" + count.ToString() + " (maybe register with the given address does not exist)");
                    PrintDebugSPMessage("WriteRegisters() ResponseTimeout writing register (address=" + startAddress.ToString() + " count=" + count.ToString() + " (maybe register with the given address does not exist)");
                    return false;

                default:
                    SimpleTrace.Error("SiemensLogo: Other Read Error: " + result);
                    PrintDebugSPMessage("WriteRegisters() Other Write Error: " + result);
                    return false;
            }

            // Normal way: return true => Writing accepted
            return true;
        }


        /// <summary>
        /// Performs the write requests from the write queue.
        /// Used in thread and directly to send data to the device onSP change
        /// </summary>
        /// <param name="performCyclicSending">bool, triggers cyclic sending of complete memory</param>
        private void PerformWriteRequests(bool performCyclicSending)
        {
            Sydefen.ComponentUtils.Modbus.Result retVal = Sydefen.ComponentUtils.Modbus.Result.NOERROR;
            // The whole method runs under the queue lock, so calls from a handler thread and from
            // the update thread never run at the same time.
            lock (lockWriteList)
            {
                // Take requests from the queue and send values to the device (all in one write command)
                try
                {
                    ModbusWriteRequest r = null;
                    // Requests are sent in arrival order, one Modbus write per register.
                    while (_WriteRequests.Count > 0)
                    {
                        r = _WriteRequests.Dequeue();

                        // Recover data sniplet location
                        bool isBoolean;
                        string type = "other";
                        // The device address is the area start plus the 0-based register number,
                        // so analog output register 2 is written at 512 + 2 = 514.
                        uint adr = (uint)GetStartAddress(r.registerInfo.Type, out isBoolean) + r.registerInfo.Number;

                        // Send Command, send modbus command
                        try
                        {
                            switch (r.registerInfo.Type)
                            {
                                case ObjectType.DigitalMerker:
                                case ObjectType.DigitalOutput:
                                case ObjectType.VariableBit:
                                    type = "Coil";
                                    // Bit areas use single-coil writes and word areas
                                    // single-register writes; the value must convert to bool or to
                                    // short.
                                    retVal = _ModbusControl.WriteSingleCoil((byte)_Property_DeviceId, (ushort)adr, Convert.ToBoolean(r.value));
                                    break;
                                case ObjectType.AnalogMerker:
                                case ObjectType.AnalogOutput:
                                case ObjectType.VariableWord:
                                    type = "HoldingRegister";
                                    retVal = _ModbusControl.WriteSingleRegister((byte)_Property_DeviceId, (ushort)adr, Convert.ToInt16(r.value));
                                    break;
                            }
                        }
                        catch (FormatException ex)
                        {
                            PrintDebugSPMessage("PerformWriteRequests() Exception during value conversion: " + ex.Message);
                            // A value that cannot be converted skips only this request, and the
                            // next one is still sent.
                            continue;
                        }
                        catch (InvalidCastException ex)
                        {
                            PrintDebugSPMessage("PerformWriteRequests() Exception during value conversion: " + ex.Message);
                            continue;
                        }
                        catch (OverflowException ex)
                        {
                            PrintDebugSPMessage("PerformWriteRequests() Exception during value conversion: " + ex.Message);
                            continue;
                        }
                        catch (Exception ex)
                        {
                            PrintDebugSPMessage("PerformWriteRequests() Exception during write of " + r.value?.ToString() + " of register " + type + "-" + r.registerInfo.Type.ToString() + 
                                                " - " + r.registerInfo.Number.ToString() + " at address " + adr.ToString() + " (close component): " + Environment.NewLine + ex.Message);
                            ModbusClose();
                            // Any other failure closes the connection and leaves the loop, so the
                            // remaining requests stay queued for a later call.
                            break;
                        }

                        // Once a write was attempted without an exception, the register is
                        // released for reads again, whatever the result code says.
                        r.registerInfo.WriteRequestPending = false;

                        // Workaround for value==null
                        string valueStr = "";
                        if (r.value != null)
                        {
                            valueStr = r.value.ToString();
                        }

                        if (retVal == Sydefen.ComponentUtils.Modbus.Result.NOERROR)
                        {
                            PrintDebugSPMessage("PerformWriteRequests() Succeed writing register (register = " + type + "-" + r.registerInfo.Type.ToString() + 
                                                " address=" + adr.ToString() + " value=" + valueStr + ")");
                        }
                        else if ((retVal == Sydefen.ComponentUtils.Modbus.Result.INVALID_RESPONSE || retVal == Sydefen.ComponentUtils.Modbus.Result.INCORRECT_TRANSACTION_ID
                                  || retVal == Sydefen.ComponentUtils.Modbus.Result.CONNECTION_ERROR || retVal == Sydefen.ComponentUtils.Modbus.Result.SOCKET_ERROR
                                  || retVal == Sydefen.ComponentUtils.Modbus.Result.CONNECTION_CLOSED))
                        {
                            SimpleTrace.Error("Modbus TCP - PerformWriteRequests() Error (register = " + type + "-" + r.registerInfo.Type.ToString() + " address=" + adr.ToString() + " value=" + valueStr + "): " + retVal);
                            PrintDebugSPMessage("PerformWriteRequests() Error writing channel (register = " + type + "-" + r.registerInfo.Type.ToString() + " address=" + adr.ToString() + " value=" + valueStr + "): " + retVal);
                            ModbusClose();
                        }
                        else if (retVal == Sydefen.ComponentUtils.Modbus.Result.RESPONSE_TIMEOUT)
                        {
                            SimpleTrace.Error("Siemens LOGO! PerformWriteRequests() ResponseTimeout writing register (register = " + type + "-" + r.registerInfo.Type.ToString() + " address=" + adr.ToString() + " value=" + valueStr + " (maybe register with the given address does not exist)");
                            PrintDebugSPMessage("PerformWriteRequests() ResponseTimeout writing register (register = " + type + "-" + r.registerInfo.Type.ToString() + " address=" + adr.ToString() + " value=" + valueStr + " (maybe register with the given address does not exist)");
                        }
                        else
                        {
                            PrintDebugSPMessage("PerformWriteRequests() other error writing register (register = " + type + "-" + r.registerInfo.Type.ToString() + " address=" + adr.ToString() + " value=" + valueStr + ")");
                        }
                    }

                    // If cyclicSending = TRUE, then it will send all the values array by array (in one write command)
                    // if cyclicSending = FALSE, then it will send "only" ausstehende Requests
                    if (performCyclicSending)
                    {
                        // A send-all writes each writable area from the stored values. An area
                        // with any register still unknown is skipped, and the others are still
                        // written.
                        List<object> values = new List<object>();
                        bool success = false;

                        // AnalogMerker to BaseObjectType
                        values = GetAllRegisterValues(ObjectType.AnalogMerker);
                        if (values != null)
                        {
                            success = WriteArea(ObjectType.AnalogMerker, values);
                        }
                        else
                        {
                            PrintDebugSPMessage("At least one of the data points has an unknown value. Don't perform WriteAll to avoid overwriting data on the logo.");
                        }

                        // AnalogOutput to BaseObjectType
                        values = GetAllRegisterValues(ObjectType.AnalogOutput);
                        if (values != null)
                        {
                            success = WriteArea(ObjectType.AnalogOutput, values);
                        }
                        else
                        {
                            PrintDebugSPMessage("At least one of the data points has an unknown value. Don't perform WriteAll to avoid overwriting data on the logo.");
                        }

                        // DigitalMerker to BaseObjectType
                        values = GetAllRegisterValues(ObjectType.DigitalMerker);
                        if (values != null)
                        {
                            success = WriteArea(ObjectType.DigitalMerker, values);
                        }
                        else
                        {
                            PrintDebugSPMessage("At least one of the data points has an unknown value. Don't perform WriteAll to avoid overwriting data on the logo.");
                        }

                        // DigitalOutput to BaseObjectType
                        values = GetAllRegisterValues(ObjectType.DigitalOutput);
                        if (values != null)
                        {
                            success = WriteArea(ObjectType.DigitalOutput, values);
                        }
                        else
                        {
                            PrintDebugSPMessage("At least one of the data points has an unknown value. Don't perform WriteAll to avoid overwriting data on the logo.");
                        }

                        // VariableBit to BaseObjectType
                        values = GetAllRegisterValues(ObjectType.VariableBit);
                        if (values != null)
                        {
                            success = WriteArea(ObjectType.VariableBit, values);
                        }
                        else
                        {
                            PrintDebugSPMessage("At least one of the data points has an unknown value. Don't perform WriteAll to avoid overwriting data on the logo.");
                        }

                        // VariableWord to BaseObjectType
                        values = GetAllRegisterValues(ObjectType.VariableWord);
                        if (values != null)
                        {
                            success = WriteArea(ObjectType.VariableWord, values);
                        }
                        else
                        {
                            PrintDebugSPMessage("At least one of the data points has an unknown value. Don't perform WriteAll to avoid overwriting data on the logo.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Unknown Siemens LOGO! PerformWriteRequests() Exception. " + ex.Message);
                    PrintDebugSPMessage("Unknown PerformWriteRequests() Exception: " + ex.Message);
                    ModbusClose();
                }
            }
        }


        /// <summary>
        /// Prefixes each message with the local long date and time and publishes it on the debug
        /// shared property.
        /// </summary>
        private void PrintDebugSPMessage(string message)
        {
            _SPOutDebug.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + " " + message);
        }

        /// <summary>
        /// Wraps a raw value in the data point type of a view. Bit requires a boxed bool. The byte
        /// views take the upper or lower 8 bits of the value read as a 16-bit word, so 0x12AB gives
        /// 0x12 and 0xAB. Views not listed return the value unchanged.
        /// </summary>
        private object GetCastedValue(object value, DataType type)
        {
            object task = null;
            switch (type)
            {
                case DataType.Bit:
                    task = new DataPointBooleanValue((bool)value);
                    break;
                case DataType.HighByte:
                    byte valueHighByte = (byte)(Convert.ToUInt16(value) >> 8);
                    task = new DataPoint8BitUnsignedValue(Convert.ToByte(valueHighByte));
                    break;
                case DataType.LowByte:
                    byte valueLowByte = (byte)(Convert.ToUInt16(value) & 0xff);
                    task = new DataPoint8BitUnsignedValue(Convert.ToByte(valueLowByte));
                    break;
                case DataType.UInt16:
                    task = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(value));
                    break;
                case DataType.Int16:
                    task = new DataPoint2OctetSignedValue(Convert.ToInt16(value));
                    break;
                default:
                    task = value;
                    break;
            }
            return task;
        }

        /// <summary>
        /// Reinterprets Modbus registers as a value of the given type. Each short is split into its
        /// high and low byte in big-endian order, then the bytes are rearranged for BitConverter,
        /// which reads in the machine's byte order. Only U_16bit and I_16bit are used in this
        /// class; a byte count that does not fit the type is traced and leaves the plain object.
        /// </summary>
        private object ConvertValue(short[] data, ModbusValueTypes dataType)
        {
            object value = new object();

            // Byte[] rausholen
            byte[] toParse = new byte[data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                // A register of -2 (0xFFFE) becomes the bytes 0xFF, 0xFE.
                toParse[i * 2] = (byte)((data[i] & 0xFF00) >> 8);
                toParse[i * 2 + 1] = (byte)(data[i] & 0xFF);
            }

            switch (dataType)
            {
                case ModbusValueTypes.STRING:
                    //
                    // Must be size * 2 to transfer all bytes int16 -> byte
                    //
                    byte[] swaped = new byte[toParse.Length];
                    // Swaps the two bytes of every register, so 0x41, 0x42 becomes 0x42, 0x41,
                    // then cuts at the first zero byte before decoding as UTF-8.
                    for (int i = 1; i <= toParse.Length; i++)
                    {
                        if ((i % 2) > 0)
                        {
                            swaped[i - 1] = toParse[i];
                        }
                        else
                        {
                            swaped[i - 1] = toParse[i - 2];
                        }
                    }

                    // Estimate the final length by the terminating 0
                    int zeroTerminator = 0;
                    for (int i = 0; i < swaped.Length; i++)
                    {
                        if (swaped[i] == 0)
                        {
                            zeroTerminator = i;
                            break;
                        }
                    }

                    // Resize array to the terminating length - i == length
                    Array.Resize(ref swaped, zeroTerminator);
                    value = Encoding.UTF8.GetString(swaped);
                    break;

                case ModbusValueTypes.UINT8:
                case ModbusValueTypes.HB_U_16bit:
                    // Takes the second byte, the low-order byte of the first register.
                    value = Convert.ToByte(toParse[1]);
                    break;

                case ModbusValueTypes.HB_I_16bit:
                    try
                    {
                        value = Convert.ToSByte((sbyte)toParse[1]);
                    }
                    catch (Exception)
                    { }
                    break;

                case ModbusValueTypes.I_16bit:
                case ModbusValueTypes.U_16bit:
                    if (toParse.Length != 2)
                    {
                        SimpleTrace.Error("Siemens LOGO!: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Reversing gives the order BitConverter expects on a little-endian
                        // machine: 0xFF, 0xFE becomes 0xFE, 0xFF, which reads as 65534 unsigned or
                        // -2 signed.
                        Array.Reverse(toParse);
                        if (dataType == ModbusValueTypes.I_16bit)
                        {
                            value = BitConverter.ToInt16(toParse, 0);
                        }
                        else
                        {
                            value = BitConverter.ToUInt16(toParse, 0);
                        }
                    }
                    break;

                case ModbusValueTypes.INT16SWITCH:
                case ModbusValueTypes.UINT16SWITCH:
                    if (toParse.Length != 2)
                    {
                        SimpleTrace.Error("Siemens LOGO!: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        if (dataType == ModbusValueTypes.INT16SWITCH)
                        {
                            // No reversal, so the bytes are read in the order received: 0x12, 0x34
                            // reads as 0x3412 on a little-endian machine.
                            value = BitConverter.ToInt16(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.UINT16SWITCH)
                        {
                            value = BitConverter.ToUInt16(toParse, 0);
                        }
                    }
                    break;

                //
                // 32Bit, Normal Big Endian: 012|3
                //
                case ModbusValueTypes.I_32bit:
                case ModbusValueTypes.U_32bit:
                case ModbusValueTypes.FLOAT32:
                    if (toParse.Length != 4)
                    {
                        SimpleTrace.Error("Siemens LOGO!: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Registers 0x1234 and 0x5678 give bytes 12 34 56 78, reversed to 78 56 34
                        // 12, which read as 0x12345678 on a little-endian machine.
                        Array.Reverse(toParse);
                        if (dataType == ModbusValueTypes.I_32bit)
                        {
                            value = BitConverter.ToInt32(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.U_32bit)
                        {
                            value = BitConverter.ToUInt32(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.FLOAT32)
                        {
                            value = BitConverter.ToSingle(toParse, 0);
                        }
                    }
                    break;

                //
                // 32Bit, SwitchBlockEndian: 1|032|3
                //
                case ModbusValueTypes.I_32bitSBE:
                case ModbusValueTypes.U_32bitSBE:
                case ModbusValueTypes.FLOAT_32bitSBE:
                    if (toParse.Length != 4)
                    {
                        SimpleTrace.Error("Siemens LOGO!: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Unreversed, the same bytes 12 34 56 78 read as 0x78563412.
                        if (dataType == ModbusValueTypes.I_32bitSBE)
                        {
                            value = BitConverter.ToInt32(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.U_32bitSBE)
                        {
                            value = BitConverter.ToUInt32(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.FLOAT_32bitSBE)
                        {
                            value = BitConverter.ToSingle(toParse, 0);
                        }
                    }
                    break;

                //
                // 32 Bit, ByteSwap: 2|103|2
                //
                case ModbusValueTypes.I_32bitBS:
                case ModbusValueTypes.U_32bitBS:
                case ModbusValueTypes.FLOAT_32bitBS:
                    if (toParse.Length != 4)
                    {
                        SimpleTrace.Error("Siemens LOGO!: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Each register's bytes are swapped and then the whole array reversed, so
                        // 12 34 56 78 becomes 56 78 12 34 and reads as 0x34127856.
                        Array.Reverse(toParse, 0, 2);
                        Array.Reverse(toParse, 2, 2);
                        Array.Reverse(toParse);
                        if (dataType == ModbusValueTypes.I_32bitBS)
                        {
                            value = BitConverter.ToInt32(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.U_32bitBS)
                        {
                            value = BitConverter.ToUInt32(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.FLOAT_32bitBS)
                        {
                            value = BitConverter.ToSingle(toParse, 0);
                        }
                    }
                    break;

                //
                // 32Bit ByteSwitchBlockEndian: 3210
                //
                case ModbusValueTypes.I_32bitBSBE:
                case ModbusValueTypes.U_32bitBSBE:
                case ModbusValueTypes.FLOAT_32bitBSBE:
                    if (toParse.Length != 4)
                    {
                        SimpleTrace.Error("Siemens LOGO!: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Reverse, swap each pair, reverse again: this swaps the bytes inside each
                        // register and keeps the register order, so 12 34 56 78 ends as 34 12 78
                        // 56 and reads as 0x56781234.
                        Array.Reverse(toParse);
                        Array.Reverse(toParse, 0, 2);
                        Array.Reverse(toParse, 2, 2);
                        Array.Reverse(toParse);
                        if (dataType == ModbusValueTypes.I_32bitBSBE)
                        {
                            value = BitConverter.ToInt32(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.U_32bitBSBE)
                        {
                            value = BitConverter.ToUInt32(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.FLOAT_32bitBSBE)
                        {
                            value = BitConverter.ToSingle(toParse, 0);
                        }
                    }
                    break;

                //
                // 64Bit, Normal Endian: 12345678
                //
                case ModbusValueTypes.I_64bit:
                case ModbusValueTypes.U_64bit:
                case ModbusValueTypes.D_64bit:
                    if (toParse.Length != 8)
                    {
                        SimpleTrace.Error("Siemens LOGO!: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Same as the normal 32-bit case with eight bytes: reversing them all
                        // reads the four registers as one big-endian value.
                        Array.Reverse(toParse);
                        if (dataType == ModbusValueTypes.I_64bit)
                        {
                            value = BitConverter.ToInt64(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.U_64bit)
                        {
                            value = BitConverter.ToUInt64(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.D_64bit)
                        {
                            value = BitConverter.ToDouble(toParse, 0);
                        }
                    }
                    break;

                //
                // 64Bit, SwitchBlockEnd: 87654321
                //
                case ModbusValueTypes.I_64bitBSE:
                case ModbusValueTypes.U_64bitBSE:
                case ModbusValueTypes.D_64bitBSE:
                    if (toParse.Length != 8)
                    {
                        SimpleTrace.Error("Siemens LOGO!: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // No reordering: the eight bytes are read in the order received.
                        if (dataType == ModbusValueTypes.I_64bitBSE)
                        {
                            value = BitConverter.ToInt64(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.U_64bitBSE)
                        {
                            value = BitConverter.ToUInt64(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.D_64bitBSE)
                        {
                            value = BitConverter.ToDouble(toParse, 0);
                        }
                    }
                    break;

                //
                // 64Bit, ByteSwap: 2143658
                //
                case ModbusValueTypes.I_64bitBS:
                case ModbusValueTypes.U_64bitBS:
                case ModbusValueTypes.D_64bitBS:
                    if (toParse.Length != 8)
                    {
                        SimpleTrace.Error("Siemens LOGO!: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Every register's byte pair is swapped before the full reversal, as in
                        // the 32-bit byte-swap case.
                        Array.Reverse(toParse, 0, 2);
                        Array.Reverse(toParse, 2, 2);
                        Array.Reverse(toParse, 4, 2);
                        Array.Reverse(toParse, 6, 2);
                        Array.Reverse(toParse);
                        if (dataType == ModbusValueTypes.I_64bitBS)
                        {
                            value = BitConverter.ToInt64(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.U_64bitBS)
                        {
                            value = BitConverter.ToUInt64(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.D_64bitBS)
                        {
                            value = BitConverter.ToDouble(toParse, 0);
                        }
                    }
                    break;

                //
                // 64Bit, ByteSwap&SwitchBlockEnd: 78563412
                //
                case ModbusValueTypes.I_64bitBSBE:
                case ModbusValueTypes.U_64bitBSBE:
                case ModbusValueTypes.D_64bitBSBE:
                    if (toParse.Length != 8)
                    {
                        SimpleTrace.Error("Siemens LOGO!: ConvertValue() wrong number of bytes received.");
                    }
                    else
                    {
                        // Net effect as in the 32-bit case: bytes are swapped inside each of the
                        // four registers and the register order stays as read.
                        Array.Reverse(toParse);
                        Array.Reverse(toParse, 0, 2);
                        Array.Reverse(toParse, 2, 2);
                        Array.Reverse(toParse, 4, 2);
                        Array.Reverse(toParse, 6, 2);
                        Array.Reverse(toParse);
                        if (dataType == ModbusValueTypes.I_64bitBSBE)
                        {
                            value = BitConverter.ToInt64(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.U_64bitBSBE)
                        {
                            value = BitConverter.ToUInt64(toParse, 0);
                        }
                        else if (dataType == ModbusValueTypes.D_64bitBSBE)
                        {
                            value = BitConverter.ToDouble(toParse, 0);
                        }
                    }
                    break;
            }

            return value;
        }
        #endregion

        #region Update Thread

        /// <summary>
        /// Function that will be used for the update thread.
        /// </summary>
        public void UpdateThreadFunction()
        {
            DateTime testTime = DateTime.Now;
            // The first-run flags start true, so with cyclic reading or sending on, the first pass
            // tries a full read and send at once. Afterwards each flag is set again once its
            // interval has passed.
            bool firstRunUpdateAll = true;
            bool firstRunSendAll = true;
            int TimeToUpdateAll = Environment.TickCount;
            int TimeToSendAll = Environment.TickCount;
            // Each pass does a full read if due or requested, then a send-all if due or requested,
            // otherwise only the queued writes, then the interval checks, then a 100 ms sleep
            // during which _UpdateThreadWorking is false.
            while ( !_StopRequested )
            {
                _UpdateThreadWorking = true;
                try
                {
                    int timeout;
                    // Check if complete update is required
                    if ((_CyclicUpdate && firstRunUpdateAll) || (_ManualChannelReadRequested))
                    {
                        // The connection is reopened here if needed. If that fails, the read is
                        // skipped but the timer still restarts, so the next attempt waits a full
                        // interval.
                        if (CheckAndReenableConnection())
                        {
                            try
                            {
                                UpdateChannels();
                            }
                            catch (Exception ex)
                            {
                                SimpleTrace.Error("Siemens LOGO! UpdateThreadFunction() Exception receiving all channels: " + ex.Message);
                            }
                        }
                        // The manual request is consumed even when the connection could not be
                        // opened.
                        _ManualChannelReadRequested = false;
                        TimeToUpdateAll = Environment.TickCount;
                        firstRunUpdateAll = false;
                    }

                    // Check if send all is required
                    if ((_CyclicSend && firstRunSendAll) || (_ManualChannelSendRequested))
                    {
                        if (CheckAndReenableConnection())
                        {
                            try
                            {
                                PerformWriteRequests(true);
                            }
                            catch ( Exception ex )
                            {
                                SimpleTrace.Error("Siemens LOGO! UpdateThreadFunction() Exception sending all channels: " + ex.Message);
                                PrintDebugSPMessage($"Error sending all channels");
                            }
                        }
                        _ManualChannelSendRequested = false;
                        TimeToSendAll = Environment.TickCount;
                        firstRunSendAll = false;
                    }
                    else
                    {
                        // Perform write Requests from the queue
                        // Some kind of double handling.....
                        PerformWriteRequests(false);
                    }

                    // Check if next Timeout is due
                    timeout = _CyclicUpdateDelay*1000;
                    // The delay in seconds becomes milliseconds with a 300 ms floor: 5 gives 5000
                    // ms and 0 gives 300 ms. The send interval below is handled the same way.
                    if ( timeout < 300)
                    {
                        timeout = 300;
                    }
                    if (TimeFunctions.IsTimeoutEllapsed(TimeToUpdateAll, timeout))
                    {
                        firstRunUpdateAll = true;
                    }

                    // Check if next Timeout is due
                    timeout = _CyclicSendDelay*1000;
                    if ( timeout < 300)
                    {
                        timeout = 300;
                    }
                    if (TimeFunctions.IsTimeoutEllapsed(TimeToSendAll, timeout))
                    {
                        firstRunSendAll = true;
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("Siemens LOGO! UpdateThreadFunction() Exception: " + ex.Message);
                    PrintDebugSPMessage("UpdateThreadFunction() Exception: " + ex.Message);
                }

                // Cleared before the sleep, so CleanUp's wait and the direct write path in
                // SPHandler_ChannelReceived see the thread as idle.
                _UpdateThreadWorking = false;
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Calls ModbusOpen only while disconnected and returns the resulting state, which
        /// ModbusOpen sets from the wrapper's Open result.
        /// </summary>
        private bool CheckAndReenableConnection()
        {
            if ( !_Connected )
            {
                ModbusOpen();
            }

            return _Connected;
        }


        // Connection Dataoint Connection
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // Delegates building the connection data point list to
            // SiemensLogoConnectionComponentInfoCreator.
            return (SiemensLogoConnectionComponentInfoCreator.Create(this, lst));
        }

        /// <summary>
        /// If this is a connection then the following is done:
        /// - the datapoint editor opens a button to open the connection dialog window only if this function returns true!
        /// - the component is allowed to have is_connection set to 1 inside the configuration file
        ///
        /// By default, this is false.
        /// Must be overriden by a driver that can be connected to a remote machine (CYTEZA in contrast to RIO)
        /// </summary>
        /// <returns>just return false by default / return true if this is a connection</returns>
        public override bool IsConnection()
        {
            return true;
        }
        #endregion
    }
}
