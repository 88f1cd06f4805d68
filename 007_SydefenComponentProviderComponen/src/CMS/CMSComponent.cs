/*
 * Polls a set of current-measuring devices over Modbus on a background thread and publishes the
 * results as shared properties. Each channel gets its current, limit and overload signals, power,
 * energy and min/max/hold values, and the component also publishes per-line current sums and
 * per-group energy totals. Configuration arrives through TriggerValue and the SPHandler methods,
 * which mostly just set fields or flags. The update thread started by InitCMS reads those flags
 * between read cycles and performs the matching register writes. FillChannelMap has to run before
 * reading, because UpdateChannels only polls the devices listed in _DeviceInfoList, with block
 * sizes taken from the highest sensor IDs recorded there. CleanUp stops the thread and closes the
 * bus, and energy counters survive restarts as runtime values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Modbus;
using Sydefen.Definitions;
using Sydefen.Definitions.CMS;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Modbus;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using SerializableKeyValuePairs = Sydefen.Definitions.SerializableKeyValuePairs;


namespace Sydefen.ComponentProvider.Components.CMS
{
    /// <summary>
    /// Component instance: persistent settings (channels, connection, voltages, intervals) live in
    /// the property store, while the fields below carry runtime state that the property handlers
    /// and the update thread share.
    /// </summary>
    public class CMSComponent : SydefenComponent
    {
        #region Member Variables

        /// <summary>
        /// When true, InitCMS shortens the energy interval to 1 s and RequestAllValues skips the
        /// bus, returning 10 for every sensor slot.
        /// </summary>
        private bool _DEBUGMODE = false;

        /// <summary>
        /// Taken around the channel-list loops in UpdateChannels, the reset and holding methods,
        /// ResetConsumptionCounters and channel-list trimming; InitCMS assigns a fresh instance on
        /// each start.
        /// </summary>
        private object lockOutputList = new object();
        /// <summary>
        /// Created by ModbusOpen and set back to null by CleanUp; CheckAndReenableConnection treats
        /// null as not connected.
        /// </summary>
        private ModbusMasterWrapper _Modbus = null;

        /// <summary>
        /// Pause in milliseconds after each value sent during the first update cycle only; replaced
        /// by the editor or server setting when one is configured.
        /// </summary>
        private int _spUpdateDelayOnInit = 20;
        /// <summary>
        /// Seconds between energy publications and saves in UpdateChannels; 60 gives a 60,000 ms
        /// interval, and 0 turns energy publishing there off.
        /// </summary>
        private int _EnergyConsumptionUpdateIntervalSeconds = 60;
        
        /// <summary>
        /// Runtime mirror of DriverOnOff; while false, single-request, reset, holding and identify
        /// inputs are ignored and no init runs after startup.
        /// </summary>
        private bool _DriverOn = true;
        /// <summary>
        /// Kept by ModbusOpen, ModbusClose, the connection event and CheckAndReenableConnection;
        /// RequestAllValues returns null while it is false, and the thread idles 10 s per pass.
        /// </summary>
        private bool _Connected = false;
        /// <summary>
        /// InitCMS creates a thread only when this is null, and CleanUp nulls it so a later init
        /// can start a new one.
        /// </summary>
        private Thread _UpdateThread = null;
        /// <summary>
        /// Set by CleanUp so the update thread and any running UpdateChannels or RequestAllValues
        /// stop early; InitCMS clears it before starting a thread.
        /// </summary>
        private volatile bool _StopRequested = false;
        /// <summary>
        /// Enables periodic reading; seeded from Autostart and switched at runtime by the
        /// CyclicRequest input.
        /// </summary>
        private volatile bool _CyclicUpdate = false;
        /// <summary>
        /// One-shot read request: it starts an update even with cyclic reading off and cuts short
        /// the wait after an update; the thread clears it after each update.
        /// </summary>
        private volatile bool _ManualChannelReadRequested = false;

        /// <summary>
        /// Seconds between update cycles, copied from UpdateInterval so the thread reads a volatile
        /// field instead of the property store.
        /// </summary>
        private volatile int _UpdateDelay = 0;
        /// <summary>
        /// True while UpdateThreadFunction runs; CleanUp polls it for up to 2 s before aborting the
        /// thread.
        /// </summary>
        private volatile bool _UpdateThreadWorking = false;
        /// <summary>
        /// Tick count of the last min/max/hold read; the reset and holding writes set it to 0.
        /// </summary>
        private int _LastMaxValueTimeStamp = 0;
        private int _LastEnergyConsumptionUpdateTimeStamp = 0;
        /// <summary>
        /// Pending reset request from the ResetMinMaxValues input, consumed by
        /// CheckResetMinMaxValues on the update thread.
        /// </summary>
        private bool _ResetMinMaxValues = false;
        /// <summary>
        /// Pending holding request, consumed by CheckTriggerHolding either between cycles or before
        /// each channel inside UpdateChannels.
        /// </summary>
        private bool _TriggereHolding = false;
        /// <summary>
        /// Single pending identify command; a newer request replaces one the thread has not written
        /// yet.
        /// </summary>
        private CMSIdentifyChannelData _ChannelToIdentify = null;
        /// <summary>
        /// Set when a voltage input changes; it makes the next UpdateChannels resend power for
        /// every channel and is then cleared inside the channel lock.
        /// </summary>
        private bool _VoltageChanged = false;

        // references to some commonly needed shared properties
        private SharedProperty _SPInSingleRequest;
        private SharedProperty _SPInOutCyclicRequest;
        private SharedProperty _SPInResetMaxValues;
        private SharedProperty _SPInMaxValuesReadInterval;
        /// <summary>
        /// The three phase inputs share SPHandler_PhaseVoltage and the three ConcatenateVoltage
        /// inputs share SPHandler_ConcatenateVoltage; each handler tells its inputs apart by
        /// comparing against these references.
        /// </summary>
        private SharedProperty _SPInPhaseVoltageL1, _SPInPhaseVoltageL2, _SPInPhaseVoltageL3;
        private SharedProperty _SPInConcatenateVoltageL1L2, _SPInConcatenateVoltageL2L3, _SPInConcatenateVoltageL3L1;
        /// <summary>
        /// Outputs for the per-line current sums built in UpdateChannels and for the nulls sent
        /// when the connection is lost.
        /// </summary>
        private SharedProperty _SPOutCombinedCurrentL1, _SPOutCombinedCurrentL2, _SPOutCombinedCurrentL3, _SPOutCombinedCurrentN;
        private SharedProperty _SPInResetConsumptionCounter;
        private SharedProperty _SPInOutDelay;
        private SharedProperty _SPOutConnected, _SPOutDebug;
        private SharedProperty _SPInTriggerHolding;
        private SharedProperty _SPInOutVerboseDebug;
        private SharedProperty _SPInOutDriverOnOff;

        /// <summary>
        /// Channel name to channel ID string; SPHandler_IdentifySensor uses it to find a channel
        /// from a shared-property name, and FillChannelMap rebuilds it.
        /// </summary>
        private Dictionary<string, string> _ChannelMap = new Dictionary<string, string>();
        /// <summary>
        /// Per device ID: the highest sensor ID of each current type, plus the value blocks last
        /// read; FillChannelMap replaces the whole dictionary.
        /// </summary>
        private Dictionary<byte, DevicesInformation> _DeviceInfoList = new Dictionary<byte, DevicesInformation>();

        /// <summary>
        /// Last published per-line sums; starting at -1 makes a first sum of 0 differ, so it is
        /// still sent.
        /// </summary>
        private double _LastCombinedCurrentL1 = -1;
        private double _LastCombinedCurrentL2 = -1;
        private double _LastCombinedCurrentL3 = -1;
        private double _LastCombinedCurrentN = -1;
        /// <summary>
        /// Last published energy total per group name; new groups enter at -1 so they are sent
        /// once, and clearing the dictionary forces every total to be resent.
        /// </summary>
        private Dictionary<string, double> _LastGroupEnergyConsumptionValues = new Dictionary<string, double>();

        #endregion Member Variables



        #region Properties
        // persistent properties - WRITE TO PROPERTYSURROGATE





        // runtime values



        private bool _Verbose = false;




        /// <summary>
        /// Persisted verbose setting; it is copied into _Verbose only in
        /// SendValuesAfterAllComponentsAreTurnedOn, while the SpVerboseDebug input changes _Verbose
        /// without touching this property.
        /// </summary>
        public bool _Property_VerboseDebug
        {
            get { return (bool)GetValue("VerboseDebug"); }
            set { SetValue("VerboseDebug", value); }

        }

        /// <summary>
        /// Minutes between min/max/hold reads, stored under the key ReadMaxValuesInterval; 1 means
        /// every 60,000 ms and 0 turns those reads off.
        /// </summary>
        public int _Property_ReadSpecialValuesInterval
        {
            get { return (int)GetValue("ReadMaxValuesInterval"); }
            set { SetValue("ReadMaxValuesInterval", value); }
        }

        /// <summary>
        /// When true a missing value is still published as null; when false null results are
        /// skipped and the last value sent stays in place.
        /// </summary>
        public bool _Property_SendNullOnError
        {
            get { return (bool)GetValue("SendNullOnError"); }
            set { SetValue("SendNullOnError", value); }
        }

        /// <summary>
        /// Volts used for power and energy of L1 channels; defaults to 230.
        /// </summary>
        public int _Property_PhaseVoltage_L1
        {
            get { return (int)GetValue("PhaseVoltageL1"); }
            set { SetValue("PhaseVoltageL1", value); }
        }
        public int _Property_PhaseVoltage_L2
        {
            get { return (int)GetValue("PhaseVoltageL2"); }
            set { SetValue("PhaseVoltageL2", value); }
        }
        public int _Property_PhaseVoltage_L3
        {
            get { return (int)GetValue("PhaseVoltageL3"); }
            set { SetValue("PhaseVoltageL3", value); }
        }

        /// <summary>
        /// Volts used for channels of line type L1L2; defaults to 400.
        /// </summary>
        public int _Property_ConcatenateVoltage_L1_L2
        {
            get { return (int)GetValue("ConcatenateVoltageL1L2"); }
            set { SetValue("ConcatenateVoltageL1L2", value); }
        }
        public int _Property_ConcatenateVoltage_L2_L3
        {
            get { return (int)GetValue("ConcatenateVoltageL2L3"); }
            set { SetValue("ConcatenateVoltageL2L3", value); }
        }
        public int _Property_ConcatenateVoltage_L3_L1
        {
            get { return (int)GetValue("ConcatenateVoltageL3L1"); }
            set { SetValue("ConcatenateVoltageL3L1", value); }
        }

        /// <summary>
        /// Seconds between update cycles, stored under the key UpdateInterval; defaults to 1.
        /// </summary>
        public int _Property_UpdateDelay
        {
            get { return (int)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }
        /// <summary>
        /// Initial state of cyclic reading, applied on load, on turn-on and whenever this property
        /// changes.
        /// </summary>
        public bool _Property_Autostart
        {
            get { return (bool)GetValue("Autostart"); }
            set { SetValue("Autostart", value); }
        }

        /// <summary>
        /// Persisted driver switch that seeds _DriverOn on load and turn-on.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Connection settings handed to ModbusMasterWrapper each time ModbusOpen creates one.
        /// </summary>
        public Connection _Property_Connection
        {
            get { return (Connection)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }

        /// <summary>
        /// Passed to ModbusMasterWrapper when ModbusOpen creates it, so a change applies only on
        /// the next open.
        /// </summary>
        public bool _Property_UseLegacy
        {
            get { return (bool)GetValue("UseLegacy"); }
            set { SetValue("UseLegacy", value); }
        }

        /// <summary>
        /// Configured channels, indexable by the ID string kept in _ChannelMap; each channel's name
        /// is the prefix of its dynamic shared-property names.
        /// </summary>
        public CMSChannelList _Property_Channels
        {
            get { return (CMSChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }
        #endregion Properties



        #region Init

        /// <summary>
        /// Registers the persistent properties with their defaults and the fixed shared properties.
        /// Several _SP fields set here are later used without null checks, for example in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Get the delay time on driver init
            object initItemDelay = null;
            // The init delay comes from whichever settings manager matches the running
            // application; if neither applies or it returns null, the field keeps its default of
            // 20 ms.
            if (AppFunctions.IsEditor())
            {
                initItemDelay = Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }
            else if (AppFunctions.IsServer())
            {
                initItemDelay = Sydefen.Utils.Settings.ServerConfigSettingsManager.Singleton.GetInitDelayForMassDpDrivers();
            }

            if (initItemDelay != null)
            {
                // A setting that cannot be converted to int makes Convert.ToInt32 throw here,
                // before any property below is registered.
                _spUpdateDelayOnInit = Convert.ToInt32(initItemDelay);
            }

            // now the properties
            AddProperty("Channels", typeof(CMSChannelList), (ushort)PropertyFlags.ConfigProperty, new CMSChannelList());
            AddProperty("UseLegacy", typeof(bool), (ushort)PropertyFlags.None, false);
            AddProperty("Connection", typeof(Connection), (ushort)PropertyFlags.None, new Connection());
            // UpdateInterval defaults to 1 s and ReadMaxValuesInterval to 1 minute; the typed
            // properties above read both as int.
            AddProperty("UpdateInterval", typeof(int), (ushort)PropertyFlags.None, (int)1);
            AddProperty("Autostart", typeof(bool), (ushort)PropertyFlags.None, false);
            AddProperty("PhaseVoltageL1", typeof(int), (ushort)PropertyFlags.None, (int)230);
            AddProperty("PhaseVoltageL2", typeof(int), (ushort)PropertyFlags.None, (int)230);
            AddProperty("PhaseVoltageL3", typeof(int), (ushort)PropertyFlags.None, (int)230);
            AddProperty("ConcatenateVoltageL1L2", typeof(int), (ushort)PropertyFlags.None, (int)400);
            AddProperty("ConcatenateVoltageL2L3", typeof(int), (ushort)PropertyFlags.None, (int)400);
            AddProperty("ConcatenateVoltageL3L1", typeof(int), (ushort)PropertyFlags.None, (int)400);
            AddProperty("ReadMaxValuesInterval", typeof(int), (ushort)PropertyFlags.None, (int)1);
            // SendNullOnError defaults to true, so missing values are published as null unless it
            // is switched off.
            AddProperty("SendNullOnError", typeof(bool), (ushort)PropertyFlags.None, true);
            AddProperty("VerboseDebug", typeof(bool), (ushort)PropertyFlags.None, false);
            AddProperty("DriverOnOff", typeof(bool), (ushort)PropertyFlags.None, true);

            // add shared properties
            _SPInOutVerboseDebug = SharedProperties.AddSharedProperty(
                GetID,
                "SpVerboseDebug",
                typeof(bool),
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_TriggerVerbose,
                null,
                true,
                false
            );

            ////// #important# : first add the commands
            _SPInSingleRequest = SharedProperties.AddSharedProperty(
                GetID,
                "SingeRequest",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_PerformSingleRequest,
                null,
                true,
                false
            );

            // Used both ways: the current cyclic state is sent out on it after startup, and
            // incoming values switch _CyclicUpdate.
            _SPInOutCyclicRequest = SharedProperties.AddSharedProperty(
                GetID,
                "CyclicRequest",
                typeof(bool),
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_PerformCyclicRequest,
                null,
                true,
                false
            );

            // Accepts ushort values, so delays of 0 to 65535 s; the handler writes both the
            // property and _UpdateDelay.
            _SPInOutDelay = SharedProperties.AddSharedProperty(
                GetID,
                "ReadDelay",
                typeof(ushort),
                new Type[] { typeof(ushort), typeof(DataPointValue) },
                SPHandler_ReadDelay,
                null,
                true,
                false
            );

            // Only a true value sets the reset flag; false is ignored.
            _SPInResetMaxValues = SharedProperties.AddSharedProperty(
                GetID,
                "ResetMinMaxValues",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_ResetMinMaxValues,
                null,
                true,
                false
            );

            _SPInTriggerHolding = SharedProperties.AddSharedProperty(
                GetID,
                "TriggerValueStore",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_TriggerHolding,
                null,
                true,
                false
            );

            // Interval in minutes; the handler ignores non-numeric input.
            _SPInMaxValuesReadInterval = SharedProperties.AddSharedProperty(
                GetID,
                "ReadMaxValuesInterval_SP",
                new Type[] { typeof(UInt32), typeof(Int32), typeof(Int16), typeof(int), typeof(UInt32), typeof(UInt16) },
                SPHandler_ReadMaxValueInterval,
                null,
                true,
                false
            );

            // Incoming doubles are turned into int with Convert.ToInt32, which rounds, so 229.6
            // becomes 230.
            _SPInPhaseVoltageL1 = SharedProperties.AddSharedProperty(
                GetID,
                "PhaseVoltageL1_SP",
                new Type[] { typeof(double) },
                SPHandler_PhaseVoltage,
                null,
                true,
                false
            );

            _SPInPhaseVoltageL2 = SharedProperties.AddSharedProperty(
                GetID,
                "PhaseVoltageL2_SP",
                new Type[] { typeof(double) },
                SPHandler_PhaseVoltage,
                null,
                true,
                false
            );

            _SPInPhaseVoltageL3 = SharedProperties.AddSharedProperty(
                GetID,
                "PhaseVoltageL3_SP",
                new Type[] { typeof(double) },
                SPHandler_PhaseVoltage,
                null,
                true,
                false
            );

            _SPInConcatenateVoltageL1L2 = SharedProperties.AddSharedProperty(
                GetID,
                "ConcatenateVoltageL1L2_SP",
                new Type[] { typeof(double) },
                SPHandler_ConcatenateVoltage,
                null,
                true,
                false
            );
            _SPInConcatenateVoltageL2L3 = SharedProperties.AddSharedProperty(
                GetID,
                "ConcatenateVoltageL2L3_SP",
                new Type[] { typeof(double) },
                SPHandler_ConcatenateVoltage,
                null,
                true,
                false
            );
            _SPInConcatenateVoltageL3L1 = SharedProperties.AddSharedProperty(
                GetID,
                "ConcatenateVoltageL3L1_SP",
                new Type[] { typeof(double) },
                SPHandler_ConcatenateVoltage,
                null,
                true,
                false
            );


            // Sending true zeroes every channel's energy counter and publishes zero group totals.
            _SPInResetConsumptionCounter = SharedProperties.AddSharedProperty(
                GetID,
                "ResetConsumptionCounter",
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_ResetConsumptionCounter,
                null,
                true,
                false
            );

            // Registered without a receive handler; only UpdateCombinedCurrents and the
            // connection-loss path in the update thread send on it.
            _SPOutCombinedCurrentL1 = SharedProperties.AddSharedProperty(
                GetID,
                "CombinedCurrentL1",
                typeof(double),
                null,
                true
            );

            _SPOutCombinedCurrentL2 = SharedProperties.AddSharedProperty(
                GetID,
                "CombinedCurrentL2",
                typeof(double),
                null,
                true
            );

            _SPOutCombinedCurrentL3 = SharedProperties.AddSharedProperty(
                GetID,
                "CombinedCurrentL3",
                typeof(double),
                null,
                true
            );

            _SPOutCombinedCurrentN = SharedProperties.AddSharedProperty(
                GetID,
                "CombinedCurrentN",
                typeof(double),
                null,
                true
            );

            // Receives each message from PrintToDebugSp that passes its verbose filter.
            _SPOutDebug = SharedProperties.AddSharedProperty(
                GetID,
                "DebugOutput",
                typeof(string),
                null,
                true
            );

            // Published by ModbusOpen, ModbusClose, CheckAndReenableConnection and the connection
            // event.
            _SPOutConnected = SharedProperties.AddSharedProperty(
                GetID,
                "Connected",
                typeof(bool),
                null,
                true
            );

            // Switching this input on starts InitCMS and switching it off starts CleanUp, each on
            // a background task.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(
                GetID,
                "SpDriverOnOff",
                typeof(bool),
                new Type[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_DriverOnOff,
                null,
                true,
                false
            );
        }

        /// <summary>
        /// Opens the connection and starts the update thread on a task once all components are on,
        /// so startup does not wait on the bus. It then publishes the driver, cyclic, delay and
        /// verbose states and each channel's info text.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            if (_DriverOn)
            {
                Task.Factory.StartNew(() =>
                {
                    InitCMS();
                });
            }

            _SPInOutDriverOnOff.SendValue(_DriverOn);
            _SPInOutCyclicRequest.SendValue(_CyclicUpdate);
            _SPInOutDelay.SendValue(_Property_UpdateDelay);

            _Verbose = _Property_VerboseDebug;
            _SPInOutVerboseDebug.SendValue(_Verbose);

            // SendChannelInfo looks up the channel's _Info property created in
            // InitDynamicProperties.
            foreach (CMSChannel channel in _Property_Channels.Values)
            {
                SendChannelInfo(channel);
            }
        }

        /// <summary>
        /// CleanUp can block for several seconds (up to 2 s thread wait plus 500 ms after closing),
        /// so it runs on a task instead of the caller's thread.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();
        }

        /// <summary>
        /// Creates 20 shared properties per channel, each named after the channel plus a fixed
        /// suffix. These suffixes must match the lookups in UpdateAllChannelValues,
        /// UpdateIfRequired, SendChannelInfo, SPHandler_IdentifySensor and GetAdditionalInfo. Only
        /// the _IdentifySensor property gets a receive handler.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            // Distinct group names in first-seen order; an empty group name is collected too.
            List<string> groups = new List<string>();

            foreach (CMSChannel item in _Property_Channels.Values)
            {
                if (!groups.Contains(item.Group))
                {
                    groups.Add(item.Group);
                }

                string propertyName = item.GetName() + "_Current [A]";
                // The current property takes its types from the channel itself, while the other
                // suffixes use the fixed CMSSPTypes pairs.
                SharedProperty property = SharedProperties.AddSharedProperty(GetID, propertyName, item.GetTypeSending(), item.GetTypeReceiving(), null, null, false);

                string propertyName2 = item.GetName() + "_LowerLimit";
                SharedProperty property2 = SharedProperties.AddSharedProperty(GetID, propertyName2, CMSSPTypes.LowerLimitExceededTypeSending, CMSSPTypes.LowerLimitExceededTypeReceiving, null, null, false);

                string propertyName3 = item.GetName() + "_UpperLimit";
                SharedProperty property3 = SharedProperties.AddSharedProperty(GetID, propertyName3, CMSSPTypes.UpperLimitExceededTypeSending, CMSSPTypes.UpperLimitExceededTypeReceiving, null, null, false);

                string propertyName4 = item.GetName() + "_Power [W]";
                SharedProperty property4 = SharedProperties.AddSharedProperty(GetID, propertyName4, CMSSPTypes.EstimatedPowerTypeSending, CMSSPTypes.EstimatedPowerTypeReceiving, null, null, false);

                string propertyName5 = item.GetName() + "_Current TRMS [A]";
                SharedProperty property5 = SharedProperties.AddSharedProperty(GetID, propertyName5, CMSSPTypes.CurrentTrmsTypeSending, CMSSPTypes.CurrentTrmsTypeReceiving, null, null, false);

                string propertyName6 = item.GetName() + "_Current AC [A]";
                SharedProperty property6 = SharedProperties.AddSharedProperty(GetID, propertyName6, CMSSPTypes.CurrentAcTypeSending, CMSSPTypes.CurrentAcTypeReceiving, null, null, false);

                string propertyName7 = item.GetName() + "_Current DC [A]";
                SharedProperty property7 = SharedProperties.AddSharedProperty(GetID, propertyName7, CMSSPTypes.CurrentDcTypeSending, CMSSPTypes.CurrentDcTypeReceiving, null, null, false);

                string propertyName8 = item.GetName() + "_Maximum [A]";
                SharedProperty property8 = SharedProperties.AddSharedProperty(GetID, propertyName8, CMSSPTypes.MaxCurrentTrmsTypeSending, CMSSPTypes.MaxCurrentTrmsTypeReceiving, null, null, false);

                string propertyName9 = item.GetName() + "_Maximum AC [A]";
                SharedProperty property9 = SharedProperties.AddSharedProperty(GetID, propertyName9, CMSSPTypes.MaxCurrentAcTypeSending, CMSSPTypes.MaxCurrentAcTypeReceiving, null, null, false);

                string propertyName10 = item.GetName() + "_Maximum DC [A]";
                SharedProperty property10 = SharedProperties.AddSharedProperty(GetID, propertyName10, CMSSPTypes.MaxCurrentDcTypeSending, CMSSPTypes.MaxCurrentDcTypeReceiving, null, null, false);

                string propertyName11 = item.GetName() + "_Minimum [A]";
                SharedProperty property11 = SharedProperties.AddSharedProperty(GetID, propertyName11, CMSSPTypes.MinCurrentTrmsTypeSending, CMSSPTypes.MinCurrentTrmsTypeReceiving, null, null, false);

                string propertyName12 = item.GetName() + "_Minimum AC [A]";
                SharedProperty property12 = SharedProperties.AddSharedProperty(GetID, propertyName12, CMSSPTypes.MinCurrentAcTypeSending, CMSSPTypes.MinCurrentAcTypeReceiving, null, null, false);

                string propertyName13 = item.GetName() + "_Minimum DC [A]";
                SharedProperty property13 = SharedProperties.AddSharedProperty(GetID, propertyName13, CMSSPTypes.MinCurrentDcTypeSending, CMSSPTypes.MinCurrentDcTypeReceiving, null, null, false);

                string propertyName14 = item.GetName() + "_Hold [A]";
                SharedProperty property14 = SharedProperties.AddSharedProperty(GetID, propertyName14, CMSSPTypes.HoldCurrentTrmsTypeSending, CMSSPTypes.HoldCurrentTrmsTypeReceiving, null, null, false);

                string propertyName15 = item.GetName() + "_Hold AC [A]";
                SharedProperty property15 = SharedProperties.AddSharedProperty(GetID, propertyName15, CMSSPTypes.HoldCurrentAcTypeSending, CMSSPTypes.HoldCurrentAcTypeReceiving, null, null, false);

                string propertyName16 = item.GetName() + "_Hold DC [A]";
                SharedProperty property16 = SharedProperties.AddSharedProperty(GetID, propertyName16, CMSSPTypes.HoldCurrentDcTypeSending, CMSSPTypes.HoldCurrentDcTypeReceiving, null, null, false);

                string propertyName17 = item.GetName() + "_Overload";
                SharedProperty property17 = SharedProperties.AddSharedProperty(GetID, propertyName17, CMSSPTypes.LineOvercurrentTypeSending, CMSSPTypes.LineOvercurrentTypeReceiving, null, null, false);

                string propertyName18 = item.GetName() + "_Energy [kWh]";
                SharedProperty property18 = SharedProperties.AddSharedProperty(GetID, propertyName18, CMSSPTypes.EnergyConsumptionTypeSending, CMSSPTypes.EnergyConsumptionTypeReceiving, null, null, false);

                string propertyName19 = item.GetName() + "_Info";
                SharedProperty property19 = SharedProperties.AddSharedProperty(GetID, propertyName19, CMSSPTypes.ChannelInfoTypeSending, CMSSPTypes.ChannelInfoTypeReceiving, null, null, false);

                string propertyName20 = item.GetName() + "_IdentifySensor";
                SharedProperty property20 = SharedProperties.AddSharedProperty(GetID, propertyName20, CMSSPTypes.IdentifySensorTypeSending, CMSSPTypes.IdentifySensorTypeReceiving, SPHandler_IdentifySensor, null, false);
            }

            // A group property is created here only when a surrogate named group_GroupCombined
            // already exists; AfterLoad creates the missing ones for non-empty groups.
            foreach (string group in groups)
            {
                foreach (SharedPropertySurrogate item in SharedPropertySurrogates.SPNameAndIDs)
                {
                    if (item != null && item.Name == group + "_GroupCombined")
                    {
                        // An empty group name gets no combined property, but the search still
                        // stops at the match.
                        if (group != "")
                        {
                            SharedProperty sharedPropertyByInternalName = SharedProperties.AddSharedProperty(GetID, group + "_GroupCombined", typeof(double), null, null, null, false);
                        }

                        break;
                    }
                }
            }
        }

        public override bool IsConnection()
        {
            return true;
        }

        /// <summary>
        /// Builds "channel#translated suffix": for "Pump_1_Current [A]" the text before the last
        /// underscore is "Pump_1", giving "Pump_1#" plus the resource text without leading spaces.
        /// A name without an underscore makes Substring throw, and the raw name is returned
        /// instead.
        /// </summary>
        private string TranslateDynSPName(string SPName, string ResKey)
        {
            string text = string.Empty;

            try
            {
                string str = SPName.Substring(0, SPName.LastIndexOf("_"));
                text = str + "#" + PDRes.GetString(ResKey).TrimStart();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                text = SPName;
            }

            return text;
        }

        /// <summary>
        /// Ermöglicht ggf. das Setzen zusätzlicher informativer Felder der a shared property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            //hack:#498#59581# change dynamic property display names
            SharedProperty sharedPropertyByInternalName = SharedProperties.GetSharedPropertyByInternalName(spName);
            if (spName.Contains("_GroupCombined"))
            {
                // For group "A" this gives the group resource text, a space, then "A" and the
                // GroupCombined text joined by a space instead of "#".
                spinf.DisplayName = PDRes.GetString("CMS.Group") + " " + TranslateDynSPName(spName, "CMS.GroupCombined").Replace("#", " ");
            }

            // The suffix checks are exclusive: the first Contains match picks the resource key,
            // and a name that matches none keeps the DisplayName it came with.
            if (spName.Contains("_Current [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixCurrent");
            }
            else if (spName.Contains("_Energy [kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixEnergyConsumption");
            }
            else if (spName.Contains("_Overload"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixLineOvercurrentWarning");
            }
            else if (spName.Contains("_LowerLimit"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixLowerLimitExceeded");
            }
            else if (spName.Contains("_Current TRMS [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixCurrentTrms");
            }
            else if (spName.Contains("_Current AC [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixCurrentAc");
            }
            else if (spName.Contains("_Current DC [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixCurrentDc");
            }
            else if (spName.Contains("_Maximum [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixMaxCurrentTrms");
            }
            else if (spName.Contains("_Maximum AC [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixMaxCurrentAc");
            }
            else if (spName.Contains("_Maximum DC [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixMaxCurrentDc");
            }
            else if (spName.Contains("_Minimum [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixMinCurrentTrms");
            }
            else if (spName.Contains("_Minimum AC [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixMinCurrentAc");
            }
            else if (spName.Contains("_Minimum DC [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixMinCurrentDc");
            }
            else if (spName.Contains("_Hold [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixHoldCurrentTrms");
            }
            else if (spName.Contains("_Hold AC [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixHoldCurrentAc");
            }
            else if (spName.Contains("_Hold DC [A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixHoldCurrentDc");
            }
            else if (spName.Contains("_Power [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixPower");
            }
            else if (spName.Contains("_UpperLimit"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelSuffixUpperLimitExceeded");
            }
            else if (spName.Contains("_Info"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.ChannelInfo");
            }
            else if (spName.Contains("_IdentifySensor"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "CMS.IdentifySensor");
            }

            // Copying the display name onto the live shared property keeps both in step.
            if (sharedPropertyByInternalName != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sharedPropertyByInternalName.DisplayName = spinf.DisplayName;
            }
        }
        /// <summary>
        /// Restores energy counters, copies UpdateInterval, Autostart and DriverOnOff into their
        /// runtime fields, links channels to shared-property IDs, creates missing group totals and
        /// rebuilds the channel map.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Runs after base.AfterLoad and matches saved keys against _Property_Channels; keys
            // with no matching channel are dropped.
            RuntimeValues_Load();

            _UpdateDelay = _Property_UpdateDelay;

            foreach (CMSChannel channel in _Property_Channels.Values)
            {
                // Looks up a shared property named exactly like the channel; if none exists, the
                // channel's SPID is left as it was.
                SharedProperty sharedPropertyByInternalName = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sharedPropertyByInternalName != null)
                {
                    channel.SPID = sharedPropertyByInternalName.SPID;
                }
            }

            _CyclicUpdate = _Property_Autostart;
            _DriverOn = _Property_DriverOnOff;

            List<string> groups = new List<string>();

            foreach (CMSChannel item in _Property_Channels.Values)
            {
                if (!groups.Contains(item.Group))
                {
                    groups.Add(item.Group);

                    SharedProperty sharedPropertyByInternalName = SharedProperties.GetSharedPropertyByInternalName(item.Group + "_GroupCombined");
                    
                    // The created property is not kept in a field;
                    // UpdateCombinedEnergyConsumptions finds it later by name.
                    if (sharedPropertyByInternalName == null && item.Group != "")
                    {
                        sharedPropertyByInternalName = SharedProperties.AddSharedProperty(GetID, item.Group + "_GroupCombined", typeof(double), null, null, null, false);
                    }
                }
            }

            FillChannelMap();
        }
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.Dispose();
        }
        /// <summary>
        /// Stops in a fixed order: raise the stop flag, wait up to 2 s in 100 ms steps for the
        /// thread to finish, abort it only if it is still running, then close and dispose the
        /// Modbus wrapper. Each step swallows its own exceptions, so the final timing trace is
        /// still written.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            int ticks = Environment.TickCount;
            try
            {
                _StopRequested = true;

                int ticks2 = Environment.TickCount;
                while (_UpdateThreadWorking && !TimeFunctions.IsTimeoutEllapsed(ticks2, 2000))
                {
                    Thread.Sleep(100);
                }

                try
                {
                    if (_UpdateThreadWorking)
                    {
                        _UpdateThread?.Abort();
                    }
                }
                catch { }

                // Clearing the reference lets a later InitCMS create a new thread.
                _UpdateThread = null;

                try
                {
                    ModbusClose();
                    _Modbus?.Dispose();
                    _Modbus = null;
                }
                catch { }
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info($"Component CleanUp done: {Name} -> { Environment.TickCount - ticks}ms");
        }
        /// <summary>
        /// Reapplies Autostart and DriverOnOff to the runtime fields; the connection itself is
        /// started in SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _CyclicUpdate = _Property_Autostart;
            _DriverOn = _Property_DriverOnOff;
        }
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }

        /// <summary>
        /// The base class gets each property first, and the dispatch below runs only when it
        /// reports failure; a name matching no branch keeps the base result. Each helper converts
        /// the value, stores it and returns true, or returns false with the exception message.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ok = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!ok)
            {
                if (sInternalPropertyName == "Channels")
                {
                    ok = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UseLegacy")
                {
                    ok = TriggerUseLegacy(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    ok = TriggerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "UpdateInterval")
                {
                    ok = TriggerUpdateIntervalChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Autostart")
                {
                    ok = TriggerAutostartChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PhaseVoltageL1") //hack:#59592 Add new properties for phace voltages
                {
                    ok = TriggerPhaseVoltageL1Changed(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PhaseVoltageL2") //hack:#59592 Add new properties for phace voltages
                {
                    ok = TriggerPhaseVoltageL2Changed(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PhaseVoltageL3") //hack:#59592 Add new properties for phace voltages
                {
                    ok = TriggerPhaseVoltageL3Changed(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "SendNullOnError")
                {
                    ok = TriggerSendNullOnError(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ConcatenateVoltageL1L2") //hack:#59592 Add new properties for phace voltages
                {
                    ok = TriggerConcatenateVoltageL1L2Changed(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ConcatenateVoltageL2L3") //hack:#59592 Add new properties for phace voltages
                {
                    ok = TriggerConcatenateVoltageL2L3Changed(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ConcatenateVoltageL3L1") //hack:#59592 Add new properties for phace voltages
                {
                    ok = TriggerConcatenateVoltageL3L1Changed(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ReadMaxValuesInterval")
                {
                    ok = TriggerReadMaxValuesIntervalChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "VerboseDebug")
                {
                    ok = TriggerVerboseDebug(value, ref errorMessage);
                }
                else if(sInternalPropertyName == "DriverOnOff")
                {
                    ok = TriggerDriverOnOff(value, ref errorMessage);
                }
            }
            return ok;
        }
        /// <summary>
        /// Takes effect on the next ModbusOpen, because the flag is only read when the wrapper is
        /// created.
        /// </summary>
        private bool TriggerUseLegacy(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                bool newValue = Convert.ToBoolean(Value);
                _Property_UseLegacy = newValue;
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
        /// A value that is not a Connection makes the cast throw, so the property keeps its old
        /// value and false is returned; new settings are used on the next open.
        /// </summary>
        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                var newValue = (Connection)Value;
                _Property_Connection = newValue;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Only the persisted interval changes; UpdateChannels reads the property each cycle, so
        /// the next check uses it.
        /// </summary>
        private bool TriggerReadMaxValuesIntervalChanged(object Value, ref string ErrorMessage) //hack:#59579 Add new properties Min Values and Max Values
        {
            bool ok = false;
            try
            {
                int newValue = Convert.ToInt32(Value);
                _Property_ReadSpecialValuesInterval = newValue;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }
        /// <summary>
        /// Read on every send, so the change applies on the next value published.
        /// </summary>
        private bool TriggerSendNullOnError(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                bool newValue = Convert.ToBoolean(Value);
                _Property_SendNullOnError = newValue;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }
        /// <summary>
        /// Stores the voltage without setting _VoltageChanged, unlike the shared-property input, so
        /// power is resent only when a channel's current next changes; energy uses the new value at
        /// once.
        /// </summary>
        private bool TriggerConcatenateVoltageL1L2Changed(object Value, ref string ErrorMessage) //hack:#59592 Add new properties for phace voltages
        {
            bool ok = false;
            try
            {
                int newValue = Convert.ToInt32(Value);
                _Property_ConcatenateVoltage_L1_L2 = newValue;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }
        private bool TriggerConcatenateVoltageL2L3Changed(object Value, ref string ErrorMessage) //hack:#59592 Add new properties for phace voltages
        {
            bool ok = false;
            try
            {
                int newValue = Convert.ToInt32(Value);
                _Property_ConcatenateVoltage_L2_L3 = newValue;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }
        private bool TriggerConcatenateVoltageL3L1Changed(object Value, ref string ErrorMessage) //hack:#59592 Add new properties for phace voltages
        {
            bool ok = false;
            try
            {
                int newValue = Convert.ToInt32(Value);
                _Property_ConcatenateVoltage_L3_L1 = newValue;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }
        /// <summary>
        /// Stored only, like the ConcatenateVoltage setters; no forced power resend follows.
        /// </summary>
        private bool TriggerPhaseVoltageL1Changed(object Value, ref string ErrorMessage) //hack:#59592 Add new properties for phace voltages
        {
            bool ok = false;
            try
            {
                int newValue = Convert.ToInt32(Value);
                _Property_PhaseVoltage_L1 = newValue;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }
        private bool TriggerPhaseVoltageL2Changed(object Value, ref string ErrorMessage) //hack:#59592 Add new properties for phace voltages
        {
            bool ok = false;
            try
            {
                int newValue = Convert.ToInt32(Value);
                _Property_PhaseVoltage_L2 = newValue;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }
        private bool TriggerPhaseVoltageL3Changed(object Value, ref string ErrorMessage) //hack:#59592 Add new properties for phace voltages
        {
            bool ok = false;
            try
            {
                int newValue = Convert.ToInt32(Value);
                _Property_PhaseVoltage_L3 = newValue;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Changes only the flags; unlike the SpDriverOnOff input it neither starts InitCMS nor
        /// runs CleanUp.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool ok = false;

            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                _DriverOn = _Property_DriverOnOff;

                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return ok;
        }
        /// <summary>
        /// Stores the persisted flag only; _Verbose picks it up on the next
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        private bool TriggerVerboseDebug(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                _Property_VerboseDebug = Convert.ToBoolean(Value);
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Also switches cyclic reading at once through _CyclicUpdate.
        /// </summary>
        private bool TriggerAutostartChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                bool state = Convert.ToBoolean(Value);
                _Property_Autostart = state;
                _CyclicUpdate = _Property_Autostart;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }
        /// <summary>
        /// Convert.ToInt16 throws OverflowException outside -32768..32767, so 40000 returns false
        /// and leaves the interval unchanged; accepted values go to both the property and
        /// _UpdateDelay.
        /// </summary>
        private bool TriggerUpdateIntervalChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                Int16 updateInterval = Convert.ToInt16(Value);
                _Property_UpdateDelay = updateInterval;
                _UpdateDelay = _Property_UpdateDelay;
                ok = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// FillChannelMap runs whether or not trimming succeeded, because
        /// SetDynamicSharedProperties catches its own exceptions; the return value reports only the
        /// trimming result.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool ok = false;
            try
            {
                CMSChannelList list = (CMSChannelList)Value;
                ok = SetDynamicSharedProperties(list);

                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ok;
        }

        /// <summary>
        /// Trimming runs under lockOutputList, so the update thread is not inside its channel loop
        /// while the channels' shared properties are changed. The identify handler is passed so
        /// identify properties created here get it too.
        /// </summary>
        private bool SetDynamicSharedProperties(CMSChannelList newList)
        {
            bool result = true;

            try
            {
                lock (lockOutputList)
                {
                    CMSChannelSharedPropertyCandidateListTrimmer.Trim(
                        GetID,
                        SharedProperties,
                        SPHandler_IdentifySensor,
                        newList,
                        _Property_Channels,
                        ComponentCommunicationFacade.Singleton
                    );
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
                result = false;
            }
            return result;
        }

        #endregion Init


        #region SPHANDLER
        /// <summary>
        /// Only true requests a read, and false is ignored. The update thread does the read on its
        /// next pass, and the flag also ends a wait already in progress.
        /// </summary>
        private void SPHandler_PerformSingleRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                    {
                        _ManualChannelReadRequested = true;
                    }
                }
            }
            catch (Exception ex)
            {
                PrintToDebugSp($"SPHandler_PerformSingleRequest() Exception: " + ex.Message, true, false);
            }
        }
        /// <summary>
        /// Not gated by _DriverOn, so cyclic reading can be toggled while the driver is off; it
        /// matters once a thread runs.
        /// </summary>
        private void SPHandler_PerformCyclicRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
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
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// The register write happens later on the update thread in CheckResetMinMaxValues.
        /// </summary>
        private void SPHandler_ResetMinMaxValues(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                    {
                        _ResetMinMaxValues = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Changes only the runtime filter used by PrintToDebugSp, not the persisted VerboseDebug
        /// property.
        /// </summary>
        private void SPHandler_TriggerVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// The holding write is done by the update thread, either in PerformAsyncronousWrites or
        /// before the next channel in UpdateChannels.
        /// </summary>
        private void SPHandler_TriggerHolding(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
                    {
                        _TriggereHolding = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// The property name without its suffix is the channel name, which _ChannelMap turns into
        /// the ID used to index _Property_Channels. True and false are both stored, so false queues
        /// a command with blinking off.
        /// </summary>
        private void SPHandler_IdentifySensor(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverOn)
            {
                return;
            }

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    string key = sharedProperty.Name.Replace("_IdentifySensor", "");
                    if (_ChannelMap.ContainsKey(key))
                    {
                        _ChannelToIdentify = new CMSIdentifyChannelData(_Property_Channels[_ChannelMap[key]], SydefenValueConverter.ConvertToBooleanDotNetType(value));
                    }

                    //hack:522#945 for some reason we need to send false to the other identify sp, because we can only have one sensor to idenzify at a time
                    foreach (string key2 in _ChannelMap.Keys)
                    {
                        if (key2 != key)
                        {
                            SharedProperties.GetSharedPropertyByInternalName(key2 + "_IdentifySensor").SendValue(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// The thread's next wait already uses the new delay.
        /// </summary>
        private void SPHandler_ReadDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    _Property_UpdateDelay = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                    _UpdateDelay = _Property_UpdateDelay;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Persisted; the next interval check in UpdateChannels uses it.
        /// </summary>
        private void SPHandler_ReadMaxValueInterval(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    _Property_ReadSpecialValuesInterval = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Zero is only logged, verbose, and is still stored, so channels on that line get 0 V for
        /// power and energy.
        /// </summary>
        private void SPHandler_PhaseVoltage(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int voltage = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if (voltage == 0)
                    {
                        PrintToDebugSp("SPHandler_PhaseVoltage() - got zero phase volate.", false, true);
                    }

                    // Only a value that differs from the stored one raises _VoltageChanged, so
                    // repeated 230 inputs do not force power resends.
                    if (sharedProperty == _SPInPhaseVoltageL1)
                    {
                        if (voltage != _Property_PhaseVoltage_L1)
                        {
                            _VoltageChanged = true;
                        }
                        _Property_PhaseVoltage_L1 = voltage;
                    }
                    else if (sharedProperty == _SPInPhaseVoltageL2)
                    {
                        if (voltage != _Property_PhaseVoltage_L2)
                        {
                            _VoltageChanged = true;
                        }
                        _Property_PhaseVoltage_L2 = voltage;
                    }
                    else if (sharedProperty == _SPInPhaseVoltageL3)
                    {
                        if (voltage != _Property_PhaseVoltage_L3)
                        {
                            _VoltageChanged = true;
                        }
                        _Property_PhaseVoltage_L3 = voltage;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }


        /// <summary>
        /// Acts only on a state change: on to off runs CleanUp and off to on runs InitCMS, each on
        /// a task, while a repeated value only reassigns the flag. The persisted DriverOnOff
        /// property is not updated here.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (newValue && !_DriverOn)
                    {
                        // init driver activated
                        Task.Factory.StartNew(() =>
                        {
                            InitCMS();
                        });
                    }
                    else if (!newValue && _DriverOn)
                    {
                        // init driver deactivated
                        Task.Factory.StartNew(() =>
                        {
                            CleanUp();
                        });
                    }

                    // set new state
                    _DriverOn = newValue;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("M2M SPHandler_DriverOnOff() Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Same pattern as SPHandler_PhaseVoltage, applied to the three ConcatenateVoltage inputs.
        /// </summary>
        private void SPHandler_ConcatenateVoltage(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    int voltage = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    if (voltage == 0)
                    {
                        PrintToDebugSp("SPHandler_ConcatenateVoltage() - got zero phase volate.", false, true);
                    }

                    if (sharedProperty == _SPInConcatenateVoltageL1L2)
                    {
                        if (voltage != _Property_ConcatenateVoltage_L1_L2)
                        {
                            _VoltageChanged = true;
                        }
                        _Property_ConcatenateVoltage_L1_L2 = voltage;
                    }
                    else if (sharedProperty == _SPInConcatenateVoltageL2L3)
                    {
                        if (voltage != _Property_ConcatenateVoltage_L2_L3)
                        {
                            _VoltageChanged = true;
                        }
                        _Property_ConcatenateVoltage_L2_L3 = voltage;
                    }
                    else if (sharedProperty == _SPInConcatenateVoltageL3L1)
                    {
                        if (voltage != _Property_ConcatenateVoltage_L3_L1)
                        {
                            _VoltageChanged = true;
                        }
                        _Property_ConcatenateVoltage_L3_L1 = voltage;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Not gated by _DriverOn; the reset runs on the calling thread and takes lockOutputList
        /// while zeroing.
        /// </summary>
        private void SPHandler_ResetConsumptionCounter(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool mustReset = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (mustReset)
                    {
                        PrintToDebugSp("SPHandler_ResetConsumptionCounter() Reset Consumption Values.", true, false);
                        ResetConsumptionCounters();
                    }
                }
            }
            catch (Exception ex)
            {
                PrintToDebugSp($"SPHandler_ResetConsumptionCounter() Exception: " + ex.Message, true, false);
            }
        }
        #endregion SPHANDLER



        #region Helper Functions
        /// <summary>
        /// Builds the channel map before opening, so the first UpdateChannels has the device list.
        /// A thread is created only if none exists, and _StopRequested is cleared first so the new
        /// thread does not exit at once. Exceptions are logged and leave whatever state was
        /// reached.
        /// </summary>
        private void InitCMS()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int ticks = Environment.TickCount;

            try
            {
                lockOutputList = new object();

                if (_DEBUGMODE)
                {
                    // In debug mode energy is published and saved every second.
                    _EnergyConsumptionUpdateIntervalSeconds = 1;
                }

                FillChannelMap();
                ModbusOpen();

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
                SimpleTrace.Error("Component Init exception: " + Name + " -> " + ex.Message);
            }
            //hack:B 52602
            SimpleTrace.Info($"Component Init done: {Name} -> { Environment.TickCount - ticks}ms");
        }
        /// <summary>
        /// Zeroes each channel's counter, saves the zeros as runtime values, then offers 0 for
        /// every group seen; UpdateCombinedEnergyConsumptions sends only the groups whose last sent
        /// value was not already 0.
        /// </summary>
        private void ResetConsumptionCounters()
        {
            Dictionary<string, double> GroupEnergyConsumption = new Dictionary<string, double>();

            lock (lockOutputList)
            {
                foreach (CMSChannel channel in _Property_Channels.Values)
                {
                    channel.EnergyConsumption = 0;

                    if (!GroupEnergyConsumption.ContainsKey(channel.Group))
                    {
                        GroupEnergyConsumption.Add(channel.Group, 0.0);
                    }

                }
            }
            RuntimeValues_Save();
            UpdateCombinedEnergyConsumptions(GroupEnergyConsumption);
        }
        /// <summary>
        /// Runs one poll cycle. It first reads value blocks per device, then, under the channel
        /// lock, publishes each channel's values while summing currents per line and energy per
        /// group, and last publishes those totals. Min/max/hold blocks are reread only every
        /// ReadMaxValuesInterval minutes and energy only every
        /// _EnergyConsumptionUpdateIntervalSeconds; on the first cycle both happen and the init
        /// delay spaces the sends.
        /// </summary>
        private void UpdateChannels(bool firstStart)
        {
            //Es folgt eine Zusammenrechnung der Ströme pro Leitung.
            //Und das Auslesen der Energieverbräuche ggf.
            double currentSumL1 = 0;
            double currentSumL2 = 0;
            double currentSumL3 = 0;
            double currentSumN = 0;
            Dictionary<string, double> GroupEnergyConsumption = new Dictionary<string, double>();

            // With an interval of 2 the check waits 2*60*1000 = 120,000 ms since the last special
            // read; 0 disables special reads, even on the first start.
            bool UpdateMinMaxHoldValues = (_Property_ReadSpecialValuesInterval != 0) &&
                                             (  firstStart ||
                                              TimeFunctions.IsTimeoutEllapsed(_LastMaxValueTimeStamp, (_Property_ReadSpecialValuesInterval * 60 * 1000)));

            bool UpdateEnergyConsumption = (_EnergyConsumptionUpdateIntervalSeconds != 0) &&
                                             (  firstStart ||
                                              TimeFunctions.IsTimeoutEllapsed(_LastEnergyConsumptionUpdateTimeStamp, (_EnergyConsumptionUpdateIntervalSeconds * 1000)));

            // Timestamps are taken before reading, so each interval is measured from the start of
            // a cycle.
            if (UpdateMinMaxHoldValues) { _LastMaxValueTimeStamp = Environment.TickCount; }
            if (UpdateEnergyConsumption) { _LastEnergyConsumptionUpdateTimeStamp = Environment.TickCount; }

            if (_Property_Channels != null)
            {
                //first take all values
                foreach (byte devID in _DeviceInfoList.Keys)
                {
                    // A stop request returns at once, without publishing totals or clearing
                    // _VoltageChanged.
                    if (_StopRequested) { return; }

                    // A type's block is read only if the device has a channel of that type,
                    // covering sensors 1 up to the highest ID: TRMS sensors 2 and 5 on one device
                    // mean a 5-register read.
                    if (_DeviceInfoList[devID].highestTrmsSensorId > 0)
                    {
                        // A failed read stores null, which GetChannelValue turns into null for
                        // every channel on that device.
                        _DeviceInfoList[devID].ValuesRms = RequestAllValues(devID, CMS_Offsets.Rms, _DeviceInfoList[devID].highestTrmsSensorId);
                    }

                    if (_DeviceInfoList[devID].highestAcSensorId > 0)
                    {
                        _DeviceInfoList[devID].ValuesAc = RequestAllValues(devID, CMS_Offsets.Ac, _DeviceInfoList[devID].highestAcSensorId);
                    }

                    if (_DeviceInfoList[devID].highestDcSensorId > 0)
                    {
                        _DeviceInfoList[devID].ValuesDc = RequestAllValues(devID, CMS_Offsets.Dc, _DeviceInfoList[devID].highestDcSensorId);
                    }

                    // Between intervals the blocks from the last special read stay in place, so
                    // the same min/max/hold values are offered again and sent only if they
                    // changed.
                    if (UpdateMinMaxHoldValues)
                    {
                        PrintToDebugSp("UpdateChannels() - also read special values (min/max/hold).", true, true);
                        if (_DeviceInfoList[devID].highestTrmsSensorId > 0)
                        {
                            _DeviceInfoList[devID].MaxValuesRms = RequestAllValues(devID, CMS_Offsets.MaxRms, _DeviceInfoList[devID].highestTrmsSensorId);
                        }

                        if (_DeviceInfoList[devID].highestAcSensorId > 0)
                        {
                            _DeviceInfoList[devID].MaxValuesAc = RequestAllValues(devID, CMS_Offsets.MaxAc, _DeviceInfoList[devID].highestAcSensorId);
                        }

                        if (_DeviceInfoList[devID].highestDcSensorId > 0)
                        {
                            _DeviceInfoList[devID].MaxValuesDc = RequestAllValues(devID, CMS_Offsets.MaxDc, _DeviceInfoList[devID].highestDcSensorId);
                        }

                        if (_DeviceInfoList[devID].highestTrmsSensorId > 0)
                        {
                            _DeviceInfoList[devID].MinValuesRms = RequestAllValues(devID, CMS_Offsets.MinRms, _DeviceInfoList[devID].highestTrmsSensorId);
                        }

                        if (_DeviceInfoList[devID].highestAcSensorId > 0)
                        {
                            _DeviceInfoList[devID].MinValuesAc = RequestAllValues(devID, CMS_Offsets.MinAc, _DeviceInfoList[devID].highestAcSensorId);
                        }

                        if (_DeviceInfoList[devID].highestDcSensorId > 0)
                        {
                            _DeviceInfoList[devID].MinValuesDc = RequestAllValues(devID, CMS_Offsets.MinDc, _DeviceInfoList[devID].highestDcSensorId);
                        }

                        if (_DeviceInfoList[devID].highestTrmsSensorId > 0)
                        {
                            _DeviceInfoList[devID].HoldValuesRms = RequestAllValues(devID, CMS_Offsets.StoredMaximumRms, _DeviceInfoList[devID].highestTrmsSensorId);
                        }

                        if (_DeviceInfoList[devID].highestAcSensorId > 0)
                        {
                            _DeviceInfoList[devID].HoldValuesAc = RequestAllValues(devID, CMS_Offsets.StoredMaximumAc, _DeviceInfoList[devID].highestAcSensorId);
                        }

                        if (_DeviceInfoList[devID].highestDcSensorId > 0)
                        {
                            _DeviceInfoList[devID].HoldValuesDc = RequestAllValues(devID, CMS_Offsets.StoredMaximumDc, _DeviceInfoList[devID].highestDcSensorId);
                        }
                    }
                }

                lock (lockOutputList)
                {
                    foreach (CMSChannel channel in _Property_Channels.Values)
                    {
                        if (_StopRequested) { return; }

                        try
                        {
                            //Holding kann jederzeit stattfinden. Es wird auf eine triggerHolding-Anforderung reagiert.
                            //Diese wird einmalig nach dem Holding zurückgesetzt.
                            CheckTriggerHolding();

                            // Slot layout: 0-2 current TRMS/AC/DC, 3-5 minimum, 6-8 maximum, 9-11
                            // hold; slots that are not filled stay null.
                            double?[] values = new double?[12];
                            if (_DeviceInfoList.ContainsKey(channel.DeviceID))
                            {
                                values[0] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].ValuesRms);
                                values[1] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].ValuesAc);
                                values[2] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].ValuesDc);

                                //hack:#485.7 we missbrauch to check if we have no values at all -> this means the sensor is disconnected
                                bool disconnectedSensor = (!values[0].HasValue && !values[1].HasValue && !values[2].HasValue);

                                // When all three currents are missing the special slots stay null
                                // too, so min/max/hold are published as missing instead of from
                                // older blocks.
                                if (!disconnectedSensor)
                                {
                                    values[3] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].MinValuesRms);
                                    values[4] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].MinValuesAc);
                                    values[5] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].MinValuesDc);

                                    values[6] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].MaxValuesRms);
                                    values[7] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].MaxValuesAc);
                                    values[8] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].MaxValuesDc);

                                    values[9] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].HoldValuesRms);
                                    values[10] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].HoldValuesAc);
                                    values[11] = GetChannelValue(channel, _DeviceInfoList[channel.DeviceID].HoldValuesDc);
                                }
                            }

                            // Stopping here skips the remaining channels but still clears
                            // _VoltageChanged below; totals are not sent.
                            if (_StopRequested) { break; }

                            // The init delay, 20 ms per send by default, applies only on the first
                            // cycle.
                            UpdateAllChannelValues(channel, values, _VoltageChanged, UpdateEnergyConsumption, firstStart ? _spUpdateDelayOnInit : 0);

                            //Nun die Ströme pro Leitung bzw. gepowert pro Leitung aufaddieren
                            double current = 0;
                            // A missing current adds 0 to its line.
                            if (channel.Current.HasValue) { current = channel.Current.Value; }

                            // Paired line types count toward their first line: L1L2 adds to L1,
                            // L2L3 to L2 and L3L1 to L3. An AC channel on L1 at 5.2 A plus a TRMS
                            // channel on L1L2 at 3.1 A give an L1 sum of 8.3 A.
                            if (channel.Type != CurrentTypes.DC)
                            { //hack:#450.42 DC wird nicht addiert!
                                if (channel.PowerLineType == PowerLineType.L1 || channel.PowerLineType == PowerLineType.L1L2)
                                {
                                    currentSumL1 += current;
                                }
                                else if (channel.PowerLineType == PowerLineType.L2 || channel.PowerLineType == PowerLineType.L2L3)
                                {
                                    currentSumL2 += current;
                                }
                                else if (channel.PowerLineType == PowerLineType.L3 || channel.PowerLineType == PowerLineType.L3L1)
                                {
                                    currentSumL3 += current;
                                }
                                else if (channel.PowerLineType == PowerLineType.N)
                                {
                                    currentSumN += current;
                                }
                            }

                            //Energy Consumption pro Gruppe
                            if (!GroupEnergyConsumption.ContainsKey(channel.Group))
                            {
                                GroupEnergyConsumption.Add(channel.Group, channel.EnergyConsumption);
                            }
                            else
                            {
                                GroupEnergyConsumption[channel.Group] += channel.EnergyConsumption;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing channel is logged, and the loop goes on with the next one.
                            PrintToDebugSp($"UpdateChannels() Exception in foreach loop at channel {channel.Name}: " + ex.Message, true, false);
                        }

                    }//foreach channel in list

                    // Cleared only after all channels have had the forced power update.
                    _VoltageChanged = false;
                }//lock monitor
            }//if (CMSChannelList != null)


            // Skipped after a stop, so no partial totals are published.
            if (!_StopRequested)
            {
                //Die "Combined"-Werte wurden im Server nicht abgespeichert. Es wurde extra eine neue Property gebaut, die diese Daten holt.
                //Ansonsten muss im Editor für jede Leitung die Informationen ggf. geholt werden, da dies durch Leistungsschalter beeinflusst werden kann (findest du nicht mehr sinnvoll).
                UpdateCombinedCurrents(currentSumL1, currentSumL2, currentSumL3, currentSumN);

                // Group totals and saved counters change only on energy cycles, not on every poll.
                if (UpdateEnergyConsumption)
                {
                    PrintToDebugSp("UpdateChannels() -> also update energy consumptions.", false, true);

                    UpdateCombinedEnergyConsumptions(GroupEnergyConsumption);
                    //Letzte Update der Energieverbräuche nun abspeichern
                    RuntimeValues_Save();
                }
            }
        }

        /// <summary>
        /// Maps the channel's SensorID to its slot (sensor 3 is index 2) and adds Offset, which is
        /// in thousandths: an offset of 50 turns 1.20 into 1.25. A null block, an index past the
        /// block or a NaN slot (a status code) gives null, and no offset is added to null.
        /// </summary>
        private double? GetChannelValue(CMSChannel channel, double[] values)
        {
            double? modFactoredValueFromDevice = null;
            if (_DeviceInfoList.ContainsKey(channel.DeviceID))
            {
                int valueIndex = channel.SensorID - 1;
                if (values != null && valueIndex < values.Length && !double.IsNaN(values[valueIndex]))
                {
                    modFactoredValueFromDevice = values[valueIndex];
                }
            }

            double? value = modFactoredValueFromDevice;
            double offset = channel.Offset / 1000.0;

            if (value != null)
            {
                return value + offset;
            }

            return null;
        }

        /// <summary>
        /// Non-verbose messages go to the debug output whenever it exists, verbose ones only while
        /// _Verbose is set; trace also writes the message to the trace log with a "CMS: " prefix.
        /// </summary>
        private void PrintToDebugSp(string message, bool trace, bool verbose)
        {
            if (!verbose || (verbose && _Verbose))
            {
                if (_SPOutDebug != null)
                {
                    _SPOutDebug.SendValue(message);
                }
                if (trace)
                {
                    SimpleTrace.DebugError("CMS: " + message);
                }
            }
        }
        
        /// <summary>
        /// Sends each line sum rounded to two decimals when the unrounded sum differs from the last
        /// one, so 8.301 followed by 8.302 sends 8.3 twice. An exception ends the method quietly,
        /// leaving later lines unsent for this cycle.
        /// </summary>
        private void UpdateCombinedCurrents(double L1Sum, double L2Sum, double L3Sum, double NSum)
        {
            try
            {
                if (_LastCombinedCurrentL1 != L1Sum)
                {
                    _LastCombinedCurrentL1 = L1Sum;
                    if (_SPOutCombinedCurrentL1 != null)
                    {
                        _SPOutCombinedCurrentL1.SendValue(Math.Round(L1Sum, 2));
                    }
                }

                if (_LastCombinedCurrentL2 != L2Sum)
                {
                    _LastCombinedCurrentL2 = L2Sum;
                    if (_SPOutCombinedCurrentL2 != null)
                    {
                        _SPOutCombinedCurrentL2.SendValue(Math.Round(L2Sum, 2));
                    }
                }

                if (_LastCombinedCurrentL3 != L3Sum)
                {
                    _LastCombinedCurrentL3 = L3Sum;
                    if (_SPOutCombinedCurrentL3 != null)
                    {
                        _SPOutCombinedCurrentL3.SendValue(Math.Round(L3Sum, 2));
                    }
                }

                if (_LastCombinedCurrentN != NSum)
                {
                    _LastCombinedCurrentN = NSum;
                    if (_SPOutCombinedCurrentN != null)
                    {
                        _SPOutCombinedCurrentN.SendValue(Math.Round(NSum, 2));
                    }
                }
            }
            catch
            {
                return;
            }
        }
        /// <summary>
        /// Sends each group total rounded to three decimals when it differs from the last value;
        /// the value is recorded even when the group has no _GroupCombined property, as for an
        /// empty group name.
        /// </summary>
        private void UpdateCombinedEnergyConsumptions(Dictionary<string, double> GroupEnergyConsumption)
        {
            try
            {
                //Aktualisieren, falls diese noch nicht vorhanden sind
                foreach (KeyValuePair<string, double> item in GroupEnergyConsumption)
                {
                    if (!_LastGroupEnergyConsumptionValues.ContainsKey(item.Key))
                    {
                        _LastGroupEnergyConsumptionValues.Add(item.Key, -1);
                    }

                    if (_LastGroupEnergyConsumptionValues[item.Key] != item.Value)
                    {
                        _LastGroupEnergyConsumptionValues[item.Key] = item.Value;
                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(item.Key + "_GroupCombined");
                        if (sp != null)
                        {
                            sp.SendValue(Math.Round(item.Value, 3));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PrintToDebugSp($"UpdateCombinedEnergyConsumptions() Exception: " + ex.Message, true, false);
            }
        }

        /// <summary>
        /// Info text has the form "Name (ID:device-sensor; line; Gr group)", for example "Pump_1
        /// (ID:2-5; L1; Gr A)".
        /// </summary>
        private void SendChannelInfo(CMSChannel channel)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(channel.Name);
            sb.Append(" (ID:");
            sb.Append(channel.DeviceID.ToString());
            sb.Append("-");
            sb.Append(channel.SensorID.ToString());
            sb.Append("; ");
            sb.Append(channel.PowerLineType.ToString());
            sb.Append("; Gr ");
            sb.Append(channel.Group.ToString());
            sb.Append(")");

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name + "_Info");

            sp.SendValue(sb.ToString());
        }
        /// <summary>
        /// Publishes one channel from a 12-slot array. The energy counter is updated on every call,
        /// current and limit signals go out when the current changed, and power goes out when the
        /// current changed or forcePowerUpdate is set. Each of the twelve slots is sent on its own
        /// change, energy only on energy cycles, and delay ms are slept after each send.
        /// </summary>
        private void UpdateAllChannelValues(CMSChannel channel, double?[] values, bool forcePowerUpdate, bool updateEnergyConsumption, int delay)
        {
            try
            {
                bool currentChanged = false;
                double? current = null;
                // The current comes from the slot matching the channel's Type; any other Type
                // leaves it null and currentChanged false.
                if (channel.Type == CurrentTypes.Trms)
                {
                    current = values[0];
                    currentChanged = channel.ValueChanged(current, ref channel.Current);

                }
                else if (channel.Type == CurrentTypes.Ac)
                {
                    current = values[1];
                    currentChanged = channel.ValueChanged(current, ref channel.Current);

                }
                else if (channel.Type == CurrentTypes.DC)
                {
                    current = values[2];
                    currentChanged = channel.ValueChanged(current, ref channel.Current);
                }

                SharedProperty sp = null;

                // Assigned even when unchanged or null, so the energy update below uses this
                // cycle's current.
                channel.Current = current;
                // Voltage comes from GetChannelVolatage, which gives 0 for DC channels.
                channel.UpdateEnergyConsumption(GetChannelVolatage(channel), out string warnMsg);
                if (!string.IsNullOrEmpty(warnMsg))
                {
                    PrintToDebugSp("Suspicious Warning on UpdateEnergyConsumption() - " + warnMsg, true, true);
                }

                if (currentChanged)
                {
                    //hack:#53792 also round this ones....
                    double? currentValueToSend = channel.Current;
                    // Rounded to two decimals: 1.2345 becomes 1.23.
                    if (channel.Current.HasValue) { currentValueToSend = Math.Round(channel.Current.Value, 2); }

                    //hack:#450.3 we only send null on error if we want to do it
                    if (currentValueToSend.HasValue || _Property_SendNullOnError)
                    {
                        //for the current we need to find the socket pair by name
                        SharedProperties.GetSharedPropertyByInternalName(channel.Name + "_Current [A]")?.SendValue(currentValueToSend);
                        if (delay > 0) { Thread.Sleep(delay); }
                    }

                    // Each signal is compared with its own last-sent field, so a limit or overload
                    // signal goes out only when it flips, and is checked only when the current
                    // changed.
                    bool lowerLimitReachedSignalToSend = channel.ValueChanged(channel.LowerLimitReached(), ref channel.LastLowerLimitExceededSignal);

                    if (lowerLimitReachedSignalToSend)
                    {
                        if (channel.LowerLimitReached().HasValue || _Property_SendNullOnError)
                        {
                            SharedProperties.GetSharedPropertyByInternalName(channel.Name + "_LowerLimit")?.SendValue(channel.LowerLimitReached());
                            if (delay > 0) { Thread.Sleep(delay); }
                        }
                    }

                    bool upperLimitReachedSignalToSend = channel.ValueChanged(channel.UpperLimitReached(), ref channel.LastUpperLimitExceededSignal);

                    if (upperLimitReachedSignalToSend)
                    {
                        if (channel.UpperLimitReached().HasValue || _Property_SendNullOnError)
                        {
                            SharedProperties.GetSharedPropertyByInternalName(channel.Name + "_UpperLimit")?.SendValue(channel.UpperLimitReached());
                            if (delay > 0) { Thread.Sleep(delay); }
                        }
                    }

                    bool lineOverCurrentSignalToSend = channel.ValueChanged(channel.LineOverCurrent(), ref channel.LastLineOvercurrent);

                    if (lineOverCurrentSignalToSend)
                    {
                        if (channel.LineOverCurrent().HasValue || _Property_SendNullOnError)
                        {
                            SharedProperties.GetSharedPropertyByInternalName(channel.Name + "_Overload")?.SendValue(channel.LineOverCurrent());
                            if (delay > 0) { Thread.Sleep(delay); }
                        }
                    }
                }

                //Die Stromstärke kann geändert worden sein, aber da die Leistung gerundet ist, können wir auch trotzdem die Leistung wieder gleich haben.
                if (currentChanged || forcePowerUpdate)
                {
                    #region Power-Update 
                    // Power is rounded to two decimals; a voltage change forces this send even
                    // with an unchanged current.
                    double? power = channel.GetPower(GetChannelVolatage(channel));
                    if (power.HasValue) { power = Math.Round(power.Value, 2); }

                    if (power.HasValue || _Property_SendNullOnError)
                    {
                        SharedProperties.GetSharedPropertyByInternalName(channel.Name + "_Power [W]")?.SendValue(power);
                        if (delay > 0) { Thread.Sleep(delay); }
                    }
                    #endregion Power-Update 
                }

                //#418 Max- und Min-Werte usw. als Liste
                //Dazu mache ich eine Hilfsmethode für ein einfaches Update, wenn sich der Wert geändert hat.
                UpdateIfRequired(channel, values[0], ref channel._CurrentRms, "_Current TRMS [A]", 2, delay);
                UpdateIfRequired(channel, values[1], ref channel._CurrentAc, "_Current AC [A]", 2, delay);
                UpdateIfRequired(channel, values[2], ref channel._CurrentDc, "_Current DC [A]", 2, delay);
                UpdateIfRequired(channel, values[3], ref channel._MaxCurrentRms, "_Minimum [A]", 2, delay);
                UpdateIfRequired(channel, values[4], ref channel._MaxCurrentAc, "_Minimum AC [A]", 2, delay);
                UpdateIfRequired(channel, values[5], ref channel._MaxCurrentDc, "_Minimum DC [A]", 2, delay);
                UpdateIfRequired(channel, values[6], ref channel._MinCurrentRms, "_Maximum [A]", 2, delay);
                UpdateIfRequired(channel, values[7], ref channel._MinCurrentAc, "_Maximum AC [A]", 2, delay);
                UpdateIfRequired(channel, values[8], ref channel._MinCurrentDc, "_Maximum DC [A]", 2, delay);
                UpdateIfRequired(channel, values[9], ref channel._HoldCurrentRms, "_Hold [A]", 2, delay);
                UpdateIfRequired(channel, values[10], ref channel._HoldCurrentAc, "_Hold AC [A]", 2, delay);
                UpdateIfRequired(channel, values[11], ref channel._HoldCurrentDc, "_Hold DC [A]", 2, delay);

                // Sent on every energy cycle, changed or not, rounded to three decimals.
                if (updateEnergyConsumption)
                {
                    #region Energy Consumption

                    //for the current we need to find the socket pair by name
                    string energyConsumptionShName = channel.Name + "_Energy [kWh]";

                    sp = sp = SharedProperties.GetSharedPropertyByInternalName(energyConsumptionShName);
                    if (sp != null)
                    {
                        sp.SendValue(Math.Round(channel.EnergyConsumption, 3));
                        if (delay > 0) { Thread.Sleep(delay); }
                    }

                    #endregion Energy Consumption
                }
            }
            catch (Exception ex)
            {
                PrintToDebugSp($"UpdateChannelValue() Exception for channel {channel.Name} -> {ex.Message}", true, false);
            }
        }
        /// <summary>
        /// Sends newValue rounded to roundDigits when channel.ValueChanged, given oldValue by
        /// reference, reports a change; null is sent only when SendNullOnError is on.
        /// </summary>
        private void UpdateIfRequired(CMSChannel channel, double? newValue, ref double? oldValue, string spNameSuffix, int roundDigits, int delay)
        {
            if (channel.ValueChanged(newValue, ref oldValue))
            {
                double? valueToSend = newValue;
                if (valueToSend.HasValue) { valueToSend = Math.Round(valueToSend.Value, roundDigits); }

                if (valueToSend.HasValue || _Property_SendNullOnError)
                {
                    SharedProperties.GetSharedPropertyByInternalName(channel.Name + spNameSuffix)?.SendValue(valueToSend);
                    if (delay > 0) { Thread.Sleep(delay); }
                }
            }
        }

        /// <summary>
        /// Returns the rounded value boxed, or null for a missing value.
        /// </summary>
        private object Round(double? value, int digits)
        {
            if (value.HasValue)
            {
                return Math.Round(value.Value, digits);
            }
            return null;
        }

        /// <summary>
        /// Voltage for power and energy: 0 for DC, 230 V for N, otherwise the configured phase or
        /// ConcatenateVoltage value; a line type not listed also gives 0.
        /// </summary>
        private double GetChannelVolatage(CMSChannel channel)
        {
            double voltage = 0;

            if (channel.Type != CurrentTypes.DC)
            {
                switch(channel.PowerLineType)
                {
                    case PowerLineType.L1:
                        voltage = _Property_PhaseVoltage_L1;
                        break;

                    case PowerLineType.L2:
                        voltage = _Property_PhaseVoltage_L2;
                        break;

                    case PowerLineType.L3:
                        voltage = _Property_PhaseVoltage_L3;
                        break;

                    case PowerLineType.N:
                        voltage = 230; //hack:#574 (#19297) N has no voltage -> so always use fixed 230V.
                        break;

                    case PowerLineType.L1L2:
                        voltage = _Property_ConcatenateVoltage_L1_L2;
                        break;

                    case PowerLineType.L2L3:
                        voltage = _Property_ConcatenateVoltage_L2_L3;
                        break;

                    case PowerLineType.L3L1:
                        voltage = _Property_ConcatenateVoltage_L3_L1;
                        break;
                }
            }

            return voltage;
        }

        /// <summary>
        /// Reads numberOfChannels consecutive holding registers starting at the offset's address
        /// and divides each by 100, so 1234 becomes 12.34 A and -250 becomes -2.5 A; slot i belongs
        /// to sensor i+1. It returns null when disconnected, when stopping or when the read fails,
        /// and an exception also closes the connection so the thread reconnects on a later pass.
        /// </summary>
        private double[] RequestAllValues(byte deviceId, CMS_Offsets offset, ushort numberOfChannels)
        {
            double[] value = new double[numberOfChannels];

            if (!_Connected || _StopRequested) { return null; }

            if (_DEBUGMODE)
            {
                for (int i = 0; i < numberOfChannels; i++)
                {
                    value[i] = 10;
                }
                return value;
            }

            short[] buffer = new short[numberOfChannels];

            // The CMS_Offsets value is used directly as the first register address of the block.
            ushort startAdress = (ushort)offset;
            ushort address = startAdress;

            Result result = Result.Ok;
            try { result = _Modbus.ReadHoldingRegisters(deviceId, address, numberOfChannels, buffer); }
            catch (Exception ex)
            {
                PrintToDebugSp($"RequestChannel() Modbus Exception: {ex.Message}", true, false);
                ModbusClose();
                return null;
            }

            if (result != Result.Ok)
            {
                PrintToDebugSp($"RequestChannel() Error - {result.ToString()}", true, false);
                value = null;
            }
            else
            {
                for (int i = 0; i < numberOfChannels; i++)
                {
                    // Each slot starts as NaN and only the default branch overwrites it, so
                    // status-code registers stay NaN and become null in GetChannelValue.
                    value[i] = double.NaN;
                    switch (buffer[i] /*wert von Argument i*/) // Signalisierung
                    {

                        #region Values: 32752 (0x7FF0)

                        // Status codes are logged with device ID, the zero-based slot index (one
                        // less than the sensor ID) and the raw value, and are not converted.
                        case 0x7FF0: PrintToDebugSp($"RequestChannel() :{PDRes.GetString("CMS.ErrorBusy")} (DID {deviceId} / SID{i} / VAL={buffer[i]})", true, false); break;

                        #endregion

                        #region Values: 32753, ...,32764 (0x7FF1.., ... , 0x7FFC)

                        case 0x7FF1:
                        case 0x7FF2:
                        case 0x7FF3:
                        case 0x7FF4:
                        case 0x7FF5:
                        case 0x7FF6:
                        case 0x7FF7:
                        case 0x7FF8:
                        case 0x7FF9:
                        case 0x7FFA:
                        case 0x7FFB:
                        case 0x7FFC: PrintToDebugSp($"RequestChannel() :{PDRes.GetString("CMS.ErrorReserved")} (DID {deviceId} / SID{i} / VAL={buffer[i]})", true, false); break;

                        #endregion

                        #region Values: 32765 (0x7FFD)

                        case 0x7FFD: PrintToDebugSp($"RequestChannel() :{PDRes.GetString("CMS.ErrorDataTypeBlocked")} (DID {deviceId} / SID{i} / VAL={buffer[i]})", true, false); break;

                        #endregion

                        #region Values: 32766 (0x7FFE)

                        case 0x7FFE: PrintToDebugSp($"RequestChannel() :{PDRes.GetString("CMS.ErrorMeasuringRangeExceeded")} (DID {deviceId} / SID{i} / VAL={buffer[i]})", true, false); break;

                        #endregion

                        #region Values: 32767 (0x7FFF)

                        case 0x7FFF: PrintToDebugSp($"RequestChannel() :{PDRes.GetString("CMS.ErrorSensorId")} (DID {deviceId} / SID{i} / VAL={buffer[i]})", true, false); break;
                        #endregion

                        default:
                            try
                            {
                                value[i] = (double)buffer[i] / 100.0;
                            }
                            catch (Exception ex)
                            {
                                short val = -32768;
                                if(buffer.Length>0) { val = buffer[0]; }
                                PrintToDebugSp($"RequestChannel() Exception in the default switch statement. value[0]={val} -> {ex.Message}", true, false);
                            }
                            break;
                    }//switch
                }
            }

            return value;
        }
        /// <summary>
        /// Writes the reset command once per distinct device ID among the channels, collecting the
        /// IDs under the lock and writing outside it. A Modbus exception closes the connection and
        /// skips the remaining devices, while a non-OK result is only logged and the loop
        /// continues.
        /// </summary>
        private void ResetMinMaxValues()
        {
            try
            {
                PrintToDebugSp("ResetMinMaxValues()", true, false);
                List<byte> devIDs = new List<byte>();
                lock (lockOutputList)
                {
                    foreach (CMSChannel channel in _Property_Channels.Values)
                    {
                        if (!devIDs.Contains(channel.DeviceID))
                        {
                            devIDs.Add(channel.DeviceID);
                        }
                        // Zeroing the timestamp makes the next interval check in UpdateChannels
                        // measure from tick 0 instead of from the last read.
                        _LastMaxValueTimeStamp = 0;
                    }
                }

                foreach (byte devID in devIDs)
                {
                    Result result = Result.Ok;
                    try
                    {
                        result = _Modbus.WriteSingleRegister(devID, (ushort)CMS_Offsets.MinMaxControl, 1); //#570 1=trigger reset min/max
                    }
                    catch (Exception ex)
                    {
                        PrintToDebugSp($"ResetMinMaxValues() : Modbus Exception: {ex.Message}", true, false);
                        ModbusClose();
                        return;
                    }

                    if (result != Result.Ok)
                    {
                        PrintToDebugSp($"ResetMinMaxValues() : {result.ToString()}", true, false);
                    }
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Same device loop as ResetMinMaxValues, writing command 16; the timestamp is zeroed once
        /// before the writes.
        /// </summary>
        private void TriggerHolding()
        {
            try
            {
                List<byte> devIDs = new List<byte>();
                PrintToDebugSp("TriggerHolding() - Reset Holding Registers (Min/Max)", true, false);

                lock (lockOutputList)
                {
                    foreach (CMSChannel channel in _Property_Channels.Values)
                    {
                        if (!devIDs.Contains(channel.DeviceID))
                        {
                            devIDs.Add(channel.DeviceID);
                        }
                    }
                }

                _LastMaxValueTimeStamp = 0;
                foreach (byte devID in devIDs)
                {
                    Result result = Result.Ok;
                    try
                    {
                        result = _Modbus.WriteSingleRegister(devID, (ushort)CMS_Offsets.MinMaxControl, 16); //#570 16=reset stored max
                    }
                    catch (Exception ex)
                    {
                        PrintToDebugSp($"TriggerHolding() : Modbus Exception: {ex.Message}", true, false);
                        ModbusClose();
                        return;
                    }

                    if (result != Result.Ok)
                    {
                        PrintToDebugSp($"TriggerHolding() : {result.ToString()}", true, false);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintToDebugSp($"TriggerHolding() Exception: " + ex.Message, true, false);
            }
        }
        /// <summary>
        /// The register value is the sensor ID with bit 12 set for blinking: sensor 3 gives 3, or 3
        /// + 4096 = 4099 with blinking on.
        /// </summary>
        private void IdentifySensor(byte deviceId, byte sensorId, bool enableBlinking)
        {
            try
            {
                PrintToDebugSp("IdentifySensor()", true, true);
                short val2 = sensorId;
                if (enableBlinking)
                {
                    val2 |= 1 << 12;
                }

                Result result = Result.Ok;
                try
                {
                    result = _Modbus.WriteSingleRegister(deviceId, (ushort)CMS_Offsets.Identify, val2);
                }
                catch (Exception ex)
                {
                    PrintToDebugSp($"IdentifySensor() Modbus Exception: {ex.Message}", true, false);
                    ModbusClose();
                    return;
                }

                if (result != Result.Ok)
                {
                    PrintToDebugSp($"IdentifySensor() : {result.ToString()}", true, false);
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Restores each channel's counter from the runtime value written by RuntimeValues_Save;
        /// entries for channels no longer in the list are ignored, and a missing runtime value
        /// leaves every counter as it is.
        /// </summary>
        private void RuntimeValues_Load()
        {
            SerializableStringDoubleKeyValuePairList LastConsumptions = new SerializableStringDoubleKeyValuePairList();

            LastConsumptions = (SerializableStringDoubleKeyValuePairList)GetRTValue("EnergyConsumptionCounter");
            if (LastConsumptions != null)
            {
                foreach (var item in LastConsumptions)
                {
                    if (_Property_Channels.Contains(item.Key))
                    {
                        _Property_Channels[item.Key].EnergyConsumption = item.Value;
                    }
                }
            }
        }
        /// <summary>
        /// Saves every channel's counter keyed by GetIdentifier(); RuntimeValues_Load looks those
        /// keys up in _Property_Channels, so both sides must use matching keys.
        /// </summary>
        private void RuntimeValues_Save()
        {
            SerializableStringDoubleKeyValuePairList LastConsumptions = new SerializableStringDoubleKeyValuePairList();

            foreach (CMSChannel channel in _Property_Channels.Values)
            {
                LastConsumptions.Add(new SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair(
                    new KeyValuePair<string, double>(channel.GetIdentifier().ToString(), channel.EnergyConsumption)
                    ));
            }

            SetRTValue("EnergyConsumptionCounter", LastConsumptions);
        }

        /// <summary>
        /// Main polling loop. While disconnected it idles 10 s per pass, then runs UpdateChannels
        /// when cyclic reading is on or a single read is requested, and afterwards waits
        /// UpdateInterval seconds in 100 ms steps while servicing pending writes. If the connection
        /// cannot be restored and SendNullOnError is on, it publishes null for every channel and
        /// total once per outage.
        /// </summary>
        public void UpdateThreadFunction()
        {
            _UpdateThreadWorking = true;
            bool firstStart = true;
            // Labels this thread instance in the console line.
            Guid guid = Guid.NewGuid();
            bool triggerChannelUpdate = true;
            int lastChannelTime = Environment.TickCount;
            bool sentErrorToConnectionSps = false;
            while (!_StopRequested)
            {
                try
                {
                    int ticks = Environment.TickCount;
                    if (!_Connected)
                    {
                        // The idle wait ends early on a stop request.
                        while (!_StopRequested && !TimeFunctions.IsTimeoutEllapsed(ticks, 10000))
                        {
                            Thread.Sleep(100);
                        }
                    }

                    if (_StopRequested) { break; }

                    // triggerChannelUpdate starts true and is not set back to false, so cyclic
                    // updates are paced by the wait loop after each update, not by this check.
                    if (TimeFunctions.IsTimeoutEllapsed(lastChannelTime, _UpdateDelay * 1000))
                    {
                        triggerChannelUpdate = true;
                    }

                    if ((_CyclicUpdate && triggerChannelUpdate) || _ManualChannelReadRequested)
                    {
                        Console.WriteLine("CMS Thread " + guid.ToString());
                        // Also reconnects when the wrapper reports that the link can be restored.
                        if (CheckAndReenableConnection())
                        {
                            sentErrorToConnectionSps = false;
                            PrintToDebugSp("UpdateThreadFunction(): Update Channels", true, true);

                            // firstStart turns false after the first successful cycle, so the init
                            // delay and the forced special and energy reads apply once per thread.
                            UpdateChannels(firstStart);
                            firstStart = false;

                            PrintToDebugSp("UpdateThreadFunction(): Update Channels done - wait for next update", true, true);

                            // Cleared before the wait, so a manual request arriving during the
                            // wait ends it.
                            _ManualChannelReadRequested = false;
                            int delayStart = Environment.TickCount;
                            while (
                                !TimeFunctions.IsTimeoutEllapsed(delayStart, _UpdateDelay * 1000) &&
                                !_StopRequested &&
                                !_ManualChannelReadRequested
                            )
                            {
                                PerformAsyncronousWrites();
                                //hack:#61100 this delay produces load, we don't need 10 updates per second ....
                                Thread.Sleep(100);
                            }

                            if (!_StopRequested) { PerformAsyncronousWrites(); }
                        }
                        else if (_Property_SendNullOnError && !sentErrorToConnectionSps)
                        {
                            // Ensures nulls go out once per outage; the next successful connection
                            // check clears it.
                            sentErrorToConnectionSps = true;

                            //hack:#802 it can happen that there is a unplugged channel.
                            //which means that it is not up to date anymore.
                            //therefore we send the null value again here for every device here when we can not read from driver ....
                            //Jedes Device wird angepasst und somit wird auch das Gruppen-"GAdd" aktualisiert.
                            //Wir benötigen also für alle Device-Channels null (darum müssen wir neue instanzen davon erstellen und 'null' setzen)
                            //für das jeweilige "§Gruppen-Kanal" muss "null" gesendet werden.
                            List<string> groups = new List<string>();
                            double?[] values = new double?[12];
                            foreach (CMSChannel item in _Property_Channels.Values)
                            {
                                // An all-null array with forced power sends null current and power
                                // and, on change, null slots; energy is not sent.
                                UpdateAllChannelValues(item, values, true, false, 0);

                                //group
                                if (!groups.Contains(item.Group)) { groups.Add(item.Group); }
                            }

                            _SPOutCombinedCurrentL1?.SendValue(null);
                            _SPOutCombinedCurrentL2?.SendValue(null);
                            _SPOutCombinedCurrentL3?.SendValue(null);
                            _SPOutCombinedCurrentN?.SendValue(null);

                            foreach (string gr in groups)
                            {
                                SharedProperties.GetSharedPropertyByInternalName(gr + "_GroupCombined")?.SendValue(null);
                            }

                            //hack:#48898#66356 das muss auch resettet werden, damit die individuellen Channels immer aktuell bleiben.
                            _LastGroupEnergyConsumptionValues.Clear();
                        }
                    }

                    if (!_StopRequested)
                    {
                        PerformAsyncronousWrites();
                    }

                    // Short pause between passes; an exception in a pass is swallowed and the loop
                    // goes on.
                    Thread.Sleep(50);
                }
                catch { }
            }

            try 
            { 
                PrintToDebugSp("UpdateThreadFunction(): Update Thread Canceled.", true, false); 
            }
            catch { }

            // Cleared last, so CleanUp's wait ends only after the final message.
            _UpdateThreadWorking = false;
        }
        /// <summary>
        /// Checks the connection only when something is pending, then writes holding, identify and
        /// reset in that order.
        /// </summary>
        private void PerformAsyncronousWrites()
        {
            if (_TriggereHolding || _ResetMinMaxValues || _ChannelToIdentify != null)
            {
                if (CheckAndReenableConnection())
                {
                    CheckTriggerHolding();
                    CheckSensorIdentify();
                    CheckResetMinMaxValues();
                }
            }
        }
        /// <summary>
        /// The flag is cleared after the attempt whether or not the write succeeded, so a failed
        /// request is not retried.
        /// </summary>
        private void CheckTriggerHolding()
        {
            if (_TriggereHolding)
            {
                TriggerHolding();
                _TriggereHolding = false;
            }
        }
        private void CheckResetMinMaxValues()
        {
            if (_ResetMinMaxValues)
            {
                ResetMinMaxValues();
                _ResetMinMaxValues = false;
            }
        }
        /// <summary>
        /// EnableID is converted to bool here, and the pending command is dropped after one
        /// attempt.
        /// </summary>
        private void CheckSensorIdentify()
        {
            if (_ChannelToIdentify != null)
            {
                IdentifySensor(_ChannelToIdentify.Channel.DeviceID, _ChannelToIdentify.Channel.SensorID, SydefenValueConverter.ConvertToBooleanDotNetType(_ChannelToIdentify.EnableID));
                _ChannelToIdentify = null;
            }
        }

        /// <summary>
        /// Closes any existing wrapper first, then builds a new one from the Connection and
        /// UseLegacy properties. The connection event is subscribed before Open, and the open
        /// result is published; the error text is only logged.
        /// </summary>
        private void ModbusOpen()
        {
            ModbusClose();
            try
            {
                string errorMessage;
                int ModbusOpenTimeout;
                _Modbus = new ModbusMasterWrapper(_Property_Connection, 1000, out ModbusOpenTimeout, _Property_UseLegacy, "");
                _Modbus.OnConnection += new ConnectionEventReceivedDelegate(_Modbus_OnConnection);
                _Connected = _Modbus.Open(out errorMessage, true);
                PrintToDebugSp($"ModbusOpen() -> {_Connected}: " + errorMessage, true, false);
                _SPOutConnected.SendValue(_Connected);
            }
            catch (Exception ex)
            {
                PrintToDebugSp($"ModbusOpen() Exception -> {ex.Message}", true, false);
            }
        }

        /// <summary>
        /// Args.Connected is nullable, and only a non-null value changes _Connected; Connected is
        /// published only on a real change, and the ping state is logged as verbose.
        /// </summary>
        private void _Modbus_OnConnection(ConnectionEventArgs Args)
        {
            if (Args.Connected != null)
            {
                //hack:#19943
                bool changed = (_Connected != Args.Connected);

                if (changed)
                {
                    _SPOutConnected.SendValue(Args.Connected);
                }

                _Connected = Convert.ToBoolean(Args.Connected);
            }

            if (Args.Connected != null)
            {
                PrintToDebugSp("Connection State: " + Args.Connected.ToString(), false, false);
            }

            if (Args.PingState != null)
            {
                PrintToDebugSp("Ping State: " + Args.PingState.ToString(), false, true);
            }
        }

        /// <summary>
        /// Publishes false, detaches the event handler so no later event from this wrapper updates
        /// _Connected, closes and waits 500 ms; _Connected ends up false even if closing threw.
        /// </summary>
        private void ModbusClose()
        {
            _SPOutConnected?.SendValue(false);

            if (_Modbus != null)
            {
                try
                {
                    _Modbus.OnConnection -= _Modbus_OnConnection;
                    _Modbus.Close(true);
                    Thread.Sleep(500);
                }
                catch
                {
                }
            }
            _Connected = false;
        }

        /// <summary>
        /// Asks the wrapper to check or restore the link and publishes Connected true on recovery;
        /// a null wrapper, before ModbusOpen or after CleanUp, counts as not connected.
        /// </summary>
        private bool CheckAndReenableConnection()
        {
            bool ok = _Modbus != null && _Modbus.CheckAndReenableConnection();
            if (ok && !_Connected)
            {
                _Connected = true;
                _SPOutConnected?.SendValue(true);
            }
            return ok;
        }

        /// <summary>
        /// Rebuilds both lookups from the channel list: the first channel with a given name wins
        /// the name map, and each device records the highest sensor ID per current type. AC sensors
        /// 3 and 7 on device 2 set highestAcSensorId to 7, so one 7-register AC read covers both.
        /// Replacing _DeviceInfoList also drops the value blocks read before.
        /// </summary>
        private void FillChannelMap()
        {
            _ChannelMap.Clear();
            _DeviceInfoList = new Dictionary<byte, DevicesInformation>();

            foreach (var ch in _Property_Channels.Values)
            {
                if (!_ChannelMap.ContainsKey(ch.Name))
                {
                    _ChannelMap.Add(ch.Name, ch.ID.ToString());
                }

                if (!_DeviceInfoList.ContainsKey(ch.DeviceID))
                {
                    _DeviceInfoList.Add(ch.DeviceID, new DevicesInformation()
                    {
                        DeviceId = ch.DeviceID
                    });
                }

                if (ch.Type == CurrentTypes.Ac && _DeviceInfoList[ch.DeviceID].highestAcSensorId < ch.SensorID)
                {
                    _DeviceInfoList[ch.DeviceID].highestAcSensorId = ch.SensorID;
                }
                else if (ch.Type == CurrentTypes.DC && _DeviceInfoList[ch.DeviceID].highestDcSensorId < ch.SensorID)
                {
                    _DeviceInfoList[ch.DeviceID].highestDcSensorId = ch.SensorID;
                }
                else if (ch.Type == CurrentTypes.Trms && _DeviceInfoList[ch.DeviceID].highestTrmsSensorId < ch.SensorID)
                {
                    _DeviceInfoList[ch.DeviceID].highestTrmsSensorId = ch.SensorID;
                }
            }
        }

        #endregion Helper Functions

        //hack:#57054 activate in  datapoint list
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }

        //hack:#57054 Add device infos to connection datapoint list
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // get connection datapoint properties
            return CMSConnectionComponentInfoCreator.Create(this, lst);
        }
    }
}
