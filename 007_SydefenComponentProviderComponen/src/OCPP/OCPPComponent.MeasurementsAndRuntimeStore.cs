/*
 * Turns OCPP sampled meter values into per-connector measurements and shared-property outputs,
 * routes debug text to the debug shared properties, and writes runtime state into the runtime
 * store. UpdateMeassurementSp parses a reading with en-US rules and scales kilo units by 1000. For
 * the energy import register on a connector it links the reading to a current transaction,
 * creating one through SetCurrentTransaction when none matches. It can also derive power from
 * current, and it keeps a summed value on connector 0. PrintMessageToDebugSp folds its many flags
 * into decisions about the trace log and the verbose output. RuntimeValuesStore, under a lock on
 * runtimeDb, builds one serialisable list for the key named by its argument and saves it with
 * SetRTValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SydefenSELDATRO;
using Newtonsoft.Json.Linq;
using Sydefen.Definitions;
using Sydefen.Component.Communication.Components;
using Sydefen.Definitions.OCPP;
using Sydefen.Component.Communication;
using Sydefen.Definitions.ArcObj;
using Sydefen.Component.Communication.Protocols.OPC;
using Sydefen.ComponentUtils.OCPP.HTTPD;
using Sydefen.ComponentUtils.OCPP.Websocket;
using System.IO;
using System.Web;
using Sydefen.Definitions.DataPackets;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Definitions.SerializableLists;
using Sydefen.ComponentUtils;
using System.Windows.Forms;
using Sydefen.Definitions.Info;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils.OCPP;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

#pragma warning disable 0162

namespace Sydefen.ComponentProvider.Components.OCPP
{
    /// <summary>
    /// An OCPP 1.6 (JSON) compliant charge point and 2.0 (JSON) as charge station
    /// </summary>
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        #region Properties
        /// <summary>
        /// Stores one sampled value for a connector and publishes it on the matching shared
        /// property. The value arrives as text and is stored as a double when it parses, otherwise
        /// as the original string. An unparsable value in a kilo unit makes the cast to double
        /// throw, and the outer catch then drops the whole update. The optional transactionId
        /// defaults to -1, meaning the caller named no transaction.
        /// </summary>
        private void UpdateMeassurementSp(OCPPChannel channel, int connectorId, SampledValuePhase? phase, SampledValueMeasurand measurand, string value, SampledValueUnit unit, SampledValueLocation location = default(SampledValueLocation), long transactionId = -1)
        {
            // Every exception in this method is swallowed, so the caller never learns that an
            // update was skipped.
            try
            {
                // Starts as the raw string, so a non-numeric reading can still be stored as text
                // when parsing fails.
                var theValue = value as object;
                // Parsing with en-US rules treats '.' as the decimal point whatever the machine
                // culture, so "12.5" becomes 12.5 and not 125.
                var ci = System.Globalization.CultureInfo.GetCultureInfo("en-US");

                double dblVal;
                // NumberStyles.Any also accepts group separators, signs, an exponent and a
                // currency symbol, so "1,234.5" parses as 1234.5. When parsing fails, dblVal is
                // left at 0.
                if (double.TryParse(value, System.Globalization.NumberStyles.Any, ci, out dblVal))
                {
                    theValue = dblVal;
                }

                //Convert from kWh to Wh...
                switch(unit)
                {
                    // Kilo units are brought to base units so that every stored value shares one
                    // scale. For example, 12.5 kWh becomes 12500 Wh. dblVal is scaled as well
                    // because the power calculation below uses it.
                    case SampledValueUnit.KWh:
                    case SampledValueUnit.Kvar:
                    case SampledValueUnit.Kvarh:
                    case SampledValueUnit.KW:
                    case SampledValueUnit.KVA:
                        theValue = (double)theValue * 1000;
                        dblVal = dblVal * 1000;
                        //No further conversion necessary
                        break;
                }


                // A sample without a phase is filed under N. This gives the later (int)phase casts
                // a value, and phase-less energy registers reach the transaction branch below.
                if (phase == null)
                    phase = SampledValuePhase.N;


                // Only a numeric, phase-N energy import register on a real connector (1 and above)
                // drives transaction metering. Connector 0 holds the combined value and is written
                // further down.
                if ((phase == SampledValuePhase.N) && (measurand == SampledValueMeasurand.Energy_Active_Import_Register) && (connectorId > 0) && (theValue != null) && (theValue.GetType() == typeof(Double)))
                {
                    var transData = channel.GetTransactionDataByConnector(connectorId);

                    // A transaction is recreated when the connector has none, or when the caller
                    // named a different transaction than the one found.
                    bool recreatedTransaction = false;
                    if (transData == null)
                    {
                        //We need to recreate the transaction...
                        recreatedTransaction = true;
                        PrintMessageToDebugSp($"{GetDebugHeader(channel, null)} (HandleRequest) Handle EnergyMeterValue Error - No transaction found for connector {connectorId}. Create new transaction.", false, false);
                    }

                    // The id check runs only when the caller passed a positive transactionId. With
                    // the default -1, any transaction already open on the connector is accepted.
                    if ((transactionId > 0) && (transData != null) && (!transData.TransactionId.Equals(transactionId)))
                    {
                        //We need to recreate the transaction...
                        recreatedTransaction = true;
                        PrintMessageToDebugSp($"{GetDebugHeader(channel, null)} (HandleRequest) Handle EnergyMeterValue Error - Transaction with id {transactionId} not found for connector {connectorId} (found TxId was {transData.TransactionId}). Create new transaction.", false, false);
                    }

                    if (recreatedTransaction)
                    {
                        // Opens a transaction on the connector with the caller's id (possibly -1)
                        // and empty strings, then reads it back because transData was null or
                        // belonged to another transaction.
                        SetCurrentTransaction(channel, connectorId, transactionId, "", "", "UpdateMeassurementSp()");
                        transData = channel.GetTransactionDataByConnector(connectorId);
                    }

                    // The register value is a running total. Together with MeterStart it goes to
                    // UpdateEnergyMeterValuesDuringSession, whose result becomes MeterEnd and is
                    // written back through SetCurrentTransactionMeterValue under the caller's
                    // transactionId.
                    if (transData != null)
                    {
                        //Seems to be an integer on OCPP 1.6...
                        if (transData.MeterStart == -1)
                        {
                            // MeterStart of -1 marks an unset start. Setting both start and end to
                            // the connector's current total energy makes the session begin at zero
                            // consumed energy.
                            transData.MeterStart = transData.MeterEnd = channel.GetTotalEnergy(transData.ConnectorId);
                            PrintMessageToDebugSp($"{GetDebugHeader(channel, null)} (HandleRequest) Handle EnergyMeterValue - Transaction with id {transactionId} for connector {connectorId} has an undefined MeterStart Value -> Set to the current TotalEnergy-Value {transData.MeterStart}", false, false);
                            UpdateTotalEnergy(channel, transData); //Update Total Energy now instead of wait for period (will cause more persistent values...)
                        }

                        //theValue contains the total energy (Great, not just the change we caused since some stations seem to send bullshit regarding this...)
                        transData.MeterEnd = UpdateEnergyMeterValuesDuringSession(channel, connectorId, transData.MeterStart, (double)theValue);

                        //We also need to update the transactions meter end
                        channel.SetCurrentTransactionMeterValue(connectorId, transactionId, transData.MeterEnd);
                    }
                    else
                    {
                        // Reached only when SetCurrentTransaction still left nothing that
                        // GetTransactionDataByConnector can return. The reading is then stored
                        // below without any transaction accounting.
                        PrintMessageToDebugSp($"{GetDebugHeader(channel, null)} (HandleRequest) Handle EnergyMeterValue Error - Still no transaction found for connector {connectorId}, even after re-creation ... should not be possible...", false, false);
                    }
                }

                //Calculate power
                if ((measurand == SampledValueMeasurand.Current_Import) && (channel.ExtendedSettingsToUse.CalcPower))
                {
                    // A configured voltage of 0 falls back to 230 V. For example, 16 A gives 16 *
                    // 230 = 3680 W. When the current did not parse, dblVal is 0 and the derived
                    // power is 0.
                    double volage = channel.ExtendedSettingsToUse.ACVoltage;
                    if (volage == 0)
                        volage = 230;

                    double power = dblVal * volage;

                    // Derived power is written for both Inlet and Outlet, whatever location the
                    // current sample had. phase.Value is safe here because a null phase was
                    // replaced by N above.
                    channel.SetMeassurement(connectorId, (int)phase.Value, (int)SampledValueMeasurand.Power_Active_Import, (int)SampledValueLocation.Inlet, power);
                    channel.SetMeassurement(connectorId, (int)phase.Value, (int)SampledValueMeasurand.Power_Active_Import, (int)SampledValueLocation.Outlet, power);
                    SetSp(sp: base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, connectorId, PatchSampleValuePhase(phase), SampledValueMeasurand.Power_Active_Import.ToString())), value: power);
                }

                // The shared property and the combined value are updated only when SetMeassurement
                // returns true.
                if (channel.SetMeassurement(connectorId, (int)phase, (int)measurand, (int)location, theValue))
                {
                    // The shared property is found by an internal name built from the channel
                    // name, connector, patched phase and measurand, so connector 0 below uses the
                    // same naming with 0.
                    SetSp(sp: base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, connectorId, PatchSampleValuePhase(phase), measurand.ToString())), value: theValue); 
                    //Get combined value for all connectors
                    if ((connectorId >= 1) && (channel.ExtendedSettingsToUse.CombineConnectorValues) && ((measurand == SampledValueMeasurand.Current_Import)
                        || (measurand == SampledValueMeasurand.Current_Export)
                        || (measurand == SampledValueMeasurand.Current_Offered)
                        || (measurand == SampledValueMeasurand.Energy_Active_Export_Interval)
                        || (measurand == SampledValueMeasurand.Energy_Active_Export_Register)
                        || (measurand == SampledValueMeasurand.Energy_Active_Import_Interval)
                        || (measurand == SampledValueMeasurand.Energy_Active_Import_Register)
                        || (measurand == SampledValueMeasurand.Energy_Reactive_Export_Interval)
                        || (measurand == SampledValueMeasurand.Energy_Reactive_Export_Register)
                        || (measurand == SampledValueMeasurand.Energy_Reactive_Import_Interval)
                        || (measurand == SampledValueMeasurand.Energy_Reactive_Import_Register)
                        || (measurand == SampledValueMeasurand.Power_Active_Export)
                        || (measurand == SampledValueMeasurand.Power_Active_Import)
                        || (measurand == SampledValueMeasurand.Power_Offered)
                        || (measurand == SampledValueMeasurand.Power_Reactive_Export)
                        || (measurand == SampledValueMeasurand.Power_Reactive_Import)
                        || (measurand == SampledValueMeasurand.Power_Reactive_Export)
                        ))
                    {
                        double combinedValue = 0;
                        for (int i = 1; i <= channel.NumberOfConenctors; i++)
                        {
                            var combinedMeass = channel.GetMeassurement(i, (int)phase, (int)measurand, (int)location);
                            if (combinedMeass != null)
                            {
                                try
                                {
                                    combinedValue += Convert.ToDouble(combinedMeass);
                                }
                                catch { }
                            }
                        }

                        // The sum is stored as connector 0 and published on the connector-0 shared
                        // property, again only when SetMeassurement returns true.
                        if (channel.SetMeassurement(0, (int)phase, (int)measurand, (int)location, combinedValue))
                            SetSp(sp: base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, 0, PatchSampleValuePhase(phase), measurand.ToString())), value: combinedValue);
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Forwards debug events from the OCPP handler, prefixed with the header for the charge
        /// point that raised them.
        /// </summary>
        private void _occp_OnDebug(DebugMessageReceivedEventArgs Args)
        {
            PrintMessageToDebugSp(GetDebugHeader(Args.ChargePoint) + Args.Message, Args.TraceLog, Args.VerboseOnly);
        }
        #endregion

        #region Datapoint-List
        /// <summary>
        /// Returns a list of all Datapoint created by this component for viewing and configuration.
        /// If the property 'showInDataPointWindow' from <see cref="SydefenPropertyHelper"/> is false the entry will not be added to this list.
        /// </summary>
        /// <returns>A boolean value indicating if the sharedProperty should only be shown in the data point list window.</returns>
        public override bool ShowInDataPointListWindow()
        {
            // Always true, so the datapoints of this component are always listed.
            return true;
        }

        /// <summary>
        /// Method to add the shared properties (named 'Datenpunkte') to the given list.
        /// The method the return the build datapoints.
        /// </summary>
        /// <param name="lst">A list with <see cref="SharedPropertyInfo"/> entries.</param>
        /// <returns>The to created datapoints as <see cref="ConnectionComponentInfo"/>.</returns>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // Datapoint creation is delegated entirely to OCPPConnectionComponentInfoCreator,
            // which receives this component and the lazy list.
            return OCPPConnectionComponentInfoCreator.Create(this, lst);

        }
        #endregion Datapoint-List
        #region Debugging
        /// <summary>
        /// Method to print an debug output to the 'Debug'-string. 
        /// It needs a patent component with the 'DebugOut'-string property.
        /// </summary>
        /// <param name="message">The debug comment as string.</param>
        /// <param name="verboseOnly">If set only shown in log file if VerbosLevel set</param>
        private void PrintMessageToDebugSp(string message, bool traceLog = false, bool verboseOnly = false, int level = 1, bool isErrorMessage = false, bool isWarningMessage = false, bool error = false, bool forceToSystemLog = false, bool dbgToSharedProperty = true, bool dbgToSource = true, bool lowPriority = false, int Verbosity = 0, int libVerbosity = 0, bool writeToConsole = false, bool addToHistory = true, bool toLogFile = false, bool notifyPrintful = true)
        {
            // The component name and id are cached on first use, so later renames do not change
            // the prefix of debug messages.
            if (string.IsNullOrEmpty(compName))
            {
                compName = this.Name.ToString();
            }
            if (string.IsNullOrEmpty(compId))
            {
                compId = this.ID.ToString();
            }

            // The named flags of the callers: errors, warnings and forced messages go to the trace
            // log too; low priority and verbosity levels make a message verbose only; a message not
            // meant for the debug properties goes to the trace log alone.
            traceLog |= isErrorMessage || isWarningMessage || error || forceToSystemLog || toLogFile;
            verboseOnly |= lowPriority || Verbosity > 0 || libVerbosity > 0;
            // The effective level is the highest of level, Verbosity and libVerbosity. For
            // example, Verbosity 3 with level 1 needs VerboseLevel of 3 or more.
            level = Math.Max(level, Math.Max(Verbosity, libVerbosity));
            // Console output is independent of every other flag and happens before the early
            // return below.
            if (writeToConsole)
                Console.WriteLine("OCPP: " + message);
            // When either destination flag is false, the message goes only to the trace log, with
            // no debug property written and verboseOnly ignored.
            if (!dbgToSharedProperty || !dbgToSource)
            {
                SimpleTrace.Error("OCPP: " + message);
                return;
            }

            // The text before the "$%&" separator names the component by name and id and tells the
            // normal debug stream from the verbose one.
            var mngDbg = compName + " (" + compId + ") Debug$%&" + message;
            var mngDbgV = compName + " (" + compId + ") Debug Verbose$%&" + message;

            // Messages that are not verbose-only always reach the debug property. Verbose-only
            // ones reach it only when Verbose is on and VerboseLevel reaches the level. The trace
            // log is written only inside this branch.
            if ((!verboseOnly) || ((Verbose) && (VerboseLevel>=level)))
            {
                SetSp(_spOutDebug, mngDbg, true, false);
                if (traceLog)
                    SimpleTrace.Error("OCPP: " + message);
            }

            // The verbose property depends only on VerboseLevel, not on Verbose or verboseOnly.
            // With VerboseLevel 1 and the default level 1, every message appears on both
            // properties.
            if ((VerboseLevel >= level))
            {
                SetSp(_spOutVerboseDebug, mngDbgV, true, false);
            }
        }
        #endregion

        #region Runtime-Config
        /// <summary>
        /// Saves the runtime value named by what, and each accepted key is handled by its own
        /// branch. An unknown key writes nothing, and a null key throws inside the try, so nothing
        /// is saved.
        /// </summary>
        private void RuntimeValuesStore(string what)
        {
            // Locking runtimeDb keeps two saves from interleaving, including the read-then-write
            // of TotalEnergyMeters below.
            lock (runtimeDb)
            {
                try
                {
                    // Stored as-is, with no conversion.
                    if (what.Equals("ListVersion"))
                    {
                        SetRTValue("ListVersion", ListVersion);
                    }
                    if (what.Equals("KnownStationsHistory"))
                    {
                        // Copied under the KnownStationsHistory lock so the dictionary cannot
                        // change during enumeration. If copying fails partway, the partial list is
                        // still saved.
                        var lst = new SerializableStringStringKeyValuePairList();
                        lock (KnownStationsHistory)
                        {
                            try
                            {
                                foreach (var station in KnownStationsHistory.Keys)
                                {
                                    var kvp = new KeyValuePair<string, string>(station, KnownStationsHistory[station]);
                                    lst.Add(new SerializableStringStringKeyValuePair(kvp));
                                }
                            }
                            catch { }
                        }
                        SetRTValue("KnownStationsHistory", lst);
                    }
                    // This key writes two runtime values, last-period meter values and last-period
                    // consumption, both kept per meter ID.
                    if (what.Equals("ExternalMeterLastPeriodValues"))
                    {
                        var lst = new SerializableStringLongKeyValuePairList();
                        try
                        {
                            foreach (var meter in _Property_Meters.Values)
                            {
                                // Values are multiplied by 1000 and truncated to long, so 12.3456
                                // becomes 12345 and any fraction of a Wh is lost.
                                var kvp = new KeyValuePair<string, long>(meter.ID.ToString(), (long)(meter.LastPeriodMeterValue * 1000)); //Make it Wh since we have integers only
                                lst.Add(new SerializableStringLongKeyValuePair(kvp));
                            }
                        }
                        catch { }
                        SetRTValue("ExternalMeterLastPeriodValues", lst);
                        // A fresh list is needed because the previous one now belongs to the saved
                        // runtime value.
                        lst = new SerializableStringLongKeyValuePairList();
                        try
                        {
                            foreach (var meter in _Property_Meters.Values)
                            {
                                var kvp = new KeyValuePair<string, long>(meter.ID.ToString(), (long)(meter.LastPeriodConsumption * 1000)); //Make it Wh since we have integers only
                                lst.Add(new SerializableStringLongKeyValuePair(kvp));
                            }
                        }
                        catch { }
                        SetRTValue("ExternalMeterLastPeriodConsumption", lst);
                    }
                    // Current meter readings use the same scaling as the last-period values: times
                    // 1000 and truncated.
                    if (what.Equals("ExternalMeterCurrentValues"))
                    {
                        var lst = new SerializableStringLongKeyValuePairList();
                        try
                        {
                            foreach (var meter in _Property_Meters.Values)
                            {
                                var kvp = new KeyValuePair<string, long>(meter.ID.ToString(), (long)(meter.CurrentMeterValue * 1000)); //Make it Wh since we have integers only
                                lst.Add(new SerializableStringLongKeyValuePair(kvp));
                            }                        
                        }
                        catch { }
                        SetRTValue("ExternalMeterCurrentValues", lst);
                    }
                    // Only channels used in the project are stored, keyed by StationId with the
                    // local ids joined by ';'.
                    if (what.Equals("PerChannelLists"))
                    {
                        var lst = new SerializableStringStringKeyValuePairList();
                        lock (_Property_Channels)
                        {
                            try
                            {
                                foreach (var channel in _Property_Channels.Values)
                                {
                                    if (channel.UseInProject)
                                    {
                                        var kvp = new KeyValuePair<string, string>(channel.StationId, String.Join(";", channel.LocalIds));
                                        lst.Add(new SerializableStringStringKeyValuePair(kvp));
                                    }
                                }
                            }
                            catch { }
                        }
                        SetRTValue("PerChannelLists", lst);
                    }
                    // Global list version per station, for channels used in the project.
                    if (what.Equals("PerChannelGlobalListVersions"))
                    {
                        var lst = new SerializableStringLongKeyValuePairList();
                        lock (_Property_Channels)
                        {
                            try
                            {
                                foreach (var channel in _Property_Channels.Values)
                                {
                                    if (channel.UseInProject)
                                    {
                                        var kvp = new KeyValuePair<string, long>(channel.StationId, channel.GlobalListVersion);
                                        lst.Add(new SerializableStringLongKeyValuePair(kvp));
                                    }
                                }
                            }
                            catch { }
                        }
                        SetRTValue("PerChannelGlobalListVersions", lst);
                    }
                    // The station's own list version per station. It is kept apart from the global
                    // version so that both can be compared after a restart.
                    if (what.Equals("PerChannelLocalListVersions"))
                    {
                        var lst = new SerializableStringLongKeyValuePairList();
                        lock (_Property_Channels)
                        {
                            try
                            {
                                foreach (var channel in _Property_Channels.Values)
                                {
                                    if (channel.UseInProject)
                                    {
                                        var kvp = new KeyValuePair<string, long>(channel.StationId, channel.StationListVersion);
                                        lst.Add(new SerializableStringLongKeyValuePair(kvp));
                                    }
                                }
                            }
                            catch { }
                        }
                        SetRTValue("PerChannelLocalListVersions", lst);
                    }
                    // Saves the value of GetLastTransactionId for each station used in the
                    // project.
                    if (what.Equals("LastTransactionIds"))
                    {
                        var lst = new SerializableStringLongKeyValuePairList();
                        lock (_Property_Channels)
                        {
                            try
                            {
                                foreach (var channel in _Property_Channels.Values)
                                {
                                    if (channel.UseInProject)
                                    {
                                        var kvp = new KeyValuePair<string, long>(channel.StationId, channel.GetLastTransactionId());
                                        lst.Add(new SerializableStringLongKeyValuePair(kvp));
                                    }
                                }
                            }
                            catch { }
                        }
                        SetRTValue("LastTransactionIds", lst);
                    }
                    // A single global counter, stored as-is.
                    if (what.Equals("LastGlobalTransactionId"))
                    {
                        SetRTValue("LastGlobalTransactionId", LastGlobalTransactionId);
                    }
                    // The lock order here is the channel collection first, then each channel's
                    // CurrentTransactions. A failing transaction is skipped without dropping the
                    // others.
                    if (what.Equals("CurrentTransactions"))
                    {
                        var lst = new SerializableStringStringKeyValuePairList();
                        lock (_Property_Channels)
                        {
                            try
                            {
                                foreach (var channel in _Property_Channels.Values)
                                {
                                    if (channel.UseInProject)
                                    {
                                        lock (channel.CurrentTransactions)
                                        {
                                            foreach (var trans in channel.CurrentTransactions.Values)
                                            {
                                                if (trans != null)
                                                {
                                                    try
                                                    {
                                                        // The "o" round-trip format keeps fractional seconds
                                                        // and the DateTime kind, so the timestamp reads back
                                                        // unchanged. An unset Started gives an empty field.
                                                        var dateString = trans.Started == null ? "" : trans.Started.Value.ToString("o");
                                                        // An unset StartedSelfMeassured is stored as an
                                                        // empty field, like an unset Started.
                                                        var dateStringTS = trans.StartedSelfMeassured == null ? "" : trans.StartedSelfMeassured.Value.ToString("o");
                                                        // The key is "StationId;ConnectorId" and the value
                                                        // is
                                                        // "TransactionId;IdTag;Started;StartedSelfMeassured;MeterStart;MeterEnd".
                                                        // For example, station ST1, connector 2 and
                                                        // transaction 17 give the key "ST1;2" and a value
                                                        // starting with "17;".
                                                        var kvp = new KeyValuePair<string, string>($"{channel.StationId};{trans.ConnectorId}",
                                                            $"{trans.TransactionId};{trans.IdTag};{dateString};{dateStringTS}" +
                                                            $";{trans.MeterStart};{trans.MeterEnd}");
                                                        lst.Add(new SerializableStringStringKeyValuePair(kvp));
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                        SetRTValue("CurrentTransactions", lst);
                    }
                    // Unlike the transaction keys, all channels are stored here, including those
                    // not used in the project. Each timestamp is written through its default
                    // string conversion.
                    if (what.Equals("FirstTransactionTimestamps"))
                    {
                        var lst = new SerializableStringStringKeyValuePairList();
                        foreach (var channel in _Property_Channels.Values)
                        {
                            lock (channel.FirstTransactionTimestamps)
                            {
                                try
                                {
                                    foreach (int connectorId in channel.FirstTransactionTimestamps.Keys)
                                    {
                                        try
                                        {
                                            var kvp = new KeyValuePair<string, string>($"{channel.StationId};{connectorId}", $"{channel.FirstTransactionTimestamps[connectorId]}");
                                            lst.Add(new SerializableStringStringKeyValuePair(kvp));
                                        }
                                        catch { }
                                    }
                                }
                                catch { }
                            }
                        }
                        SetRTValue("FirstTransactionTimestamps", lst);
                    }
                    // Stored the same way as the first timestamps: every channel, key
                    // "StationId;ConnectorId", value by default string conversion.
                    if (what.Equals("LastTransactionTimestamps"))
                    {
                        var lst = new SerializableStringStringKeyValuePairList();
                        foreach (var channel in _Property_Channels.Values)
                        {
                            lock (channel.LastTransactionTimestamps)
                            {
                                try
                                {
                                    foreach (int connectorId in channel.LastTransactionTimestamps.Keys)
                                    {
                                        try
                                        {
                                            var kvp = new KeyValuePair<string, string>($"{channel.StationId};{connectorId}", $"{channel.LastTransactionTimestamps[connectorId]}");
                                            lst.Add(new SerializableStringStringKeyValuePair(kvp));
                                        }
                                        catch { }
                                    }
                                }
                                catch { }
                            }
                        }
                        SetRTValue("LastTransactionTimestamps", lst);
                    }
                    // The new totals are built first. The previously saved list is then read so
                    // that any counter now below its saved value can be logged before the store is
                    // overwritten.
                    if (what.Equals("TotalEnergyMeters"))
                    {
                        var lst = new SerializableStringStringKeyValuePairList();
                        foreach (var channel in _Property_Channels.Values)
                        {
                            lock (channel.TotalEnergy)
                            {
                                try
                                {
                                    foreach (int connectorId in channel.TotalEnergy.Keys)
                                    {
                                        try
                                        {
                                            var kvp = new KeyValuePair<string, string>($"{channel.StationId};{connectorId}", $"{channel.TotalEnergy[connectorId]}");
                                            lst.Add(new SerializableStringStringKeyValuePair(kvp));
                                        }
                                        catch { }
                                    }
                                }
                                catch { }
                            }
                        }

                        var tmpValues = new SerializableStringStringKeyValuePairList();
                        // The stored object is cast directly. If it holds another type, the cast
                        // throws, the outer catch ends the method, and the new totals are not
                        // saved.
                        tmpValues = (SerializableStringStringKeyValuePairList)GetRTValue("TotalEnergyMeters");
                        if (tmpValues != null)
                        {
                            foreach (var val in tmpValues)
                            {
                                try
                                {
                                    // Saved entries with a key lacking ';' or a value that is not
                                    // a whole number, such as "1234.5", are skipped by the
                                    // continue statements or the catch.
                                    var cid = val.Key.Split(';');
                                    var vs = val.Value;
                                    var cs = cid[0];
                                    int cc = 0;
                                    if (!int.TryParse(cid[1], out cc))
                                        continue;
                                    int vI = 0;
                                    if (!int.TryParse(vs, out vI))
                                        continue;


                                    // Only the first channel used in the project with that
                                    // StationId is checked. A decrease is logged to the trace log
                                    // but does not stop the new, lower value from being saved.
                                    foreach (var channel in _Property_Channels.Values)
                                    {
                                        //find channel
                                        if (channel.UseInProject && channel.StationId.Equals(cs))
                                        {
                                            if (channel.TotalEnergy.ContainsKey(cc) && channel.TotalEnergy[cc] < vI)
                                            {
                                                PrintMessageToDebugSp($"RuntimeValuesSave(TotalEnergyMeters) for station {channel.Name}(con{cc}) -> New value <{channel.TotalEnergy[cc]}> is less than old value <{vI}>.", true, false);
                                            }
                                            break;
                                        }
                                    }
                                }
                                catch { }
                            }
                        }

                        SetRTValue("TotalEnergyMeters", lst);
                    }
                    // Energy totals captured at reset, saved per "StationId;ConnectorId" for every
                    // channel.
                    if (what.Equals("TotalEnergyAtReset"))
                    {
                        var lst = new SerializableStringStringKeyValuePairList();
                        foreach (var channel in _Property_Channels.Values)
                        {
                            lock (channel.TotalEnergyAtReset)
                            {
                                try
                                {
                                    foreach (int connectorId in channel.TotalEnergyAtReset.Keys)
                                    {
                                        try
                                        {
                                            var kvp = new KeyValuePair<string, string>($"{channel.StationId};{connectorId}", $"{channel.TotalEnergyAtReset[connectorId]}");
                                            lst.Add(new SerializableStringStringKeyValuePair(kvp));
                                        }
                                        catch { }
                                    }
                                }
                                catch { }
                            }
                        }
                       
                        SetRTValue("TotalEnergyAtReset", lst);
                    }
                    else if (what.Equals("DbIds"))
                    {
                        // Each entry is keyed "channelid;connectorId;TXID" and holds the DBID, so
                        // a transaction's database id can be found again by channel, connector and
                        // transaction.
                        var lst = new SerializableStringLongKeyValuePairList();
                        lock (DbIds)
                        {
                            try
                            {
                                foreach (var channelid in DbIds.Keys)
                                {
                                    foreach (var connectorId in DbIds[channelid].Keys)
                                    {
                                        long txId = DbIds[channelid][connectorId].TXID;
                                        long dbid = DbIds[channelid][connectorId].DBID;
                                        string idsStr = $"{channelid};{connectorId};{txId}";
                                        var item = new KeyValuePair<string, long>(idsStr, dbid);
                                        lst.Add(new SerializableStringLongKeyValuePair(item));
                                    }
                                }
                            }
                            catch { }
                        }
                        SetRTValue("DbIds", lst);
                    }

                    // Every branch ends here, with or without a match, so one call saves at most
                    // one key, apart from the pair written for ExternalMeterLastPeriodValues.
                    return;
                }
                catch { }
            }
        }
        #endregion
    }
}
