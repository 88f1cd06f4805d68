/*
 * Builds a time-ordered charge history from database rows, pushes values to the charge-station
 * bridge shared property, and handles shared-property writes for energy meters, proxy backends,
 * external meters and request triggers. GetHistory turns rows into HistoryRecord entries keyed by
 * one timestamp each and settles rows that fall on the same key. Both GetHistory and the energy
 * handlers use the GetTransactionDetails overloads to format log text. The energy handlers change
 * station counters, persist them with RuntimeValuesStore, republish them with UpdateSp, and then
 * forward them through SendDataToChargePointBridge. That method only emits data for stations and
 * connectors listed in ChargeBridgeSubscriptions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : Sydefen.Component.Definitions.SydefenComponent,
                                        Sydefen.Component.Definitions.IDataConfigAccess,
                                        Sydefen.Component.Definitions.IDataStoreAccess
    {
        /// <summary>
        /// Returns an empty list, never null, when id is empty or the query fails, so callers can
        /// iterate without checks. With print set, each step is logged. Without it, only exceptions
        /// and the final totals are logged.
        /// </summary>
        private SortedList<System.DateTime, Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord> GetHistory(string id, bool isStationId, bool print = false)
        {
            if (string.IsNullOrEmpty(id))
            {
                if (print)
                {
                    PrintMessageToDebugSp("(ChargeHistoryBridge) GetHistory() Error - no id given.", dbgToSharedProperty: false, dbgToSource: false, level: 1);
                }

                return new SortedList<System.DateTime, Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord>();
            }

            // Stays null if GetRows throws, so the null check below covers both "no rows" and
            // "query failed".
            SortedList<long, Sydefen.Definitions.OCPP.OcppDBRecord> DbResult = null;
            SortedList<System.DateTime, Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord> Result = new SortedList<System.DateTime, Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord>();

            try
            {
                // The id goes in the first GetRows argument for a station lookup and in the third
                // for an idtag lookup. The other filters are left empty.
                if (isStationId == true)
                {
                    DbResult = _DB.GetRows(id, "", "", -1);
                }
                else
                {
                    DbResult = _DB.GetRows("", "", id, -1);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("(ChargeHistoryBridge) GetHistory() Exception calling _DB.GetRows(): " + ex.Message, dbgToSharedProperty: false, dbgToSource: false, level: 1);
            }

            if (DbResult == null)
            {
                if (print)
                {
                    PrintMessageToDebugSp("(ChargeHistoryBridge) Request got no results (null)", dbgToSharedProperty: false, dbgToSource: false, level: 1);
                }

                return Result;
            }
            else
            {
                if (print)
                {
                    PrintMessageToDebugSp(string.Format("(ChargeHistoryBridge) Read History for {0} {1} -> Found {2} entries.", isStationId ? "station" : "idtag", id, DbResult.Count), dbgToSharedProperty: false, dbgToSource: true, level: 3);
                }
            }

            // Lower bound for a usable timestamp. Any start or finish at or before it counts as
            // invalid, the same as null.
            DateTime DateInvalidMin = new DateTime(2022, 1, 1);

            foreach (var row in DbResult.Values)
            {
                try
                {
                    // True means usable, despite the variable names. The timestamp must be
                    // present, after DateInvalidMin and no more than one day past the current
                    // time. Both flags are computed again against the clock for each row.
                    bool StartTimeWrong = row.StartedTimestamp != null && row.StartedTimestamp > DateInvalidMin && row.StartedTimestamp <= DateTime.Now.AddDays(1);
                    bool StopTimeWrong = row.FinishedTimestamp != null && row.FinishedTimestamp > DateInvalidMin && row.FinishedTimestamp <= DateTime.Now.AddDays(1);
                    // A row with neither timestamp usable has no key and is skipped.
                    if (!StartTimeWrong && !StopTimeWrong)
                    {
                        if (print)
                        {
                            PrintMessageToDebugSp(string.Format("DB TX Error - Neighter start, nor finished timestamp valid. TxDate: {0}", GetTransactionDetails(row)), dbgToSharedProperty: false, dbgToSource: true, level: 1);
                        }

                        continue;
                    }

                    // The finish time is the preferred key. A row with only a valid start is keyed
                    // by its start. For example, a row with start 10:00 and no finish is stored
                    // under 10:00.
                    DateTime dt = StopTimeWrong ? row.FinishedTimestamp.Value : row.StartedTimestamp.Value;

                    // Formatting uses the component's configured culture, so the formatted strings
                    // follow that setting rather than the thread culture.
                    string StartTimestamp = row.StartedTimestamp == null ? null : row.StartedTimestamp.Value.ToString(_Property_Culture.Ci);
                    string FinishedTimestamp = row.FinishedTimestamp == null ? null : row.FinishedTimestamp.Value.ToString(_Property_Culture.Ci);

                    // SortedList rejects duplicate keys, so a second row with the same key time
                    // goes through the collision rules below instead of Add.
                    if (!Result.ContainsKey(dt))
                    {
                        if (print)
                        {
                            PrintMessageToDebugSp(string.Format("(ChargeHistoryBridge) Add transaction {0}: {1}", row.TransactionId, GetTransactionDetails(row)), dbgToSharedProperty: false, dbgToSource: true, level: 3);
                        }

                        Result.Add(dt, new Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord()
                        {
                            ConnectorId = row.ConnectorId,
                            IdTag = row.IdTag,
                            StationId = row.StationId,
                            StationName = row.StationName,
                            TransactionId = row.TransactionId,
                            User = row.User,
                            MeterStart = row.MeterStart,
                            MeterEnd = row.MeterEnd,
                            MeterTransfered = row.MeterTransfered,
                            StartedTimestamp = row.StartedTimestamp,
                            FinishedTimestamp = row.FinishedTimestamp,
                            StartedTimestampFormatted = StartTimestamp,
                            FinishedTimestampFormatted = FinishedTimestamp

                        });
                    }
                    else
                    {
                        // The new record is built before the decision so that both versions can be
                        // logged, whichever one is kept.
                        Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord oldEntry = Result[dt];
                        Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord newEntry
                            = new Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord()
                            {
                                ConnectorId = row.ConnectorId,
                                IdTag = row.IdTag,
                                StationId = row.StationId,
                                StationName = row.StationName,
                                TransactionId = row.TransactionId,
                                User = row.User,
                                MeterStart = row.MeterStart,
                                MeterEnd = row.MeterEnd,
                                MeterTransfered = row.MeterTransfered,
                                StartedTimestamp = row.StartedTimestamp,
                                FinishedTimestamp = row.FinishedTimestamp,
                                StartedTimestampFormatted = StartTimestamp,
                                FinishedTimestampFormatted = FinishedTimestamp
                            };

                        // The stored entry is checked with the same validity rules as a new row,
                        // so the decision compares like with like.
                        bool bOldStartValid = oldEntry.StartedTimestamp != null && oldEntry.StartedTimestamp > DateInvalidMin && oldEntry.StartedTimestamp <= DateTime.Now.AddDays(1);
                        bool bOldEndValid = oldEntry.FinishedTimestamp != null && oldEntry.FinishedTimestamp > DateInvalidMin && oldEntry.FinishedTimestamp <= DateTime.Now.AddDays(1);

                        string msg = "";
                        bool keepOld = true;
                        // Rules: an old entry that is fully valid always stays. An entry with only
                        // a valid start is replaced by a row with a valid finish. An entry with
                        // only a valid finish is replaced only by a row with both valid.
                        // Otherwise, a row with either valid wins. For example, if old has start
                        // 10:00 and no finish, and new finishes at 10:00, new replaces it.
                        if (bOldStartValid && bOldEndValid)
                        {
                            keepOld = true;
                            msg = "old start/stop valid";
                        }
                        else if (bOldStartValid && !bOldEndValid)
                        {
                            // take this one if it has a end date
                            if (StopTimeWrong)
                            {
                                keepOld = false;
                                msg = "old start valid/old stop invalid - new stop valid";
                            }
                            else
                            {
                                keepOld = true;
                                msg = "old start valid/old stop invalid - new stop invalid";
                            }
                        }
                        else if (!bOldStartValid && bOldEndValid)
                        {
                            // take this one if it has a start date
                            if (StartTimeWrong && StopTimeWrong)
                            {
                                keepOld = false;
                                msg = "old start invalid/old stop valid - new start/stop valid";
                            }
                            else
                            {
                                keepOld = true;
                                msg = "old start invalid/old stop valid  - new not complete valid";
                            }
                        }
                        else if (!bOldStartValid && !bOldEndValid)
                        {
                            // take any
                            if (StartTimeWrong || StopTimeWrong)
                            {
                                keepOld = false;
                                msg = "old start/stop invalid - new start or stop valid";
                            }
                            else
                            {
                                keepOld = true;
                                msg = "old start/stop invalid - new start/stop invalid";
                            }
                        }

                        if (keepOld)
                        {
                            if (print)
                            {
                                PrintMessageToDebugSp(string.Format("(ChargeHistoryBridge) Record collision ({0}) -> keep old transaction\r\nAlready inserted Transaction: {1}\r\nNew transaction (ignored): {2}", msg, GetTransactionDetails(oldEntry), GetTransactionDetails(newEntry)), dbgToSharedProperty: false, dbgToSource: true, level: 1);
                            }
                        }
                        else
                        {
                            if (print)
                            {
                                PrintMessageToDebugSp(string.Format("(ChargeHistoryBridge) Record collision ({0}) -> replace old transaction\r\nAlready inserted Transaction: {1}\r\nNew transaction (used): {2}", msg, GetTransactionDetails(oldEntry), GetTransactionDetails(newEntry)), dbgToSharedProperty: false, dbgToSource: true, level: 1);
                            }

                            // Replacement keeps the same key. The old record is dropped, so its
                            // energy is not counted in the total below.
                            Result[dt] = newEntry;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing row is logged with its DBID and skipped, and the loop carries on
                    // with the remaining rows.
                    PrintMessageToDebugSp(string.Format("(ChargeHistoryBridge) GetHistory() Exception: for record {0}: {1}", row.DBID, ex.Message), dbgToSharedProperty: false, dbgToSource: false, level: 1);
                }
            }

            // Only records kept in Result are summed, and records with no MeterTransfered value
            // are left out. The sum is used only for the log line.
            long sumEnergy = 0;
            foreach (Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord entry in Result.Values)
            {
                if (entry.MeterTransfered.HasValue)
                {
                    sumEnergy += entry.MeterTransfered.Value;
                }
            }

            if (print)
            {
                PrintMessageToDebugSp(string.Format("(ChargeHistoryBridge) Read History for {0} {1} -> Final entry count={2} / Total energy={3}kWh", isStationId ? "station" : "idtag", id, Result.Count, sumEnergy), dbgToSharedProperty: false, dbgToSource: false, level: 1);
            }

            return Result;
        }

        /// <summary>
        /// Returns the formatted text typed as object so it can be passed straight into
        /// string.Format calls. Null fields print as empty text.
        /// </summary>
        private object GetTransactionDetails(Sydefen.Definitions.ChargeHistoryBridge.ChargeHistoryBridgeData.HistoryRecord record)
        {
            return string.Format("Station={0} ({1}) /Connector={2} / Start={3} / End={4} / MeterStart={5} / MeterEnd={6} / Transfered={7}", record.StationId, record.StationName, record.ConnectorId, record.StartedTimestamp, record.FinishedTimestamp, record.MeterStart, record.MeterEnd, record.MeterTransfered);
        }

        /// <summary>
        /// Uses the same layout as the HistoryRecord overload, so a raw row and a built record can
        /// be compared side by side in collision logs.
        /// </summary>
        private object GetTransactionDetails(Sydefen.Definitions.OCPP.OcppDBRecord record)
        {
            return string.Format("Station={0} ({1}) /Connector={2} / Start={3} / End={4} / MeterStart={5} / MeterEnd={6} / Transfered={7}", record.StationId, record.StationName, record.ConnectorId, record.StartedTimestamp, record.FinishedTimestamp, record.MeterStart, record.MeterEnd, record.MeterTransfered);
        }

        /// <summary>
        /// A minChange of zero or less never sends; without one, any change sends. The channel keeps the last sent value under the
        /// "lmv_" + key name, so each key is throttled on its own.
        /// </summary>
        private void SendDataToChargePointBridgeIfChangedEnough(Sydefen.Definitions.OCPP.OCPPChannel channel, int connectorId, Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeDataKeys key, object value, double minChange = double.Epsilon)
        {
            // Because && short-circuits, ValueChanged is not called when minChange is zero or
            // less. The stored last value is then left as it was.
            if (minChange > 0 && channel.ValueChanged("lmv_" + key.ToString(), value, minChange))
            {
                SendDataToChargePointBridge(channel, connectorId, key, value);
            }
        }

        private void SendDataToChargePointBridge(Sydefen.Definitions.OCPP.OCPPChannel channel, int connectorId, Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeDataKeys key, object value)
        {
            // A null channel sends nothing. Otherwise the station id is taken from channel.Name.
            if (channel == null) { return; }

            var StationId = channel.Name;
            Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeData data = null;

            // The subscription lookup runs under a lock on the map. Only the building of the data
            // object happens inside it, and SetSp runs after the lock is released.
            lock (ChargeBridgeSubscriptions)
            {
                try
                {
                    if (ChargeBridgeSubscriptions.ContainsKey(StationId))
                    {
                        // Data is built only if the station has a subscription and either this
                        // connector is subscribed or connectorId is -1. A connector id of -1
                        // passes whenever the station has any entry.
                        if (ChargeBridgeSubscriptions[StationId].ContainsKey(connectorId) || connectorId == -1)
                        {
                            data = new Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeData(Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeDataSender.Plugin, StationId, connectorId)
                            {
                                DataKey = key,
                                DataValue = value,
                            };
                        }
                    }
                }
                catch { }
            }

            if (data != null)
            {
                SetSp(_spInOutChargePointBridge, data, true, false);
            }
        }

        private void SpHandler_SetTotalEnergy(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // Delegates with sendToBridge set to true. The timestamp argument is not used.
            SpHandler_Decoupled_SetTotalEnergy(value, sharedProperty, true);
        }

        private void SpHandler_Decoupled_SetTotalEnergy(object value, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty, bool sendToBridge)
        {
            // Guard order: the driver must be active before the value is echoed to the shared
            // property. A known station that is used in the project is required before anything is
            // changed.
            if (!DriverActivated) return;

            SetSp(sharedProperty, value, false); // if total energy is changed -> will not force send data

            var charger = GetStation(sharedProperty);
            if (charger == null) return;

            if (charger.UseInProject == false) return;

            int connector = GetConnector(sharedProperty);

            // Only stations without an integrated total energy meter accept a set value. Others
            // just log a refusal.
            if (!charger.ExtendedSettingsToUse.IntegratedTotalEnergyMeter)
            {
                // EnergyMeterChangeAllowed gates the change. According to the log text, a refusal
                // means the connector is charging.
                if (EnergyMeterChangeAllowed(charger, connector) == false)
                {
                    PrintMessageToDebugSp(string.Format("{0}SetTotalEnergy can not be performed for connector {1} during charging.", GetDebugHeader(GetConnection(charger), connector), connector), false, dbgToSource: false);
                    return;
                }

                // A non-numeric value is ignored without a log message, although it was already
                // echoed to the shared property above.
                if (Sydefen.Utils.Conversion.SydefenValueChecker.IsNumeric(value))
                {
                    int totalEnergy = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToInt32(value).Value;

                    // Setting the total also zeroes the at-reset counter. Both are persisted
                    // before anything is published, so stored and shown values stay in step.
                    charger.SetTotalEnergy(connector, totalEnergy);
                    charger.SetTotalEnergyAtReset(connector, 0);

                    RuntimeValuesStore("TotalEnergyMeters");
                    RuntimeValuesStore("TotalEnergyAtReset");

                    PrintMessageToDebugSp(string.Format("{0} SetTotalEnergy for connector {1} done ({2} kWh).", GetDebugHeader(GetConnection(charger), connector), connector, totalEnergy), false, dbgToSource: false);

                    // GetTotalEnergy is read back rather than reusing totalEnergy, so what is
                    // published is what the station reports. False feeds the start key and true
                    // feeds the stop key.
                    UpdateSp(charger, Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(charger.Name, "TotalEnergyMeter", connector), charger.GetTotalEnergy(connector, false), false);
                    SendDataToChargePointBridge(charger, connector, Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeDataKeys.TotalEnergyMeterValueToStart_Property, charger.GetTotalEnergy(connector, false));
                    SendDataToChargePointBridge(charger, connector, Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeDataKeys.TotalEnergyMeterValueToStop_Property, charger.GetTotalEnergy(connector, true));
                }
            }
            else
            {
                PrintMessageToDebugSp("Can not set total energy for station with integrated meter", false, dbgToSource: false);
            }
        }

        private void SpHandler_ResetTotalEnergy(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!DriverActivated) return;

            // Unlike the set handler, reset runs whether or not the station has an integrated
            // meter.
            SetSp(sharedProperty, value, false); // if total energy is changed -> will not force send data

            var charger = GetStation(sharedProperty);
            if (charger == null) return;

            if (charger.UseInProject == false) return;

            int connector = GetConnector(sharedProperty);

            // If EnergyMeterChangeAllowed throws, the error is swallowed and the reset goes ahead
            // as if it were allowed. Only an explicit false blocks it.
            try
            {
                if (EnergyMeterChangeAllowed(charger, connector) == false)
                {
                    PrintMessageToDebugSp(GetDebugHeader(GetConnection(charger), connector) + " Reset can not be performed during charging.", false, dbgToSource: false);

                    return;
                }
            }
            catch { }

            // After the reset, the first and last transaction timestamps and the total are each
            // published and persisted in turn. The bridge is then updated, and finally the
            // at-reset values are stored.
            charger.ResetTotalEnergy(connector);

            UpdateSp(charger, Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(charger.Name, "FirstTransactionTimestamp", connector), charger.GetFirstTransactionTimestamp(connector), false);
            RuntimeValuesStore("FirstTransactionTimestamps");

            UpdateSp(charger, Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(charger.Name, "LastTransactionTimestamp", connector), charger.GetLastTransactionTimestamp(connector), false);
            RuntimeValuesStore("LastTransactionTimestamps");

            UpdateSp(charger, Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(charger.Name, "TotalEnergyMeter", connector), charger.GetTotalEnergy(connector, false), false);
            RuntimeValuesStore("TotalEnergyMeters");

            SendDataToChargePointBridge(charger, connector, Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeDataKeys.TotalEnergyMeterValueToStart_Property, charger.GetTotalEnergy(connector, false));
            SendDataToChargePointBridge(charger, connector, Sydefen.Definitions.ChargeStationBridge.ChargeStationBridgeDataKeys.TotalEnergyMeterValueToStop_Property, charger.GetTotalEnergy(connector, true));

            RuntimeValuesStore("TotalEnergyAtReset");

            PrintMessageToDebugSp(GetDebugHeader(GetConnection(charger), connector) + " Reset total energy meters of station done.", true, dbgToSource: false);
        }

        /// <summary>
        /// Sets one proxy-backend flag from a boolean value. Non-boolean values are ignored. On
        /// success, the whole ProxyBackends configuration is saved, not just the changed backend.
        /// </summary>
        private void SpHandler_BackendRequired(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!DriverActivated) return;
            var backend = GetBackend(sharedProperty);
            if (backend == null) return;

            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsBoolean(value))
            {
                backend.BackendRequired = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToBoolean(value).Value;
                ConfigValuesStore("ProxyBackends", _Property_ProxyBackends);
            }
        }

        /// <summary>
        /// Same pattern as SpHandler_BackendRequired, but for the FullTransparentProxy flag. The
        /// complete ProxyBackends configuration is saved after each change.
        /// </summary>
        private void SpHandler_BackendTransparent(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!DriverActivated) return;
            var backend = GetBackend(sharedProperty);
            if (backend == null) return;

            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsBoolean(value))
            {
                backend.FullTransparentProxy = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToBoolean(value).Value;
                ConfigValuesStore("ProxyBackends", _Property_ProxyBackends);
            }
        }

        /// <summary>
        /// Same pattern again, here for LocalAuthorization. The timestamp argument is not used in
        /// any of the three backend handlers.
        /// </summary>
        private void SpHandler_BackendLocalAuthorization(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!DriverActivated) return;
            var backend = GetBackend(sharedProperty);
            if (backend == null) return;

            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsBoolean(value))
            {
                backend.LocalAuthorization = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToBoolean(value).Value;
                ConfigValuesStore("ProxyBackends", _Property_ProxyBackends);
            }
        }

        /// <summary>
        /// Takes a new reading for an external meter. Non-numeric values are ignored.
        /// </summary>
        private void SpHandler_MeterValueTrigger(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!DriverActivated) return;

            var meter = GetMeter(sharedProperty);
            if (meter == null) return;

            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsNumeric(value))
            {
                double vNew = (double)Convert.ToDouble(Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToDoubleDotNetType(value));

                // A drop below the current reading is treated as a swapped meter. The consumption
                // since the last period is kept by moving the period base. Example: current 1500
                // and last period 1200 give a delta of 300. A new reading of 50 sets the last
                // period to -250, so 50 minus -250 still gives 300.
                if (vNew < meter.CurrentMeterValue)
                {
                    // The delta is taken before CurrentMeterValue is overwritten further down.
                    // Reordering these steps would lose the consumption being carried over.
                    double delta = meter.CurrentMeterValue - meter.LastPeriodMeterValue;

                    PrintMessageToDebugSp(string.Format("New value ({0}) of meter <{1}> is lower than last meter value ({2}) -> assume meter change. Patch last Period Value: {3} -> {4}", vNew, meter.Name, meter.CurrentMeterValue, meter.LastPeriodMeterValue, vNew - delta), true, dbgToSource: false);

                    meter.LastPeriodMeterValue = vNew - delta;
                    this.RuntimeValuesStore("ExternalMeterLastPeriodValues");

                    // The patched period value is also sent to the meter's last-period shared
                    // property, if one exists under that name. A missing property is skipped.
                    var spMeterLastPeriod = SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(meter.Name, "SpNameSuffixMeterSetLastPeriodValue", -1));
                    spMeterLastPeriod?.SendValue(meter.LastPeriodMeterValue);
                }

                // The current reading is stored and UpdateMeterData is called for every numeric
                // value, not only after a meter swap. An equal value takes this path too.
                meter.CurrentMeterValue = vNew;
                UpdateMeterData(meter);
            }
        }

        private void SpHandler_MeterValueSetLastPeriodValue(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!DriverActivated) return;

            var meter = GetMeter(sharedProperty);
            if (meter == null) return;

            // Sets the period base directly from a numeric value without any range check. The
            // value is persisted before UpdateMeterData recomputes from it.
            if (Sydefen.Utils.Conversion.SydefenValueChecker.IsNumeric(value))
            {
                double dValue = (double)Convert.ToDouble(Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToDoubleDotNetType(value));
                meter.LastPeriodMeterValue = dValue;
                this.RuntimeValuesStore("ExternalMeterLastPeriodValues");

                UpdateMeterData(meter);
            }
        }

        private void SpHandler_RequestTrigger(object value, System.DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            // A trigger is dropped without logging if the driver is off, the station is unknown or
            // unused, or the station is switched off. In those cases the value is not even echoed
            // to the shared property.
            if (!DriverActivated) return;

            var channel = GetStation(sharedProperty);
            if (channel == null) return;
            if (channel.UseInProject == false) return;

            if (!channel.StationOnOff) return;

            SetSp(sharedProperty, value, false);

            int connectorId = GetConnector(sharedProperty);
            var con = GetConnection(channel);
            // A missing connection is logged and the command is dropped. The value has already
            // been echoed by that point.
            if (con == null)
            {
                PrintMessageToDebugSp(GetDebugHeader(con, connectorId) + " (HandleRequest) Error Connection not found. Command will be ignored", false, dbgToSource: false);
                return;
            }

            // HandleRequest runs on a task-pool thread. This handler returns at once and neither
            // waits for the task nor looks at its result or exceptions.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                HandleRequest(channel, connectorId, con, value, sharedProperty);
            }
            );
        }
    }
}
