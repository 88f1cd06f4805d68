/*
 * Enables and disables whole OCPP charge stations or single connectors, builds single-period
 * charging profiles, maps shared properties to channels, connectors, meters and backends, and
 * handles shared-property writes for debug output, station history, log mailing, the local IP and
 * mail settings. For a disable, SetEnableSystem checks whether any connector is charging and then,
 * as the channel's disable configuration allows, sends RemoteStopTransaction, a zero current limit
 * and ChangeAvailability. It records what it did in the channel's DeactivatedDuringCharging flag
 * and ConnectorsStopedOnDeactivation list. A later enable call reads that record to choose which
 * commands to send and which transactions to restart, so the disable call must come before the
 * enable call for a restart to happen. The handlers echo each written value back to its shared
 * property and persist changed settings through ConfigValuesStore or RuntimeValuesStore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.ComponentUtils.OCPP.Utils;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.OCPP;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using System.Xml.Serialization;
using System.Linq.Expressions;
using System.Net;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Extensions;
using System.Threading.Tasks;
using System.IO.Ports;
using Sydefen.Interfaces.Provider;
using Newtonsoft.Json;
using Sydefen.Utils;
using Sydefen.Utils.Common;
using Sydefen.Utils.Log;
using Sydefen.Utils.Exceptions;
using Sydefen.ComponentUtils.OCPP.V16.SmartCharging;
using Sydefen.ComponentUtils.OCPP.V16.CertificateInstallation;
using Sydefen.ComponentUtils.OCPP.V16.FirmwareManagement;
using System.Net.NetworkInformation;
using System.Timers;
using System.Security.Cryptography.X509Certificates;
using MQTTnet;
using Sydefen.ComponentProvider.Components.DLMv2;
using Sydefen.Definitions.OCPP.Events;
using LibreHardwareMonitor.Hardware;
using System.Data.Common;
using Sydefen.Utils.Database.OCPP;
using Sydefen.Utils.Database.OCPP.Schemas;
using ICSharpCode.SharpZipLib;
using Sydefen.Definitions.Protocols.EEBus;
using Sydefen.Definitions.OCPP.Events.OutgoingEvents;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.DLMv2;
using Sydefen.ComponentModel.Communication.Bridges.ChargeStation;
using Sydefen.Component.Communication.Facade.Emeters;
using Sydefen.Layer.Communication.Definitions.Communication.Energy;
using Sydefen.Definitions.OCPP.Events.IncommingEvents;
using ICSharpCode.SharpZipLib.Zip;
using System.Web;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        #region OCPP

        #region CoreProfile

        /// <summary>
        /// Sets the enable state of an entire charging station or an indivdual connector, with the help of the OCPP ChangeAvailability command
        /// </summary>
        /// <param name="channel">The channel which should get enabled / disabled.</param>
        /// <param name="connector">Connector of the channel which should get enabled / disabled - 0 for the entire station.</param>
        /// <param name="chargePoint">The charge point which holds the channel.</param>
        /// <param name="state">Desired state :disable or enable.</param>
        /// <param name="dontSetCurrent">if true... skip CurrentLimit / Ampere disabling</param>
        /// <returns>true if all sent commands succeeded</returns>
        private bool SetEnableSystem(OCPPChannel channel, int connector, ChargePoint chargePoint, ChangeAvailabilityRequestType state, bool dontSetCurrent = false)
        {
            // Starts true and is set to false by each OCPP command that reports failure; an
            // exception caught by the outer handler is only logged and leaves the value as it was
            // when the exception was thrown.
            bool result = true;
            string error = "";

            // Nothing is sent and the channel's enabled state is left unchanged when there is no
            // OCPP server or the station's websocket channel is missing or disconnected.
            // channel.Name is read for the message, so channel must not be null here, and neither
            // may chargePoint.
            if (_ocpp == null || chargePoint.channel == null || chargePoint.channel.Connected == false)
            {
                PrintMessageToDebugSp($"(DisableStation) SetEnableSystem({channel.Name}[{connector}] -> {state}) skipped (_ocpp null or charge point not (no longer) connected)", false, true, 1);
                return false;
            }

            try
            {

                OCPPDisableConfiguration disableConfig = null;
                // A DisableConfigurationId of 0 or less selects the component-wide
                // _Property_DisableConfiguration. A positive ID that matches no entry in
                // _Property_DisableConfigs also leaves disableConfig null, so the same defaults
                // are used.
                if (channel.DisableConfigurationId > 0)
                {
                    foreach (var lConf in this._Property_DisableConfigs.Values) {
                        if (lConf.ID == channel.DisableConfigurationId)
                        {
                            disableConfig = lConf;
                            break;
                        }
                    }
                }

                // The "DuringCharge" flags apply when a connector was charging at the moment of
                // the disable, and the "DuringIdle" flags apply otherwise. On enable, the same
                // choice is made from DeactivatedDuringCharging, which records which case happened
                // at disable time.
                bool sendAvailableDuringCharge = (disableConfig != null ? disableConfig.SendAvailableDuringCharge : _Property_DisableConfiguration.SendAvailableDuringCharge);
                bool sendAvailableDuringIdle = (disableConfig != null ? disableConfig.SendAvailableDuringIdle : _Property_DisableConfiguration.SendAvailableDuringIdle);
                bool sendZeroCurrentDuringCharge = (disableConfig != null ? disableConfig.SendZeroCurrentDuringCharge : _Property_DisableConfiguration.SendZeroCurrentDuringCharge);
                bool sendZeroCurrentDuringIdle = (disableConfig != null ? disableConfig.SendZeroCurrentDuringIdle : _Property_DisableConfiguration.SendZeroCurrentDuringIdle);
                bool sendStopTransactionDuringCharge = (disableConfig != null ? disableConfig.SendStopTransactionDuringCharge : _Property_DisableConfiguration.SendStopTransactionDuringCharge);

                // The local enabled state is set and pushed to the charge station bridge before
                // any OCPP command is sent, so the bridge shows the new state even when later
                // commands fail. The value is sent under the connector-independent identifier.
                channel.SetEnabled(connector, (state == ChangeAvailabilityRequestType.Operative));
                SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.SetEnabledState, channel.GetEnabled(connector));

                // Disable path. The Operative state takes the else branch below, which reverses
                // what this branch did.
                if (state == ChangeAvailabilityRequestType.Inoperative)
                {
                    //Ensure charging is stopped... if charging on disable
                    bool isCharging = false;
                    // Scans connectors 0 through NumberOfConenctors inclusive, whatever connector
                    // was passed. Only a last value that is an actual bool true counts as
                    // charging, so null or non-bool values are treated as idle, and one charging
                    // connector is enough to choose the charging path.
                    for (int lCon = 0; lCon <= channel.NumberOfConenctors; lCon++)
                    {
                        try
                        {
                            // The status shared-property name is built from the channel name, the
                            // connector index and the status suffix key, and its last known value
                            // is read rather than queried from the station.
                            object lIsCharging = channel.GetLastValue(HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, lCon, "SpNameSuffixStatusCharging"));
                            if (lIsCharging != null && lIsCharging.GetType() == typeof(bool) && (bool)lIsCharging == true)
                            {
                                isCharging = true;
                                break;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // A failure while reading one connector is logged and the scan moves
                            // on to the next connector, so a single bad status value does not stop
                            // the disable.
                            PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Execption (*1) processing con {lCon} :{ex.Message}", true, false, 1);
                        }

                    }
                    if (isCharging)
                    {
                        //Set Disabled During Charge (Used for Reconect)
                        channel.DeactivatedDuringCharging = true;
                        channel.ConnectorsStopedOnDeactivation.Clear();

                        //SendStopTransactionDuringCharge
                        if (sendStopTransactionDuringCharge == true)
                        {
                            // Connector 0 means the whole station, so each charging connector from
                            // 1 upward gets its own RemoteStopTransaction. Connector 0 itself is
                            // not stopped here, even though the scan above included it.
                            if (connector == 0)
                            {
                                for (int lCon = 1; lCon <= channel.NumberOfConenctors; lCon++)
                                {
                                    try
                                    {
                                        object lIsCharging = channel.GetLastValue(HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, lCon, "SpNameSuffixStatusCharging"));
                                        if (lIsCharging != null && lIsCharging.GetType() == typeof(bool) && (bool)lIsCharging == true)
                                        {
                                            // The connector is recorded before the stop request is
                                            // sent, so it is restarted on enable even if this
                                            // RemoteStopTransaction fails.
                                            channel.ConnectorsStopedOnDeactivation.Add(lCon);
                                            // The transaction ID is the channel's current
                                            // transaction for that connector. A failed stop clears
                                            // result but does not abort the loop over the
                                            // remaining connectors.
                                            long lTransactionID = channel.GetCurrentTransactionId(lCon);
                                            if (_ocpp.RemoteStopTransaction(chargePoint, lTransactionID, out RemoteStopTransactionResponse stopTransaction, out error))
                                            {
                                                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Succeed RemoteStopTransaction({lTransactionID}) on connector {lCon} ", false, true, 1);
                                            }
                                            else
                                            {
                                                result = false;
                                                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Failed RemoteStopTransaction({lTransactionID}) on connector {lCon} : {error}", true, false, 1);
                                            }
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Execption (*2) processing con {lCon} :{ex.Message}", true, false, 1);
                                    }

                                }
                            }
                            else
                            {
                                // For a single connector, a stop is sent only if that connector
                                // itself is charging. When isCharging came from another connector,
                                // nothing is recorded and no stop is sent, but the charging path
                                // and its flags are still used.
                                object lIsCharging = channel.GetLastValue(HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, connector, "SpNameSuffixStatusCharging"));
                                if (lIsCharging != null && lIsCharging.GetType() == typeof(bool) && (bool)lIsCharging == true)
                                {
                                    channel.ConnectorsStopedOnDeactivation.Add(connector);
                                    long lTransactionID = channel.GetCurrentTransactionId(connector);
                                    if (_ocpp.RemoteStopTransaction(chargePoint, lTransactionID, out RemoteStopTransactionResponse stopTransaction, out error))
                                    {
                                        PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Succeed RemoteStopTransaction({lTransactionID}) on connector {connector} ", false, true, 1);
                                    }
                                    else
                                    {
                                        result = false;
                                        PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Failed RemoteStopTransaction({lTransactionID}) on connector {connector} : {error}", true, false, 1);
                                    }
                                }
                            }
                        }


                        //Bring it to lowest...
                        if (sendZeroCurrentDuringCharge == true)
                        {
                            // dontSetCurrent suppresses the zero limit. The limit is forced
                            // through SetMaxCurrent_CheckRamp as an internal ramp without a lower
                            // start and without incremental steps, so it is sent as one step to 0.
                            if (!dontSetCurrent)
                            {
                                if (SetMaxCurrent_CheckRamp(channel, connector, chargePoint, 0, $"SetEnableSystem()", out error
                                    , force: true, useLowerStart: false, treatRampAsInternalRamp: true, useIncrementalCurrentWork: false))
                                {
                                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Succeed SetMaxCurrent(0)", false, true, 1);
                                }
                                else
                                {
                                    result = false;
                                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} EnableSystem({channel.Name}[{connector}] -> {state}) -> Failed SetMaxCurrent(0): {error}", true, false, 1);
                                }
                            }
                            else
                            {
                                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Do not set current", false, true, 1);
                            }

                        }

                        // On the charging path, dontSetCurrent also suppresses the
                        // ChangeAvailability request, not only the current limit.
                        if (sendAvailableDuringCharge == true)
                        {
                            if (!dontSetCurrent)
                            {
                                // The response object is not read afterwards; success is taken
                                // from the boolean return value, and error holds the failure text.
                                ChangeAvailabilityResponse changeAvailabilityResponse1 = null;
                                if (_ocpp.SetAvailability(chargePoint, connector, state, out changeAvailabilityResponse1, out error))
                                {
                                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Succeed SetAvailability({state})", false, true, 1);
                                }
                                else
                                {
                                    result = false;
                                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Failed SetAvailability({state}): {error}", true, false, 1);
                                }
                            }
                            else
                            {
                                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Do not set current", false, true, 1);
                            }
                        }
                    
                    }
                    else
                    {

                        // Disabled while idle, so the later enable call uses the idle flags.
                        channel.DeactivatedDuringCharging = false;

                        //Bring it to lowest...
                        if (sendZeroCurrentDuringIdle == true)
                        {
                            // Same zero-current step as on the charging path, governed here by
                            // SendZeroCurrentDuringIdle.
                            if (!dontSetCurrent)
                            {
                                if (SetMaxCurrent_CheckRamp(channel, connector, chargePoint, 0, $"SetEnableSystem()", out error
                                    , force: true, useLowerStart: false, treatRampAsInternalRamp: true, useIncrementalCurrentWork: false))
                                {
                                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Succeed SetMaxCurrent(0)", false, true, 1);
                                }
                                else
                                {
                                    result = false;
                                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Failed SetMaxCurrent(0): {error}", true, false, 1);
                                }
                            }
                            else
                            {
                                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Do not set current", false, true, 1);
                            }
                        }

                        // On the idle path, ChangeAvailability is sent whenever
                        // SendAvailableDuringIdle is set, whatever dontSetCurrent says.
                        if (sendAvailableDuringIdle == true)
                        {
                            ChangeAvailabilityResponse changeAvailabilityResponse1 = null;
                            if (_ocpp.SetAvailability(chargePoint, connector, state, out changeAvailabilityResponse1, out error))
                            {
                                
                                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Succeed SetAvailability({state})", false, true, 1);
                            }
                            else
                            {
                                result = false;
                                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Failed SetAvailability({state}): {error}", true, false, 1);
                            }

                        }
                    }
                }
                else
                {

                    //Used during reactivation            //SendAvailableDuringIdle
                    if ((channel.DeactivatedDuringCharging && sendAvailableDuringCharge)
                        || (!channel.DeactivatedDuringCharging && sendAvailableDuringIdle))
                    {
                        // Enable path: ChangeAvailability(Operative) is sent only if the matching
                        // flag was set when the channel was disabled. For example, a channel
                        // disabled while charging with SendAvailableDuringCharge true gets
                        // Operative here, while one disabled while idle needs
                        // SendAvailableDuringIdle.
                        ChangeAvailabilityResponse changeAvailabilityResponse2 = null;
                        if (_ocpp.SetAvailability(chargePoint, connector, state, out changeAvailabilityResponse2, out error))
                        {
                            
                            PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Succeed SetAvailability({state})", false, true, 1);
                        }
                        else
                        {
                            result = false;
                            PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Failed SetAvailability({state}): {error}", true, false, 1);
                        }
                    }

                    //Used during reactivation           //SendZeroCurrentDuringIdle
                    if ((channel.DeactivatedDuringCharging && sendZeroCurrentDuringCharge)
                        || (!channel.DeactivatedDuringCharging && sendZeroCurrentDuringIdle))
                    {

                        // The current is restored only when a zero limit would have been sent for
                        // the recorded disable case, and never when dontSetCurrent is true.
                        if (!dontSetCurrent)
                        {
                            // The limit restored is the channel's stored maximum for this
                            // connector, raised to at least MinCurrent. For example, a stored
                            // maximum of 0 with MinCurrent 6 sends 6, and a stored 16 sends 16.
                            double maxAmp = channel.GetMaxCurrent(connector);
                            if (maxAmp < channel.MinCurrent)
                            {
                                maxAmp = channel.MinCurrent;
                            }
                            if (SetMaxCurrent_CheckRamp(channel, connector, chargePoint, maxAmp, $"SetEnableSystem()", out error
                                    , force: true, useLowerStart: false, treatRampAsInternalRamp: true, useIncrementalCurrentWork: false))
                            {
                                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Succeed SetMaxCurrent({channel.GetMaxCurrent(connector)})", false, true, 1);
                            }
                            else
                            {
                                result = false;
                                PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Failed SetMaxCurrent({channel.MinCurrent}): {error}", true, false, 1);
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Do not set current", false, true, 1);
                        }

                    }

                    // Transactions are restarted only when the channel was disabled while charging
                    // and stop-on-disable is configured. The set of connectors comes from
                    // ConnectorsStopedOnDeactivation as filled by the disable call, and
                    // DeactivatedDuringCharging is reset below whatever the outcome.
                    if (channel.DeactivatedDuringCharging && sendStopTransactionDuringCharge == true)
                    {
                        if (connector == 0)
                        {
                            // For a station-level enable, each connector 1..N that was stopped is
                            // restarted. A failure on one connector is logged and the loop
                            // continues with the next.
                            for (int lCon = 1; lCon <= channel.NumberOfConenctors; lCon++)
                            {
                                try
                                {
                                    if (channel.ConnectorsStopedOnDeactivation.Contains(lCon))
                                    {
                                        RemoteStartTransactionResponse startTransaction = null;
                                        // The restart uses the last ID tag seen on the connector
                                        // and passes no charging profile.
                                        if (_ocpp.RemoteStartTransaction(chargePoint, lCon, channel.GetLastIdTag(lCon), null, out startTransaction, out error))
                                        {
                                            PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Succeed RemoteStartTransaction({channel.GetLastIdTag(lCon)}) on connector {lCon} ", false, true, 1);
                                        }
                                        else
                                        {
                                            result = false;
                                            PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Failed RemoteStartTransaction({channel.GetLastIdTag(lCon)}) on connector {lCon} : {error}", true, false, 1);
                                        }
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Execption (*3) processing con {lCon} :{ex.Message}", true, false, 1);
                                }


                            }
                            // The whole list is cleared after the station loop, including
                            // connectors whose restart failed, so they are not retried by a later
                            // enable.
                            channel.ConnectorsStopedOnDeactivation.Clear();
                        }
                        else
                        {
                            // For a single connector, only that connector's entry is used and then
                            // removed. Entries of other connectors stay in the list for a later
                            // station-level enable.
                            if (channel.ConnectorsStopedOnDeactivation.Contains(connector))
                            {
                                RemoteStartTransactionResponse startTransaction = null;
                                if (_ocpp.RemoteStartTransaction(chargePoint, connector, channel.GetLastIdTag(connector), null, out startTransaction, out error))
                                {
                                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Succeed RemoteStartTransaction({channel.GetLastIdTag(connector)}) on connector {connector} ", false, true, 1);
                                }
                                else
                                {
                                    result = false;
                                    PrintMessageToDebugSp($"{GetDebugHeader(chargePoint, connector)} (DisableStation) EnableSystem({channel.Name}[{connector}] -> {state}) -> Failed RemoteStartTransaction({channel.GetLastIdTag(connector)}) on connector {connector} : {error}", true, false, 1);
                                }
                                channel.ConnectorsStopedOnDeactivation.Remove(connector);
                            }
                        }
                    }

                    //Reset
                    channel.DeactivatedDuringCharging = false;


                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above ends the method here; result keeps the failures
                // collected so far, and commands that were not reached are not sent.
                PrintMessageToDebugSp($"(DisableStation) Exception in SetEnableSystem({channel.Name}[{connector}] -> {state}): " + ExceptionHelper.GetaAllMessages(ex), false, false, 1);
            }

            return result;
        }

        /// <summary>
        /// Builds a charging profile whose schedule has exactly one period carrying the given
        /// limit, so the whole schedule uses a single rate. Unit, minimum rate and duration are
        /// passed through unchanged, and a null duration leaves the schedule open-ended in OCPP
        /// terms.
        /// </summary>
        private CsChargingProfiles CreateCsChargingProfiles(
            int id, int level, CsChargingProfilesChargingProfilePurpose purpose, ChargingScheduleChargingRateUnit unit, double? minChargeRate, double limit
            , bool addStartSchedule = false
            , CsChargingProfilesChargingProfileKind profileKind = CsChargingProfilesChargingProfileKind.Absolute
            , int? duration = null
            )
        {

            var result = new CsChargingProfiles()
            {
                ChargingProfileId = id,
                ChargingProfilePurpose = purpose,
                StackLevel = level,
                ChargingProfileKind = profileKind,
                ChargingSchedule = new ChargingSchedule()
                {
                    Duration = duration,
                    ChargingRateUnit = unit,
                    MinChargingRate = minChargeRate,
                    ChargingSchedulePeriod = new List<ChargingSchedulePeriod>()
                    {
                        new ChargingSchedulePeriod()
                        {
                            Limit = limit,
                        },
                    }
                }
            };

            if (addStartSchedule)
            {
                // When requested, the schedule start is stamped with the current UTC time at
                // creation, not at the time the profile is sent.
                result.ChargingSchedule.StartSchedule = DateTime.UtcNow;
            }

            // A Recurring profile is always given Daily recurrence; other recurrency kinds cannot
            // be produced by this helper.
            if (profileKind == CsChargingProfilesChargingProfileKind.Recurring)
            {
                result.RecurrencyKind = CsChargingProfilesRecurrencyKind.Daily;
            }

            return result;
        }

        /// <summary>
        /// Looks up the connected charge point by the channel's StationId. It returns null when the
        /// station has no entry, and also when the lookup throws, because the exception is
        /// swallowed.
        /// </summary>
        private ChargePoint GetConnection(OCPPChannel channel)
        {
            ChargePoint result = null;
            // Locks the map object itself, which serializes this lookup with any other code that
            // locks the same object while changing it.
            lock (_mapSerialToWebsocketConnection)
            {
                try
                {
                    if (_mapSerialToWebsocketConnection.ContainsKey(channel.StationId))
                    {
                        result = _mapSerialToWebsocketConnection[channel.StationId];
                    }
                }
                catch { }
            }


            return result;
        }

        /// <summary>
        /// Derives the connector number from a shared-property name and returns -1 when it cannot
        /// be found or parsed. The main-system name is checked first because it also contains the
        /// plain connector marker and would otherwise go to the parsing branch.
        /// </summary>
        private int GetConnector(Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            int connector = -1;
            try
            {
                if (sharedProperty.Name.Contains("SpNameConnectorMainSystem"))
                {
                    connector = 0;
                }
                else if (sharedProperty.Name.Contains("SpNameConnector"))
                {
                    // Despite its name, length is the position where the marker starts. The text
                    // from there to the end of the name is kept, and the connector is the text
                    // between the first space and the first '#' after it.
                    int length = sharedProperty.Name.IndexOf("SpNameConnector");
                    string connectorString = sharedProperty.Name.Substring(length, sharedProperty.Name.Length - length);
                    int start = connectorString.IndexOf(" ") + 1;
                    int end = connectorString.IndexOf("#");
                    // Example: a name ending in "SpNameConnector 2#Status" gives start 16 and end
                    // 17, so "2" is parsed to 2. Without a space before the next '#', the
                    // substring or int.Parse throws, the exception is logged and -1 is returned.
                    connectorString = connectorString.Substring(start, end - start);
                    connector = int.Parse(connectorString);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Exception in the GetConnector(): " + ExceptionHelper.GetaAllMessages(ex), false, false, 1);
            }
            if (connector == -1)
            {
                PrintMessageToDebugSp("GetConnector() - connector not found for SP  " + sharedProperty.Name + " -> Return -1", false, true, 1);
            }
            return connector;
        }


        /// <summary>
        /// Finds the channel whose Name exactly equals the part of the shared-property name before
        /// the first '#'. The match is case-sensitive, the first match wins, and the result is null
        /// when no channel matches.
        /// </summary>
        private OCPPChannel GetStation(Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (sharedProperty == null)
            {
                return null;
            }
            OCPPChannel result = null;
            string[] names = sharedProperty.Name.Split(new[] { '#' });
            string channelName = names[0];

            foreach (var lConfig in this._Property_Channels.Values)
            {
                if (lConfig.Name.Equals(channelName))
                {
                    result = lConfig;
                    break;
                }
            }


            return result;
        }

        /// <summary>
        /// Resolves the meter registered for this shared property's SPID in meterMap. The result is
        /// null for a null property or an unregistered SPID.
        /// </summary>
        private OCPPMeter GetMeter(Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (sharedProperty == null)
            {
                return null;
            }
            OCPPMeter result = null;

            if (meterMap.ContainsKey(sharedProperty.SPID))
            {
                result = meterMap[sharedProperty.SPID];
            }
            return result;
        }
        /// <summary>
        /// Resolves the backend proxy configuration registered for this shared property's SPID in
        /// backendMap, with the same null results as the meter lookup.
        /// </summary>
        private OCPPProxyConfig GetBackend(Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (sharedProperty == null)
            {
                return null;
            }
            OCPPProxyConfig result = null;

            if (backendMap.ContainsKey(sharedProperty.SPID))
            {
                result = backendMap[sharedProperty.SPID];
            }
            return result;
        }

        /// <summary>
        /// Accepts either a boolean or an integer level. A boolean re-enables messages and sets
        /// Verbose, raising VerboseLevel to at least 1 when it turns on. A false value leaves
        /// VerboseLevel as it was.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                this._DisableMessages = false;
                this.Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (this.Verbose && this.VerboseLevel < 1)
                {
                    this.VerboseLevel = 1;
                }
            }
            else if(SydefenValueChecker.IsInteger(value))
            {
                int level = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                // Level -1 disables messages and changes nothing else. Any other negative level
                // re-enables messages but leaves Verbose and VerboseLevel untouched.
                this._DisableMessages = (level == -1); 

                if (level >= 0) 
                {   
                    if (level == 0)
                    {
                        this.Verbose = false;
                    }
                    else
                    {
                        this.Verbose = true;
                    }

                    // Levels of 0 and above are stored as given. The shared property is written
                    // back as a boolean, true for any level above 0, and only level 2 turns on the
                    // OCPP server's extended verbose debug output; levels 1 and 3 turn it off.
                    this.VerboseLevel = level;
                    int verboseLevel = SydefenValueConverter.ConvertToInt32(value).Value;
                    SetSp(sharedProperty, verboseLevel > 0, false, true);

                    _ocpp.ExtendedVerboseDebug = (verboseLevel == 2);
                }
            }
            
            if (!this.Verbose)
            {
                PrintMessageToDebugSp("Disable verbose debug output", false, false, 1);
            }
            else
            {
                PrintMessageToDebugSp($"Enable verbose debug output with level {VerboseLevel}", false, false, 1);
            }
        }

        /// <summary>
        /// The written value is ignored. The history is rebuilt from scratch with one entry per
        /// StationId of the channels used in the project, then persisted through
        /// RuntimeValuesStore. Stations known only from earlier runs are dropped.
        /// </summary>
        private void SPHandler_CleanKnownStationsHistory(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            KnownStationsHistory.Clear();

            foreach (var lConfig in _Property_Channels.Values)
            {
                if (lConfig.UseInProject)
                {
                    if (KnownStationsHistory.ContainsKey(lConfig.StationId))
                    {
                        // When two project channels share a StationId, the channel visited last
                        // decides the stored name.
                        KnownStationsHistory[lConfig.StationId] = lConfig.Name;
                    }
                    else
                    {
                        KnownStationsHistory.Add(lConfig.StationId, lConfig.Name);
                    }
                }
            }

            RuntimeValuesStore("KnownStationsHistory");
        }

        /// <summary>
        /// A true value mails only the current month's transaction log and runs on the calling
        /// thread. False or a non-boolean value mails all logs and then the summary files on a
        /// background task, so this handler returns before that mailing is done.
        /// </summary>
        private void SPHandler_SendAllOrMonthToDateLogsToAdmin(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            bool result = false;
            // The value is echoed back to the shared property before it is checked, including
            // non-boolean values.
            SetSp(sharedProperty, value, false, true);

            if (SydefenValueChecker.IsBoolean(value))
            {
                result = SydefenValueConverter.ConvertToBooleanDotNetType(value);        
            }

            if (result)
            {
                _mailer?.SendTransactionLog(DateTime.Now.Year, new List<int>() { DateTime.Now.Month }, true, false);
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    _mailer?.SendTransactionLog(-1, null, true, false);
                    // Create month sumarize here, we need it is email, will be overwritten if exsits except for the current month ... so there is no file for current month from last month in here... hopefully :)
                    SortedDictionary<int, List<int>> lMonths = new SortedDictionary<int, List<int>>();
                 
                    // Station IDs are read once and reused for every month's summary.
                    var stationIds = _DB.GetStationIds();

                    // Walks every month from the loop's first year up to the current month,
                    // stopping early in the current year. Only months for which
                    // CreateSumarizeFiles reports success are collected, and years with no
                    // successful month are left out of the dictionary.
                    for (int lYear = 2020; lYear <= DateTime.Now.Year; lYear++)
                    {
                        var lLocalMonth = new List<int>();
                        for (int lMonth = 1; lMonth <= 12; lMonth++)
                        {
                            if (lYear == DateTime.Now.Year)
                            {
                                if (lMonth > DateTime.Now.Month)
                                {
                                    break;
                                }
                            }
                            if (CreateSumarizeFiles(lYear, lMonth, false, stationIds))
                            {
                                lLocalMonth.Add(lMonth);
                            }
                        }

                        if (lLocalMonth.Count > 0)
                        {
                            lMonths.Add(lYear, lLocalMonth);
                        }
                    }
                    // The sorted dictionary maps each year to its successful months, and the
                    // mailer sends those summaries; with _mailer null, nothing is sent.
                    _mailer?.SendSummaryFiles(lMonths, true, true, true, true);
                });
            }
        }

        /// <summary>
        /// A boolean value selects compression, and any other value leaves it off; all config files
        /// are always attached. Summary files are created for each month of the last period and
        /// then mailed.
        /// </summary>
        private void SPHandler_SendLastPeriodLogs(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            bool attachAllConfigFiles = true;
            bool compress = false;

            SetSp(sharedProperty, value, false, true);

            if (SydefenValueChecker.IsBoolean(value))
            {
                compress = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }

            List<int> months = GetLastPeriodMonths();
            int lastPeriodYear;

            // The period counts as last year's when its month list contains December. For example,
            // months 11 and 12 use the previous year, while 3 and 4 use the current year.
            if (!months.Contains(12))
            {
                lastPeriodYear = DateTime.Now.Year;
            }
            else 
            {
                lastPeriodYear = DateTime.Now.AddYears(-1).Year;
            }
            
            foreach (var lMonth in months)
            {
                // A failed summary is logged, and the monthly mail is still sent afterwards for
                // all months of the period.
                if (!CreateSumarizeFiles(lastPeriodYear, lMonth, false))
                {
                    PrintMessageToDebugSp($"(SumarizeFiles) Error creating summary files for {lMonth}/{lastPeriodYear}.", true, false, 1);
                }
            }
            SendMonthlySummarys(months, lastPeriodYear, attachAllConfigFiles, compress);
        }

        /// <summary>
        /// Ignored until initialization is done, and only string values are handled. The value is
        /// echoed to the shared property before it is validated, so an invalid IP is still shown
        /// there.
        /// </summary>
        private void SPHandler_LocalIp(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (!initDone)
            {
                return;
            }
            if (SydefenValueChecker.IsString(value))
            {
                SetSp(sharedProperty, value, false, true);

                string localIp = (string)SydefenValueConverter.ConvertToStringDotNetType(value);

                if (IPAddress.TryParse(localIp, out var ip))
                {
                    // The comparison is on the text, so a different spelling of the same address
                    // also counts as a change. An unchanged IP causes no action.
                    if (!_LocalIp.Equals(localIp))
                    {
                        PrintMessageToDebugSp("IP changed from " + _LocalIp + " to " + localIp + ". ReInit required.", true, false, 1);
                        _LocalIp = localIp;
                        _Property_Connection.LocalIp = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                        ConfigValuesStore("Connection", _Property_Connection);

                        // With the driver active, the OCPP stack is torn down on this thread and
                        // then re-initialized on a background task. With the driver inactive, only
                        // the new IP is stored for the next start.
                        if (DriverActivated)
                        {
                            CleanUp();
                            Task.Factory.StartNew(() => InitOCPP());
                        }
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Invalid IP given: " + localIp, true, false, 1);
                }
            }
        }
        /// <summary>
        /// Acts only when the boolean differs from the stored setting. Enabling calls InitMailer,
        /// and disabling unsubscribes the debug handler, closes the mailer and nulls it, so
        /// null-conditional mailer calls elsewhere become no-ops. The new setting is persisted.
        /// </summary>
        private void SPHandler_MailerActive(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                SetSp(sharedProperty, value, false, true);

                bool enableMailer = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (!_Property_EnableMailer.Equals(enableMailer))
                {
                    _Property_EnableMailer = enableMailer;

                    if (_Property_EnableMailer)
                    {
                        InitMailer();
                    }
                    else if (_mailer != null)
                    {
                        _mailer.OnDebug -= _mailer_OnDebug;
                        _mailer.Close();
                        _mailer = null;
                    }

                    PrintMessageToDebugSp($"MailerActive={_Property_EnableMailer}.", false, false, 1);
                    ConfigValuesStore("EnableMailer", _Property_EnableMailer);
                }
            }
        }

        /// <summary>
        /// Updates and persists the send-to-users-on-suspend flag only when the boolean differs
        /// from the current setting. It is stored under the "SendMailOnEvSuspend" key, and
        /// non-boolean values are ignored.
        /// </summary>
        private void SPHandler_SendMailsToUserOnSuspend(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                SetSp(sharedProperty, value, false, true);

                bool OnSuspend = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                if (!_Property_SendMailsConfiguration.SendToUsersOnSuspend.Equals(OnSuspend))
                {
                    _Property_SendMailsConfiguration.SendToUsersOnSuspend = OnSuspend;
                    PrintMessageToDebugSp($"(Mail) SendMailsToUserOnEvSuspend={_Property_SendMailsConfiguration.SendToUsersOnSuspend}.", false, false, 1);
                    ConfigValuesStore("SendMailOnEvSuspend", _Property_SendMailsConfiguration.SendToUsersOnSuspend);
                }
            }
        }
    }
}

#endregion


    
    

    #endregion
