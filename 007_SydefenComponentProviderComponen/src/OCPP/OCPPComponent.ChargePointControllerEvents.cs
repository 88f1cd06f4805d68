/*
 * Handles per-station changes arriving through shared properties (station id, on/off, backend
 * disable, backend authorization override, authorization enable) and pushes history and
 * consumption-plot data to the charge history bridge. The station handlers share a set of
 * lock-guarded collections (_connectedStations, _activatedStations, _availableChargePoints,
 * _chargingChargePoints, _mapSerialToChannel). After changing a collection they republish it as a
 * "\r\n"-joined list or a count through SetSp. Changes to a channel definition are persisted with
 * ConfigValuesStore("Channels", ...), and some are mirrored to the charge station bridge when
 * sendToBridge is true. DB_GetUnfinishedTransaction reads OCPP database rows and rebuilds a
 * TransactionData only when the newest matching row is still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.Definitions.ChargeHistoryBridge;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils.Conversion;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent
    {
        #region Events from ChargePointController handling

        #region Coupled handler

        /// <summary>
        /// Moves a channel to a new station id. Connector keys and collection entries are built
        /// from the old StationId first. Then the charge point is disconnected, the id is replaced
        /// and persisted, and the OCPP server and the serial map are re-keyed. The order matters:
        /// if StationId were reassigned earlier, the cleanup would look for keys under the new id
        /// and leave the old entries behind.
        /// </summary>
        private void SpHandler_Decoupled_StationId(object value, SharedProperty sharedProperty, bool sendToBridge)
        {
            // Changes arriving before initialisation finishes are dropped completely, so the
            // shared property is not updated either.
            if (!initDone) return;
            OCPPChannel channelDefinition = GetStation(sharedProperty);
            if (channelDefinition == null) return;

            if (!channelDefinition.UseInProject) return;

            // The shared property is updated for any value, even a non-string one that the rest of
            // the method ignores.
            SetSp(sharedProperty, value, false, true);

            // Only string values are processed. Any exception inside is reported to the debug
            // property instead of reaching the caller.
            if (SydefenValueChecker.IsString(value))
            {
                try
                {
                    string strStationId = SydefenValueConverter.ConvertToStringDotNetType(value);

                    // KnownStationsHistory maps a station id to the channel name that last used
                    // it. SendDataToChargeHistoryBridge_ConsumptionPlots falls back to this map
                    // when a name no longer matches any current channel's StationId. A repeated id
                    // simply overwrites the stored name.
                    if (this.KnownStationsHistory.ContainsKey(strStationId))
                        this.KnownStationsHistory[strStationId] = channelDefinition.Name;
                    else
                        this.KnownStationsHistory.Add(strStationId, channelDefinition.Name);

                    // Persists the history map right away, so even an unchanged station id still
                    // refreshes the stored channel name.
                    this.RuntimeValuesStore("KnownStationsHistory");

                    // The comparison ignores case: "ab12" and "AB12" count as the same id, and in
                    // that case nothing below runs.
                    if (strStationId.ToUpper().Equals(channelDefinition.StationId.ToUpper()) == false)
                    {
                        // The old id is kept because UpdateKnownChargePointId and the serial map
                        // below need it after StationId has been overwritten.
                        string oldStationId = channelDefinition.StationId;

                        #region update connection at ocpp component

                        // Each shared collection is locked separately and changed inside its own
                        // try. A failure in one collection does not stop the others, and the error
                        // is swallowed silently.
                        lock (_connectedStations)
                        {
                            try
                            {
                                if (_connectedStations.ContainsKey(channelDefinition.StationId))
                                    _connectedStations.Remove(channelDefinition.StationId);

                                SetSp(_spOutConnectedStations, string.Join("\r\n", _connectedStations.Keys), true, true);
                            }
                            catch { }
                        }

                        // The activated list keeps its membership when the id changes: the old id
                        // is taken out and the new one put in.
                        lock (_activatedStations)
                        {
                            try
                            {
                                if (_activatedStations.Contains(channelDefinition.StationId))
                                    _activatedStations.Remove(channelDefinition.StationId);

                                // The old id has just been removed, so this check always passes
                                // and the new id is added whether or not the old one was
                                // activated.
                                if (!_activatedStations.Contains(channelDefinition.StationId))
                                    _activatedStations.Add(strStationId);

                                SetSp(_spOutActivatedStations, string.Join("\r\n", this._activatedStations), true, true);
                            }
                            catch { }
                        }

                        // Connectors are numbered from 1 to NumberOfConenctors inclusive. A
                        // channel with 0 connectors skips the loop.
                        for (int connectorId = 1; connectorId <= channelDefinition.NumberOfConenctors; connectorId++)
                        {
                            // The key has the form "<StationId>_CON<n>". For station "ST1",
                            // connector 2 gives "ST1_CON2". At this point StationId is still the
                            // old id.
                            string conectorKey = string.Format("{0}_CON{1}", channelDefinition.StationId, connectorId);

                            lock (_availableChargePoints)
                            {
                                try
                                {
                                    if (_availableChargePoints.Contains(conectorKey))
                                        _availableChargePoints.Remove(conectorKey);

                                    SetSp(_spOutAvailableStations, string.Join("\r\n", _availableChargePoints), true, true);
                                }
                                catch { }
                            }

                            lock (_chargingChargePoints)
                            {
                                try
                                {
                                    if (_chargingChargePoints.Contains(conectorKey))
                                        _chargingChargePoints.Remove(conectorKey);

                                    SetSp(_spOutChargingStations, string.Join("\r\n", _chargingChargePoints), true, true);
                                }
                                catch { }
                            }
                        }

                        // all sps for clients (direct use / adressek mapping)
                        ResetSps(channelDefinition, true);

                        #endregion

                        // all connectors to this station are lost
                        ChargePoint chargePoint = GetConnection(channelDefinition);
                        // When there is no OCPP server instance, the disconnect is skipped, but
                        // the local id change still goes ahead.
                        if (_ocpp != null)
                            _ocpp.DisconnectClient(chargePoint);

                        // Blocks the calling thread for 500 ms between disconnecting the charge
                        // point and switching its id.
                        Thread.Sleep(500);

                        // set the new value
                        channelDefinition.StationId = strStationId;

                        // store the values
                        ConfigValuesStore("Channels", _Property_Channels);

                        // Callers that got the id from the bridge pass false, so the value is not
                        // echoed back to it.
                        if (sendToBridge)
                        {
                            SendDataToChargePointBridge(channelDefinition, Sydefen.Definitions.ChargeStationBridge.MiscValues.ConnectorIndependendIDentifier,
                                ChargeStationBridgeDataKeys.StationId, strStationId);
                        }

                        // The OCPP server gets the old id plus the already updated channel, so it
                        // can re-key its list of known charge points.
                        if (_ocpp != null)
                            _ocpp.UpdateKnownChargePointId(oldStationId, channelDefinition);

                        // Re-keys the serial-to-channel map. If another channel already holds the
                        // new id, the existing entry is kept and this channel is not added.
                        lock (_mapSerialToChannel)
                        {
                            try
                            {
                                if (_mapSerialToChannel.ContainsKey(oldStationId))
                                    _mapSerialToChannel.Remove(oldStationId);

                                if (!_mapSerialToChannel.ContainsKey(channelDefinition.StationId))
                                    _mapSerialToChannel.Add(channelDefinition.StationId, channelDefinition);
                            }
                            catch { }
                        }

                        // update history filename
                        SetSp(base.SharedProperties.GetSharedPropertyByInternalName(Sydefen.Definitions.OCPP.HelperFunctions.GetSpNameFromChannelName(channelDefinition.Name, "SpNameSuffixHistory", -1)), GetHistoryFileName_Station(channelDefinition, false), true, true);

                    }
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp("SpHandler_StationId() Exception: " + e.Message, true, false);
                }
            }
        }

        /// <summary>
        /// Shared-property callback. It forwards to the decoupled handler and always allows sending
        /// to the bridge.
        /// </summary>
        private void SpHandler_StationOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SpHandler_Decoupled_StationOnOff(value, sharedProperty, true);
        }

        /// <summary>
        /// Turns a station off or on. Turning it off clears its runtime entries and closes the
        /// connection; turning it on marks it activated and starts the wait-for-connection timer.
        /// Both paths recompute the total counts and persist the channels.
        /// </summary>
        private void SpHandler_Decoupled_StationOnOff(object value, SharedProperty sharedProperty, bool sendToBridge)
        {
            OCPPChannel definition = GetStation(sharedProperty);
            if (definition == null) return;

            // A non-boolean value leaves StationOnOff unchanged. The rest of the method still runs
            // with the current flag.
            if (SydefenValueChecker.IsBoolean(value))
                definition.StationOnOff = SydefenValueConverter.ConvertToBooleanDotNetType(value);

            // The bridge is notified before the UseInProject check, so it receives the flag even
            // for channels that are not used in the project.
            if (sendToBridge)
            {
                SendDataToChargePointBridge(definition, Sydefen.Definitions.ChargeStationBridge.MiscValues.ConnectorIndependendIDentifier,
                        ChargeStationBridgeDataKeys.StationOnOff, definition.StationOnOff);
            }

            // For channels not used in the project, nothing past this point runs, including
            // persisting to the config.
            if (!definition.UseInProject) return;

            SetSp(sharedProperty, value, false, true);

            // Unlike the enable branch, the off branch also drops the station from the connected
            // list and from the per-connector available and charging lists.
            if (definition.StationOnOff == false)
            {
                // disable station
                PrintMessageToDebugSp(GetDebugHeader(definition) + "(DisableStation) Disable Station.", false, true);

                // DateTime.MinValue clears the wait-for-connection start. The enable branch sets
                // it to DateTime.Now.
                definition.WaitForConnectionStartTimestamp = DateTime.MinValue;

                // all sps for clients (direct use / adressek mapping)
                ResetSps(definition, false);

                lock (_connectedStations)
                {
                    try
                    {
                        if (_connectedStations.ContainsKey(definition.StationId))
                            _connectedStations.Remove(definition.StationId);

                        SetSp(_spOutConnectedStations, string.Join("\r\n", _connectedStations.Keys), true, true);
                    }
                    catch { }
                }

                lock (_activatedStations)
                {
                    try
                    {
                        if (_activatedStations.Contains(definition.StationId))
                            _activatedStations.Remove(definition.StationId);

                        SetSp(_spOutActivatedStations, string.Join("\r\n", this._activatedStations), true, true);
                    }
                    catch { }
                }

                // Uses the same "<StationId>_CON<n>" key scheme as the station id handler to
                // remove each connector from the available and charging lists.
                for (int connectorId = 1; connectorId <= definition.NumberOfConenctors; connectorId++)
                {
                    string conectorKey = string.Format("{0}_CON{1}", definition.StationId, connectorId);

                    lock (_availableChargePoints)
                    {
                        try
                        {
                            if (_availableChargePoints.Contains(conectorKey))
                                _availableChargePoints.Remove(conectorKey);

                            SetSp(_spOutAvailableStations, string.Join("\r\n", _availableChargePoints), true, true);
                        }
                        catch { }
                    }

                    lock (_chargingChargePoints)
                    {
                        try
                        {
                            if (_chargingChargePoints.Contains(conectorKey))
                                _chargingChargePoints.Remove(conectorKey);

                            SetSp(_spOutChargingStations, string.Join("\r\n", _chargingChargePoints), true, true);
                        }
                        catch { }
                    }
                }

                // count values
                SetSp(_spOutStationCountOnline, _connectedStations.Count, true, true);
                // Online charge points are the sum of the connector counts of all connected
                // stations. For example, connected stations with 2 and 3 connectors give 5.
                SetSp(_spOutChargePointCountOnline, GetConnectorsCount(_connectedStations.Values), true, true);
                SetSp(_spOutChargePointCountCharging, _chargingChargePoints.Count, true, true);
                SetSp(_spOutChargePointCountAvailable, _availableChargePoints.Count, true, true);
                // Occupied means online connectors that are not available. With 5 online and 2
                // available this publishes 3.
                SetSp(_spOutChargePointCountOccupied, GetConnectorsCount(_connectedStations.Values) - _availableChargePoints.Count, true, true);

                // A station that has no live connection gives null here, and the close is skipped.
                ChargePoint chargePoint = GetConnection(definition);
                chargePoint?.CloseConection();
            }
            else
            {
                // enable station
                PrintMessageToDebugSp(GetDebugHeader(definition) + "(DisableStation) Enable Station.", false, true);

                // Starts timing from now, until the enabled station connects.
                definition.WaitForConnectionStartTimestamp = DateTime.Now;

                // Only the activated list changes on enable. Connected, available and charging
                // entries stay as they are until the station reports in again.
                lock (_activatedStations)
                {
                    try
                    {
                        if (!_activatedStations.Contains(definition.StationId))
                            _activatedStations.Add(definition.StationId);

                        SetSp(_spOutActivatedStations, string.Join("\r\n", this._activatedStations), true, true);
                    }
                    catch { }
                }
            }

            // count values 
            SetSp(_spOutStationCountTotal, GetTotalStationCount(), true, true);
            // The totals are recomputed on both the enable and the disable path.
            SetSp(_spOutChargePointCountTotal, GetTotalChargePointCount(), true, true);
            // Not-available means all configured charge points minus the available ones. For
            // example, 10 total and 4 available gives 6.
            SetSp(_spOutChargePointCountTotalNotAvailable, GetTotalChargePointCount() - _availableChargePoints.Count, true, true);

            // store the values
            ConfigValuesStore("Channels", this._Property_Channels);
        }

        /// <summary>
        /// Adds up NumberOfConenctors over the given channels while holding the _connectedStations
        /// lock. Any exception is swallowed, and the sum reached so far is returned.
        /// </summary>
        private int GetConnectorsCount(Dictionary<string, OCPPChannel>.ValueCollection values)
        {
            int backValue = 0;

            // Callers pass _connectedStations.Values, so the lock keeps that collection stable
            // while it is enumerated. Monitor locks are re-entrant, so callers already holding
            // this lock do not block.
            lock (_connectedStations)
            {
                try
                {
                    foreach (OCPPChannel channel in values)
                    {
                        backValue += channel.NumberOfConenctors;
                    }
                }
                catch { }
            }

            return backValue;
        }

        /// <summary>
        /// Sets the backend-disabled flag and forces the station to reconnect. The connection is
        /// closed whether the flag becomes true or false.
        /// </summary>
        private void SpHandler_DisableBackend(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            OCPPChannel definition = GetStation(sharedProperty);
            if (definition == null) return;

            if (!definition.UseInProject) return;

            // Channels without a backend configuration ignore this property entirely.
            if (definition.BackendConfig != null)
            {
                // A non-boolean value leaves BackendDisabled unchanged, but the sps are still
                // reset and the connection is still closed.
                if (SydefenValueChecker.IsBoolean(value))
                    definition.BackendDisabled = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // all sps for clients (direct use / adressek mapping)
                ResetSps(definition, false);

                // Only the connected list and the connector lists are cleared. The station stays
                // in the activated list, so it can reconnect.
                lock (_connectedStations)
                {
                    try
                    {
                        if (_connectedStations.ContainsKey(definition.StationId))
                            _connectedStations.Remove(definition.StationId);

                        SetSp(_spOutConnectedStations, string.Join("\r\n", _connectedStations.Keys), true, true);
                    }
                    catch { }
                }

                // Uses the same "<StationId>_CON<n>" connector keys as the other handlers to drop
                // the station's connectors from the available and charging lists.
                for (int connectorId = 1; connectorId <= definition.NumberOfConenctors; connectorId++)
                {
                    string conectorKey = string.Format("{0}_CON{1}", definition.StationId, connectorId);

                    lock (_availableChargePoints)
                    {
                        try
                        {
                            if (_availableChargePoints.Contains(conectorKey))
                                _availableChargePoints.Remove(conectorKey);

                            SetSp(_spOutAvailableStations, string.Join("\r\n", _availableChargePoints), true, true);
                        }
                        catch { }
                    }

                    lock (_chargingChargePoints)
                    {
                        try
                        {
                            if (_chargingChargePoints.Contains(conectorKey))
                                _chargingChargePoints.Remove(conectorKey);

                            SetSp(_spOutChargingStations, string.Join("\r\n", _chargingChargePoints), true, true);
                        }
                        catch { }
                    }
                }

                // count values
                SetSp(_spOutStationCountTotal, GetTotalStationCount(), true, true);
                SetSp(_spOutStationCountOnline, _connectedStations.Count, true, true);
                SetSp(_spOutChargePointCountTotal, GetTotalChargePointCount(), true, true);
                SetSp(_spOutChargePointCountOnline, GetConnectorsCount(_connectedStations.Values), true, true);
                SetSp(_spOutChargePointCountCharging, _chargingChargePoints.Count, true, true);
                SetSp(_spOutChargePointCountAvailable, _availableChargePoints.Count, true, true);
                // Both derived counts below use the same subtraction as in the off branch of the
                // station switch handler.
                SetSp(_spOutChargePointCountOccupied, GetConnectorsCount(_connectedStations.Values) - _availableChargePoints.Count, true, true);
                SetSp(_spOutChargePointCountTotalNotAvailable, GetTotalChargePointCount() - _availableChargePoints.Count, true, true);

                // The connection is looked up after the collections are cleared. If it is null,
                // the close is skipped and the debug header gets null.
                ChargePoint chargePoint = GetConnection(definition);
                chargePoint?.CloseConection();

                // Logs which state the backend ends up in. Nothing in this method stores the flag
                // to the config.
                string action = definition.BackendDisabled ? "disable" : "enable";
                PrintMessageToDebugSp(GetDebugHeader(chargePoint) + " Close connection and " + action + " Backend.", false, false);
            }
        }

        /// <summary>
        /// Sets a three-state override for the backend's local authorization: true, false, or null
        /// to follow the backend definition.
        /// </summary>
        private void SpHandler_OverrideBackendLocalAuthorization(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            OCPPChannel definition = GetStation(sharedProperty);
            if (definition == null) return;

            if (!definition.UseInProject) return;

            if (definition.BackendConfig != null)
            {
                // A null value resets the override to follow the backend definition. Any other
                // non-boolean value leaves it unchanged.
                if (SydefenValueChecker.IsBoolean(value))
                    definition.BackendOverrideLocalAuthorization = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                else if (value == null)
                    definition.BackendOverrideLocalAuthorization = null;

                ChargePoint chargePoint = GetConnection(definition);
                // Maps true to "enable", null to "as backend definition" and false to "disable".
                string action = definition.BackendOverrideLocalAuthorization == true ? "enable" : definition.BackendOverrideLocalAuthorization == null ? "as backend definition" : "disable";
                PrintMessageToDebugSp(GetDebugHeader(chargePoint) + " Override backend authorization to: " + action, false, false);
            }
        }

        /// <summary>
        /// Shared-property callback. It forwards to the decoupled handler and allows sending to the
        /// bridge.
        /// </summary>
        private void SpHandler_EnableAuthorization(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SpHandler_Decoupled_EnableAuthorization(value, sharedProperty, true);
        }

        /// <summary>
        /// Turns authorization on or off for a station, persists the change and, if allowed,
        /// reports it to the charge station bridge.
        /// </summary>
        private void SpHandler_Decoupled_EnableAuthorization(object value, SharedProperty sharedProperty, bool sendToBridge)
        {
            OCPPChannel definition = GetStation(sharedProperty);
            if (definition == null) return;
            if (!definition.UseInProject) return;

            SetSp(sharedProperty, value, false, true);

            // The shared property above is set for any value, but only a boolean value is stored,
            // persisted and sent to the bridge.
            if (SydefenValueChecker.IsBoolean(value))
            {
                definition.AuthorizationActive = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // store the values
                ConfigValuesStore("Channels", this._Property_Channels);

                if (sendToBridge)
                {
                    SendDataToChargePointBridge(definition, Sydefen.Definitions.ChargeStationBridge.MiscValues.ConnectorIndependendIDentifier,
                        ChargeStationBridgeDataKeys.AuthorizationActive, definition.AuthorizationActive);
                }
            }
        }
        #endregion

        #region ChargeHistory related

        /// <summary>
        /// Sends the energy history for an idTag or a station name, but only if someone has
        /// subscribed to it. A station name is resolved to its StationId before GetHistory runs.
        /// </summary>
        private void SendDataToChargeHistoryBridge(string idTagOrStationName, bool isStationName)
        {
            // Station subscriptions use the name with a trailing "*", so they do not clash with
            // idTags. For example, station "Garage" becomes "Garage*", while idTag "TAG1" stays
            // "TAG1".
            string bridgeKey = isStationName ? idTagOrStationName + "*" : idTagOrStationName;

            // The subscription check comes before the empty check. An empty idTag is only reported
            // as empty if "" (or "*") is itself subscribed.
            if (!ChargeHistoryBridgeSubscriptions.ContainsKey(bridgeKey))
            {
                PrintMessageToDebugSp("(ChargeHistoryBridge) SendDataToChargeHistoryBridge() - " + (isStationName ? "Station" : "IdTag") + " " + idTagOrStationName + " is not in the subscription list.", false, true);
                return;
            }

            // Rejects null or empty input. For a station, the key is "*", which could be
            // subscribed even when the name is empty.
            if (string.IsNullOrEmpty(idTagOrStationName))
            {
                PrintMessageToDebugSp("(ChargeHistoryBridge) SendDataToChargeHistoryBridge() - empty idTag/StationName.", false, true);
                return;
            }

            string stationOrChargePointId = idTagOrStationName;

            // If no channel has this name, the name itself is passed to GetHistory as the id.
            if (isStationName)
            {
                foreach (OCPPChannel channel in this._Property_Channels.Values)
                {
                    if (channel.Name == idTagOrStationName)
                    {
                        stationOrChargePointId = channel.StationId;
                        break;
                    }
                }
            }


            ChargeHistoryBridgeData historyBackData = null;

            // The reply is built under the subscriptions lock. A failure while building it is
            // swallowed, and nothing is sent.
            lock (this.ChargeHistoryBridgeSubscriptions)
            {
                try
                {
                    historyBackData = new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.OCPP, idTagOrStationName, false)
                    {
                        DataKey = ChargeHistoryBridgeDataKeys.EnergyHistory,
                        DataValue = GetHistory(stationOrChargePointId, isStationName, true)
                    };
                }
                catch { }
            }

            // Sending happens outside the lock, and is skipped if the bridge property is null.
            if (historyBackData != null)
                _spInOutChargeHistoryBridge?.SendValue(historyBackData);
        }

        /// <summary>
        /// Makes sure five consumption plots exist for an idTag or a station: current month,
        /// current year, previous month, previous year and all years. It generates only the missing
        /// ones and sends their paths to subscribed bridge clients as one semicolon-separated
        /// string.
        /// </summary>
        private void SendDataToChargeHistoryBridge_ConsumptionPlots(string idTagOrStationName, bool isStationName = false)
        {
            // When plot generation is switched off, nothing is generated or sent.
            if (_Property_GeneratePlots)
            {
                string url_CurrentMonth = "";
                string name_CurrentMonth = "";
                string url_CurrentYear = "";
                string name_CurrentYear = "";
                string url_PreviousMonth = "";
                string name_PreviousMonth = "";
                string url_PreviousYear = "";
                string name_PreviousYear = "";
                string url_Years = "";
                string name_Years = "";

                string error;

                if (!isStationName)
                {
                    #region process for user

                    // Each plot is generated only if the user has no entry yet or that slot is
                    // null. Generation errors go into error and are not checked.
                    if (!UserPlots.ContainsKey(idTagOrStationName) || UserPlots[idTagOrStationName].CurrentMonth == null)
                        GenerateConsumptionPlot_User(idTagOrStationName, false, ConsumptionPlotType.DaysOfMonth, out error);

                    if (!UserPlots.ContainsKey(idTagOrStationName) || UserPlots[idTagOrStationName].CurrentYear == null)
                        GenerateConsumptionPlot_User(idTagOrStationName, false, ConsumptionPlotType.MonthsOfYear, out error);

                    if (!UserPlots.ContainsKey(idTagOrStationName) || UserPlots[idTagOrStationName].LastMonth == null)
                        GenerateConsumptionPlot_User(idTagOrStationName, true, ConsumptionPlotType.DaysOfMonth, out error);

                    if (!UserPlots.ContainsKey(idTagOrStationName) || UserPlots[idTagOrStationName].LastYear == null)
                        GenerateConsumptionPlot_User(idTagOrStationName, true, ConsumptionPlotType.MonthsOfYear, out error);

                    if (!UserPlots.ContainsKey(idTagOrStationName) || UserPlots[idTagOrStationName].Years == null)
                        GenerateConsumptionPlot_User(idTagOrStationName, true, ConsumptionPlotType.Years, out error);

                    // Slots that are still null after generation keep "" in the response.
                    if (UserPlots.ContainsKey(idTagOrStationName))
                    {
                        // The url_ fields receive LocalFilename and the name_ fields receive
                        // HttpUrl. The response order below depends on this pairing.
                        if (UserPlots[idTagOrStationName].CurrentMonth != null)
                            url_CurrentMonth = UserPlots[idTagOrStationName].CurrentMonth.LocalFilename;
                        if (UserPlots[idTagOrStationName].CurrentMonth != null)
                            name_CurrentMonth = UserPlots[idTagOrStationName].CurrentMonth.HttpUrl;

                        if (UserPlots[idTagOrStationName].CurrentYear != null)
                            url_CurrentYear = UserPlots[idTagOrStationName].CurrentYear.LocalFilename;
                        if (UserPlots[idTagOrStationName].CurrentYear != null)
                            name_CurrentYear = UserPlots[idTagOrStationName].CurrentYear.HttpUrl;

                        if (UserPlots[idTagOrStationName].LastMonth != null)
                            url_PreviousMonth = UserPlots[idTagOrStationName].LastMonth.LocalFilename;
                        if (UserPlots[idTagOrStationName].LastMonth != null)
                            name_PreviousMonth = UserPlots[idTagOrStationName].LastMonth.HttpUrl;

                        if (UserPlots[idTagOrStationName].LastYear != null)
                            url_PreviousYear = UserPlots[idTagOrStationName].LastYear.LocalFilename;
                        if (UserPlots[idTagOrStationName].LastYear != null)
                            name_PreviousYear = UserPlots[idTagOrStationName].LastYear.HttpUrl;

                        if (UserPlots[idTagOrStationName].Years != null)
                            url_Years = UserPlots[idTagOrStationName].Years.LocalFilename;
                        if (UserPlots[idTagOrStationName].Years != null)
                            name_Years = UserPlots[idTagOrStationName].Years.HttpUrl;
                    }

                    #endregion
                }
                else
                {
                    #region process for station

                    // The station id is looked up by channel name first. If no current channel
                    // matches, KnownStationsHistory is searched next, which still finds stations
                    // whose channel was renamed or re-assigned.
                    string stationId = "";

                    foreach (OCPPChannel channel in this._Property_Channels.Values)
                    {
                        if (channel.Name == idTagOrStationName)
                        {
                            stationId = channel.StationId;
                            break;
                        }
                    }

                    // An empty string means no current channel matched the name.
                    if (stationId == "")
                    {
                        foreach (string actStationId in this.KnownStationsHistory.Keys)
                        {
                            if (this.KnownStationsHistory[actStationId] == idTagOrStationName)
                            {
                                stationId = actStationId;
                                break;
                            }
                        }
                    }

                    // An unknown station skips plot generation, but the response is still built
                    // with empty fields and sent if subscribed.
                    if (stationId != "")
                    {
                        if (!StationPlots.ContainsKey(stationId) || StationPlots[stationId].CurrentMonth == null)
                            GenerateConsumptionPlot_Station(stationId, idTagOrStationName, false, ConsumptionPlotType.DaysOfMonth, false);

                        if (!StationPlots.ContainsKey(stationId) || StationPlots[stationId].CurrentYear == null)
                            GenerateConsumptionPlot_Station(stationId, idTagOrStationName, false, ConsumptionPlotType.MonthsOfYear, false);

                        if (!StationPlots.ContainsKey(stationId) || StationPlots[stationId].LastMonth == null)
                            GenerateConsumptionPlot_Station(stationId, idTagOrStationName, true, ConsumptionPlotType.DaysOfMonth, false);

                        if (!StationPlots.ContainsKey(stationId) || StationPlots[stationId].LastYear == null)
                            GenerateConsumptionPlot_Station(stationId, idTagOrStationName, true, ConsumptionPlotType.MonthsOfYear, false);

                        if (!StationPlots.ContainsKey(stationId) || StationPlots[stationId].Years == null)
                            GenerateConsumptionPlot_Station(stationId, idTagOrStationName, true, ConsumptionPlotType.Years, false);

                        if (StationPlots.ContainsKey(stationId))
                        {
                            if (StationPlots[stationId].CurrentMonth != null)
                                url_CurrentMonth = StationPlots[stationId].CurrentMonth.LocalFilename;
                            if (StationPlots[stationId].CurrentMonth != null)
                                name_CurrentMonth = StationPlots[stationId].CurrentMonth.HttpUrl;

                            if (StationPlots[stationId].CurrentYear != null)
                                url_CurrentYear = StationPlots[stationId].CurrentYear.LocalFilename;
                            if (StationPlots[stationId].CurrentYear != null)
                                name_CurrentYear = StationPlots[stationId].CurrentYear.HttpUrl;

                            if (StationPlots[stationId].LastMonth != null)
                                url_PreviousMonth = StationPlots[stationId].LastMonth.LocalFilename;
                            if (StationPlots[stationId].LastMonth != null)
                                name_PreviousMonth = StationPlots[stationId].LastMonth.HttpUrl;

                            if (StationPlots[stationId].LastYear != null)
                                url_PreviousYear = StationPlots[stationId].LastYear.LocalFilename;
                            if (StationPlots[stationId].LastYear != null)
                                name_PreviousYear = StationPlots[stationId].LastYear.HttpUrl;

                            if (StationPlots[stationId].Years != null)
                                url_Years = StationPlots[stationId].Years.LocalFilename;
                            if (StationPlots[stationId].Years != null)
                                name_Years = StationPlots[stationId].Years.HttpUrl;
                        }
                    }
                    else
                    {
                        PrintMessageToDebugSp("(ChargeHistoryBridge) SendDataToChargeHistoryBridge_ConsumptionPlots(" + idTagOrStationName + ") Station not found.", false, false);
                    }

                    #endregion
                }

                ChargeHistoryBridgeData historyBackData_Plots = null;

                // The response has 11 fields: the id or name, then a LocalFilename/HttpUrl pair
                // for each of the five plots. For example, "TAG1;;;...;" holds all-empty pairs
                // when no plot exists.
                string response =
                    idTagOrStationName + ";" +
                    url_CurrentMonth + ";" +
                    name_CurrentMonth + ";" +
                    url_CurrentYear + ";" +
                    name_CurrentYear + ";" +
                    url_PreviousMonth + ";" +
                    name_PreviousMonth + ";" +
                    url_PreviousYear + ";" +
                    name_PreviousYear + ";" +
                    url_Years + ";" +
                    name_Years
                    ;

                lock (this.ChargeHistoryBridgeSubscriptions)
                {
                    try
                    {
                        // The key is chosen the same way as in SendDataToChargeHistoryBridge: a
                        // plain idTag, or the station name with "*".
                        if (
                            (!isStationName && this.ChargeHistoryBridgeSubscriptions.ContainsKey(idTagOrStationName))
                            ||
                            (isStationName && this.ChargeHistoryBridgeSubscriptions.ContainsKey(idTagOrStationName + "*"))
                            )
                        {
                            historyBackData_Plots = new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.OCPP, idTagOrStationName, false)
                            {
                                DataKey = ChargeHistoryBridgeDataKeys.ConsumptionPlots,
                                DataValue = response
                            };
                        }
                    }
                    catch { }
                }

                if (historyBackData_Plots != null)
                    _spInOutChargeHistoryBridge?.SendValue(historyBackData_Plots);
            }
        }

        /// <summary>
        /// Reports the running energy of a transaction to subscribers of the idTag and of the
        /// station ("&lt;name&gt;*"). Each receives
        /// "&lt;id&gt;;&lt;transactionId&gt;;&lt;energy&gt;", for example "TAG1;42;12.5".
        /// </summary>
        private void SendDataToChargeHistoryBridge_UpdateCurrentTransactionEnergy(string idTag, string stationName, long transactionId, double energy)
        {
            ChargeHistoryBridgeData historyBackData = null;
            ChargeHistoryBridgeData historyBackDataStation = null;

            lock (this.ChargeHistoryBridgeSubscriptions)
            {
                try
                {
                    // The idTag and station subscriptions are checked independently, so one call
                    // can send zero, one or two messages.
                    if (this.ChargeHistoryBridgeSubscriptions.ContainsKey(idTag))
                    {
                        historyBackData = new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.OCPP, idTag, false)
                        {
                            DataKey = ChargeHistoryBridgeDataKeys.UpdateCurrentTransactionEnergy,
                            DataValue = idTag + ";" + transactionId + ";" + energy
                        };
                    }

                    // Station subscriptions again use the name plus "*". An idTag subscription
                    // alone does not trigger this message.
                    if (this.ChargeHistoryBridgeSubscriptions.ContainsKey(stationName + "*"))
                    {
                        historyBackDataStation = new ChargeHistoryBridgeData(ChargeHistoryBridgeDataSender.OCPP, stationName, false)
                        {
                            DataKey = ChargeHistoryBridgeDataKeys.UpdateCurrentTransactionEnergy,
                            DataValue = stationName + ";" + transactionId + ";" + energy
                        };
                    }
                }
                catch { }
            }

            if (historyBackData != null)
                _spInOutChargeHistoryBridge?.SendValue(historyBackData);

            if (historyBackDataStation != null)
                _spInOutChargeHistoryBridge?.SendValue(historyBackDataStation);
        }
        #endregion

        #region DB related
        /// <summary>
        /// Loads rows either by database id (dbId &gt;= 0) or by station id and transaction id. It
        /// returns a TransactionData built from the newest row only if that row is unfinished.
        /// dbIdSelected is -1 unless such a row is found.
        /// </summary>
        private TransactionData DB_GetUnfinishedTransaction(long dbId, string stationId, long transactionId, out long dbIdSelected)
        {
            dbIdSelected = -1;

            TransactionData backValue = null;

            SortedList<long, OcppDBRecord> dbRowsLines = null;
            try
            {
                // A negative dbId selects the query by station id and transaction id. The two
                // empty strings leave those filters unused.
                if (dbId >= 0)
                {
                    dbRowsLines = _DB.GetRow(dbId);
                }
                else
                {
                    // An exception from either query is logged, and the null check below then ends
                    // the call.
                    dbRowsLines = _DB.GetRows(stationId, "", "", transactionId);
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("DB_GetUnfinishedTransaction() Exception calling _DB.GetRows(): " + e.Message, false, false);
            }

            // Null (a query error, or no result object) gives null. An empty list also ends with
            // null, through the count check below.
            if (dbRowsLines == null)
            {
                PrintMessageToDebugSp("Request got no results (null)", false, false);
                return null;
            }

            // SortedList keeps its rows ordered by key, so Last() is the row with the highest key.
            if (dbRowsLines.Count > 0)
            {
                try
                {
                    // get last line. it is containing the last start value -> meter_start
                    OcppDBRecord ocppDBRecord = dbRowsLines.Last().Value;
                    // A row counts as unfinished if nothing was transferred yet and no finish time
                    // is set, or if its finish time is DateTime.MinValue.
                    if ((ocppDBRecord.MeterTransfered <= 0 && ocppDBRecord.FinishedTimestamp == null) || ocppDBRecord.FinishedTimestamp == DateTime.MinValue)
                    {
                        // take the last record by date because its not finished yet
                        dbIdSelected = dbRowsLines.Last().Key;
                        // MeterStart and MeterEnd are read with .Value and cast to int. A null
                        // there throws, which the catch absorbs: null is returned, but
                        // dbIdSelected has already been set.
                        backValue = new TransactionData()
                        {
                            TransactionId = ocppDBRecord.TransactionId,
                            IdTag = ocppDBRecord.IdTag,
                            User = ocppDBRecord.User,
                            ConnectorId = (int)ocppDBRecord.ConnectorId,
                            MeterStart = (int)ocppDBRecord.MeterStart.Value,
                            MeterEnd = (int)ocppDBRecord.MeterEnd.Value
                        };

                        // MinValue maps to DateTimeOffset.MinValue. Any other value goes through
                        // .Value, so a null StartedTimestamp throws into the catch, and the
                        // TransactionData already built is returned without start times.
                        if (ocppDBRecord.StartedTimestamp != DateTime.MinValue)
                            backValue.Started = new DateTimeOffset(ocppDBRecord.StartedTimestamp.Value);
                        else
                            backValue.Started = DateTimeOffset.MinValue;
                        if (ocppDBRecord.StartedTimestamp != DateTime.MinValue)
                            backValue.StartedSelfMeassured = new DateTimeOffset(ocppDBRecord.StartedTimestamp.Value);
                        else
                            backValue.StartedSelfMeassured = DateTimeOffset.MinValue;
                    }
                }
                catch (Exception) { }
            }

            return backValue;
        }
        #endregion

        #endregion Events from ChargePointController handling
    }
}
