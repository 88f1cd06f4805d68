/*
 * Processes an OCPP 1.6 StatusNotification from a charge point and fans the connector's new status
 * and error code out to shared properties, the charge station bridge, DLM data, mails and
 * station-wide counters. The whole handler runs under MeterValueLock. It reads the connector's
 * stored state from the channel before overwriting it, and it uses that old state plus the change
 * flag returned by the status-text UpdateSp to decide which one-off actions fire. Those actions
 * include raising current limits while a connector is preparing and restoring them once charging
 * starts, tracking available and charging connectors, mailing on error changes or EV suspension,
 * and starting a delayed charge power plot when a connector enters or leaves the
 * Charging/Finishing group. Any exception is logged to the debug property, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.HGS;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP;

public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
{
    /// <summary>
    /// Records which current limits were saved before being raised during preparation, keyed
    /// "{StationId}_{connectorId}", with 0 standing for the station-wide limit. Add returning true
    /// makes the save happen once per key, and Remove returning true makes the restore happen once;
    /// the set is shared by all stations, which is why every key carries the station id.
    /// </summary>
    private readonly HashSet<string> _currentsRaisedOnPreparation = new HashSet<string>();

    /// <summary>
    /// Handles one StatusNotification for connection.channel. Order matters here: the old state is
    /// read before SetLastState, previous error values are fetched before the ValueChanged checks,
    /// and stateHasChanged from the first status UpdateSp gates most later steps, so moving these
    /// lines changes which side effects run.
    /// </summary>
    private void HandleRequestStatusNotification(ComponentUtils.OCPP.V16.Core.StatusNotificationRequest request, ComponentUtils.OCPP.ChargePoint connection)
    {
        // Serializes this handler with any other code locking MeterValueLock, covering the
        // station's last state, DLM data and _currentsRaisedOnPreparation; the lock is held for
        // the whole method, including mails and SetMaxCurrent_CheckRamp calls.
        lock (MeterValueLock)
        {
            try
            {
                var station = connection.channel;

                //To determine, whether there was a state change...
                ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus? oldStatus = null;
                // A negative value from GetLastState is treated as "no stored state", so oldStatus
                // stays null; that null later blocks the suspend handling and the zero charge
                // power point after a restart.
                int lastState = station.GetLastState(request.ConnectorId);
                try
                {
                    if (lastState >= 0) oldStatus = (ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus)lastState;
                }
                catch { }

                // A missing old state is only logged; processing continues with oldStatus null.
                if (!oldStatus.HasValue) PrintMessageToDebugSp(GetDebugHeader(connection, request.ConnectorId) + " (HandleRequest) Last state not found.");
                // The new state is stored right after the old one was read, so a repeated
                // identical notification later sees its own status as the previous one.
                station.SetLastState(request.ConnectorId, (int) request.Status);

                //... handle error code and error information
                bool errorHasChanged = false;
                // Both previous values are fetched before the ValueChanged checks below; keys
                // follow "Error_Con{n}" and "VendorError_Con{n}", e.g. "Error_Con2" for connector
                // 2.
                object prevErrorCode = station.GetLastValue(string.Format("{0}_Con{1}", "Error", request.ConnectorId));
                object prevVendorErrorCode = station.GetLastValue(string.Format("{0}_Con{1}", "VendorError", request.ConnectorId));
                if (station.ValueChanged(string.Format("{0}_Con{1}", "Error", request.ConnectorId), request.ErrorCode, 0))
                {
                    // A change counts only if an earlier error code was stored or the new code is
                    // not NoError; e.g. the first NoError report for a connector with nothing
                    // stored leaves errorHasChanged false, so no mail goes out for an initial
                    // healthy state.
                    if (prevErrorCode != null || request.ErrorCode != ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.NoError) errorHasChanged = true;
                }
                if (station.ValueChanged(string.Format("{0}_Con{1}", "VendorError", request.ConnectorId), request.VendorErrorCode, 0))
                {
                    if (prevErrorCode != null || !string.IsNullOrEmpty(request.VendorErrorCode)) errorHasChanged = true;
                }
                
                // The service mail is sent only when this setting is on, and the ?. skips it when
                // _mailer is null; its body carries both the OCPP error code and the vendor code.
                if (errorHasChanged && _Property_SendMailsConfiguration.SendSummaryToService_StationErrors)
                {
                    _mailer?.SendMail(_Property_SendMailsConfiguration.MailAddresses_Service,
                        "Error state changed for station " + station.Name + " (" + station.StationId + ")",
                        string.Format("New error code for Station {0} ({1}) is: {2}\r\nVendor specific code: {3}", station.Name, station.StationId, request.ErrorCode, request.VendorErrorCode));
                }

                // Property names are built from channel name, connector id and a suffix key. The
                // bool returned here is kept as stateHasChanged and drives the debug line, the
                // calendar flag reset, the forced DLM refresh, measurement reset, suspend
                // handling, plot generation and transaction reset further down.
                bool stateHasChanged = UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatus"), request.Status.ToString());
                if (stateHasChanged) PrintMessageToDebugSp(string.Format("{0} (HandleRequest) HandleRequestStatusNotification() - state changed to <{1}>", GetDebugHeader(station, request.ConnectorId), request.Status));
                
                // The same status is published three ways: as text above, as the number from
                // GetStatusNumber here, and as the raw OCPP enum value cast to int below.
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusNumber"), GetStatusNumber(request.Status));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusNumberOcpp"), (int)request.Status);

                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCode"), request.ErrorCode.ToString());
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorInfo"), request.Info);
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusVendorErrorCode"), request.VendorErrorCode);
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusVendorId"), request.VendorId);
                
                // One boolean property per status lets consumers bind to a single flag; each is
                // true only when request.Status equals that status, so at most one of them is true
                // per notification.
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusAvailable"), request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Available));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusCharging"), request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusFaulted"), request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Faulted));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusFinishing"), request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Finishing));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusPreparing"), request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Preparing));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusReserved"), request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Reserved));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusSuspendedEV"), request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.SuspendedEV));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusSuspendedEVSE"), request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.SuspendedEVSE));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusUnavailable"), request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Unavailable));
                // ChargingCombined comes from ConnectorIsInChargeState for this connector rather
                // than from a single status comparison.
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusChargingCombined"), ConnectorIsInChargeState(station, request.ConnectorId));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusPlugState"), GetPlugState(request.Status));
                // Both plug-state flags compare the GetPlugState number with 0 and 7 respectively;
                // any other plug-state value leaves both false.
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusPlugStateNotConnected"), GetPlugState(request.Status) == 0);
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusPlugStateConnectedAndClosed"), GetPlugState(request.Status) == 7);
                // One flag per OCPP error code, each true only when request.ErrorCode equals that
                // code, so a NoError report sets only the NoError flag among these.
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeConnectorLockFailure"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.ConnectorLockFailure));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "EVCommunicationError"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.EVCommunicationError));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeGroundFailure"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.GroundFailure));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeHighTemperature"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.HighTemperature));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeInternalError"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.InternalError));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeLocalListConflict"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.LocalListConflict));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeNoError"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.NoError));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeOtherError"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.OtherError));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeOverCurrentFailure"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.OverCurrentFailure));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeOverVoltage"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.OverVoltage));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodePowerMeterFailure"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.PowerMeterFailure));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodePowerSwitchFailure"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.PowerSwitchFailure));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeReaderFailure"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.ReaderFailure));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeResetFailure"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.ResetFailure));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeUnderVoltage"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.UnderVoltage));
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, request.ConnectorId, "SpNameSuffixStatusErrorCodeWeakSignal"), request.ErrorCode.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestErrorCode.WeakSignal));

                // The bridge gets status as number, raw enum and text, error code as int and text,
                // the vendor code and the Available and Charging booleans, all keyed by connector.
                SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.Status, GetStatusNumber(request.Status));
                SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.RawStatus, request.Status);
                SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.RawStatusText, request.Status.ToString());
                SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.ErrorCode, (int)request.ErrorCode);
                SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.ErrorCodeText, request.ErrorCode.ToString());
                SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.VendorErrorCodeText, request.VendorErrorCode);
                SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.StatusIsAvailable, request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Available));
                SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.StatusIsCharging, request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging));

                // Only a transition into Available clears the disabled-by-calendar flag; a
                // repeated Available notification leaves it alone.
                if (stateHasChanged && request.Status == ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Available)
                {
                    //After becoming available again, reset the disabled-by calendar flag
                    station.SetDisabledByCalendar(request.ConnectorId, false);
                }

                DLMStationData dlmData;
                // DLM data is kept per connector in station.DlmData, and connector 0's entry
                // receives station-wide values; without an entry for this connector the whole DLM
                // step is skipped and logged.
                if (station.DlmData.ContainsKey(request.ConnectorId))
                {
                    dlmData = station.DlmData[request.ConnectorId];
                    // Command is reset to Undefined on every notification and raised to
                    // PerformanceRefresh only for Charging, and Parameter is cleared, so a command
                    // set by an earlier call, such as ChargingSuspendedByEv with its transaction,
                    // does not carry over.
                    dlmData.Command = DLMStationData.DlmDataCommand.Undefined;
                    if (request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging))
                        dlmData.Command = DLMStationData.DlmDataCommand.PerformanceRefresh;
                    dlmData.Parameter = null;
                    dlmData.IsAvailable = ConnectorIsInState(station, request.ConnectorId, ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Available);
                    bool atLeastOneConnectorIsInChargeState = AtLeastOneConnectorIsInChargeState(station);

                    // For connector 0, IsCharging summarizes all connectors; for a real connector
                    // it reflects that connector, and connector 0's entry is updated and published
                    // as well so the station-wide DLM view follows any connector's change.
                    if (request.ConnectorId == 0)
                    {
                        dlmData.IsCharging = atLeastOneConnectorIsInChargeState;
                        dlmData.JustSwithcedToRealChargeState = stateHasChanged && request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging);
                    }
                    else
                    {
                        dlmData.IsCharging = ConnectorIsInChargeState(station, request.ConnectorId);
                        dlmData.JustSwithcedToRealChargeState = stateHasChanged && request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging);

                        if (station.DlmData.ContainsKey(0))
                        {
                            var da0 = station.DlmData[0];
                            da0.Command = DLMStationData.DlmDataCommand.Undefined;
                            if (request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging))
                                da0.Command = DLMStationData.DlmDataCommand.PerformanceRefresh;
                            da0.Parameter = null;
                            da0.IsCharging = atLeastOneConnectorIsInChargeState;
                            da0.JustSwithcedToRealChargeState = stateHasChanged && request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging);

                            SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixDlm", 0)), da0.Copy(), true);
                        }
                        else
                        {
                            // A missing connector 0 entry is only logged; the connector's own DLM
                            // data is still published below.
                            PrintMessageToDebugSp(GetDebugHeader(station, request.ConnectorId) + " (HandleRequest) HandleRequestStatusNotification() - channel does not contains dlm data for connector 0");
                        }
                    }
                    // Published after the connector 0 update, using the DLM property name built
                    // from channel name, suffix key and connector id.
                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixDlm", request.ConnectorId)), dlmData.Copy(), true);

                    if (stateHasChanged && request.Status == ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Available)
                    {
                        // On a transition into Available the same data is published a second time
                        // with PerformanceRefreshForced, so listeners see the ordinary update
                        // first and the forced refresh after it.
                        dlmData.Command = DLMStationData.DlmDataCommand.PerformanceRefreshForced;
                        SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixDlm", request.ConnectorId)), dlmData.Copy(), true);
                    }
                }
                else PrintMessageToDebugSp(string.Format("{0} (HandleRequest) HandleRequestStatusNotification() - channel does not contains dlm data for connector {1}", GetDebugHeader(station, request.ConnectorId), request.ConnectorId));
                
                //Evaluate to send max current notifications on preperation
                string info;
                // The preparation logic runs only when the station enables
                // SendMaxCurrentOnPreperation and MaxCurrent is greater than MinCurrent; e.g. with
                // 16A max and 16A min nothing is raised or restored.
                if (station.ExtendedSettingsToUse.SendMaxCurrentOnPreperation && station.MaxCurrent > station.MinCurrent)
                {
                    // Entered when any connector of the station is Preparing, not necessarily this
                    // one, and the notification is for a real connector; a connector 0
                    // notification falls through to the Charging check.
                    if (AtLeastOneConnectorIsInState(station, ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Preparing) && request.ConnectorId > 0)
                    {
                        // Limits are saved only on the first Add for each key, so repeated
                        // Preparing notifications don't overwrite the saved value with the already
                        // raised one. Example: station S1, connector 2 preparing, MaxCurrent 32:
                        // keys "S1_0" and "S1_2" are added, the current limits of 0 and 2 are
                        // saved, then both are set to 32A.
                        if (_currentsRaisedOnPreparation.Add(string.Format("{0}_0", station.StationId))) station.SetTempLastCurrent(0, station.GetMaxCurrent(0)); //Store the last system wide setting
                        if (_currentsRaisedOnPreparation.Add(string.Format("{0}_{1}", station.StationId, request.ConnectorId))) station.SetTempLastCurrent(request.ConnectorId, station.GetMaxCurrent(request.ConnectorId)); //Store the last connector setting

                        // The station-wide limit (connector 0) is raised before the connector
                        // limit; each outcome is only logged, and a failure of the first call does
                        // not stop the second.
                        if (SetMaxCurrent_CheckRamp(station, 0, connection, station.MaxCurrent, "SendMaxCurrentOnPreperation()", out info, true))
                            PrintMessageToDebugSp(string.Format("{0} (HandleRequest) Sucessfully set max current ({1}A) as system limit on preperation state.", GetDebugHeader(connection, request.ConnectorId), station.MaxCurrent), false, true);
                        
                        else PrintMessageToDebugSp(string.Format("{0} (HandleRequest) Error setting max current ({1}A) as system limit on preperation state.", GetDebugHeader(connection, request.ConnectorId), station.MaxCurrent));
                        
                        if (SetMaxCurrent_CheckRamp(station, request.ConnectorId, connection, station.MaxCurrent, "SendMaxCurrentOnPreperation()", out info, true))
                            PrintMessageToDebugSp(string.Format("{0} (HandleRequest) Sucessfully set max current ({1}A) as connector limit on preperation state.", GetDebugHeader(connection, request.ConnectorId), station.MaxCurrent), false, true);
                        
                        else PrintMessageToDebugSp(string.Format("{0} (HandleRequest) Error setting max current ({1}A) as connector limit on preperation state.", GetDebugHeader(connection, request.ConnectorId), station.MaxCurrent));
                    }
                    else if (AtLeastOneConnectorIsInState(station, ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging))
                    {
                        // Once any connector charges, the limits saved during preparation are
                        // restored once. The saved values are then reset to MinCurrent.
                        bool restoreSystem = _currentsRaisedOnPreparation.Remove(string.Format("{0}_0", station.StationId));
                        // The connector key uses this request's connector id, so a limit saved for
                        // connector 2 is restored only when a notification for connector 2 arrives
                        // while some connector charges; the system key is removed by the first
                        // qualifying notification from any connector.
                        bool restoreConnector = _currentsRaisedOnPreparation.Remove(string.Format("{0}_{1}", station.StationId, request.ConnectorId));
                        // Because of the && short-circuit, SetMaxCurrent_CheckRamp runs only when
                        // the key was present, and the else branch repeats restoreSystem so an
                        // absent key logs nothing.
                        if (restoreSystem && SetMaxCurrent_CheckRamp(station, 0, connection, station.GetTempLastCurrent(0), "SendMaxCurrentOnPreperation()", out info, true))
                            PrintMessageToDebugSp(string.Format("{0} (HandleRequest) Sucessfully set last current ({1}A) as system limit on charging state.", GetDebugHeader(connection, request.ConnectorId), station.GetTempLastCurrent(0)), false, true);
                        
                        else if (restoreSystem) PrintMessageToDebugSp(string.Format("{0} (HandleRequest) Error setting max current({1}A) as system limit on preperation state.", GetDebugHeader(connection, request.ConnectorId), station.GetTempLastCurrent(0)));
                        
                        if (restoreConnector && SetMaxCurrent_CheckRamp(station, request.ConnectorId, connection, station.GetTempLastCurrent(request.ConnectorId), "SendMaxCurrentOnPreperation()", out info, true))
                            PrintMessageToDebugSp(string.Format("{0} (HandleRequest) Sucessfully set max current ({1}A) as connector limit on preperation state.", GetDebugHeader(connection, request.ConnectorId), station.GetTempLastCurrent(request.ConnectorId)), false, true);
                        
                        else if (restoreConnector) PrintMessageToDebugSp(string.Format("{0} (HandleRequest) Error setting max current ({1}A) as connector limit on preperation state.", GetDebugHeader(connection, request.ConnectorId), station.GetTempLastCurrent(request.ConnectorId)));

                        // These resets run on every qualifying Charging notification, even when
                        // nothing was restored; a later preparation saves fresh values because its
                        // keys were removed and Add succeeds again.
                        station.SetTempLastCurrent(0, station.MinCurrent);
                        station.SetTempLastCurrent(request.ConnectorId, station.MinCurrent);
                    }
                }
                
                //Add or remove connectors from available and charging stations
                string chargePointId;
                // Connector 0 describes the whole station, so only real connectors enter the
                // available and charging lists and the counts derived from them.
                if (request.ConnectorId > 0)
                {
                    // Entries look like "S1_CON2" for connector 2 of station S1.
                    chargePointId = string.Format("{0}_CON{1}", station.StationId, request.ConnectorId);
                    // Each list is updated and joined into its property under its own lock; the
                    // Contains checks keep an id from being added twice or removed when absent,
                    // and any exception inside is swallowed.
                    lock (_availableChargePoints)
                    {
                        try
                        {
                            if (request.Status == ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Available && !_availableChargePoints.Contains(chargePointId))
                            {
                                _availableChargePoints.Add(chargePointId);
                            }
                            else if (request.Status != ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Available && _availableChargePoints.Contains(chargePointId))
                            {
                                _availableChargePoints.Remove(chargePointId);
                            }
                            // The property gets the whole list as one text, ids separated by CRLF.
                            SetSp(_spOutAvailableStations, string.Join("\r\n", _availableChargePoints), true, true);
                        }
                        catch { }
                    }
                    lock (_chargingChargePoints)
                    {
                        try
                        {
                            if (request.Status == ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging && !_chargingChargePoints.Contains(chargePointId))
                            {
                                _chargingChargePoints.Add(chargePointId);
                            }
                            else if (request.Status != ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging && _chargingChargePoints.Contains(chargePointId))
                            {
                                _chargingChargePoints.Remove(chargePointId);
                            }
                            SetSp(_spOutChargingStations, string.Join("\r\n", _chargingChargePoints), true, true);
                        }
                        catch { }
                    }
                    // Occupied is the connector count of all connected stations minus available
                    // ones, and total-not-available is the total charge point count minus
                    // available ones; e.g. 10 connectors with 4 available gives 6.
                    SetSp(_spOutChargePointCountAvailable, _availableChargePoints.Count, true, true);
                    SetSp(_spOutChargePointCountCharging, _chargingChargePoints.Count, true, true);
                    SetSp(_spOutChargePointCountOccupied, GetConnectorsCount(_connectedStations.Values) - _availableChargePoints.Count, true, true);
                    SetSp(_spOutChargePointCountTotalNotAvailable, GetTotalChargePointCount() - _availableChargePoints.Count, true, true);
                }



                //Update SPs for actions directly on pure station channel
                bool atLeastOneChargingState = AtLeastOneConnectorIsInState(station, ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging);
                // Both aggregate flags are computed over the station's connectors and written to
                // connector 0's properties on every notification, whatever connector sent it.
                bool atLeastOneErrorState = AtLeastOneConnectorIsInState(station, ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Faulted);
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, 0, "SpNameSuffixStatusAtLeastOneCharging"), atLeastOneChargingState);
                UpdateSp(station, HelperFunctions.GetStatusSpNameFromChannelName(station.Name, 0, "SpNameSuffixStatusAtLeastOneError"), atLeastOneErrorState);

                //Update meassurements on no longer charging
                if (stateHasChanged)
                {
                    // Measurements reset when the state changed to anything other than Charging or
                    // Finishing, e.g. Finishing to Available or Charging to SuspendedEV; Charging
                    // to Finishing keeps them.
                    if (!request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging)
                        && !request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Finishing))
                    {
                        ResetMeassurementValues(station, request.ConnectorId, false);
                    }
                }

                //Check if the vehicle suspended a running charge session
                bool wasAvailableOrPreparing = oldStatus.HasValue
                    && (oldStatus == ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Available
                        || oldStatus == ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Preparing);
                bool wasSuspendedByEvse = oldStatus.HasValue && oldStatus == ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.SuspendedEVSE;
                bool isSuspendedByEv = request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.SuspendedEV);
                bool oldStatusUnknown = !oldStatus.HasValue;
                // Requires a real transition into SuspendedEV from a known state other than
                // Available, Preparing or SuspendedEVSE; Charging to SuspendedEV qualifies, while
                // Preparing to SuspendedEV, SuspendedEVSE to SuspendedEV or an unknown old state
                // after restart do not.
                if (stateHasChanged && isSuspendedByEv && !wasAvailableOrPreparing && !wasSuspendedByEvse && !oldStatusUnknown)
                {
                    // Without transaction data for the connector, neither the mail nor the DLM
                    // trigger runs.
                    Sydefen.Definitions.OCPP.TransactionData td = station.GetTransactionDataByConnector(request.ConnectorId);
                    if (td != null)
                    {
                        //Send suspend mail only once per transferred kWh
                        bool send = !LastSuspendMailMeter.ContainsKey(td.TransactionId) || (td.MeterTransfered > (LastSuspendMailMeter[td.TransactionId] + 1000));
                        // send is true for a transaction not yet in LastSuspendMailMeter, or when
                        // MeterTransfered exceeds the recorded reading by more than 1000; e.g.
                        // after a mail at 5000 the next needs more than 6000. The mail divides by
                        // 1000 and labels it kWh.
                        if (send)
                        {
                            // The user mail needs the setting and a known IdTag; the meter reading
                            // is recorded only in this branch, before the mail is sent.
                            if (_Property_SendMailsConfiguration.SendToUsersOnSuspend && IdTags.ContainsKey(td.IdTag))
                            {
                                if (!LastSuspendMailMeter.ContainsKey(td.TransactionId)) LastSuspendMailMeter.Add(td.TransactionId, td.MeterTransfered);
                                else LastSuspendMailMeter[td.TransactionId] = td.MeterTransfered;
                                _mailer?.SendInfoMailToUser(IdTags[td.IdTag],
                                "Charging suspended by EV (User " + IdTags[td.IdTag].Name + " - Station " + station.Name + ")",
                                string.Format("Charge session with id {0} was suspended by vehicle. Currently transfered energy = {1} kWh\r\n\r\nStartMeter={2}\r\nEndMeter={3}\r\nStartedTimeStamp={4}", td.TransactionId, Math.Round(td.MeterTransfered / 1000.0f, 3), td.MeterStart, td.MeterEnd, td.Started?.ToLocalTime().ToString()));
                            }
                            
                            //Trigger DLM
                            if (station.DlmData.ContainsKey(td.ConnectorId))
                            {
                                var dlmDataEv = station.DlmData[td.ConnectorId];
                                if (dlmDataEv != null)
                                {
                                    // The DLM trigger runs whenever send is true, even if no user
                                    // mail went out; it uses the transaction's connector, sets
                                    // ChargingSuspendedByEv and hands the transaction over as
                                    // Parameter.
                                    dlmDataEv.Command = DLMStationData.DlmDataCommand.ChargingSuspendedByEv;
                                    dlmDataEv.Parameter = td;
                                    SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixDlm", td.ConnectorId)), dlmDataEv.Copy(), true);
                                }
                            }
                            else PrintMessageToDebugSp(string.Format("{0} (HandleRequest) HandleRequestStatusNotification(patch if not charging) - channel does not contains dlm data for connector {1}", GetDebugHeader(station, request.ConnectorId), request.ConnectorId));
                        }
                    }
                }

                //Set charge power to zero and generate the plot, if changed between charging and non charging states
                bool changedToCharging = oldStatus.HasValue && (oldStatus == ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging
                                                                || oldStatus == ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Finishing);
                bool isCharging = (request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Charging)
                                   || request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Finishing));
                // changedToCharging is true when the old state was Charging or Finishing,
                // isCharging when the new one is; the block runs when they differ. Charging to
                // Finishing does nothing, while Finishing to Available or Preparing to Charging
                // runs it.
                if (stateHasChanged && (changedToCharging != isCharging))
                {
                    // With no stored old state changedToCharging is false, so a charging report
                    // after a restart would look like a transition; this branch only logs it.
                    if (!oldStatus.HasValue && isCharging)
                    {
                        //Station is still charging after restart - do nothing to avoid assumption of state change
                        PrintMessageToDebugSp(GetDebugHeader(station, request.ConnectorId) + " (HandleRequest) HandleRequestStatusNotification() - DO NOT SetChargePower(0) as station is still charging after restart.", false, true);
                    }
                    else
                    {
                        try
                        {
                            PrintMessageToDebugSp(GetDebugHeader(station, request.ConnectorId) + " (HandleRequest) HandleRequestStatusNotification() - SetChargePower(0) and initiate charge power plot generation.");
                            // A zero power data point is added for the connector before the plot
                            // task starts.
                            station.AddChargePowerDataPoint(request.ConnectorId, 0, 0);
                            // Plot work runs on a separate task after a 500 ms sleep, outside
                            // MeterValueLock; the surrounding catch covers only starting the task,
                            // not failures inside it.
                            Task.Factory.StartNew(() =>
                            {
                                Thread.Sleep(500);
                                if (GenerateChargePowerPlot(station, request.ConnectorId, out string filePath))
                                {
                                    string publishUrl;
                                    // publishUrl from PublishImage is stored with the file path on
                                    // the station, then both are sent to the bridge.
                                    PublishImage(filePath, out publishUrl);
                                    station.SetChargePowerPlot(request.ConnectorId, filePath, publishUrl);

                                    //Send path to charge point bridge
                                    SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.ChargePowerPlotFilePath, filePath);
                                    SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.ChargePowerPlotUrl, publishUrl);

                                    //Update and send chargePowerPlotSp
                                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixChargePowerPlot", -1))?.SendValue(station.GetChargePowerPlot(this.ID, request.ConnectorId, false));
                                    SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixChargePowerPlotHttp", -1))?.SendValue(station.GetChargePowerPlot(this.ID, request.ConnectorId, true));
                                }
                                else
                                {
                                    PrintMessageToDebugSp(GetDebugHeader(station, request.ConnectorId) + " (HandleRequest) HandleRequestStatusNotification() - Generate charge power plot error.", true);
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp(GetDebugHeader(station, request.ConnectorId) + " (HandleRequest) HandleRequestStatusNotification() - SetChargePower(0) Exception: " + ex.Message, true);
                        }
                    }
                }

                // On a transition into Available the transaction properties are cleared and the
                // bridge's MaxPower_OverrideOCPP value is sent as null.
                if (stateHasChanged && (request.Status.Equals(ComponentUtils.OCPP.V16.Core.StatusNotificationRequestStatus.Available)))
                {
                    //Clear and resend last fix values
                    ResetTransactionSps(station, request.ConnectorId);

                    //Clear set max power value (set by EVCC in pure PV charging)
                    SendDataToChargePointBridge(station, request.ConnectorId, ChargeStationBridgeDataKeys.MaxPower_OverrideOCPP, null);
                }
            }
            catch (Exception ex)
            {
                // A failure stops processing at the failing step; properties already written stay
                // written, and the lock is released as the method returns.
                PrintMessageToDebugSp(("(HandleRequest) Exception in HandleRequestStatusNotification(): " + ExceptionHelper.GetaAllMessages(ex)));
            }
        }
    }
}
