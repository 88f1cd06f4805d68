/*
 * Connects the load-management algorithm to the component's shared properties, its configuration
 * store and its runtime store. When the algorithm raises an update, its debug lines are printed
 * and the channel tree under each root is published: enable, lock and assigned-current changes go
 * to shared properties, the DLM bridge and the used/unused bookkeeping, and then the cyclic
 * countdown restarts. Configuration properties are typed views over string-keyed GetValue and
 * SetValue. RuntimeValuesStore saves one named kind of channel state per call under runtimeDb's
 * lock, and RuntimeValuesLoad restores every kind onto the configured channels, matched by channel
 * ID.
 */
using Sydefen.ComponentUtils.DLMv2;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DLMv2;
using Sydefen.Definitions.DlmBridge;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.SerializableKeyValuePairs;
using System.Collections.Generic;
using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttClient;
using System.Linq;
using Sydefen.ComponentUtils;
using Sydefen.Utils.TimeTools;
using Sydefen.Definitions.Mailer;
using Sydefen.Utils;
using Sydefen.Definitions.Log.SystemState;
using System.Web.UI;
using Sydefen.Component.Definitions.Types;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    // The load management's names; the Modbus and mailer definitions imported here have their own.
    using HelperFunctions = Sydefen.Definitions.DLMv2.HelperFunctions;

    public partial class DLMv2Component : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        #region Components and Properties

        /// <summary>
        /// Handles the algorithm's update event. Verbose lines are printed with verboseOnly set and
        /// plain lines without it, so PrintMessageToAlgotithmDebugSp decides which output each one
        /// reaches. After printing, every root channel's subtree is published.
        /// </summary>
        private void _dlm_OnUpdate(UpdateEventArgs Args)
        {
            // A blank line first separates this update's block from the previous one in the
            // verbose output.
            PrintMessageToAlgotithmDebugSp($"\r\n", true);
            PrintMessageToAlgotithmDebugSp($"{string.Join("\r\n", Args.DebugVerbose)}", true);
            PrintMessageToAlgotithmDebugSp($"{string.Join("\r\n", Args.Debug)}", false);
            foreach (DlmChannelData cd in Args.rootChannels)
            {
                UpdateSpsRecursive(cd);
            }
            // The countdown restarts from the configured cyclic interval after every completed
            // update. The new value is published only if the countdown output exists.
            countDown = _Property_CyclicUpdateInterval;
            _spOutCountdown?.SendValue(countDown);
        }

        /// <summary>
        /// Publishes one channel's results and then recurses into its children depth first, so each
        /// node under a root is visited once per update. Only charge stations, house connections
        /// and external meters get shared properties. Other channel types are passed through only
        /// to reach their children.
        /// </summary>
        private void UpdateSpsRecursive(DlmChannelData cd, bool force = false)
        {
            if (cd.Channel.Type == ChannelTypes.ChargeStation || cd.Channel.Type == ChannelTypes.HouseConnection || cd.Channel.Type == ChannelTypes.ExternalMeter)
            {
                string st = GetSpNameBase(cd.Channel);

                // The flag is cleared before publishing, so the change is sent once. The next
                // update sees false unless the channel changes again.
                if (cd.Channel.IsEnabledChanged)
                {
                    cd.Channel.IsEnabledChanged = false;
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(st, "SpSuffix_Enable")), cd.Channel.IsEnabled, true, true);

                    // Only enable changes go to the bridge. Lock changes below stay on the shared
                    // property.
                    SendDataToDlmBridge(cd.Channel, DlmBridgeDataKeys.Enable, cd.Channel.IsEnabled);
                }

                if (cd.Channel.IsLockChanged)
                {
                    cd.Channel.IsLockChanged = false;
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(st, "SpSuffix_Lock")), cd.Channel.Locked, true, true);
                }

                // TmpCurrentToSet holds the algorithm's new value. CurrentAssigned is overwritten
                // only when the two differ or the effective maximum changed, so shared property
                // and bridge writes happen on change. Example: assigned 16, new value 10 ->
                // CurrentAssigned becomes 10, the shared property and the bridge receive 10, and
                // used/unused is recomputed.
                if (cd.Channel.CurrentAssigned != cd.Channel.TmpCurrentToSet || cd.Channel.ValueChanged("MaxCurrentEffective", cd.Channel.MaxCurrent_Effective, true))
                {
                    cd.Channel.CurrentAssigned = cd.Channel.TmpCurrentToSet;
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(st, "SpSuffix_AssignedCurrent")), cd.Channel.CurrentAssigned, true, true);
                    SendDataToDlmBridge(cd.Channel, DlmBridgeDataKeys.MaxCurrent, cd.Channel.CurrentAssigned);
                    // This runs after CurrentAssigned is set, so the used/unused figures come from
                    // the new value.
                    UpdateUsedUnusedCurrent(cd.Channel);
                }

                // Unlike the blocks above, the station data is sent on every update whether or not
                // anything changed. An Enable command carrying the enable state goes first, then a
                // Current command carrying the assigned current, both to the same station shared
                // property. The current is the value just updated above.
                DLMStationData data = new DLMStationData(DLMStationData.DlmDataSender.Dlm, "");
                data.Command = DLMStationData.DlmDataCommand.Enable;
                data.Parameter = cd.Channel.IsEnabled;
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(st, "SpSuffix_Station")), data, true, false);

                DLMStationData data2 = new DLMStationData(DLMStationData.DlmDataSender.Dlm, "");
                data2.Command = DLMStationData.DlmDataCommand.Current;
                data2.Parameter = cd.Channel.CurrentAssigned;
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(st, "SpSuffix_Station")), data2, true, false);
            }
            // Children are visited even when this node's type has no shared properties of its own.
            foreach (DlmChannelData child in cd.Childs)
            {
                UpdateSpsRecursive(child);
            }
        }

        /// <summary>
        /// The configured channels, stored under the key "Channels". Runtime save and load iterate
        /// its Values, and the license value depends on its Count.
        /// </summary>
        [ConfigValue()]
        public ChannelList _Property_Channels
        {
            get
            {
                return (ChannelList)GetValue("Channels");
            }
            set
            {
                SetValue("Channels", value);
            }
        }

        [ConfigValue(false)]
        public bool _Property_LimitTo4KW
        {
            get
            {
                return (bool)GetValue("LimitTo4KW");
            }
            set
            {
                SetValue("LimitTo4KW", value);
            }
        }

        [ConfigValue(false)]
        public bool _Property_ExternalMeasurementValiation
        {
            get
            {
                return (bool)GetValue("ExternalMeasurementValiation");
            }
            set
            {
                SetValue("ExternalMeasurementValiation", value);
            }
        }

        [ConfigValue(typeof(CultureInfoSurrogate.CultureInfoSurrogateConverter))]
        public CultureInfoSurrogate _Property_Culture
        {
            get
            {
                return (CultureInfoSurrogate)GetValue("Culture");
            }
            set
            {
                SetValue("Culture", value);
            }
        }

        /// <summary>
        /// The stored key is spelled "Seperator", unlike the property. GetValue and SetValue look
        /// up the string key, not the property name.
        /// </summary>
        [ConfigValue()]
        public CsvSepartor _Property_Separator
        {
            get
            {
                return (CsvSepartor)GetValue("Seperator");
            }
            set
            {
                SetValue("Seperator", value);
            }
        }

        [ConfigValue()]
        public string _Property_DateTimeFormat
        {
            get
            {
                return (string)GetValue("DateTimeFormat");
            }
            set
            {
                SetValue("DateTimeFormat", value);
            }
        }

        [ConfigValue(DlmConstants.StartUpDelay)]
        public int _Property_StartupDelay
        {
            get
            {
                return (int)GetValue("StartupDelay");
            }
            set
            {
                SetValue("StartupDelay", value);
            }
        }

        /// <summary>
        /// User ID tag data is stored under the key "IdTagData", not under "Users".
        /// </summary>
        [ConfigValue()]
        public IdTagChannelList _Property_Users
        {
            get
            {
                return (IdTagChannelList)GetValue("IdTagData");
            }
            set
            {
                SetValue("IdTagData", value);
            }
        }

        [ConfigValue()]
        public MqttClientConnectionConfig _Property_MqttConnection
        {
            get
            {
                return (MqttClientConnectionConfig)GetValue("MqttConnection");
            }
            set
            {
                SetValue("MqttConnection", value);
            }
        }

        [ConfigValue()]
        public string _Property_MqttBaseTopic
        {
            get
            {
                return (string)GetValue("MqttBaseTopic");
            }
            set
            {
                SetValue("MqttBaseTopic", value);
            }
        }

        [ConfigValue()]
        public bool _Property_MqttRetain
        {
            get
            {
                return (bool)GetValue("MqttRetain");
            }
            set
            {
                SetValue("MqttRetain", value);
            }
        }

        [ConfigValue(false)]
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
        /// This interval and the next two share the same ConfigValue attribute argument. The cyclic
        /// interval is the value the countdown restarts from after every algorithm update.
        /// </summary>
        [ConfigValue(ChargeStationMailer.Interval120Min)]
        public int _Property_CyclicUpdateInterval
        {
            get
            {
                return (int)GetValue("CyclicUpdateInterval");
            }
            set
            {
                SetValue("CyclicUpdateInterval", value);
            }
        }

        [ConfigValue(ChargeStationMailer.Interval120Min)]
        public int _Property_UpdateIntervalAfterReactivation
        {
            get
            {
                return (int)GetValue("UpdateIntervalAfterReactivation");
            }
            set
            {
                SetValue("UpdateIntervalAfterReactivation", value);
            }
        }

        [ConfigValue(ChargeStationMailer.Interval120Min)]
        public int _Property_MinimumDeactivationTime
        {
            get
            {
                return (int)GetValue("MinimumDeactivationTime");
            }
            set
            {
                SetValue("MinimumDeactivationTime", value);
            }
        }

        [ConfigValue(false)]
        public bool _Property_OffsetSharing
        {
            get
            {
                return (bool)GetValue("OffsetSharing");
            }
            set
            {
                SetValue("OffsetSharing", value);
            }
        }

        [ConfigValue(false)]
        public bool _Property_ApplyReserveOnlyOnMeasurementInvalid
        {
            get
            {
                return (bool)GetValue("ApplyReserveOnlyOnMeasurementInvalid");
            }
            set
            {
                SetValue("ApplyReserveOnlyOnMeasurementInvalid", value);
            }
        }

        #region Mailer

        [ConfigValue()]
        public EmailAccountData _PropertyEmailAccountSettings
        {
            get
            {
                return (EmailAccountData)GetValue("EMailSettings");
            }
            set
            {
                SetValue("EMailSettings", value);
            }
        }
        [ConfigValue()]
        public string _PropertyEmailSendTo
        {
            get
            {
                return (string)GetValue("EMailSendTo");
            }
            set
            {
                SetValue("EMailSendTo", value);
            }
        }

        [ConfigValue()]
        public string _PropertyEmailSendToUnknownUser
        {
            get
            {
                return (string)GetValue("EMailSendToUnknownUser");
            }
            set
            {
                SetValue("EMailSendToUnknownUser", value);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Tears the component down: marks the stop, detaches event handlers before closing the
        /// object that raises them, drops the references and unregisters both cyclic timers. An
        /// exception is logged with its message and ends the teardown at that point, leaving later
        /// steps undone. The timing trace and the debug message are still written.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);

            int start = Environment.TickCount;
            try
            {
                // These flags are set before anything is closed, so code that reads StopRequested
                // or DelayedInitStarted sees the stop while the teardown runs.
                StopRequested = true;
                DelayedInitStarted = false;
                if (_dlm != null)
                {
                    // Handlers are removed before Close, so the algorithm cannot call back into
                    // this component during or after its shutdown.
                    _dlm.OnUpdate -= _dlm_OnUpdate;
                    _dlm.OnDebug -= _dlm_OnDebug;
                }

                Channel.OnValueChanged -= _channel_OnValueChanged;
                // _dlm is set to null after Close, so a second CleanUp skips handler removal and
                // closing. The mqtt, mailer and history logger references below follow the same
                // rule.
                _dlm?.Close();
                _dlm = null;

                if (_mqtt != null)
                {
                    _mqtt.OnConnectionChanged -= _mqtt_OnConnectionChanged;
                    _mqtt.OnDebug -= _mqtt_OnDebug;
                    _mqtt.OnMessagePublished -= _mqtt_OnMessagePublished;
                    _mqtt.OnMessageReceived -= _mqtt_OnMessageReceived;
                    // Connection and message handlers are detached before Close(true), so no
                    // callback reaches a component that is being torn down.
                    _mqtt.Close(true);
                    _mqtt = null;
                }

                if (_mailer != null)
                {
                    _mailer.OnDebug -= _mailer_OnDebug;
                    _mailer.Close();
                    _mailer = null;
                }
                if (_historyLogger != null)
                {
                    _historyLogger.OnDebug -= _historyLogger_OnDebug;
                    _historyLogger = null;
                }
                // Both timers are identified by the GUIDs kept from registration. The
                // null-conditional lets cleanup finish when no timer provider was set.
                _cyclicTimerProvider?.UnregisterRegisterTimer(_minuteTimerGuid);
                _cyclicTimerProvider?.UnregisterRegisterTimer(_secondTimerGuid);

            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            // The difference between the two Environment.TickCount readings gives elapsed
            // milliseconds. It is logged even when an exception cut the teardown short.
            SimpleTrace.Info($"Component CleanUp done: {Name} -> {Environment.TickCount - start}ms");
            PrintMessageToDebugSp("Clean up done.", false, false);
        }

        /// <summary>
        /// Routes an algorithm message. A non-verbose message always goes to the algorithm output.
        /// A verbose-only message always goes to the verbose output, and also to the algorithm
        /// output when Verbose is on and VerboseLevel is at least level. Example: verboseOnly true
        /// with Verbose off -&gt; only the verbose output receives it.
        /// </summary>
        private void PrintMessageToAlgotithmDebugSp(string message, bool verboseOnly, int level = 1)
        {
            // The header and the message are joined by the "$%&" marker. Both variants are built
            // up front, though only the matching ones are sent.
            string tmp = $"{compName} ({compId}) - Algorithm$%&{message}";
            string tmp2 = $"{compName} ({compId}) - Algorithm Verbose$%&{message}";

            if (verboseOnly == false || (Verbose && VerboseLevel >= level))
            {
                SetSp(_spOutDebugDlmAlgorithm, tmp);
            }

            if (verboseOnly == true)
            {
                SetSp(_spOutDebugDlmAlgorithmVerbose, tmp2);
            }
        }

        /// <summary>
        /// Writes to the general debug output under the same verbosity rule as the algorithm
        /// output. With traceLog set, the message also goes to the error trace, but only when it
        /// passed that rule.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly, int level = 1)
        {
            if (verboseOnly == false || (Verbose && VerboseLevel >= level))
            {
                string tmp = $"{compName} ({compId}) Debug$%&{message}";
                SetSp(_spOutDebug, tmp);
                if (traceLog)
                {
                    SimpleTrace.Error("DLM: " + message);
                }
            }
        }

        /// <summary>
        /// Saves one kind of runtime state for all configured channels, chosen by what, as ID-keyed
        /// lists under fixed runtime keys. Each what matches at most one key, so one call stores at
        /// most one kind, and an unrecognised what stores nothing. The lock on runtimeDb serialises
        /// saves. Any exception is swallowed and never reaches the caller.
        /// </summary>
        private void RuntimeValuesStore(string what)
        {
            lock (runtimeDb)
            {
                try
                {
                    // speichern jeweils aller dlm
                    if (what == "Measurements")
                    {
                        // Each phase is stored under its own key, "Measurements" plus the phase
                        // name, so one call writes three lists.
                        List<Phases> phases = new List<Phases>(); phases.Add(Phases.L1); phases.Add(Phases.L2); phases.Add(Phases.L3);

                        foreach (Phases ph in phases)
                        {
                            // Currents are stored as tenths of an ampere, truncated to ushort.
                            // Example: 16.27 A -> 162.7 -> 162, which loads back as 16.2 A. Only
                            // values from 0 to 6553.5 A fit in the ushort.
                            SerializableIntUInt16KeyValuePairList data = new SerializableIntUInt16KeyValuePairList();
                            foreach (Channel channel in _Property_Channels.Values)
                            {
                                // Abweichung von Float zu Int, von 0,1A auf 1A
                                data.Add(new SerializableIntUInt16KeyValuePair(new KeyValuePair<int, ushort>(channel.ID, (ushort)(channel.GetCurrent(CurrentValues.Measured, ph) * 10.0))));
                            }
                            SetRTValue("Measurements" + ph.ToString(), data);
                        }
                    }
                    if (what == "ChargeStates")
                    {
                        SerializableIntBoolKeyValuePairList data = new SerializableIntBoolKeyValuePairList();
                        foreach (Channel channel in _Property_Channels.Values)
                        {
                            data.Add(new SerializableIntBoolKeyValuePair(new KeyValuePair<int, bool>(channel.ID, channel.IsCharging)));
                        }
                        SetRTValue("ChargeStates", data);
                    }
                    if (what == "AvailableStates")
                    {
                        SerializableIntBoolKeyValuePairList data = new SerializableIntBoolKeyValuePairList();
                        foreach (Channel channel in _Property_Channels.Values)
                        {
                            data.Add(new SerializableIntBoolKeyValuePair(new KeyValuePair<int, bool>(channel.ID, channel.IsAvailable)));
                        }
                        SetRTValue("AvailableStates", data);
                    }
                    if (what == "AssignedCurrents")
                    {
                        SerializableIntUInt16KeyValuePairList dataA = new SerializableIntUInt16KeyValuePairList();
                        foreach (Channel channel in _Property_Channels.Values)
                        {
                            // Uses the same tenth-of-ampere scaling as the measurements: 10.0 A
                            // assigned is stored as 100.
                            dataA.Add(new SerializableIntUInt16KeyValuePair(new KeyValuePair<int, ushort>(channel.ID, (ushort)(channel.CurrentAssigned * 10.0))));
                        }
                        SetRTValue("AssignedCurrents", dataA);
                    }
                    if (what == "LockStates")
                    {
                        SerializableIntBoolKeyValuePairList data = new SerializableIntBoolKeyValuePairList();
                        foreach (Channel channel in _Property_Channels.Values)
                        {
                            data.Add(new SerializableIntBoolKeyValuePair(new KeyValuePair<int, bool>(channel.ID, channel.Locked)));
                        }
                        SetRTValue("LockStates", data);
                    }
                    else if (what == "CurrentIdPerStation")
                    {
                        SerializableLongStringKeyValuePairList data = new SerializableLongStringKeyValuePairList();
                        foreach (Channel channel in _Property_Channels.Values)
                        {
                            // Only channels that currently hold an ID tag are listed. Channels
                            // without one have no entry, so loading leaves their tag unchanged.
                            if (channel.CurrentIdTag != null)
                                data.Add(new SerializableLongStringKeyValuePair(new KeyValuePair<long, string>(channel.ID, channel.CurrentIdTag.IdTag)));
                        }
                        SetRTValue("CurrentIdPerStation", data);
                    }
                    else if (what == "DbIds")
                    {
                        SerializableStringLongKeyValuePairList data = new SerializableStringLongKeyValuePairList();
                        lock (DbIds) // wird durch "runtimeDb" gelockt
                        {
                            try
                            {
                                // Each entry is flattened to the key "mainkey;subkey;TXID", mapped
                                // to its DBID. Example: main key "A", sub key 3, TXID 17, DBID 900
                                // -> "A;3;17" mapped to 900. RuntimeValuesLoad splits this key
                                // back on ';'. The inner catch keeps whatever entries were
                                // gathered before a failure, and those entries are still stored.
                                foreach (string mainkey in DbIds.Keys)
                                {
                                    foreach (int subkey in DbIds[mainkey].Keys)
                                    {
                                        long subsubkey = DbIds[mainkey][subkey].TXID;
                                        long dbId = DbIds[mainkey][subkey].DBID;

                                        string key = $"{mainkey};{subkey};{subsubkey}";
                                        data.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(key, dbId)));
                                    }
                                }
                            }
                            catch { }
                        }
                        SetRTValue("DbIds", data);
                    }
                    else if (what == "ExternalMeterCurrentValues")
                    {
                        // Covers every channel type, keyed by the channel ID written as a string
                        // rather than as an int.
                        SerializableStringLongKeyValuePairList data = new SerializableStringLongKeyValuePairList();
                        try
                        {
                            foreach (Channel channel in _Property_Channels.Values)
                            {
                                KeyValuePair<string, long> kvp = new KeyValuePair<string, long>(channel.ID.ToString(), channel.CurrentMeterValue);
                                data.Add(new SerializableStringLongKeyValuePair(kvp));
                            }
                        }
                        catch { }
                        SetRTValue("ExternalMeterCurrentValues", data);
                    }
                    else if (what == "ExternalMeterLastPeriodValues")
                    {
                        // Only charge stations are included here. Two keys are written per call:
                        // the last-period meter values and the last-period consumption.
                        SerializableStringLongKeyValuePairList data = new SerializableStringLongKeyValuePairList();
                        try
                        {
                            foreach (Channel channel in _Property_Channels.Values)
                            {
                                if (channel.Type == ChannelTypes.ChargeStation)
                                {
                                    KeyValuePair<string, long> kvp = new KeyValuePair<string, long>(channel.ID.ToString(), channel.LastPeriodMeterValue);
                                    data.Add(new SerializableStringLongKeyValuePair(kvp));
                                }
                            }
                        }
                        catch { }
                        SetRTValue("ExternalMeterLastPeriodValues", data);

                        data = new SerializableStringLongKeyValuePairList();
                        try
                        {
                            foreach (Channel channel in _Property_Channels.Values)
                            {
                                if (channel.Type == ChannelTypes.ChargeStation)
                                {
                                    KeyValuePair<string, long> kvp = new KeyValuePair<string, long>(channel.ID.ToString(), channel.LastPeriodConsumption);
                                    data.Add(new SerializableStringLongKeyValuePair(kvp));
                                }
                            }
                        }
                        catch { }
                        SetRTValue("ExternalMeterLastPeriodConsumption", data);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Restores every stored kind onto the configured channels, so the channel list and IdTags
        /// must be filled before this call. When a key yields null, that kind is skipped. Entries
        /// are matched to channels by ID, and the first match wins. Stored IDs with no configured
        /// channel are ignored, and channels with no stored entry keep their current values.
        /// </summary>
        private void RuntimeValuesLoad()
        {
            // laden jeweis aller dlm
            /* "LockStates", */
            SerializableIntBoolKeyValuePairList intBoolData = (SerializableIntBoolKeyValuePairList)GetRTValue("LockStates");
            if (intBoolData != null)
            {
                foreach (Channel channel in _Property_Channels.Values)
                {
                    foreach (SerializableIntBoolKeyValuePair kv in intBoolData)
                    {
                        if (kv.Key.Equals(channel.ID))
                        {
                            channel.Locked = (bool)kv.Value;
                            break;
                        }
                    }
                }
            }

            /* "ChargeStates", */
            intBoolData = (SerializableIntBoolKeyValuePairList)GetRTValue("ChargeStates");
            if (intBoolData != null)
            {
                foreach (Channel channel in _Property_Channels.Values)
                {
                    foreach (SerializableIntBoolKeyValuePair kv in intBoolData)
                    {
                        if (kv.Key.Equals(channel.ID))
                        {
                            channel.IsCharging = (bool)kv.Value;
                            break;
                        }
                    }
                }
            }

            /* "AvailableStates", */
            intBoolData = (SerializableIntBoolKeyValuePairList)GetRTValue("AvailableStates");
            if (intBoolData != null)
            {
                foreach (Channel channel in _Property_Channels.Values)
                {
                    foreach (SerializableIntBoolKeyValuePair kv in intBoolData)
                    {
                        if (kv.Key.Equals(channel.ID))
                        {
                            channel.IsAvailable = (bool)kv.Value;
                            break;
                        }
                    }
                }
            }

            /* "AssignedCurrents", */
            SerializableIntUInt16KeyValuePairList intInt16Data = new SerializableIntUInt16KeyValuePairList();
            intInt16Data = (SerializableIntUInt16KeyValuePairList)GetRTValue("AssignedCurrents");
            if (intInt16Data != null)
            {
                foreach (Channel channel in _Property_Channels.Values)
                {
                    foreach (SerializableIntUInt16KeyValuePair kv in intInt16Data)
                    {
                        if (kv.Key.Equals(channel.ID))
                        {
                            // Undoes the tenth-of-ampere scaling: a stored 162 becomes 16.2 A.
                            channel.CurrentAssigned = (float)kv.Value / 10.0;
                            break;
                        }
                    }
                }
            }


            //"Measurements"
            List<Phases> PhasesTmp = new List<Phases>(); PhasesTmp.Add(Phases.L1); PhasesTmp.Add(Phases.L2); PhasesTmp.Add(Phases.L3);
            foreach (Phases ph in PhasesTmp)
            {
                SerializableIntUInt16KeyValuePairList data = new SerializableIntUInt16KeyValuePairList();
                // Reads "MeasurementsL1" to "MeasurementsL3", the keys RuntimeValuesStore writes
                // per phase.
                data = (SerializableIntUInt16KeyValuePairList)GetRTValue("Measurements" + ph.ToString());
                if (data != null)
                {
                    foreach (Channel channel in _Property_Channels.Values)
                    {
                        foreach (SerializableIntUInt16KeyValuePair kv in data)
                        {
                            if (kv.Key.Equals(channel.ID))
                            {
                                channel.SetCurrent(CurrentValues.Measured, ph, (float)kv.Value / 10.0);
                                break;
                            }
                        }
                    }
                }
            }

            /* "CurrentIdPerStation" */
            SerializableLongStringKeyValuePairList data1 = new SerializableLongStringKeyValuePairList();
            data1 = (SerializableLongStringKeyValuePairList)GetRTValue("CurrentIdPerStation");
            if (data1 != null)
            {
                foreach (Channel channel in _Property_Channels.Values)
                {
                    foreach (SerializableLongStringKeyValuePair kv in data1)
                    {
                        // A stored tag is restored only if it is still a known ID tag. The user's
                        // minimum and maximum current, priority and PV-only flag are then copied
                        // from that tag onto the channel.
                        if (kv.Key.Equals((long)channel.ID) && IdTags.ContainsKey(kv.Value))
                        {
                            channel.CurrentIdTag = IdTags[kv.Value];
                            channel.MinCurrent_User = IdTags[kv.Value].MinCurrent;
                            channel.MaxCurrent_User = IdTags[kv.Value].MaxCurrent;
                            channel.Priority_User = IdTags[kv.Value].Priority;
                            channel.OnlySelfProducedCurrent_User = IdTags[kv.Value].PvOnly;
                            break;
                        }
                    }
                }
            }

            /* "DbIds" */
            SerializableStringLongKeyValuePairList data3 = new SerializableStringLongKeyValuePairList();
            data3 = (SerializableStringLongKeyValuePairList)GetRTValue("DbIds");
            if (data3 != null)
            {
                foreach (SerializableStringLongKeyValuePair kv in data3)
                {
                    // Rebuilds the "mainkey;subkey;TXID" keys. An entry is skipped if it does not
                    // split into exactly three parts, for example because its main key contains
                    // ';', or if its last two parts do not parse as int. Example: "A;3;17" with
                    // value 900 -> AddDbIdToList("A", 3, 17, 900).
                    string[] split = kv.Key.Split(';');
                    if (split.Length == 3 && int.TryParse(split[1], out int subkey) && int.TryParse(split[2], out int subsubkey))
                    {
                        AddDbIdToList(split[0], subkey, subsubkey, kv.Value);
                    }
                }
            }

            /* "ExternalMeter" */
            try
            {
                // Each external meter list is read in its own try block, so a failure in one does
                // not stop the others. Keys are channel IDs written as strings, and a non-numeric
                // key is skipped.
                SerializableStringLongKeyValuePairList data11 = new SerializableStringLongKeyValuePairList();
                data11 = (SerializableStringLongKeyValuePairList)GetRTValue("ExternalMeterLastPeriodValues");
                if (data11 != null)
                {
                    foreach (SerializableStringLongKeyValuePair kv in data11)
                    {
                        if (int.TryParse(kv.Key, out int id))
                        {
                            foreach (Channel channel in _Property_Channels.Values)
                            {
                                if (channel.ID == id)
                                {
                                    channel.LastPeriodMeterValue = kv.Value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            try
            {
                SerializableStringLongKeyValuePairList data12 = new SerializableStringLongKeyValuePairList();
                data12 = (SerializableStringLongKeyValuePairList)GetRTValue("ExternalMeterLastPeriodConsumption");
                if (data12 != null)
                {
                    foreach (SerializableStringLongKeyValuePair kv in data12)
                    {
                        if (int.TryParse(kv.Key, out int id))
                        {
                            foreach (Channel channel in _Property_Channels.Values)
                            {
                                if (channel.ID == id)
                                {
                                    channel.LastPeriodConsumption = kv.Value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            try
            {
                SerializableStringLongKeyValuePairList data13 = new SerializableStringLongKeyValuePairList();
                data13 = (SerializableStringLongKeyValuePairList)GetRTValue("ExternalMeterCurrentValues");
                if (data13 != null)
                {
                    foreach (SerializableStringLongKeyValuePair kv in data13)
                    {
                        if (int.TryParse(kv.Key, out int id))
                        {
                            foreach (Channel channel in _Property_Channels.Values)
                            {
                                if (channel.ID == id)
                                {
                                    channel.CurrentMeterValue = kv.Value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        public override int GetComponentLicenseValue()
        {
            // Ten channels or fewer yield 2000, and more yield 3000. Example: 10 channels -> 2000,
            // 11 channels -> 3000.
            return _Property_Channels.Count <= 10 ? 2000 : 3000;
        }
    }
}
