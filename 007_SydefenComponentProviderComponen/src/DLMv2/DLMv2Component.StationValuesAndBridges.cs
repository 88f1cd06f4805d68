/*
 * Handles shared-property updates for charging stations, meter channels and two bridge channels.
 * Each value handler checks the value's type, finds the Channel that owns the property, updates
 * that channel, republishes derived shared properties and, for most control changes, starts a DLM
 * update on a background task so the trigger returns at once. The DlmBridge path keeps a reference
 * count of subscribers per station name, applies incoming settings to the station, and answers
 * subscribe and refresh requests with a snapshot of that station's currents and state. The
 * ChargeHistoryBridge path keeps a reference count per id tag and answers with history records
 * that GetHistory reads from the database. A support handler exports the database and the users
 * file together on a background task.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Script;
using Sydefen.ComponentUtils.DLMv2;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.ChargeHistoryBridge;
using Sydefen.Definitions.DLMv2;
using Sydefen.Definitions.DlmBridge;
using Sydefen.Definitions.ProjectData;
using Sydefen.Definitions.SharedPropertyContainer;
using Sydefen.Definitions.SportProto;
using Sydefen.Definitions.WebSite;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Conversion.Serialization;
using Sydefen.Utils.Database.DLMv2;
using Sydefen.Utils.Exceptions;
using Sydefen.Utils.HelperFunctions;
using Sydefen.Utils.Networking;
using Sydefen.Utils.Networking.HttpUtils;
using Sydefen.Utils.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    public partial class DLMv2Component : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        #region Values and Variables
        // Measured Values
        private void SpHandler_EnergyMeasured(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values that are not numeric are ignored without any message. The channel is found
            // from the shared property that fired, so a property with no channel changes nothing.
            if (SydefenValueChecker.IsNumeric(value))
            {
                Int64 convertedValue = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                Channel channel = GetChannel(sharedProperty);
                if (channel != null)
                {
                    Int64 iV = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    // A reading below the stored meter value is treated as a new meter. The
                    // baseline is shifted so that the consumption already counted in this period
                    // stays the same. Example: current 1000, last period 800, new reading 50 gives
                    // lastPeriodTemp 200 and a new baseline of 50 - 200 = -150. UpdateMeterData
                    // then still reports 50 - (-150) = 200.
                    if(iV < channel.CurrentMeterValue)
                    {
                        Int64 lastPeriodTemp = channel.CurrentMeterValue - channel.LastPeriodMeterValue;
                        PrintMessageToDebugSp($"New value ({iV}) of meter <{channel.Name}> is lower than last meter value ({channel.CurrentMeterValue}) -> assume meter change. Patch last Period Value: {channel.LastPeriodMeterValue} -> {iV-lastPeriodTemp}", toFile: true);
                        channel.LastPeriodMeterValue = iV - lastPeriodTemp;
                        // The patched baseline is saved under the same runtime key as a manual
                        // set. It is also sent to the channel's set-last-period property so that
                        // the property shows the value now in use.
                        this.RuntimeValuesStore("ExternalMeterLastPeriodValues");
                        this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, nameof(SpSuffix_MeterSetLastPeriodValue)))?.SendValue(channel.LastPeriodMeterValue);
                    }
                    // The current value is only overwritten after the comparison above, because
                    // that comparison needs the previous reading.
                    channel.CurrentMeterValue = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    this.UpdateMeterData(channel);
                }
            }
        }

        /// <summary>
        /// Sets the period baseline from outside. Nothing happens while the driver is not
        /// activated, when the property has no channel, or when the value is not numeric.
        /// </summary>
        private void SpHandler_MeterValueSetLastPeriodValue(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this.DriverActivated)
                return;

            Channel channel = GetChannel(sharedProperty);
            if (channel == null)
                return;

            if (SydefenValueChecker.IsNumeric(value))
            {
                // The new baseline is saved to the runtime store before consumption is recomputed,
                // so it is kept even if publishing the consumption fails.
                channel.LastPeriodMeterValue = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                this.RuntimeValuesStore("ExternalMeterLastPeriodValues");
                this.UpdateMeterData(channel);
            }
        }

        /// <summary>
        /// Consumption for the current period is current minus baseline. Example: current 1500,
        /// baseline 1200 gives 300. The value becomes null when the current reading is negative or
        /// below the baseline. A negative baseline from a meter change still gives a positive
        /// result.
        /// </summary>
        private void UpdateMeterData(Channel channel)
        {
            long? consumptionLastPeriod = null;
            if (channel.CurrentMeterValue >= 0 && channel.CurrentMeterValue >= channel.LastPeriodMeterValue)
                consumptionLastPeriod = channel.CurrentMeterValue - channel.LastPeriodMeterValue;

            // Send Sp
            this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, nameof(SpSuffix_MeterConsumptionCurrentPeriod)))?.SendValue(consumptionLastPeriod);

        }

        /// <summary>
        /// The total goes through Convert.ToUInt64, so a negative value throws OverflowException
        /// there. A fractional value is rounded to a whole number before it is stored as a double
        /// on the channel.
        /// </summary>
        private void SpHandler_StationTransferedEnergyTotal(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                UInt64 convertedValue = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                Channel channel = GetChannel(sharedProperty);
                if (channel != null)
                {
                    channel.EnergyTransferedTotal = (double)convertedValue;
                    this.UpdateStationTransferedEnergyTotal(channel);
                }
            }
        }

        /// <summary>
        /// Publishes the total under the station's name base from GetSpNameBase rather than the raw
        /// channel name, then passes the change up to the parent distribution. The publish goes
        /// through SetSp, and the ?. in the lookup is absent here, so a missing property is left to
        /// SetSp to handle.
        /// </summary>
        private void UpdateStationTransferedEnergyTotal(Channel channel)
        {
            string spNameBase = GetSpNameBase(channel);

            // Send Sp
            SetSp(this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(spNameBase, nameof(SpSuffix_TransferedEnergyTotal))), channel.EnergyTransferedTotal);

            // Update Parent Distribution
            this.UpdateParentDistribution(channel, ChangedItem.EnergyTransfered);
        }

        /// <summary>
        /// Session energy is echoed back onto the same property and stored on the channel. Unlike
        /// the total, it triggers no parent distribution update and no DLM update.
        /// </summary>
        private void SpHandler_StationTransferedEnergyInSession(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                double convertedValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                Channel channel = GetChannel(sharedProperty);
                if (channel != null)
                {
                    SetSp(sharedProperty, convertedValue);
                    channel.EnergyTransferedInSession = convertedValue;
                }
            }
        }

        /// <summary>
        /// Any change of the charging flag, whether charging starts or stops, clears the per-user
        /// overrides and the current id tag on the channel. It then informs the parent distribution
        /// before the DLM update is started.
        /// </summary>
        private void SpHandler_StationIsCharging(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool convertedValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                Channel channel = GetChannel(sharedProperty);
                if (channel != null )
                {
                    channel.IsCharging = convertedValue;
                    channel.CurrentIdTag = null;
                    channel.MinCurrent_User = null;
                    channel.MaxCurrent_User = null;
                    channel.Priority_User = null;
                    channel.OnlySelfProducedCurrent_User = null;
                    SetSp(sharedProperty, value);
                    this.UpdateParentDistribution(channel, ChangedItem.IsCharging);

                    // Start Update in separate thread so we don't delay the Trigger
                    PrintMessageToDebugSp("Initiate DLM Update - SpHandler_StationIsCharging (" + _fullHirarchiecalNames[channel.ID] + ")");
                    // The update runs on a thread-pool task and is not awaited, so exceptions from
                    // it do not reach this handler. _dlm is read inside the task, so if it is null
                    // when the task runs, the update is simply skipped.
                    Task.Factory.StartNew(delegate () { _dlm?.Update(); });
                }
            }
        }

        private void SpHandler_Lock(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Channel channel = GetChannel(sharedProperty);
                if (channel != null)
                {
                    channel.Locked = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // Only charge points and external stations are locked inside the DLM. Other
                    // channel types just keep the flag, but the DLM update is still started for
                    // every type.
                    if (channel.Type == ChannelTypes.ChargePoint || channel.Type == ChannelTypes.ExternalStation)
                        _dlm?.Lock(channel, channel.Locked);

                    // Start Update in separate thread so we don't delay the Trigger
                    PrintMessageToDebugSp("Initiate DLM Update - SpHandler_Lock (" + _fullHirarchiecalNames[channel.ID] + ")");
                    Task.Factory.StartNew(delegate () { _dlm?.Update(); });

                }
            }
        }

        private void SPHandler_OnlySelfProduced(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Channel channel = GetChannel(sharedProperty);
                if (channel != null)
                {
                    channel.OnlySelfProducedCurrent = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    // The whole channel dictionary is written back to the configuration under
                    // "Channels", so the flag persists with the rest of the channel settings.
                    this.ConfigValuesStore("Channels", _Property_Channels);

                    // Start Update in separate thread so we don't delay the Trigger
                    PrintMessageToDebugSp("Initiate DLM Update - SPHandler_OnlySelfProduced (" + _fullHirarchiecalNames[channel.ID] + ")");
                    Task.Factory.StartNew(delegate () { _dlm?.Update(); });
                }
            }
        }

        private void SPHandler_MaxCurrent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                Channel channel = GetChannel(sharedProperty);
                if (channel != null)
                {
                    // The value passes through Convert.ToSingle, so it is kept to single precision
                    // before it is widened to double.
                    channel.MaxCurrent = (double)Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    // The bridge receives MaxCurrent_Effective as read at this point. That is
                    // before UpdateEffectiveLimits and UpdateUsedUnusedCurrent run for the
                    // channel.
                    SendDataToDlmBridge(channel, DlmBridgeDataKeys.MaxCurrentStation, channel.MaxCurrent_Effective);

                    this.UpdateEffectiveLimits(channel);
                    this.UpdateUsedUnusedCurrent(channel);

                    // Start Update in separate thread so we don't delay the Trigger
                    PrintMessageToDebugSp("Initiate DLM Update - SPHandler_MaxCurrent (" + _fullHirarchiecalNames[channel.ID] + ")");
                    Task.Factory.StartNew(delegate () { _dlm?.Update(); });
                }
            }
        }

        /// <summary>
        /// Applies to every charge point at once and is not tied to the channel of the property.
        /// </summary>
        private void SPHandler_LimitAllStations(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                PrintMessageToDebugSp($"Set 4KW Limit for all stations to {newValue} and perform DLM Update");
                // Passes the flag and 6 when _Property_LimitTo4KW is set, otherwise -1. The DLM
                // update is then started without any channel lookup.
                _dlm?.LimitAllChargepoints(newValue, _Property_LimitTo4KW ? 6 : -1);

                Task.Factory.StartNew(delegate () { _dlm?.Update(); });
            }
        }

        /// <summary>
        /// Mirrors SPHandler_MaxCurrent, except that it skips UpdateUsedUnusedCurrent and does not
        /// start a DLM update.
        /// </summary>
        private void SPHandler_MinCurrent(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                Channel channel = GetChannel(sharedProperty);
                if (channel != null)
                {
                    channel.MinCurrent = (double)Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));

                    SendDataToDlmBridge(channel, DlmBridgeDataKeys.MinCurrentStation, channel.MinCurrent_Effective);

                    this.UpdateEffectiveLimits(channel);

                    // No Force Update neccessary
                }
            }
        }
        #endregion

        /// <summary>
        /// Linear search over all channels that compares each station's name base with
        /// case-sensitive ordinal equality. The first match is returned, and null is returned when
        /// nothing matches, including for a null name.
        /// </summary>
        private Channel GetStationByName(string stationName)
        {
            foreach (Channel station in this._Property_Channels.Values)
            {
                if (this.GetSpNameBase(station).Equals(stationName))
                    return station;
            }
            return null;
        }

        #region DlmBridge
        private void SPHandler_DlmBridge(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            DlmBridgeData dlmBridgeData = null;
            try
            {
                // A value of another type makes the cast throw; the error is logged and the data
                // stays null. A null value casts to null without error. Both cases fall through
                // the check below and nothing else happens.
                dlmBridgeData = (DlmBridgeData)value;
            }
            catch
            {
                SimpleTrace.Error("DlmBridge - Error converting Shared Property <DlmBridgeData>");
            }

            if(dlmBridgeData != null)
            {
                // Messages that this component sent itself are dropped, so its own pushes to the
                // bridge are not processed again as input.
                if (dlmBridgeData.Sender == DlmBridgeDataSender.DLMv2)
                    return;

                // NONE carries no request and is dropped before the station lookup.
                if (dlmBridgeData.DataKey == DlmBridgeDataKeys.NONE)
                    return;

                object dataValue = dlmBridgeData.DataValue;
                // The station may be null for an unknown name; the subscription paths tolerate
                // that, and the value-setting branches below skip it.
                Channel station = this.GetStationByName(dlmBridgeData.StationName);

                if (dlmBridgeData.DataKey == DlmBridgeDataKeys.Subscribe)
                {
                    this.PrintMessageToDebugSp("DlmBridge subscripe station " + dlmBridgeData.StationName, reactOnlyIfDebug: true);
                    // Subscriptions are counted per station name. Example: two subscribes give a
                    // count of 2, one unsubscribe brings it to 1, and a second unsubscribe removes
                    // the entry. The lock serialises changes coming from concurrent handlers.
                    lock (DlmBridgeSubscriptions)
                    {
                        try
                        {
                            if (!DlmBridgeSubscriptions.ContainsKey(dlmBridgeData.StationName))
                                DlmBridgeSubscriptions.Add(dlmBridgeData.StationName, 1);
                            else
                                DlmBridgeSubscriptions[dlmBridgeData.StationName]++;
                        }
                        catch
                        {
                        }
                    }

                    // Refresh DlmBridge
                    this.RefreshDlmBridge(station);
                }
                else if (dlmBridgeData.DataKey == DlmBridgeDataKeys.Unsubscribe)
                {
                    // Unsubscribing a name that has no count is a no-op, so the count never goes
                    // below zero through this path.
                    this.PrintMessageToDebugSp("ChargePointBridge unsubscripe station " + dlmBridgeData.StationName, reactOnlyIfDebug: true);
                    lock (DlmBridgeSubscriptions)
                    {
                        try
                        {
                            if (DlmBridgeSubscriptions.ContainsKey(dlmBridgeData.StationName))
                            {
                                DlmBridgeSubscriptions[dlmBridgeData.StationName]--;
                                if (DlmBridgeSubscriptions[dlmBridgeData.StationName] == 0)
                                    DlmBridgeSubscriptions.Remove(dlmBridgeData.StationName);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else if (dlmBridgeData.DataKey == DlmBridgeDataKeys.SetBackupCurrent)
                {
                    // Only an exact boxed double is accepted. An int or float value for the same
                    // key is ignored, as is any key for an unknown station.
                    if (station != null && dataValue.GetType() == typeof(double))
                        station.BackupCurrent = (double)dataValue;
                }
                else if (dlmBridgeData.DataKey == DlmBridgeDataKeys.Lock)
                {
                    // A lock from the bridge follows the same steps as SpHandler_Lock, except that
                    // the DLM lock is applied without the channel-type check.
                    if (station != null && dataValue.GetType() == typeof(bool))
                    {
                        station.Locked = (bool)dataValue;
                        this._dlm?.Lock(station, station.Locked);
                        // Start Update in separate thread so we don't delay the Trigger
                        PrintMessageToDebugSp("Initiate DLM Update - SPHandler_DlmBridge (" + _fullHirarchiecalNames[station.ID] + ")");
                        Task.Factory.StartNew(delegate () { _dlm?.Update(); });
                    }

                }
                else if (dlmBridgeData.DataKey == DlmBridgeDataKeys.SetMaxCurrentStation)
                {
                    // Sets MaxCurrent directly, without the effective-limit recalculation, bridge
                    // echo or DLM update done by SPHandler_MaxCurrent. The min-current branch
                    // below behaves the same way.
                    if (station != null && dataValue.GetType() == typeof(double))
                        station.MaxCurrent = (double)dataValue;
                }
                else if (dlmBridgeData.DataKey == DlmBridgeDataKeys.SetMinCurrentStation)
                {
                    if (station != null && dataValue.GetType() == typeof(double))
                        station.MinCurrent = (double)dataValue;
                }
                else if (dlmBridgeData.DataKey == DlmBridgeDataKeys.RefreshRequest)
                {
                    // An unknown station name makes RefreshDlmBridge return at once, so nothing is
                    // sent back.
                    this.RefreshDlmBridge(station);
                }
            }
        }

        /// <summary>
        /// Pushes a complete snapshot for one station to the bridge. Phase values come first, each
        /// tagged with the phase as an int, and station-wide values without a phase follow.
        /// </summary>
        private void RefreshDlmBridge(Channel station)
        {
            if (station == null)
                return;

            var phases = new List<Phases>() { Phases.L1, Phases.L2, Phases.L3 };
            foreach (var phase in phases)
            {
                SendDataToDlmBridge(station, DlmBridgeDataKeys.CurrentMaximumPhase, station.GetCurrent(CurrentValues.MaximumValue, phase), (int)phase);
                SendDataToDlmBridge(station, DlmBridgeDataKeys.CurrentMaximumPhaseLocal, station.GetCurrent(CurrentValues.MaximumValueLocal, phase), (int)phase);
                SendDataToDlmBridge(station, DlmBridgeDataKeys.CurrentMaximumAssigned, station.GetCurrent(CurrentValues.MaximumAssigned, phase), (int)phase);
                SendDataToDlmBridge(station, DlmBridgeDataKeys.CurrentMaximumAssignedLocal, station.GetCurrent(CurrentValues.MaximumAssignedLocal, phase), (int)phase);
                SendDataToDlmBridge(station, DlmBridgeDataKeys.CurrentMaximumMeasured, station.GetCurrent(CurrentValues.MaximumActualValue, phase), (int)phase);
                SendDataToDlmBridge(station, DlmBridgeDataKeys.CurrentMaximumMeasuredExt, station.GetCurrent(CurrentValues.MaximumActualValueExt, phase), (int)phase);
                SendDataToDlmBridge(station, DlmBridgeDataKeys.CurrentMaximumAll, station.GetCurrent(CurrentValues.MaximumAll, phase), (int)phase);

                var phaseValue = station.GetCurrent(CurrentValues.MaximumAll, phase);
                // AssignedUsed and MaxCurrentPhase are differences from the phase's MaximumAll
                // value. Example: assigned 16, L1 at 10 and effective maximum 32 give 6 and 22 for
                // L1.
                var phaseAssignedUsed = station.CurrentAssigned - phaseValue;
                SendDataToDlmBridge(station, DlmBridgeDataKeys.AssignedUsed, phaseAssignedUsed, (int)phase);
                var phaseMaxCurrent = station.MaxCurrent_Effective - phaseValue;
                SendDataToDlmBridge(station, DlmBridgeDataKeys.MaxCurrentPhase, phaseMaxCurrent, (int)phase);
            }

            SendDataToDlmBridge(station, DlmBridgeDataKeys.MaxCurrentStation, station.MaxCurrent_Effective);
            SendDataToDlmBridge(station, DlmBridgeDataKeys.MinCurrentStation, station.MinCurrent_Effective);
            SendDataToDlmBridge(station, DlmBridgeDataKeys.BackupCurrent, station.BackupCurrent);
            SendDataToDlmBridge(station, DlmBridgeDataKeys.AssignedCurrentStation, station.CurrentAssigned);

            // The station-wide figures use GetMaxPhaseCurrent instead of one phase. The same
            // AssignedUsed and MaxCurrentPhase keys are sent again here without a phase argument,
            // while MaxCurrentPhaseStation carries the raw value.
            var phaseValueStation = station.GetMaxPhaseCurrent(CurrentValues.MaximumAll);
            var phaseAssignedUsedStation = station.CurrentAssigned - phaseValueStation;
            var phaseMaxCurrentStation = station.MaxCurrent_Effective - phaseValueStation;
            SendDataToDlmBridge(station, DlmBridgeDataKeys.MaxCurrentPhaseStation, phaseValueStation);
            SendDataToDlmBridge(station, DlmBridgeDataKeys.AssignedUsed, phaseAssignedUsedStation);
            SendDataToDlmBridge(station, DlmBridgeDataKeys.MaxCurrentPhase, phaseMaxCurrentStation);

            // State flags and charging counts come last, in both the station's own
            // ("Local"/"Locale") and aggregate forms.
            SendDataToDlmBridge(station, DlmBridgeDataKeys.IsEnabled, station.IsEnabled);
            SendDataToDlmBridge(station, DlmBridgeDataKeys.IsCharging, station.IsCharging);
            SendDataToDlmBridge(station, DlmBridgeDataKeys.IsChargingLocal, station.IsChargingLocale);
            SendDataToDlmBridge(station, DlmBridgeDataKeys.ChargingChargepoints, station.NumberOfChargingChargepoints);
            SendDataToDlmBridge(station, DlmBridgeDataKeys.ChargingChargepointsLocal, station.NumberOfChargingChargepointsLocale);
        }
        #endregion

        #region ChargeHistoryBridge
        /// <summary>
        /// Ignores messages from DLMv2 itself and from the History sender, so this component only
        /// reacts to other participants. Subscriptions are counted per id tag in the same way as
        /// the DlmBridge.
        /// </summary>
        private void SPHandler_ChargeHistoryBridge(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            ChargeHistoryBridgeData dlmBridgeData = null;
            try
            {
                dlmBridgeData = (ChargeHistoryBridgeData)value;
            }
            catch
            {
                SimpleTrace.Error("ChargeHistoryBridge - Error converting Shared Property <ChargeHistoryBridgeData>");
            }

            if (dlmBridgeData != null)
            {
                if (dlmBridgeData.Sender == ChargeHistoryBridgeDataSender.DLMv2)
                    return;

                if (dlmBridgeData.Sender == ChargeHistoryBridgeDataSender.History)
                    return;

                if (dlmBridgeData.DataKey == ChargeHistoryBridgeDataKeys.NONE)
                    return;

                object dataValue = dlmBridgeData.DataValue;

                if (dlmBridgeData.DataKey == ChargeHistoryBridgeDataKeys.SubscribeIdTag)
                {
                    // A subscribe by station name is rejected with a debug message and is not
                    // counted, so no history is sent for it.
                    if (dlmBridgeData.IsStationName)
                    {
                        this.PrintMessageToDebugSp("Subscription based on station name is not supported by the DLM.");
                        return;
                    }

                    this.PrintMessageToDebugSp("ChargeHistoryBridge subscripe idtag " + dlmBridgeData.IdTagOrStationName, reactOnlyIfDebug: true);
                    lock (ChargeHistoryBridgeSubscriptions)
                    {
                        try
                        {
                            if (!ChargeHistoryBridgeSubscriptions.ContainsKey(dlmBridgeData.IdTagOrStationName))
                                ChargeHistoryBridgeSubscriptions.Add(dlmBridgeData.IdTagOrStationName, 1);
                            else
                                ChargeHistoryBridgeSubscriptions[dlmBridgeData.IdTagOrStationName]++;
                        }
                        catch
                        {
                        }
                    }

                    // Send History
                    SendDataToChargeHistoryBridge(dlmBridgeData.IdTagOrStationName, dlmBridgeData.IsStationName);
                }
                else if (dlmBridgeData.DataKey == ChargeHistoryBridgeDataKeys.UnsubscribeIdTag)
                {
                    // An unsubscribe by station name returns silently; there is never a count for
                    // one to remove.
                    if (dlmBridgeData.IsStationName)
                        return;

                    this.PrintMessageToDebugSp("ChargeHistoryBridge unsubscripe idtag " + dlmBridgeData.IdTagOrStationName, reactOnlyIfDebug: true);
                    lock (ChargeHistoryBridgeSubscriptions)
                    {
                        try
                        {
                            if (ChargeHistoryBridgeSubscriptions.ContainsKey(dlmBridgeData.IdTagOrStationName))
                            {
                                ChargeHistoryBridgeSubscriptions[dlmBridgeData.IdTagOrStationName]--;
                                if (ChargeHistoryBridgeSubscriptions[dlmBridgeData.IdTagOrStationName] == 0)
                                    ChargeHistoryBridgeSubscriptions.Remove(dlmBridgeData.IdTagOrStationName);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else if (dlmBridgeData.DataKey == ChargeHistoryBridgeDataKeys.Refresh)
                {
                    this.PrintMessageToDebugSp("Refresh request received from history bridge for id " + dlmBridgeData.IdTagOrStationName);
                    // For a station name, "*" is appended to the field of the received object
                    // itself before the id is read and sent.
                    if (dlmBridgeData.IsStationName)
                        dlmBridgeData.IdTagOrStationName += "*";
                    var id = dlmBridgeData.IdTagOrStationName;
                    SendDataToChargeHistoryBridge(id, dlmBridgeData.IsStationName);
                }
            }
        }

        

        /// <summary>
        /// Builds the history for one id. A station id goes in the first GetRows argument and an id
        /// tag in the third, with empty strings for the others. The result is a list sorted by
        /// timestamp. An empty list comes back on a null result or a failed query.
        /// </summary>
        private SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> GetHistory(string id, bool isStationId, bool print)
        {
            if (print)
                this.PrintMessageToDebugSp("GetHistory(" + id + ")");
            SortedList<long, DLMv2DBRecord> result = null;
            SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> localresult = new SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord>();
            // Only logs; the GetRows call that follows then throws inside the try. The exception
            // is caught there, result stays null, and the empty list is returned.
            if (_DB == null)
            {
                if (print)
                    this.PrintMessageToDebugSp($"GetHistory() _DB access is null.");
            }
            try
            {
                if (isStationId)
                    result = _DB.GetRows(id, "", "");
                else
                    result = _DB.GetRows("", "", id);
            }
            catch (Exception ex)
            {
                if (print)
                    this.PrintMessageToDebugSp($"GetHistory() Exception calling _DB.GetRows(): " + ex.Message);
            }

            if (result == null)
            {
                if (print)
                    this.PrintMessageToDebugSp("Request got no results (null)");
                return localresult;
            }

            if (print)
                this.PrintMessageToDebugSp($"Read History for id tag {id} -> Found {result.Count} entries.");

            // The key is the finish time. When the finish time is missing or before the fixed
            // cutoff, and the start is after it, the start is used instead. Example: a session
            // still running with a start after the cutoff is keyed by its start. Rows with neither
            // timestamp all share DateTime.MinValue.
            DateTime defaultTime = new DateTime(2022, 1, 1);
            foreach (DLMv2DBRecord da in result.Values)
            {
                DateTime key = DateTime.MinValue;
                if (da.FinishedTimestamp != null)
                    key = (DateTime)da.FinishedTimestamp;
                if (key < defaultTime && da.StartedTimestamp != null && (DateTime)da.StartedTimestamp > defaultTime)
                    key = (DateTime)da.StartedTimestamp;

                string startedFormat = null;
                string finishedFormat = null;
                // Timestamps are formatted with the culture in _Property_Culture.Ci; missing
                // timestamps stay null in the formatted fields.
                if (da.StartedTimestamp != null)
                    startedFormat = ((DateTime)da.StartedTimestamp).ToString(_Property_Culture.Ci);
                if (da.FinishedTimestamp != null)
                    finishedFormat = ((DateTime)da.FinishedTimestamp).ToString(_Property_Culture.Ci);


                // SortedList rejects duplicate keys, so only the first row for a timestamp is
                // added directly. Later rows with the same key go through the comparison below.
                if (!localresult.ContainsKey(key))
                {
                    if (print)
                        this.PrintMessageToDebugSp($"Add transaction {da.TransactionId}: Station={da.StationId} / Connector={da.ConnectorId} / Start={da.StartedTimestamp} / End={da.FinishedTimestamp} / MeterStart={da.MeterStart} / MeterEnd={da.MeterEnd} / Transfered={da.MeterTransfered}", reactOnlyIfDebug: true, logLevel: 3);
                    localresult.Add(key, new ChargeHistoryBridgeData.HistoryRecord()
                    {
                        ConnectorId = da.ConnectorId,
                        IdTag = da.IdTag,
                        StationId = da.StationId,
                        StationName = da.StationName,
                        TransactionId = da.TransactionId,
                        User = da.User,
                        MeterStart = da.MeterStart,
                        MeterEnd = da.MeterEnd,
                        MeterTransfered = da.MeterTransfered,
                        StartedTimestamp = da.StartedTimestamp,
                        FinishedTimestamp = da.FinishedTimestamp,
                        StartedTimestampFormatted = startedFormat,
                        FinishedTimestampFormatted = finishedFormat,
                        PvOnly = da.PvOnly
                    });
                }
                else // Should not happen
                {
                    // prefer the newer transaction
                    ChargeHistoryBridgeData.HistoryRecord temp = localresult[key];
                    // Lifted comparison on nullable times: if either finish time is null the
                    // result is false and the record already stored is kept. The replacement
                    // record carries PvOnly as null.
                    if (temp.FinishedTimestamp < da.FinishedTimestamp)
                    {
                        if (print)
                            this.PrintMessageToDebugSp($"Already inserted an record with this timestamp -> replace transaction with the new one {da.TransactionId}: Station={da.StationId} / Connector={da.ConnectorId} / Start={da.StartedTimestamp} / End={da.FinishedTimestamp} / MeterStart={da.MeterStart} / MeterEnd={da.MeterEnd} / Transfered={da.MeterTransfered}");
                        localresult[key] = new ChargeHistoryBridgeData.HistoryRecord()
                        {
                            ConnectorId = da.ConnectorId,
                            IdTag = da.IdTag,
                            StationId = da.StationId,
                            StationName = da.StationName,
                            TransactionId = da.TransactionId,
                            User = da.User,
                            MeterStart = da.MeterStart,
                            MeterEnd = da.MeterEnd,
                            MeterTransfered = da.MeterTransfered,
                            StartedTimestamp = da.StartedTimestamp,
                            FinishedTimestamp = da.FinishedTimestamp,
                            StartedTimestampFormatted = startedFormat,
                            FinishedTimestampFormatted = finishedFormat,
                            PvOnly = null
                        };
                    }
                    else
                    {
                        if (print)
                            this.PrintMessageToDebugSp($"Already inserted an record with this timestamp -> ignore new transaction {da.TransactionId}: Station={da.StationId} / Connector={da.ConnectorId} / Start={da.StartedTimestamp} / End={da.FinishedTimestamp} / MeterStart={da.MeterStart} / MeterEnd={da.MeterEnd} / Transfered={da.MeterTransfered}");
                    }
                }
                
            }
            // The returned list is ordered by ascending key, because SortedList keeps its keys
            // sorted.
            return localresult;
        }
        #endregion

        // Support
        private void SPHandler_ExportDataBase(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Non-string values are ignored. The export runs on a background task, and any
            // exception inside it is swallowed, so the caller gets no success or failure signal.
            if (SydefenValueChecker.IsString(value))
            {
                Task.Factory.StartNew(delegate ()
                {
                    try
                    {
                        string fileNameAndPath = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                        // Calculate user file name
                        FileInfo fileInfo = new FileInfo(fileNameAndPath);
                        string path = fileInfo.Directory.FullName;
                        // Builds the users file name by inserting "_users" before the extension.
                        // Example: "dlm.db" in a folder becomes "dlm_users.db" in the same folder.
                        int extLength = fileInfo.FullName.LastIndexOf(fileInfo.Extension);
                        string premium = fileInfo.FullName.Substring(0, extLength) + "_users" + fileInfo.Extension;

                        // Store Database File
                        this.ExportDatabase(fileNameAndPath);

                        // Store User to File
                        this.StoreIdTagsToFile(premium);
                    }
                    catch (Exception)
                    { }
                });
            }
        }
    }
}
