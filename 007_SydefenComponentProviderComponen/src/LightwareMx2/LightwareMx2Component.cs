/*
 * Drives a Lightware matrix switcher through an ILightware wrapper and exposes it as a component
 * whose inputs, outputs and routing are shared-property datapoints. InitStaticProperties registers
 * the configuration values and the fixed datapoints. InitDynamicProperties, ResizeInputs and
 * ResizeOutputs build trigger and state datapoints per input, per output and per input/output
 * pair, and record in _spNamesToSwitchDataMap which command each trigger stands for. A write to a
 * trigger reaches SpHandler_TriggerCommand, which sends a switch, mute or lock at once, or parks a
 * switch in _queuedOutputMapping until the Trigger datapoint flushes the queue as one batch.
 * InitLightwareMx2 connects on a background task and subscribes to the wrapper's events, whose
 * status reports are written back to the state datapoints. CleanUp closes the wrapper and
 * unsubscribes, and runs on turn-off, dispose, simulation-off or when the driver is switched off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using ManagedUPnP;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Facade;
using Sydefen.Component.Facade.Communication;
using Sydefen.Component.Facade.Info;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Modularity;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Tracing;
using Sydefen.Utils.ResourceCentralManagement;
using Sydefen.ComponentUtils.Lightware;
using Sydefen.Definitions.LightwareMx2;
using Sydefen.DataPackets.LightwareMx2.ProProc;

namespace Sydefen.ComponentProvider.Components.LightwareMx2
{
    /// <summary>
    /// Component that keeps three groups of state in step: the configuration values in the base
    /// value store, the datapoint set sized by NumberOfInputs and NumberOfOutputs, and the wrapper
    /// connection in _lightware. Datapoint handlers may fire on framework threads while init and
    /// cleanup run on thread-pool tasks, so the only cross-thread structure, the switch queue, is
    /// guarded with a lock.
    /// </summary>
    public class LightwareMx2Component : SydefenComponent
    {
        #region Members

        #region Private members
        private System.Nullable<bool> _lastResult = null;
        /// <summary>
        /// Set to true by CleanUp and back to false at the start of every InitLightwareMx2, so it
        /// reflects whether the last lifecycle step was a stop or a start.
        /// </summary>
        private Boolean StopRequested = false;
        /// <summary>
        /// Gates verbose-only messages in PrintMessageToDebugSp. It starts false and changes only
        /// through the DebugVerbose datapoint handler, so detailed traffic logging is off after
        /// every load until that datapoint is written true.
        /// </summary>
        private Boolean Verbose = false;
        /// <summary>
        /// Starts true but is overwritten from the DriverOnOff property in AfterLoad and TurnOn, so
        /// the stored setting wins before SendValuesAfterAllComponentsAreTurnedOn checks it. While
        /// false, SpHandler_TriggerCommand drops every incoming switch, mute or lock request.
        /// </summary>
        private Boolean DriverActivated = true;
        /// <summary>
        /// Null until InitLightwareMx2 first runs. Each init builds a new wrapper for the chosen
        /// protocol and replaces this reference. Handlers check it for null before sending, except
        /// the queued-switch path, which only writes to the queue.
        /// </summary>
        private ILightware _lightware;
        #endregion Private members

        #region Shared properties
        /// <summary>
        /// Output-only text datapoint that PrintMessageToDebugSp writes to. It holds the last
        /// status, error or verbose message.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        /// <summary>
        /// Boolean input whose handler, SPHandler_SendTrigger, sends or discards the queued
        /// switches.
        /// </summary>
        private SharedProperty _spInSendTrigger;
        /// <summary>
        /// Two-way Boolean that turns the driver on or off at runtime. It is echoed back after
        /// startup.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff;
        /// <summary>
        /// Reports connection state: true or false after a connect attempt or a connection event,
        /// and null after CleanUp.
        /// </summary>
        private SharedProperty _spInOutDriverState;
        #endregion Shared properties

        #region Runtime helper
        //Mapping between sharedpropertynames and switch commands
        private Dictionary<String, SwitchData> _spNamesToSwitchDataMap = new Dictionary<string, SwitchData>();
        /// <summary>
        /// Queue of pending routes keyed by output number, with the input number as the value.
        /// Keying by output means a later queued switch for the same output replaces the earlier
        /// one, so at most one pending route exists per output. SpHandler_TriggerCommand and
        /// SPHandler_SendTrigger both access it inside lock blocks on the dictionary itself.
        /// </summary>
        private Dictionary<Int32, Int32> _queuedOutputMapping = new Dictionary<int, int>();

        /// <summary>
        /// Describes what a trigger datapoint does. A value of -1 in Input or Output means that
        /// number is not fixed by the datapoint and must be taken from the value written to it.
        /// </summary>
        private class SwitchData
        {
            public SwitchCommands SwitchCommand;
            /// <summary>
            /// -1 marks "read from the written value". For example, an output-centric trigger for
            /// output 2 has Output = 2 and Input = -1.
            /// </summary>
            public Int32 Input = -1;
            public Int32 Output = -1;
        }
        /// <summary>
        /// Command kinds that a trigger datapoint can map to. The two SwitchInputToOutput variants
        /// share the number-filling logic in SpHandler_TriggerCommand and differ only in sending
        /// now or queuing.
        /// </summary>
        private enum SwitchCommands
        {
            SwitchInputToOutput,
            SwitchInputToAllOutputs,
            SwitchInputToOutputQueued,
            MuteOutput,
            LockOutput
        }
        #endregion Runtime helper

        #endregion Members

        #region Constructor
        public LightwareMx2Component()
            : base()
        {

        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Each configuration property is a typed view over the base value store, under the same
        /// key that InitStaticProperties registers. The getters unbox directly, so the stored
        /// object must be of exactly the declared type or the read throws InvalidCastException.
        /// </summary>
        public String _Property_Server
        {
            get { return (String)GetValue("Server"); }
            set { SetValue("Server", value); }
        }
        public Int32 _Property_Port
        {
            get { return (Int32)GetValue("Port"); }
            set { SetValue("Port", value); }
        }
        public Int32 _Property_StatusCheckInterval
        {
            get { return (Int32)GetValue("StatusCheckInterval"); }
            set { SetValue("StatusCheckInterval", value); }
        }
        public Int32 _Property_NumberOfInputs
        {
            get { return (Int32)GetValue("NumberOfInputs"); }
            set { SetValue("NumberOfInputs", value); }
        }
        public Int32 _Property_NumberOfOutputs
        {
            get { return (Int32)GetValue("NumberOfOutputs"); }
            set { SetValue("NumberOfOutputs", value); }
        }
        public Boolean _Property_DriverOnOff
        {
            get { return (Boolean)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }
        public Protocol _Property_Protocol
        {
            get { return (Protocol)GetValue("Protocol"); }
            set { SetValue("Protocol", value); }
        }

        #endregion Properties

        #region Initialization

        /// <summary>
        /// Registers the configuration values with their defaults and creates the fixed datapoints.
        /// Sp_DriverOnOff, DebugVerbose and Trigger get handlers. DriverState and Debug are
        /// output-only and are written by this class alone.
        /// </summary>
        public override void InitStaticProperties()
        {
            // The base class registers its own properties first; the additions below then extend
            // that set.
            base.InitStaticProperties();

            // Defaults are: empty server; port 10001, which matches the port TriggerProtocol sets
            // for the classic protocol; status interval 10; zero inputs and outputs, so no dynamic
            // datapoints exist until the counts are raised; driver off; and the Protocol value
            // with numeric value 0.
            AddProperty("Server", typeof(String), 0, "");
            AddProperty("Port", typeof(Int32), 0, 10001);
            AddProperty("StatusCheckInterval", typeof(Int32), 0, 10);
            AddProperty("NumberOfInputs", typeof(Int32), 0, 0);
            AddProperty("NumberOfOutputs", typeof(Int32), 0, 0);
            AddProperty("DriverOnOff", typeof(Boolean), 0, false);
            AddProperty("Protocol", typeof(Protocol), 0, (Protocol)0);

            //DataPoints
            this._spInOutDriverOnOff = SharedProperties.AddSharedProperty(
                new GetComponentIDDelegate(GetID),
                "Sp_DriverOnOff",
                typeof(DataPointBooleanValue),
                new System.Type[2]{ typeof(Boolean), typeof(DataPointBooleanValue) },
                SPHandler_DriverOnOff,
                null, //Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate
                true,
                false
            );
            // Output datapoint for connection state. It has no handler because only
            // InitLightwareMx2, _lightware_OnConnection and CleanUp write to it.
            this._spInOutDriverState = SharedProperties.AddSharedProperty(
                new GetComponentIDDelegate(GetID),
                "DriverState",
                typeof(Boolean),
                null, //Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate
                true
            );
            // Text output that mirrors messages from PrintMessageToDebugSp so they can be seen
            // without the trace log.
            this._spOutDebug = SharedProperties.AddSharedProperty(
                new GetComponentIDDelegate(GetID),
                "Debug",
                typeof(String),
                null, //Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate
                true
            );
            // Accepts Boolean or DataPointBooleanValue. SPHandler_DebugVerbose ignores any value
            // that SydefenValueChecker does not treat as Boolean.
            this._spInVerbose = SharedProperties.AddSharedProperty(
                new GetComponentIDDelegate(GetID),
                "DebugVerbose",
                new System.Type[2] { typeof(Boolean), typeof(DataPointBooleanValue) },
                SPHandler_DebugVerbose,
                null, //Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate
                true,
                false
            );
            // Flush datapoint for the queued switches. True sends the whole queue as one batch;
            // false throws the queue away.
            this._spInSendTrigger = SharedProperties.AddSharedProperty(
                new GetComponentIDDelegate(GetID),
                "Trigger",
                new System.Type[2] { typeof(Boolean), typeof(DataPointBooleanValue) },
                SPHandler_SendTrigger,
                null, //Communication.SharedProperty.RequestValueFromCommunicationFrameworkDelegate
                true,
                false
            );
        }

        //called after all components are loaded and all properties are loaded
        //do not depend on foreign components which might not exist yet
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // DriverActivated already holds the stored DriverOnOff value here, because AfterLoad
            // and TurnOn copied it. When the driver is off, nothing connects until Sp_DriverOnOff
            // or the property turns it on.
            if (DriverActivated)
            {
                // Connecting runs on a thread-pool task so a slow or unreachable switcher cannot
                // hold up the framework's startup sequence. Any result is reported later through
                // DriverState and Debug.
                System.Threading.Tasks.Task.Factory.StartNew(() => { InitLightwareMx2(); });
            }

            // Publishes the effective on/off state, whether or not a connection was started, so
            // the two-way datapoint matches the driver after startup.
            this._spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }

        // Collect additional info
        public override void GetAdditionalInfo(String spName, SharedPropertyInfo spinf)
        {
            // Null or empty input leaves the info untouched, which avoids null dereferences in the
            // Contains and Replace calls below.
            if (String.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // Looked up before the try, so the final copy to the datapoint can still happen if a
            // localized lookup throws partway.
            SharedProperty sharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            try
            {
                // Each angle-bracket token found in the internal name is replaced in the display
                // name by localized text. Because every token includes its closing bracket,
                // "<Input>" does not match inside "<Inputs>" and "<Mute>" does not match inside
                // "<MuteState>", so each check fires only for its own token. A name may carry
                // several tokens, and each is replaced in turn.
                if (spName.Contains("<Inputs>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<Inputs>", PDRes.GetString("LightwareMx2.SpPartialNameInputs"));
                }
                if (spName.Contains("<Outputs>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<Outputs>", PDRes.GetString("LightwareMx2.SpPartialNameOutputs"));
                }
                if (spName.Contains("<Input>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<Input>", PDRes.GetString("LightwareMx2.SpPartialNameInput"));
                }
                if (spName.Contains("<Output>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<Output>", PDRes.GetString("LightwareMx2.SpPartialNameOutput"));
                }
                if (spName.Contains("<OutputState>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<OutputState>", PDRes.GetString("LightwareMx2.SpPartialNameOutputState"));
                }
                if (spName.Contains("<InputState>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<InputState>", PDRes.GetString("LightwareMx2.SpPartialNameInputState"));
                }
                if (spName.Contains("<Lock>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<Lock>", PDRes.GetString("LightwareMx2.SpPartialNameLockOutput"));
                }
                if (spName.Contains("<LockState>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<LockState>", PDRes.GetString("LightwareMx2.SpPartialNameLockOutputState"));
                }
                if (spName.Contains("<Mute>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<Mute>", PDRes.GetString("LightwareMx2.SpPartialNameMuteOutput"));
                }
                if (spName.Contains("<MuteState>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<MuteState>", PDRes.GetString("LightwareMx2.SpPartialNameMuteOutputState"));
                }
                if (spName.Contains("<SelectAllOutputs>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<SelectAllOutputs>", PDRes.GetString("LightwareMx2.SpPartialNameSelectAllOutputs"));
                }
                if (spName.Contains("<SelectInput>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<SelectInput>", PDRes.GetString("LightwareMx2.SpPartialNameSelectInput"));
                }
                if (spName.Contains("<SelectOutput>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<SelectOutput>", PDRes.GetString("LightwareMx2.SpPartialNameSelectOutput"));
                }
                if (spName.Contains("<Triggered>"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("<Triggered>", PDRes.GetString("LightwareMx2.SpPartialNameTriggered"));
                }

            }
            catch (Exception) { }
            // The collected display name is pushed onto the live datapoint only when the datapoint
            // exists and the name is non-empty. If a replacement threw, the replacements done
            // before it are still applied.
            if (sharedProperty != null && !String.IsNullOrEmpty(spinf.DisplayName))
                sharedProperty.DisplayName = spinf.DisplayName;
        }

        /// <summary>
        /// Builds a display name by keeping everything before the last underscore of spName, adding
        /// "#", and adding the localized text for resKeySuffix. For example, "A_B_C" becomes "A_B#"
        /// followed by that text.
        /// </summary>
        private static String TranslateDynSpName(String spName, String resKeyMidFix, String resKeySuffix)
        {
            String name;
            try
            {
                // Ordinal comparison avoids culture rules when searching for the separator. With
                // no underscore the index is -1, and the Substring below throws.
                int index = spName.LastIndexOf("_", StringComparison.Ordinal);
                name = spName.Substring(0, index) + "#";
                name += PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                // Any failure, including a name without an underscore or a failing resource
                // lookup, is traced and the raw internal name is returned, so callers always get a
                // usable string.
                SimpleTrace.Error(ex.ToString());
                name = spName;
            }
            return name;
        }
        #endregion Initialization

        #region Finalization

        /// <summary>
        /// Cleanup is started on a background task and not awaited, so base.SimulationOff runs at
        /// once while the wrapper is still closing.
        /// </summary>
        public override void SimulationOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
            base.SimulationOff();
        }

        /// <summary>
        /// Shared shutdown path for SimulationOff, Dispose, TurnOff and the driver-off datapoint.
        /// It can run more than once; the null check on _lightware and the event unsubscriptions
        /// keep repeated calls harmless for the parts shown here.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            // Environment.TickCount is sampled here so the final trace line can report how many
            // milliseconds cleanup took.
            int tickCount = Environment.TickCount;

            try
            {
                //Stop reading and writing
                StopRequested = true;
                // _lightware is null when no init has ever run, for example when the driver was
                // never switched on. In that case only the state reset below happens.
                if (_lightware != null)
                {
                    // Close comes before the event handlers are removed, so any events the wrapper
                    // raises while closing still reach this component. The reference is kept, not
                    // nulled, so later sends fail in the wrapper and not at the null checks in the
                    // handlers.
                    _lightware.Close();

                    _lightware.OnDebugMessage -= _lightware_OnDebugMessage;
                    _lightware.OnConnection -= _lightware_OnConnection;
                    _lightware.OnStatus -= _lightware_OnStatus;
                    _lightware.OnPacket -= _lightware_OnPacket;
                }
                
                //Remove the driver on off datapoint
                this._spInOutDriverState?.SendValue(null);
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - tickCount));
            // Reported as a normal non-verbose message even when the try block threw, so Debug
            // always shows that cleanup finished.
            PrintMessageToDebugSp("Clean up done.", false, false);
            return;
        }

        /// <summary>
        /// Rebuilds the trigger map from the current input and output counts and makes sure every
        /// expected datapoint exists. Datapoints already present, such as ones restored with the
        /// project, are reused and only get their map entry again. With 2 outputs and 3 inputs this
        /// adds 10 triggers and 6 states per output, plus 7 triggers and 3 states per input: 41
        /// triggers and 21 states in total.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // The map is cleared first, so entries from an earlier layout are dropped. Only names
            // produced by the loops below are mapped again. The ContainsKey guards then stop the
            // same name from being added twice in this pass.
            _spNamesToSwitchDataMap.Clear();

            // The loops are 1-based and inclusive, matching the device numbering. A count of 0
            // skips this section entirely.
            for (Int32 output = 1; output <= _Property_NumberOfOutputs; output++)
            {
                //Output centric "triggers"
                {
                    String internalName;
                    SharedProperty sharedProperty;

                    // The -1 input argument asks for the output's "pick any input" trigger. It
                    // accepts a Byte, and its map entry leaves Input at -1, so the written value
                    // becomes the input number.
                    internalName = HelperFunctions.GetOutputCentricSpName(output, -1, null, false);
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            null, //Type type
                            new System.Type[1] { typeof(Byte) },
                            SpHandler_TriggerCommand,
                            null,
                            false
                        );
                    }
                    if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                    {
                        _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutput, Output = output });
                    }

                    // Same trigger with the final flag set, which gives the queued variant.
                    // Writing to it only fills _queuedOutputMapping until the Trigger datapoint
                    // flushes the queue.
                    internalName = HelperFunctions.GetOutputCentricSpName(output, -1, null, true);
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            null, //Type type
                            new System.Type[1] { typeof(Byte) },
                            SpHandler_TriggerCommand,
                            null,
                            false
                        );
                    }
                    if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                    {
                        _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutputQueued, Output = output });
                    }

                    // The null input together with a tag string selects a named per-output
                    // trigger. Here "<Mute>" takes a Boolean and maps to MuteOutput; the "<Lock>"
                    // block below works the same way for LockOutput.
                    internalName = HelperFunctions.GetOutputCentricSpName(output, null, "<Mute>", false);
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            null, //Type type
                            new System.Type[1] { typeof(Boolean) },
                            SpHandler_TriggerCommand,
                            null,
                            false
                        );
                    }
                    if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                    {
                        _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.MuteOutput, Output = output });
                    }

                    internalName = HelperFunctions.GetOutputCentricSpName(output, null, "<Lock>", false);
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            null, //Type type
                            new System.Type[1] { typeof(Boolean) },
                            SpHandler_TriggerCommand,
                            null,
                            false
                        );
                    }
                    if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                    {
                        _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.LockOutput, Output = output });
                    }

                    // Per-pair triggers fix both numbers in the map entry. Their accepted type is
                    // Object because SpHandler_TriggerCommand never reads the written value when
                    // Input and Output are both set: any write performs the route.
                    for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
                    {
                        // Immediate variant for the pair; the block that follows adds the queued
                        // variant with the final flag set.
                        internalName = HelperFunctions.GetOutputCentricSpName(output, input, null, false);
                        sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                        if (sharedProperty == null)
                        {
                            sharedProperty = SharedProperties.AddSharedProperty(
                                new GetComponentIDDelegate(GetID),
                                internalName,
                                null, //Type type
                                new System.Type[1] { typeof(Object) },
                                SpHandler_TriggerCommand,
                                null,
                                false
                            );
                        }
                        if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                        {
                            _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutput, Output = output, Input = input });
                        }

                        internalName = HelperFunctions.GetOutputCentricSpName(output, input, null, true);
                        sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                        if (sharedProperty == null)
                        {
                            sharedProperty = SharedProperties.AddSharedProperty(
                                new GetComponentIDDelegate(GetID),
                                internalName,
                                null, //Type type
                                new System.Type[1] { typeof(Object) },
                                SpHandler_TriggerCommand,
                                null,
                                false
                            );
                        }
                        if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                        {
                            _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutputQueued, Output = output, Input = input });
                        }
                    }

                    //Output centric "states"
                    internalName = HelperFunctions.GetOutputCentricStateSpName(output, -1, null, false);
                    // State datapoints have a value type but no handler, so outside writes are not
                    // processed. Only _lightware_OnStatus fills them. This Byte state holds the
                    // input currently routed to the output.
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            typeof(Byte),
                            null,
                            null,
                            null,
                            false
                        );
                    }

                    // Boolean mute state per output, written from the status report's mute field.
                    internalName = HelperFunctions.GetOutputCentricStateSpName(output, null, "<MuteState>", false);
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            typeof(Boolean),
                            null,
                            null,
                            null,
                            false
                        );
                    }

                    // Boolean lock state per output, written from the status report's locked
                    // field.
                    internalName = HelperFunctions.GetOutputCentricStateSpName(output, null, "<LockState>", false);
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            typeof(Boolean),
                            null,
                            null,
                            null,
                            false
                        );
                    }

                    // One Boolean per input for this output. After a status report exactly the
                    // routed input shows true and the others false.
                    for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
                    {
                        internalName = HelperFunctions.GetOutputCentricStateSpName(output, input, null, false);
                        sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                        if (sharedProperty == null)
                        {
                            sharedProperty = SharedProperties.AddSharedProperty(
                                new GetComponentIDDelegate(GetID),
                                internalName,
                                typeof(Boolean),
                                null,
                                null,
                                null,
                                false
                            );
                        }
                    }
                }
            }

            // Input-centric triggers mirror the output-centric ones. For each input, the "-1"
            // trigger takes an output number, "<SelectAllOutputs>" routes the input everywhere,
            // and the per-pair triggers route the input to one fixed output.
            for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
            {
                //Input centric "triggers"
                {
                    String internalName;
                    SharedProperty sharedProperty;

                    // Its map entry leaves Output at -1, so a Byte written here is read as the
                    // destination output. For example, writing 4 to input 1's trigger routes input
                    // 1 to output 4.
                    internalName = HelperFunctions.GetInputCentricSpName(input, -1, null, false);
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            null, //Type type
                            new System.Type[1] { typeof(Byte) },
                            SpHandler_TriggerCommand,
                            null,
                            false
                        );
                    }
                    if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                    {
                        _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutput, Input = input });
                    }

                    // Queued counterpart. The route waits in _queuedOutputMapping keyed by the
                    // output number taken from the written value.
                    internalName = HelperFunctions.GetInputCentricSpName(input, -1, null, true);
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            null, //Type type
                            new System.Type[1] { typeof(Byte) },
                            SpHandler_TriggerCommand,
                            null,
                            false
                        );
                    }
                    if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                    {
                        _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutputQueued, Input = input });
                    }

                    // Accepts any value because SwitchInputToAllOutputs uses only the input number
                    // stored in the map entry.
                    internalName = HelperFunctions.GetInputCentricSpName(input, null, "<SelectAllOutputs>", false);
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            null, //Type type
                            new System.Type[1] { typeof(Object) },
                            SpHandler_TriggerCommand,
                            null,
                            false
                        );
                    }
                    if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                    {
                        _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToAllOutputs, Input = input });
                    }

                    // Pair triggers from the input side. They map to the same commands as the
                    // output-side pairs built above, under separate datapoint names.
                    for (Int32 output = 1; output <= _Property_NumberOfOutputs; output++)
                    {
                        // Immediate input-side pair; the next block adds its queued twin with the
                        // final flag set.
                        internalName = HelperFunctions.GetInputCentricSpName(input, output, null, false);
                        sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                        if (sharedProperty == null)
                        {
                            sharedProperty = SharedProperties.AddSharedProperty(
                                new GetComponentIDDelegate(GetID),
                                internalName,
                                null, //Type type
                                new System.Type[1] { typeof(Object) },
                                SpHandler_TriggerCommand,
                                null,
                                false
                            );
                        }
                        if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                        {
                            _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutput, Input = input, Output = output });
                        }

                        internalName = HelperFunctions.GetInputCentricSpName(input, output, null, true);
                        sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                        if (sharedProperty == null)
                        {
                            sharedProperty = SharedProperties.AddSharedProperty(
                                new GetComponentIDDelegate(GetID),
                                internalName,
                                null, //Type type
                                new System.Type[1] { typeof(Object) },
                                SpHandler_TriggerCommand,
                                null,
                                false
                            );
                        }
                        if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                        {
                            _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutputQueued, Input = input, Output = output });
                        }
                    }

                    //Input centric "states"
                    internalName = HelperFunctions.GetInputCentricStateSpName(input, -1, null, false);
                    // Byte state per input. _lightware_OnStatus writes into it the first output
                    // found routed to this input, or null when none is.
                    sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                    if (sharedProperty == null)
                    {
                        sharedProperty = SharedProperties.AddSharedProperty(
                            new GetComponentIDDelegate(GetID),
                            internalName,
                            typeof(Byte),
                            null,
                            null,
                            null,
                            false
                        );
                    }

                    // Boolean per output for this input. It is true for every output currently
                    // routed to the input, so several can be true at once.
                    for (Int32 output = 1; output <= _Property_NumberOfOutputs; output++)
                    {
                        internalName = HelperFunctions.GetInputCentricStateSpName(input, output, null, false);
                        sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                        if (sharedProperty == null)
                        {
                            sharedProperty = SharedProperties.AddSharedProperty(
                                new GetComponentIDDelegate(GetID),
                                internalName,
                                typeof(Boolean),
                                null,
                                null,
                                null,
                                false
                            );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the stored on/off setting into the runtime flag once properties are loaded,
        /// before the startup hook decides whether to connect.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Cleanup runs on a background task and base.Dispose does not wait for it, so the wrapper
        /// may close after the component is disposed.
        /// </summary>
        public override void Dispose()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }

        /// <summary>
        /// Turning on only refreshes the flag from the stored setting. Connecting is left to
        /// SendValuesAfterAllComponentsAreTurnedOn or to the driver-on datapoint.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Starts cleanup without waiting, so base.TurnOff proceeds while the connection is being
        /// closed.
        /// </summary>
        public override void TurnOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }
        #endregion Finalization

        /// <summary>
        /// Property writes go to the base class first. Only when it reports failure does this
        /// method try the component's own properties by name. Each helper returns false and fills
        /// errorMessage on a conversion error, and that value is passed back to the caller.
        /// </summary>
        public override Boolean TriggerValue(String sInternalPropertyName, Object value, ref String errorMessage)
        {
            var success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!success)
            {
                // Two separate if-chains are used, but every name they test is different, so at
                // most one helper runs per call. A name matched by none of them keeps the base
                // result of false.
                if (sInternalPropertyName == "Server")
                    success = TriggerServer(value, ref errorMessage);
                else if (sInternalPropertyName == "Port")
                    success = TriggerPort(value, ref errorMessage);
                else if (sInternalPropertyName == "StatusCheckInterval")
                    success = TriggerStatusCheckInterval(value, ref errorMessage);

                if (sInternalPropertyName == "NumberOfInputs")
                    success = TriggerNumberOfInputs(value, ref errorMessage);
                else if (sInternalPropertyName == "NumberOfOutputs")
                    success = TriggerNumberOfOutputs(value, ref errorMessage);
                else if (sInternalPropertyName == "DriverOnOff")
                    success = TriggerDriverOnOff(value, ref errorMessage);
                else if (sInternalPropertyName == "Protocol")
                    success = TriggerProtocol(value, ref errorMessage);
            }

            // True when the base class or one of the helpers accepted the value.
            return success;
        }

        /// <summary>
        /// Stores the protocol and resets the port to that protocol's default, so the protocol must
        /// be set before any custom port or the custom port is overwritten. For example, choosing
        /// LW3OverTcp after setting port 5000 leaves the port at 6107. Other enum values keep the
        /// current port.
        /// </summary>
        private Boolean TriggerProtocol(Object Value, ref String ErrorMessage)
        {
            Boolean success = false;
            try
            {
                // The value must already be a boxed Protocol or its underlying integer type;
                // anything else throws InvalidCastException, which is caught below.
                this._Property_Protocol = (Protocol)Value;

                if (this._Property_Protocol == Protocol.ClassicAsciiOverTcp)
                    _Property_Port = 10001;
                else if (this._Property_Protocol == Protocol.LW3OverTcp)
                    _Property_Port = 6107;

                success = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return success;
        }

        /// <summary>
        /// Convert.ToString turns a null object into an empty string, so clearing the server never
        /// fails here. The empty value is only used when the next connection is built.
        /// </summary>
        private Boolean TriggerServer(Object Value, ref String ErrorMessage)
        {
            Boolean success = false;
            try
            {
                this._Property_Server = Convert.ToString(Value);
                success = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return success;
        }

        /// <summary>
        /// Convert.ToUInt16 limits the interval to 0..65535. A value of 70000 throws
        /// OverflowException and a non-numeric string throws FormatException. Both are caught, the
        /// old value stays, and the message is returned. A change takes effect only on the next
        /// InitLightwareMx2, because the wrapper gets the interval when it is constructed.
        /// </summary>
        private Boolean TriggerStatusCheckInterval(Object Value, ref String ErrorMessage)
        {
            Boolean success = false;
            try
            {
                this._Property_StatusCheckInterval = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return success;
        }

        /// <summary>
        /// Same 0..65535 range check as the interval, which matches the TCP port range. An existing
        /// connection keeps its old port until the wrapper is rebuilt.
        /// </summary>
        private Boolean TriggerPort(Object Value, ref String ErrorMessage)
        {
            Boolean success = false;
            try
            {
                this._Property_Port = Convert.ToUInt16(Value);
                success = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return success;
        }

        /// <summary>
        /// Changes the input count and adds or removes the matching datapoints and map entries at
        /// once.
        /// </summary>
        private Boolean TriggerNumberOfInputs(Object Value, ref String ErrorMessage)
        {
            Boolean success = false;
            try
            {
                // The old count is read before the assignment because ResizeInputs needs both ends
                // of the change to know which numbers to create or delete. For example, going from
                // 2 to 4 creates inputs 3 and 4.
                int oldValue = _Property_NumberOfInputs; 
                this._Property_NumberOfInputs = Convert.ToUInt16(Value);

                // Must run after the property is updated, although ResizeInputs only takes its
                // bounds from the arguments. It reads _Property_NumberOfOutputs to decide how many
                // pair datapoints each input gets.
                this.ResizeInputs(oldValue, this._Property_NumberOfInputs);

                success = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return success;
        }

        /// <summary>
        /// Output counterpart of TriggerNumberOfInputs, with the same capture-then-resize order.
        /// </summary>
        private Boolean TriggerNumberOfOutputs(Object Value, ref String ErrorMessage)
        {
            Boolean success = false;
            try
            {
                int oldValue = _Property_NumberOfOutputs;
                // The same UInt16 conversion applies, so a negative or non-numeric count is
                // rejected before any datapoint changes.
                this._Property_NumberOfOutputs = Convert.ToUInt16(Value);

                this.ResizeOutputs(oldValue, this._Property_NumberOfOutputs);

                success = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return success;
        }

        /// <summary>
        /// Updates both the stored setting and the runtime flag, but neither starts nor stops the
        /// connection. Only SPHandler_DriverOnOff launches init or cleanup tasks. A change made
        /// here gates SpHandler_TriggerCommand at once and decides whether the next startup
        /// connects.
        /// </summary>
        private Boolean TriggerDriverOnOff(Object Value, ref String ErrorMessage)
        {
            Boolean success = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;

                success = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.Message;
            }

            return success;
        }

        /// <summary>
        /// Grows or shrinks the input-dependent datapoints between oldSize and newSize without
        /// touching inputs up to the smaller of the two. Growing from 2 to 4 inputs with 3 outputs
        /// adds 9 triggers and 4 states for each new input, then 4 triggers and 2 states for each
        /// output: 30 triggers and 14 states in total. Per-output mute and lock datapoints do not
        /// depend on inputs and are left alone.
        /// </summary>
        protected void ResizeInputs(Int32 oldSize, Int32 newSize)
        {
            //NO ERROR CHECKING HERE!!!!
            if (oldSize != newSize)
            {
                //increase
                if (oldSize < newSize)
                {
                    //Create inputs for every output
                    for (Int32 newInputs = oldSize+1; newInputs <= newSize; newInputs++)
                    {
                        // Variables are declared per new input so each block below reuses them for
                        // the lookup-then-create pattern.
                        String internalName;
                        SharedProperty sharedProperty;

                        //per output
                        {
                            // Input-centric triggers for the new input are the same set
                            // InitDynamicProperties builds. Creation is skipped when a datapoint
                            // with the name already exists, and the map entry is added only if
                            // missing.
                            internalName = HelperFunctions.GetInputCentricSpName(newInputs, -1, null, false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Byte) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutput, Input = newInputs });
                            }

                            internalName = HelperFunctions.GetInputCentricSpName(newInputs, -1, null, true);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Byte) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutputQueued, Input = newInputs });
                            }

                            // The all-outputs trigger depends only on the input number, so it is
                            // created once per new input.
                            internalName = HelperFunctions.GetInputCentricSpName(newInputs, null, "<SelectAllOutputs>", false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Object) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToAllOutputs, Input = newInputs });
                            }

                            // The pair triggers for the new input cover every current output,
                            // using the output count stored now.
                            for (Int32 output = 1; output <= _Property_NumberOfOutputs; output++)
                            {
                                internalName = HelperFunctions.GetInputCentricSpName(newInputs, output, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty == null)
                                {
                                    sharedProperty = SharedProperties.AddSharedProperty(
                                        new GetComponentIDDelegate(GetID),
                                        internalName,
                                        null, //Type type
                                        new System.Type[1] { typeof(Object) },
                                        SpHandler_TriggerCommand,
                                        null,
                                        false
                                    );
                                }
                                if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutput, Input = newInputs, Output = output });
                                }

                                internalName = HelperFunctions.GetInputCentricSpName(newInputs, output, null, true);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty == null)
                                {
                                    sharedProperty = SharedProperties.AddSharedProperty(
                                        new GetComponentIDDelegate(GetID),
                                        internalName,
                                        null, //Type type
                                        new System.Type[1] { typeof(Object) },
                                        SpHandler_TriggerCommand,
                                        null,
                                        false
                                    );
                                }
                                if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutputQueued, Input = newInputs, Output = output });
                                }
                            }

                            //status points
                            internalName = HelperFunctions.GetInputCentricStateSpName(newInputs, -1, null, false);
                            // Byte state for the new input plus one Boolean per output.
                            // _lightware_OnStatus fills them on the next report.
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    typeof(Byte),
                                    null,
                                    null,
                                    null,
                                    false
                                );
                            }

                            //per output
                            for (Int32 output = 1; output <= _Property_NumberOfOutputs; output++)
                            {
                                internalName = HelperFunctions.GetInputCentricStateSpName(newInputs, output, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty == null)
                                {
                                    sharedProperty = SharedProperties.AddSharedProperty(
                                        new GetComponentIDDelegate(GetID),
                                        internalName,
                                        typeof(Boolean),
                                        null,
                                        null,
                                        null,
                                        false
                                    );
                                }
                            }
                        }
                    }

                    //Add the new inputs to every existing output
                    for (Int32 output = 1; output <= _Property_NumberOfOutputs; output++)
                    {
                        // The second pass adds the new inputs to the output-centric side: the
                        // per-output pair triggers and Boolean states for each output and each new
                        // input number.
                        String internalName;
                        SharedProperty sharedProperty;

                        // Only numbers above oldSize are touched, so the existing pair datapoints
                        // of the remaining outputs are left as they are.
                        for (Int32 newInput = oldSize + 1; newInput <= newSize; newInput++)
                        {
                            internalName = HelperFunctions.GetOutputCentricSpName(output, newInput, null, false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Object) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutput, Input = newInput, Output = output });
                            }

                            internalName = HelperFunctions.GetOutputCentricSpName(output, newInput, null, true);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Object) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutputQueued, Input = newInput, Output = output });
                            }
                        }

                        //status points
                        for (Int32 newInput = oldSize + 1; newInput <= newSize; newInput++)
                        {
                            // Boolean state per (output, new input). It turns true when a status
                            // report routes that input to the output.
                            internalName = HelperFunctions.GetOutputCentricStateSpName(output, newInput, null, false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    typeof(Boolean),
                                    null,
                                    null,
                                    null,
                                    false
                                );
                            }
                        }
                    }
                }
                else if (oldSize > newSize)
                {
                    //delete the whole structure from the tail
                    for (Int32 delInput = oldSize; delInput > newSize; delInput--)
                    {
                        // Shrinking removes from the highest input down to newSize+1. For example,
                        // going from 5 to 3 removes inputs 5 and 4. Each datapoint is removed only
                        // if it exists, and each map entry only if present, so a partly built
                        // layout is torn down without errors.
                        String internalName;
                        SharedProperty sharedProperty;

                        //per output
                        {
                            // Removes the datapoint and its map entry together, so a later write
                            // to the removed name cannot hit a stale command.
                            internalName = HelperFunctions.GetInputCentricSpName(delInput, -1, null, false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }
                            if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Remove(internalName);
                            }

                            internalName = HelperFunctions.GetInputCentricSpName(delInput, -1, null, true);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }
                            if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Remove(internalName);
                            }

                            internalName = HelperFunctions.GetInputCentricSpName(delInput, null, "<SelectAllOutputs>", false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }
                            if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Remove(internalName);
                            }

                            // Input-side pair triggers are removed for every current output.
                            for (Int32 output = 1; output <= _Property_NumberOfOutputs; output++)
                            {
                                internalName = HelperFunctions.GetInputCentricSpName(delInput, output, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                                if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Remove(internalName);
                                }

                                internalName = HelperFunctions.GetInputCentricSpName(delInput, output, null, true);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                                if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Remove(internalName);
                                }
                            }

                            //status points
                            internalName = HelperFunctions.GetInputCentricStateSpName(delInput, -1, null, false);
                            // State datapoints have no map entry, so only the datapoint itself is
                            // removed.
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }

                            //per output
                            for (Int32 output = 1; output <= _Property_NumberOfOutputs; output++)
                            {
                                internalName = HelperFunctions.GetInputCentricStateSpName(delInput, output, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                            }
                        }
                    }

                    //delete rest
                    for (Int32 output = 1; output <= _Property_NumberOfOutputs; output++)
                    {
                        // The second pass clears the output-centric pair triggers and states that
                        // referred to the removed inputs, for every output.
                        for (Int32 delInput = oldSize; delInput > newSize; delInput--)
                        {
                            String internalName;
                            SharedProperty sharedProperty;

                            //per output
                            {
                                // Both the immediate and the queued variant are removed, followed
                                // by the matching Boolean state.
                                internalName = HelperFunctions.GetOutputCentricSpName(output, delInput, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                                if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Remove(internalName);
                                }

                                internalName = HelperFunctions.GetOutputCentricSpName(output, delInput, null, true);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                                if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Remove(internalName);
                                }

                                //status points
                                internalName = HelperFunctions.GetOutputCentricStateSpName(output, delInput, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ResizeInputs with the roles swapped. New outputs get their full output-centric
        /// set, including mute and lock triggers and states, and every existing input gets pair
        /// datapoints for the new outputs. Shrinking tears the same structures down from the
        /// highest output number. Growing from 1 to 3 outputs with 2 inputs adds 8 triggers and 5
        /// states per new output, then 4 triggers and 2 states per input.
        /// </summary>
        protected void ResizeOutputs(Int32 oldSize, Int32 newSize)
        {
            //NO ERROR CHECKING HERE!!!!
            if (oldSize != newSize)
            {
                //increase
                if (oldSize < newSize)
                {
                    //Create outputs for every input
                    for (Int32 newOutputs = oldSize+1; newOutputs <= newSize; newOutputs++)
                    {
                        // Variables are declared per new output and reused by each
                        // lookup-then-create block.
                        String internalName;
                        SharedProperty sharedProperty;

                        //per input
                        {
                            // The output's own triggers take an input number as their value (Input
                            // stays -1 in the map), with an immediate and a queued variant as in
                            // InitDynamicProperties.
                            internalName = HelperFunctions.GetOutputCentricSpName(newOutputs, -1, null, false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Byte) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutput, Output = newOutputs });
                            }

                            internalName = HelperFunctions.GetOutputCentricSpName(newOutputs, -1, null, true);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Byte) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutputQueued, Output = newOutputs });
                            }

                            // The named mute and lock triggers are created per new output, mapped
                            // to MuteOutput and LockOutput with only Output set.
                            internalName = HelperFunctions.GetOutputCentricSpName(newOutputs, null, "<Mute>", false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Byte) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.MuteOutput, Output = newOutputs });
                            }

                            internalName = HelperFunctions.GetOutputCentricSpName(newOutputs, null, "<Lock>", false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Byte) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.LockOutput, Output = newOutputs });
                            }

                            // Pair triggers for the new output cover every current input, so the
                            // input count must already be final.
                            for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
                            {
                                internalName = HelperFunctions.GetOutputCentricSpName(newOutputs, input, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty == null)
                                {
                                    sharedProperty = SharedProperties.AddSharedProperty(
                                        new GetComponentIDDelegate(GetID),
                                        internalName,
                                        null, //Type type
                                        new System.Type[1] { typeof(Object) },
                                        SpHandler_TriggerCommand,
                                        null,
                                        false
                                    );
                                }
                                if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutput, Output = newOutputs, Input = input });
                                }

                                internalName = HelperFunctions.GetOutputCentricSpName(newOutputs, input, null, true);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty == null)
                                {
                                    sharedProperty = SharedProperties.AddSharedProperty(
                                        new GetComponentIDDelegate(GetID),
                                        internalName,
                                        null, //Type type
                                        new System.Type[1] { typeof(Object) },
                                        SpHandler_TriggerCommand,
                                        null,
                                        false
                                    );
                                }
                                if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutputQueued, Output = newOutputs, Input = input });
                                }
                            }

                            //status points
                            internalName = HelperFunctions.GetOutputCentricStateSpName(newOutputs, -1, null, false);
                            // The new output's Byte routing state, mute and lock Booleans, and one
                            // Boolean per input are created here.
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    typeof(Byte),
                                    null,
                                    null,
                                    null,
                                    false
                                );
                            }

                            internalName = HelperFunctions.GetOutputCentricStateSpName(newOutputs, null, "<MuteState>", false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    typeof(Boolean),
                                    null,
                                    null,
                                    null,
                                    false
                                );
                            }

                            internalName = HelperFunctions.GetOutputCentricStateSpName(newOutputs, null, "<LockState>", false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    typeof(Boolean),
                                    null,
                                    null,
                                    null,
                                    false
                                );
                            }

                            for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
                            {
                                internalName = HelperFunctions.GetOutputCentricStateSpName(newOutputs, input, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty == null)
                                {
                                    sharedProperty = SharedProperties.AddSharedProperty(
                                        new GetComponentIDDelegate(GetID),
                                        internalName,
                                        typeof(Boolean),
                                        null,
                                        null,
                                        null,
                                        false
                                    );
                                }
                            }
                        }
                    }

                    //Add the new outputs to every existing input
                    for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
                    {
                        // The second pass extends the input-centric side: each input gains pair
                        // triggers and Boolean states for the new output numbers.
                        String internalName;
                        SharedProperty sharedProperty;

                        // Only numbers above oldSize are created, so existing pairs keep their
                        // datapoints.
                        for (Int32 newOutput = oldSize + 1; newOutput <= newSize; newOutput++)
                        {
                            internalName = HelperFunctions.GetInputCentricSpName(input, newOutput, null, false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Object) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutput, Output = newOutput, Input = input });
                            }

                            internalName = HelperFunctions.GetInputCentricSpName(input, newOutput, null, true);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    null, //Type type
                                    new System.Type[1] { typeof(Object) },
                                    SpHandler_TriggerCommand,
                                    null,
                                    false
                                );
                            }
                            if (!_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Add(internalName, new SwitchData { SwitchCommand = SwitchCommands.SwitchInputToOutputQueued, Output = newOutput, Input = input });
                            }
                        }

                        //status points
                        for (Int32 newOutput = oldSize + 1; newOutput <= newSize; newOutput++)
                        {
                            internalName = HelperFunctions.GetInputCentricStateSpName(input, newOutput, null, false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty == null)
                            {
                                sharedProperty = SharedProperties.AddSharedProperty(
                                    new GetComponentIDDelegate(GetID),
                                    internalName,
                                    typeof(Boolean),
                                    null,
                                    null,
                                    null,
                                    false
                                );
                            }
                        }
                    }
                }
                else if (oldSize > newSize)
                {
                    //delete the whole structure from the tail
                    for (Int32 delOutput = oldSize; delOutput > newSize; delOutput--)
                    {
                        // Shrinking removes from the highest output down to newSize+1, taking out
                        // each output's triggers, mute and lock entries, pair triggers and all of
                        // its state datapoints.
                        String internalName;
                        SharedProperty sharedProperty;

                        //per input
                        {
                            // The datapoint and its map entry are removed in the same step, so the
                            // map never points at a removed datapoint.
                            internalName = HelperFunctions.GetOutputCentricSpName(delOutput, -1, null, false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }
                            if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Remove(internalName);
                            }

                            internalName = HelperFunctions.GetOutputCentricSpName(delOutput, -1, null, true);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }
                            if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Remove(internalName);
                            }

                            internalName = HelperFunctions.GetOutputCentricSpName(delOutput, null, "<Mute>", false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }
                            if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Remove(internalName);
                            }

                            internalName = HelperFunctions.GetOutputCentricSpName(delOutput, null, "<Lock>", false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }
                            if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                            {
                                _spNamesToSwitchDataMap.Remove(internalName);
                            }

                            // Output-side pair triggers are removed for every current input, both
                            // immediate and queued.
                            for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
                            {
                                internalName = HelperFunctions.GetOutputCentricSpName(delOutput, input, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                                if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Remove(internalName);
                                }

                                internalName = HelperFunctions.GetOutputCentricSpName(delOutput, input, null, true);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                                if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Remove(internalName);
                                }
                            }

                            //status points
                            internalName = HelperFunctions.GetOutputCentricStateSpName(delOutput, -1, null, false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }

                            internalName = HelperFunctions.GetOutputCentricStateSpName(delOutput, null, "<MuteState>", false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }

                            internalName = HelperFunctions.GetOutputCentricStateSpName(delOutput, null, "<LockState>", false);
                            sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                            if (sharedProperty != null)
                            {
                                SharedProperties.RemoveSharedProperty(sharedProperty);
                            }

                            for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
                            {
                                internalName = HelperFunctions.GetOutputCentricStateSpName(delOutput, input, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                            }
                        }
                    }

                    //delete rest
                    for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
                    {
                        // The second pass clears the input-centric pair triggers and states that
                        // referred to the removed outputs.
                        for (Int32 delOutput = oldSize; delOutput > newSize; delOutput--)
                        {
                            String internalName;
                            SharedProperty sharedProperty;

                            //per output
                            {
                                // The input's own -1 trigger, all-outputs trigger and Byte state
                                // do not depend on the output count and stay. A stale output
                                // number written to that trigger is simply passed on to the
                                // wrapper.
                                internalName = HelperFunctions.GetInputCentricSpName(input, delOutput, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                                if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Remove(internalName);
                                }

                                internalName = HelperFunctions.GetInputCentricSpName(input, delOutput, null, true);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                                if (_spNamesToSwitchDataMap.ContainsKey(internalName))
                                {
                                    _spNamesToSwitchDataMap.Remove(internalName);
                                }

                                //status points
                                internalName = HelperFunctions.GetInputCentricStateSpName(input, delOutput, null, false);
                                sharedProperty = SharedProperties.GetSharedPropertyByInternalName(internalName);
                                if (sharedProperty != null)
                                {
                                    SharedProperties.RemoveSharedProperty(sharedProperty);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Eventhandling
        /// <summary>
        /// Single handler for every dynamic trigger datapoint. It finds the command for the written
        /// datapoint in _spNamesToSwitchDataMap, fills any missing input or output from the written
        /// value, then sends immediately or queues. Every error ends with a message to Debug and
        /// the trace log, and nothing is thrown back to the framework.
        /// </summary>
        private void SpHandler_TriggerCommand(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Writes are ignored without a message while the driver is off, which keeps a disabled
            // driver silent.
            if (!DriverActivated)
                return;

            //Triggered datapoint must be known
            if (!_spNamesToSwitchDataMap.ContainsKey(sharedProperty.Name))
            {
                // Reached when a handler is still bound to a name that is no longer mapped, for
                // example after the map was cleared and rebuilt without that name.
                PrintMessageToDebugSp("Error detecting the triggered datapoint", true, false);
                return;
            }

            //determine action and perform
            SwitchData switchData = _spNamesToSwitchDataMap[sharedProperty.Name];
            // Copied into locals so filling a number from the value never changes the shared map
            // entry. The next write to the same trigger starts again from -1.
            Int32 input = switchData.Input;
            Int32 output = switchData.Output;

            //execute command
            String errorMessageStatic = "";
            // Out-parameters from the wrapper: the static text describes success, the returned
            // text describes failure, and commandSent is the raw command. Only the success message
            // uses errorMessageStatic.
            String errorMessageReturned = null;
            String commandSent = null;

            // Queued switches are allowed before the driver exists because they only write to the
            // queue. Every other command needs a wrapper to send through.
            if (_lightware == null && switchData.SwitchCommand != SwitchCommands.SwitchInputToOutputQueued)
            {
                PrintMessageToDebugSp("Error sending command: driver not initialized.", true, false);
                return;
            }

            // SwitchInputToOutput and its queued variant share the number-filling step and then
            // split on send versus queue.
            switch (switchData.SwitchCommand)
            {
                case SwitchCommands.SwitchInputToOutput:
                case SwitchCommands.SwitchInputToOutputQueued:
                    //check if target number was input command
                    if (input == -1 || output == -1)
                    {
                        // The value is read only when one number is -1. A pair trigger with both
                        // numbers fixed ignores what was written. For example, output 2's trigger
                        // receiving 5 gives input 5 to output 2, while a non-numeric value is
                        // rejected.
                        if (!SydefenValueChecker.IsNumeric(value))
                        {
                            PrintMessageToDebugSp("Error converting given value.", true, false);
                            return;
                        }

                        // Exactly one of the two numbers is -1 for these triggers, so only the
                        // missing one is filled from the value.
                        if (input == -1)
                        {
                            input = (SydefenValueConverter.ConvertToInt32(value)).Value;
                        }
                        else if (output == -1)
                        {
                            output = (SydefenValueConverter.ConvertToInt32(value)).Value;
                        }
                    }

                    //Command
                    if (switchData.SwitchCommand == SwitchCommands.SwitchInputToOutput)
                    {
                        // An immediate switch fails fast: the wrapper's own error text and the
                        // command it built are reported, and no success message follows.
                        if (!_lightware.SwitchInputToOutput(input, output, out errorMessageStatic, out errorMessageReturned, out commandSent))
                        {
                            PrintMessageToDebugSp("Error sending command: <" + commandSent + "> -> " + errorMessageReturned, true, false);
                            return;
                        }
                    }
                    else
                    {
                        //INFO: New switches for the same output will override old switches that were not sent yet
                        lock (_queuedOutputMapping)
                        {
                            // The queue is shared with SPHandler_SendTrigger, hence the lock. A
                            // later write for the same output replaces the earlier input, so
                            // writing in1→out2 and then in3→out2 before a flush leaves {2: 3}.
                            // commandSent stays null, so no success message is printed.
                            if (!_queuedOutputMapping.ContainsKey(output))
                                _queuedOutputMapping.Add(output, input);
                            else
                                _queuedOutputMapping[output] = input;
                        }
                    }
                    break;

                // Uses only the input from the map entry and ignores the written value.
                case SwitchCommands.SwitchInputToAllOutputs:
                    //Command
                    if (!_lightware.SwitchInputToAllOutputs(input, out errorMessageStatic, out errorMessageReturned, out commandSent))
                    {
                        PrintMessageToDebugSp("Error sending command: <" + commandSent + "> -> " + errorMessageReturned, true, false);
                        return;
                    }
                    break;

                // Lock and mute need a Boolean value. That value becomes the on/off argument for
                // the output fixed in the map entry.
                case SwitchCommands.LockOutput:
                    //check if value is boolean
                    if (!SydefenValueChecker.IsBoolean(value))
                    {
                        // The check comes first, so a string or number that SydefenValueChecker
                        // does not accept never reaches the converter.
                        PrintMessageToDebugSp("Error converting given value.", true, false);
                        return;
                    }

                    //Command
                    if (!_lightware.SwitchLockOutput(output, SydefenValueConverter.ConvertToBooleanDotNetType(value), out errorMessageStatic, out errorMessageReturned, out commandSent))
                    {
                        // A failed lock command is reported with the command text and the
                        // wrapper's error.
                        PrintMessageToDebugSp("Error sending command: <" + commandSent + "> -> " + errorMessageReturned, true, false);
                        return;
                    }
                    break;

                // Same flow as lock, calling SwitchMuteOutput.
                case SwitchCommands.MuteOutput:
                    //check if value is boolean
                    if (!SydefenValueChecker.IsBoolean(value))
                    {
                        PrintMessageToDebugSp("Error converting given value.", true, false);
                        return;
                    }

                    //Command
                    if (!_lightware.SwitchMuteOutput(output, SydefenValueConverter.ConvertToBooleanDotNetType(value), out errorMessageStatic, out errorMessageReturned, out commandSent))
                    {
                        PrintMessageToDebugSp("Error sending command: <" + commandSent + "> -> " + errorMessageReturned, true, false);
                        return;
                    }
                    break;
            }

            // A success message appears only when a command was actually built and only while
            // Verbose is on, so queued writes and quiet mode add no Debug traffic.
            if (!String.IsNullOrEmpty(commandSent)) {
                PrintMessageToDebugSp("Successfully sent command: <" + commandSent + "> -> " + errorMessageStatic, false, true);
            }
        }

        /// <summary>
        /// Flushes or discards the queue. True sends every pending output→input pair in one
        /// SwitchInputToOutputBatch call and empties the queue only when that call succeeds. False
        /// empties it without contacting the device. A non-Boolean value is ignored.
        /// </summary>
        private void SPHandler_SendTrigger(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Boolean trigger = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // Holding the lock across the whole send means no queued switch can be added or
                // replaced between building the batch and clearing it.
                lock (_queuedOutputMapping)
                {
                    try
                    {
                        if (trigger)
                        {
                            String errorMessageStatic;
                            String errorMessageReturned;
                            String commandSent;
                            // On failure the method returns before Clear, so the pending routes
                            // stay queued and a later true trigger sends them again.
                            if (!_lightware.SwitchInputToOutputBatch(_queuedOutputMapping, out errorMessageStatic, out errorMessageReturned, out commandSent))
                            {
                                PrintMessageToDebugSp("Error sending command: " + errorMessageReturned, true, false);
                                return;
                            }

                            //clear after trigger
                            _queuedOutputMapping.Clear();
                        }
                        else
                        {
                            //clear queue
                            _queuedOutputMapping.Clear();
                        }
                    }
                    catch
                    {
                        // Any exception is swallowed and leaves the queue as it was, for example
                        // when no wrapper exists yet because the driver never connected. No
                        // message is written for this case.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles verbose output at runtime. Non-Boolean values leave the current setting
        /// unchanged.
        /// </summary>
        private void SPHandler_DebugVerbose(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// Starts or stops the connection on a change of state only. Off→on starts an init task,
        /// on→off starts a cleanup task, and writing the current state again does nothing. The
        /// stored DriverOnOff property is not written here, so AfterLoad and TurnOn later restore
        /// the configured value.
        /// </summary>
        private void SPHandler_DriverOnOff(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Boolean tmpVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // DriverActivated is compared before it is updated below, so the comparison sees
                // the previous state.
                if (tmpVal && !DriverActivated)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() => { InitLightwareMx2(); });
                }
                else if (!tmpVal && DriverActivated)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() => { CleanUp(); });
                }

                // Updated at once, while the task may still be running, so triggers are accepted
                // or dropped from this point even before the connection is up or down.
                DriverActivated = tmpVal;
            }
        }

        /// <summary>
        /// Builds a wrapper for the configured protocol, subscribes to its events and connects,
        /// reporting the outcome through Debug and DriverState. Server, port, interval and, for
        /// LW3, the input and output counts are read only here, so later changes need another init.
        /// </summary>
        private void InitLightwareMx2()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            int tickCount = Environment.TickCount;
            // Cleared first so the flag reflects this start even if a cleanup ran earlier.
            StopRequested = false;

            try
            {
                // The classic protocol wrapper takes only connection settings. Any other Protocol
                // value builds the LW3 wrapper, which also gets the input and output counts.
                if (_Property_Protocol == Protocol.ClassicAsciiOverTcp)
                    _lightware = new LightwareWrapper_LW2(_Property_Server, _Property_Port, _Property_StatusCheckInterval);
                else
                    _lightware = new LightwareWrapper_LW3(_Property_Server, _Property_Port, _Property_StatusCheckInterval, _Property_NumberOfInputs, _Property_NumberOfOutputs);

                // Handlers are attached before Connect so debug, connection and status events
                // raised during connecting are not lost. CleanUp removes exactly these four.
                _lightware.OnDebugMessage += _lightware_OnDebugMessage;
                _lightware.OnConnection += _lightware_OnConnection;
                _lightware.OnStatus += _lightware_OnStatus;
                _lightware.OnPacket += _lightware_OnPacket;

                String serial;
                String errorMessageReturned;
                // On success the serial number is reported and DriverState is set true. A
                // non-empty returned message on success is shown as a warning rather than an
                // error.
                if (_lightware.Connect(out serial, out errorMessageReturned, false))
                {
                    PrintMessageToDebugSp("Init done - Component initialized. Serial is " + serial, false, false);
                    this._spInOutDriverState.SendValue(true);
                    if (errorMessageReturned != "")
                    {
                        PrintMessageToDebugSp("Init warning: " + errorMessageReturned, false, false);
                    }
                }
                else
                {
                    // A failed connect leaves the wrapper and its handlers in place and reports
                    // false. Cleanup later still closes and unsubscribes it.
                    PrintMessageToDebugSp("Init failed: " + errorMessageReturned, false, false);
                    this._spInOutDriverState.SendValue(false);
                }
            }
            catch (Exception ex)
            {
                // An exception, for example from a wrapper constructor, is reported without
                // changing DriverState. Trigger writes that arrive after this point see a non-null
                // or null _lightware depending on where the exception happened.
                PrintMessageToDebugSp("Error initializing LightwareMx2: " + ex.Message, false, false);
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - tickCount));
        }

        /// <summary>
        /// Raw device messages are shown only in verbose mode.
        /// </summary>
        private void _lightware_OnPacket(PacketReceivedEventArgs Args)
        {
            PrintMessageToDebugSp("Event received: " + Args.message, false, true);
        }

        /// <summary>
        /// Copies a status report into the state datapoints. Args.states is keyed by output number.
        /// Each entry may carry a routed input, a mute flag and a lock flag, and a null field
        /// leaves its datapoints untouched. Input-centric states are derived afterwards from all
        /// outputs in the same report.
        /// </summary>
        private void _lightware_OnStatus(StatusReceivedEventArgs Args)
        {
            if (Args.states != null)
            {
                foreach (Int32 output in Args.states.Keys)
                {
                    // Only outputs present in the report are updated, so outputs missing from it
                    // keep their previous state values.
                    OutputStates state = Args.states[output];

                    //Inputs
                    if (state.input != null)
                    {
                        //Fill output centric
                        var outputCentricInputStateSharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricStateSpName(output, -1, null, false));
                        // Byte state receives the routed input number; the null-conditional skips
                        // outputs with no datapoint, for example numbers above the configured
                        // count.
                        outputCentricInputStateSharedProperty?.SendValue(state.input);

                        // Marks exactly the routed input true for this output. For example, with 3
                        // inputs and input 3 routed, the three Boolean states become false, false,
                        // true.
                        for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
                        {
                            var outputCentricInputStateSharedProperty_x = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricStateSpName(output, input, null, false));
                            // input.Equals compares the loop number with the boxed routed input,
                            // so it is true only for an equal numeric value.
                            outputCentricInputStateSharedProperty_x?.SendValue(input.Equals(state.input));
                        }
                    }

                    //Mutes
                    if (state.mute != null)
                    {
                        //Fill output centric
                        var outputCentricMuteStateSharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricStateSpName(output, null, "<MuteState>", false));
                        // Mute state is forwarded as reported, once per output.
                        outputCentricMuteStateSharedProperty?.SendValue(state.mute);
                    }

                    //Locks
                    if (state.locked != null)
                    {
                        //Fill output centric
                        var outputCentricLockStateSharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetOutputCentricStateSpName(output, null, "<LockState>", false));
                        // Lock state is forwarded only when the datapoint exists and a value was
                        // reported.
                        if (outputCentricLockStateSharedProperty != null && state.locked != null)
                            outputCentricLockStateSharedProperty.SendValue(state.locked);
                    }
                }


                //Input centric states can only be created with output states
                for (Int32 input = 1; input <= _Property_NumberOfInputs; input++)
                {
                    // Tracks whether any output in this report routes to the current input, so the
                    // Byte state can be cleared when none does.
                    Boolean truePresent = false;

                    //Fill Input centric
                    foreach (Int32 output in Args.states.Keys)
                    {
                        // An output whose reported input is null never matches, so it counts as
                        // not routed to any input here.
                        if (input.Equals(Args.states[output].input))
                        {
                            //first true value is send in "(input x)" sp
                            if (!truePresent)
                            {
                                // Only the first matching output, in the order the report's keys
                                // enumerate, goes into the Byte state. For example, with output
                                // 1→3 and output 2→3, input 3 shows output 1, while both of its
                                // per-output Booleans turn true.
                                var inputCentricOutputStateSharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetInputCentricStateSpName(input, -1, null, false));

                                inputCentricOutputStateSharedProperty?.SendValue(output);
                            }
                            truePresent = true;
                        }

                        // Written for every reported output, both true and false, so per-pair
                        // states drop back to false when a route moves away.
                        var inputCentricOutputStateSharedProperty_x = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetInputCentricStateSpName(input, output, null, false));

                        inputCentricOutputStateSharedProperty_x?.SendValue(input.Equals(Args.states[output].input));
                    }

                    if (!truePresent)
                    {
                        //way to empty a state sp
                        var inputCentricOutputStateSharedProperty = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetInputCentricStateSpName(input, -1, null, false));

                        // Null empties the Byte state. For example, an input that no reported
                        // output is routed to shows nothing instead of keeping a stale output
                        // number.
                        inputCentricOutputStateSharedProperty?.SendValue(null);
                    }
                }   
            }

            return;
        }

        /// <summary>
        /// Connection changes reported by the wrapper, such as drops and reconnects, are forwarded
        /// as they arrive, so DriverState follows the live link after the initial connect.
        /// </summary>
        private void _lightware_OnConnection(ConnectionStateReceivedEventArgs Args)
        {
            this._spInOutDriverState.SendValue(Args.Connected);
        }

        /// <summary>
        /// Wrapper debug text counts as verbose output and appears only while Verbose is on.
        /// </summary>
        private void _lightware_OnDebugMessage(DebugMessageReceivedEventArgs Args)
        {
            PrintMessageToDebugSp(Args.message, false, true);
        }
        #endregion Eventhandling

        #region Overrides
        /// <summary>
        /// This method is needed to deside whether the data of the component should be shown in the datapoint list window.
        /// </summary>
        public override Boolean ShowInDataPointListWindow()
        {
            // Returning false keeps this component's datapoints out of the datapoint list window.
            return false;
        }
        #endregion //Overrides

        #region Helper
        /// <summary>
        /// Central sink for user-facing messages. Verbose-only messages are dropped unless Verbose
        /// is true. Every other message always goes to the Debug datapoint. When traceLog is set,
        /// the message also goes to the trace log at error level with a "LightwareMx2: " prefix, so
        /// trace entries can be told apart from other components.
        /// </summary>
        private void PrintMessageToDebugSp(String message, Boolean traceLog, Boolean verboseOnly)
        {
            // Example: a verbose-only success message is shown only after DebugVerbose is set
            // true, while an error with traceLog true shows in Debug and the trace in every case.
            if (!verboseOnly || Verbose == true)
            {
                var debug = message;

                if (this._spOutDebug != null)
                    this._spOutDebug.SendValue(debug);

                // The trace goes to Error level for every traceLog message. This flag is set only
                // on failure paths.
                if (traceLog)
                    SimpleTrace.Error("LightwareMx2: " + message);
            }
        }

        private void RuntimeValuesStore()
        {
        }

        private void RuntimeValuesLoad()
        {
        }

        private void FillChannelMap()
        {
        }
        #endregion //Helper
    }
}
