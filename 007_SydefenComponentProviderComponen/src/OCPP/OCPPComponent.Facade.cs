/*
 * Helpers for the OCPP component that clear published values, classify connector states and
 * translate charge point reports into Sps and charge station bridge entries. Status checks read
 * the last state recorded per connector on the OCPPChannel, and measurement helpers read and write
 * measurements stored on the same channel. Outgoing values always take two paths: UpdateSp or
 * UpdateMeassurementSp for Sps, and SendDataToChargePointBridge for the bridge. PatchOverallPower
 * sums phase values already stored on the channel, so its result only reflects per-phase updates
 * made before it is called. GetUser resolves an id tag through the shared IdTags dictionary.
 */
using System;
using System.Collections.Generic;
using Sydefen.Utils;
using Sydefen.Definitions.Utils;
using Sydefen.Component.Definitions;
using Sydefen.DataPackets;
using Sydefen.ComponentModel.Facade;

using Sydefen.Definitions.GlobalConfiguration;
using Sydefen.Definitions.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using System.Globalization;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Xml.Serialization.Configuration;
using System.Runtime.Serialization.Json;
using Sydefen.ComponentUtils.OCPP;
using Newtonsoft.Json.Converters;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.ComponentProvider.Components.DHT;
using Sydefen.ComponentUtils.OCPP.V16.PaymentExtension;
using System.Xml.Serialization.Advanced;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        #region Helper

        /// <summary>
        /// Sets current (A) and active power (W) to "0" for L1, L2, L3 and N at both the Outlet and
        /// EV locations, refreshes DLM data, then clears six meter reading detail keys on the
        /// bridge. Each location has its own try, so an exception while updating Outlet still lets
        /// EV be reset, but it skips the remaining phases of that location. With setNull true (the
        /// default) the bridge receives null; with false it receives a boxed integer 0.
        /// </summary>
        private void ResetMeassurementValues(OCPPChannel station, int connectorId, bool setNull = true)
        {
            // The Outlet and EV locations are both reset so that neither keeps a stale reading.
            List<SampledValueLocation> toUpdate = new List<SampledValueLocation>();
            toUpdate.Add(SampledValueLocation.Outlet);
            toUpdate.Add(SampledValueLocation.EV);

            foreach (var loc in toUpdate)
            {
                try
                {
                    UpdateMeassurementSp(station, connectorId, SampledValuePhase.L1, SampledValueMeasurand.Current_Import, "0", SampledValueUnit.A, loc);
                    UpdateMeassurementSp(station, connectorId, SampledValuePhase.L2, SampledValueMeasurand.Current_Import, "0", SampledValueUnit.A, loc);
                    UpdateMeassurementSp(station, connectorId, SampledValuePhase.L3, SampledValueMeasurand.Current_Import, "0", SampledValueUnit.A, loc);
                    UpdateMeassurementSp(station, connectorId, SampledValuePhase.L1, SampledValueMeasurand.Power_Active_Import, "0", SampledValueUnit.W, loc);
                    UpdateMeassurementSp(station, connectorId, SampledValuePhase.L2, SampledValueMeasurand.Power_Active_Import, "0", SampledValueUnit.W, loc);
                    UpdateMeassurementSp(station, connectorId, SampledValuePhase.L3, SampledValueMeasurand.Power_Active_Import, "0", SampledValueUnit.W, loc);
                    UpdateMeassurementSp(station, connectorId, SampledValuePhase.N, SampledValueMeasurand.Current_Import, "0", SampledValueUnit.A, loc);
                    UpdateMeassurementSp(station, connectorId, SampledValuePhase.N, SampledValueMeasurand.Power_Active_Import, "0", SampledValueUnit.W, loc);
                }
                catch (Exception e)
                {
                    PrintMessageToDebugSp(string.Format("Exception in ResetMeassurementValues() processing location {0}: ", loc) + ExceptionHelper.GetaAllMessages(e));
                }
            }

            // This call sits outside both try blocks, so an exception thrown here reaches the
            // caller and the bridge updates below are not sent.
            UpdateDlmData(station);

            try
            {
                // Starts as a boxed int 0, not a string, so with setNull false the bridge gets a
                // numeric zero rather than the "0" text used for the Sps above.
                object value = 0;
                if (setNull)
                {
                    value = null;
                }


                SendDataToChargePointBridge(station, connectorId, ChargeStationBridgeDataKeys.MeterReadingDetailL1, value);
                SendDataToChargePointBridge(station, connectorId, ChargeStationBridgeDataKeys.MeterReadingDetailL2, value);
                SendDataToChargePointBridge(station, connectorId, ChargeStationBridgeDataKeys.MeterReadingDetailL3, value);
                SendDataToChargePointBridge(station, connectorId, ChargeStationBridgeDataKeys.MeterReadingDetail, value);
                SendDataToChargePointBridge(station, connectorId, ChargeStationBridgeDataKeys.MeterReadingDetailPower, value);
                SendDataToChargePointBridge(station, connectorId, ChargeStationBridgeDataKeys.MeterReadingDetailCurrent, value);
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("Exception in ResetMeassurementValues() processing SendDataToChargePointBridge: " + ExceptionHelper.GetaAllMessages(e));
            }
        }

        /// <summary>
        /// Compares the connector's last recorded state, stored as an int, with the enum value cast
        /// to int. A negative last state is treated as "no state known" and always yields false,
        /// whichever state is asked for.
        /// </summary>
        private bool ConnectorIsInState(OCPPChannel station, int connector, StatusNotificationRequestStatus stateToCheck)
        {
            bool isInState = false;


            int lastState = station.GetLastState(connector);
            if (lastState >= 0)
            {
                try
                {
                    if (lastState == (int)stateToCheck)
                    {
                        isInState = true;
                    }
                }
                catch
                {

                }
            }

            return isInState;
        }

        /// <summary>
        /// Returns true as soon as any connector, including connector 0, has the given last state;
        /// false if none does.
        /// </summary>
        private bool AtLeastOneConnectorIsInState(OCPPChannel station, StatusNotificationRequestStatus stateToCheck)
        {
            bool isInState = false;
            // The bound is inclusive, so NumberOfConenctors + 1 entries are checked: connector 0
            // (the charge point as a whole in OCPP 1.6) plus each physical connector.
            for (int connector = 0; connector <= station.NumberOfConenctors; connector++)
            {
                if (ConnectorIsInState(station, connector, stateToCheck))
                {
                    isInState = true;
                    break;
                }
            }

            return isInState;
        }

        /// <summary>
        /// Counts Charging, SuspendedEV and Finishing as a charge state, so a car that has paused
        /// charging still counts. SuspendedEVSE is not included, so a connector paused by the
        /// station reads as not in a charge state.
        /// </summary>
        private bool ConnectorIsInChargeState(OCPPChannel station, int connector)
        {
            bool charging = ConnectorIsInState(station, connector, StatusNotificationRequestStatus.Charging);
            bool suspendedEV = ConnectorIsInState(station, connector, StatusNotificationRequestStatus.SuspendedEV);
            bool finishing = ConnectorIsInState(station, connector, StatusNotificationRequestStatus.Finishing);
            return charging || suspendedEV || finishing;
        }

        /// <summary>
        /// Same inclusive 0..NumberOfConenctors scan as AtLeastOneConnectorIsInState, with the
        /// broader charge state test; it stops at the first match.
        /// </summary>
        private bool AtLeastOneConnectorIsInChargeState(OCPPChannel station)
        {
            bool isInState = false;
            for (int connector = 0; connector <= station.NumberOfConenctors; connector++)
            {
                if (ConnectorIsInChargeState(station, connector))
                {
                    isInState = true;
                    break;
                }
            }

            return isInState;
        }

        /// <summary>
        /// Narrower than ConnectorIsInChargeState: SuspendedEV is left out, so only Charging and
        /// Finishing count as actual charging.
        /// </summary>
        private bool ConnectorIsActuallyCharging(OCPPChannel station, int connector)
        {
            bool charging = ConnectorIsInState(station, connector, StatusNotificationRequestStatus.Charging);
            bool finishing = ConnectorIsInState(station, connector, StatusNotificationRequestStatus.Finishing);

            return charging || finishing;
        }

        /// <summary>
        /// Allowed only if the connector is not in Charging and the channel has no transaction data
        /// for it. For example, a connector in SuspendedEV with no open transaction returns true,
        /// while one in Available with an open transaction returns false.
        /// </summary>
        private bool EnergyMeterChangeAllowed(OCPPChannel channel, int connector)
        {
            //no change while charging
            bool charging = ConnectorIsInState(channel, connector, StatusNotificationRequestStatus.Charging);
            //no change when transaction is running => additional security
            bool transAcrive = channel.GetTransactionDataByConnector(connector) != null;
            // Either condition alone blocks the change.
            bool notAllowed = charging || transAcrive;
            return !notAllowed;
        }

        /// <summary>
        /// Publishes identity data from a BootNotification to Sps, the channel and the bridge, and
        /// triggers station initialization when the extended settings wait for the boot request.
        /// All steps share one try, so an exception in an early Sp update skips initialization and
        /// the bridge updates.
        /// </summary>
        private void HandleRequestBootNotification(BootNotificationRequest request, OCPPChannel station, Sydefen.ComponentUtils.OCPP.ChargePoint connection)
        {
            try
            {
                UpdateSp(station, HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixFwVersion"), request.FirmwareVersion, true);
                UpdateSp(station, HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixMeterType"), request.MeterType, true);
                UpdateSp(station, HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixModel"), request.ChargePointModel, true);
                UpdateSp(station, HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixVendor"), request.ChargePointVendor, true);
                // The serial prefers ChargePointSerialNumber and falls back to
                // ChargeBoxSerialNumber only when the first is null; an empty string is still used
                // as is.
                UpdateSp(station, HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixSerial"), request.ChargePointSerialNumber != null ? request.ChargePointSerialNumber : request.ChargeBoxSerialNumber, true);

                // When WaitForBootReqest is set, the station is initialized here, once the charge
                // point has identified itself.
                if (station.ExtendedSettingsToUse.WaitForBootReqest)
                {
                    InitializeStation(connection, true);
                }


                // Same fallback as the Sp update above, repeated so the channel and the bridge get
                // the same serial.
                string serial = request.ChargePointSerialNumber != null ? request.ChargePointSerialNumber : request.ChargeBoxSerialNumber;
                station.ValueChanged("Firmware", request.FirmwareVersion, 0);
                station.ValueChanged("Serial", serial, 0);
                // Firmware and serial belong to the whole station, so they are sent with the
                // connector-independent identifier rather than a connector number.
                SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.Firmware, request.FirmwareVersion);
                SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.SerialNumber, serial);
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("(HandleRequest) Exception in HandleRequestBootNotification(): " + ExceptionHelper.GetaAllMessages(e));
            }
        }

        /// <summary>
        /// Maps an id tag to a display name. Null or empty input returns "". Otherwise the tag is
        /// uppercased and the lookup uses that form; if IdTags is null or has no entry, the
        /// uppercased tag itself is returned. Example: "ab12" gives "AB12" unless IdTags holds key
        /// "AB12", in which case that entry's Name is returned.
        /// </summary>
        private string GetUser(string idTag)
        {
            string user = "";
            if (!string.IsNullOrEmpty(idTag))
            {
                idTag = idTag.ToUpper();
                user = idTag;

                if (IdTags != null)
                {
                    if (IdTags.ContainsKey(idTag))
                    {
                        user = IdTags[idTag].Name;
                    }
                }
            }

            return user;
        }


        /// <summary>
        /// Some deevices dont return the complete power (like P456). Instead they return a combined value. This method corrects it.
        /// </summary>
        private void PatchOverallPower(OCPPChannel channel, int connectorId, SampledValueMeasurand measurant, SampledValueLocation location = SampledValueLocation.Outlet)
        {
            // Only runs when CombinePhasePower is set; otherwise the stored N value stays as is.
            // Any exception is logged and swallowed.
            try
            {
                if (channel.ExtendedSettingsToUse.CombinePhasePower)
                {
                    // The N value is read without passing location, so it comes from the default
                    // Outlet location even when another location is given; it is the fallback if
                    // no phase value is usable.
                    object accumValue = GetMeterValue(channel, connectorId, SampledValuePhase.N, measurant);
                    double accumedPowerValue = 0;
                    bool valueAccumed = false;


                    // Each phase counts only if GetMeterValue returned a double, which means it
                    // could be converted. Null or unconvertible values are skipped, and a phase
                    // can be missing without blocking the sum. Example: L1 = 1000, L2 missing, L3
                    // = 2000.5 gives 3000.5.
                    object subValue = GetMeterValue(channel, connectorId, SampledValuePhase.L1, measurant, location);
                    if ((subValue != null) && (subValue.GetType() == typeof(double)))
                    {
                        valueAccumed = true;
                        accumedPowerValue += (double)subValue;
                    }
                    subValue = GetMeterValue(channel, connectorId, SampledValuePhase.L2, measurant, location);
                    if ((subValue != null) && (subValue.GetType() == typeof(double)))
                    {
                        valueAccumed = true;
                        accumedPowerValue += (double)subValue;
                    }
                    subValue = GetMeterValue(channel, connectorId, SampledValuePhase.L3, measurant, location);
                    if ((subValue != null) && (subValue.GetType() == typeof(double)))
                    {
                        valueAccumed = true;
                        accumedPowerValue += (double)subValue;
                    }
                    // If at least one phase was usable, the phase sum replaces the stored N value;
                    // otherwise the N value read above is kept.
                    if (valueAccumed)
                    {
                        accumValue = accumedPowerValue;
                    }

                    // Stays null when there is no usable number, and that null is written to the N
                    // Sp, which clears it.
                    string newOverallPower = null;
                    if (accumValue != null)
                    {
                        if (accumValue.GetType() == typeof(double))
                        {
                            // Formatted with en-US so the decimal separator is a dot, e.g. 3000.5
                            // becomes "3000.5" whatever the host culture.
                            newOverallPower = ((double)accumValue).ToString(CultureInfo.GetCultureInfo("en-US"));
                        }
                    }
                    // The unit passed here is W, whatever measurand is being combined.
                    UpdateMeassurementSp(channel, connectorId, SampledValuePhase.N, measurant, newOverallPower, SampledValueUnit.W, location);
                }
            }
            catch (Exception e)
            {
                PrintMessageToDebugSp("(HandleRequest) Exception in PatchOverallPower(): " + ExceptionHelper.GetaAllMessages(e));
            }
        }

        /// <summary>
        /// Reads the stored measurement, with phase, measurand and location cast to int indices,
        /// and tries to convert it to a double using en-US parsing, so "12.5" becomes 12.5. If
        /// conversion throws, the original object is returned unchanged (e.g. a non-numeric
        /// string), and null passes through. Callers therefore check for a double before using the
        /// result as a number.
        /// </summary>
        private object GetMeterValue(OCPPChannel channel, int connectorId, SampledValuePhase phase, SampledValueMeasurand measurant, SampledValueLocation location = SampledValueLocation.Outlet)
        {
            object value = channel.GetMeassurement(connectorId, (int)phase, (int)measurant, (int)location);
            if (value != null)
            {
                try
                {
                    value = Convert.ToDouble(value, new CultureInfo("en-US"));
                }
                catch
                {
                    ;
                }
            }
            return value;
        }

        /// <summary>
        /// Maps a status to a plug state number: Available gives 0, Preparing gives 5, and Charging
        /// and SuspendedEV both give 7. Every other status, including SuspendedEVSE through the
        /// default branch, gives null.
        /// </summary>
        private Nullable<int> GetPlugState(StatusNotificationRequestStatus status)
        {
            switch (status)
            {
                case StatusNotificationRequestStatus.Available:
                    return 0;
                case StatusNotificationRequestStatus.Preparing:
                    return 5;
                case StatusNotificationRequestStatus.Unavailable:
                    return null;
                case StatusNotificationRequestStatus.Reserved:
                    return null;
                case StatusNotificationRequestStatus.Charging:
                    return 7;
                case StatusNotificationRequestStatus.Faulted:
                    return null;
                case StatusNotificationRequestStatus.Finishing:
                    return null;
                case StatusNotificationRequestStatus.SuspendedEV:
                    return 7;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps a status to a status number. The mapping is not one-to-one: Unavailable and Faulted
        /// both give 4, and SuspendedEV and SuspendedEVSE both give 5, so the original status
        /// cannot be recovered from the number. Unhandled values give -1.
        /// </summary>
        private int GetStatusNumber(StatusNotificationRequestStatus status)
        {
            switch (status)
            {
                case StatusNotificationRequestStatus.Available:
                    return 2;
                case StatusNotificationRequestStatus.Preparing:
                    return 0;
                case StatusNotificationRequestStatus.Unavailable:
                    return 4;
                case StatusNotificationRequestStatus.Reserved:
                    return 9;
                case StatusNotificationRequestStatus.Charging:
                    return 3;
                case StatusNotificationRequestStatus.Faulted:
                    return 4;
                case StatusNotificationRequestStatus.Finishing:
                    return 1;
                case StatusNotificationRequestStatus.SuspendedEV:
                    return 5;
                case StatusNotificationRequestStatus.SuspendedEVSE:
                    return 5;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Clears published state for a channel by writing null to its Sps and bridge keys.
        /// Connection and heartbeat values are always cleared; with all set, the identity values
        /// filled by HandleRequestBootNotification are cleared as well. Per-connector status,
        /// transaction and meter values are always cleared.
        /// </summary>
        private void ResetSps(OCPPChannel channel, bool all)
        {
            UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixConnected"), null, true);
            SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.IsConnectedToBackend, null);
            SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.HeartbeatInterval, null);
            UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixBackendConnected"), null, true);


            // The identity values here are the ones HandleRequestBootNotification writes, so
            // clearing them means they stay null until the next boot notification arrives.
            if (all)
            {
                UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixFwVersion"), null, true);
                UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixMeterType"), null, true);
                UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixVendor"), null, true);
                UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixModel"), null, true);
                UpdateSp(channel, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixSerial"), null, true);
                SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.Firmware, null);
                SendDataToChargePointBridge(channel, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.SerialNumber, null);
            }

            // Inclusive loop, so connector 0 gets its status Sps and bridge status keys cleared
            // like each physical connector.
            for (int i = 0; i <= channel.NumberOfConenctors; i++)
            {
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatus"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusNumber"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusNumberOcpp"), null, true);

                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCode"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorInfo"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusVendorErrorCode"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusVendorId"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusChargingCombined"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusAvailable"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusCharging"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusFaulted"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusFinishing"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusPreparing"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusReserved"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusSuspendedEV"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusSuspendedEVSE"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusUnavailable"), null, true);

                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusPlugState"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusPlugStateConnectedAndClosed"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusPlugStateNotConnected"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeConnectorLockFailure"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "EVCommunicationError"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeGroundFailure"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeHighTemperature"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeInternalError"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeLocalListConflict"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeNoError"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeOtherError"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeOverCurrentFailure"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeOverVoltage"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodePowerMeterFailure"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodePowerSwitchFailure"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeReaderFailure"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeResetFailure"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeUnderVoltage"), null, true);
                UpdateSp(channel, HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, i, "SpNameSuffixStatusErrorCodeWeakSignal"), null, true);
                SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.Status, null);
                SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.StatusErrorCode, null);
                SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.StatusNr, null);
                SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.StatusPlun, null);
                SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.StatusPluggedInOutlet, null);
                SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.StatusPluggedInEV, null);
                SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.ChargingSince, null);
                SendDataToChargePointBridge(channel, i, ChargeStationBridgeDataKeys.ChargingLastDuration, null);
            }

            // A second pass over the same inclusive range handles transactions and meter values.
            for (int conn = 0; conn <= channel.NumberOfConenctors; conn++)
            {
                // Connector 0 is skipped for transaction Sps and locker usage duration; only
                // physical connectors 1..NumberOfConenctors have them cleared.
                if (conn > 0)
                {
                    ResetTransactionSps(channel, conn);
                    SendDataToChargePointBridge(channel, conn, ChargeStationBridgeDataKeys.DurationSinceLastLockerUsage, null);
                }

                //reset values per connector
                foreach (string phase in Enum.GetNames(typeof(SampledValuePhase)))
                {
                    foreach (string measurand in Enum.GetNames(typeof(SampledValueMeasurand)))
                    {
                        UpdateSp(channel, HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, conn, phase, measurand), null, true);
                    }
                }
            }

        }


        #endregion
    }

}
