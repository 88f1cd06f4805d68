using Dart.Snmp;
using DevExpress.Utils;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.ComponentLibrary;
using Sydefen.Component.Definitions.ComponentVisualization;
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.ChargeStationBridge;
using Sydefen.Definitions.OCPP;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.WindowsApiFunctions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Threading.Tasks;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;
using TransactionData = Sydefen.Definitions.OCPP.TransactionData;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
#if REPEATED_DEFINITIONS // declared in OCPPComponent.cs
        public OCPPChannelList _Property_Channels { get; set; }
        private OCPPLocalControllerWrapper _ocpp;
        private volatile bool ChargePointRefreshTaskRunning;
        private bool initDone;
        private CalendarOutputList _UserListForCalendarEditor;
        private Dictionary<string, Dictionary<int, int>> ChargeBridgeSubscriptions;
        private ConcurrentQueue<KeyValuePair<OCPPChannel, int>> ChargePointRefreshQueue;
#endif

        private void SPHandler_ChargePointBridge(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // If the cast fails, the error is logged and data stays null, so nothing further is
            // done.
            ChargeStationBridgeData data = null;
            try
            {
                data = (ChargeStationBridgeData)value;
            }
            catch
            {
                SimpleTrace.Error("ChargeStationBridge - Error converting Shared Property <OCPPConnection>");
            }
            if (data != null)
            {
                if (data.Sender == ChargeStationBridgeDataSender.Component)
                {
                    // Data this component published itself (Sender == Component) is dropped here,
                    // so only requests coming from the bridge side are acted on.
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.None)
                {
                    return;
                }
                // Station-wide properties are looked up with connector -1. Per-connector
                // properties use the connector from the message.
                int connector = data.ConnectorId;
                object val = data.DataValue;
                // Requests for unknown station names are dropped.
                OCPPChannel station = GetStationByName(data.StationName);
                if (station == null)
                {
                    return;
                }
                SharedProperty sp = null;

                if (data.DataKey == ChargeStationBridgeDataKeys.SubscribeChargeData)
                {
                    PrintMessageToDebugSp(string.Format("(ChargeHistoryBridge) subscripe station {0} Con{1}", station.Name, connector), false, true, 1);
                    // ChargeBridgeSubscriptions holds a reference count per station name and
                    // connector. Each subscribe adds one, and each unsubscribe takes one away. The
                    // lock keeps the count consistent when handlers run on several threads.
                    lock (ChargeBridgeSubscriptions)
                    {
                        try
                        {
                            if (!ChargeBridgeSubscriptions.ContainsKey(station.Name))
                            {
                                // The first subscription for a station creates its inner connector
                                // dictionary. Later subscriptions for the same station reuse it.
                                ChargeBridgeSubscriptions.Add(station.Name, new Dictionary<int, int>());
                            }
                            if (!ChargeBridgeSubscriptions[station.Name].ContainsKey(connector))
                            {
                                ChargeBridgeSubscriptions[station.Name].Add(connector, 1);
                            }
                            else
                            {
                                ChargeBridgeSubscriptions[station.Name][connector]++;
                            }
                        }
                        catch
                        {
                        }
                    }
                    // A new subscriber is sent a full refresh at once, so it gets the current
                    // state without waiting for the next change.
                    RefreshChargePointBridge_InTask(station, connector, true);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.UnsubscribeChargeData)
                {
                    PrintMessageToDebugSp(string.Format("(ChargeHistoryBridge) unsubscripe station {0} Con{1}", station.Name, connector), false, true, 1);
                    lock (ChargeBridgeSubscriptions)
                    {
                        try
                        {
                            // When the count for a connector reaches zero, that connector's entry
                            // is removed. When a station has no connectors left, the station entry
                            // is removed as well. An unknown station name is ignored.
                            if (ChargeBridgeSubscriptions.ContainsKey(station.Name))
                            {
                                if (ChargeBridgeSubscriptions[station.Name].ContainsKey(connector))
                                {
                                    ChargeBridgeSubscriptions[station.Name][connector]--;
                                }
                                if (ChargeBridgeSubscriptions[station.Name][connector] == 0)
                                {
                                    ChargeBridgeSubscriptions[station.Name].Remove(connector);
                                }
                                if (ChargeBridgeSubscriptions[station.Name].Count == 0)
                                {
                                    ChargeBridgeSubscriptions.Remove(station.Name);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Unsubscribing does not trigger a refresh.
                    return;
                }


                if (data.DataKey == ChargeStationBridgeDataKeys.DefinedStationId)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixDefinedStationId", -1));
                    SetSp(sp, val, true, true);
                    SpHandler_Decoupled_StationId(val, sp, false);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.DefinedStationOnOff)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixStationOnOff", -1));
                    SetSp(sp, val, true, true);
                    SpHandler_Decoupled_StationOnOff(val, sp, false);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.DefinedAuthorizationActive)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixAuthorizationActive", -1));
                    SetSp(sp, val, true, true);
                    SpHandler_Decoupled_EnableAuthorization(val, sp, false);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.DefinedCalendar)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpSuffixCalendarEditor", -1));
                    SetSp(sp, val, true, false);
                    SPHandler_Decoupled_Calendar(val, sp, false);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.DefinedMaxCurrent)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixSetMaxCurrent", connector));
                    SetSp(sp, val, true, true);
                    SpHandler_Decoupled_SetMaxCurrent(val, sp, false);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.DefinedSetTotalEnergyValue)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "TotalEnergyMeterReal", connector));
                    SpHandler_Decoupled_SetTotalEnergy(val, sp, false);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.DefinedResetTotalEnergyValue)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "TotalEnergyMeterReset", connector));
                    // A reset carries no value, so the handler is given null and only the
                    // timestamp and property matter.
                    SpHandler_ResetTotalEnergy(null, timestamp, sp);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.RequestClearChargingProfile)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixRequestClearProfiles", connector));
                    SpHandler_RequestTrigger(null, timestamp, sp);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.RequestReset)
                {
                    // A hard reset is requested only when the value is a boolean and true. Any
                    // other value, including null, requests a soft reset.
                    if (SydefenValueChecker.IsBoolean(data.DataValue) && SydefenValueConverter.ConvertToBooleanDotNetType(data.DataValue))
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixRequestResetHard", -1));
                    else
                        sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixRequestResetSoft", -1));
                    SpHandler_RequestTrigger(null, timestamp, sp);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.RequestSetAvailable)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixRequesttSetAvailable", connector));
                    SpHandler_RequestTrigger(data.DataValue, timestamp, sp);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.RequestCompositeSchedule)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixRequestCompositeSchedule", connector));
                    SpHandler_RequestTrigger(data.DataValue, timestamp, sp);
                    return;
                }
                if (data.DataKey == ChargeStationBridgeDataKeys.RefreshChargeStationData)
                {
                    RefreshChargePointBridge_InTask(station, connector, true);
                    return;
                }


                // The requests above work on shared properties or the refresh queue and need no
                // live connection. The remote start, stop and unlock requests below are only
                // handled when the station has a connection.
                ChargePoint con = GetConnection(station);
                if (con == null)
                {
                    PrintMessageToDebugSp(this.GetDebugHeader(con, connector) + "(ChargeHistoryBridge) Connection not found. Command will be ignored", false, false, 1);
                    return;
                }

                if (data.DataKey == ChargeStationBridgeDataKeys.RequestRemotStartChargeTransaction)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixRequestRemoteStartTransaction", connector));
                }
                else if (data.DataKey == ChargeStationBridgeDataKeys.RequestRemotStopChargeTransaction)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixRequestRemoteStopTransaction", connector));
                }
                else if (data.DataKey == ChargeStationBridgeDataKeys.RequestUnlockConnector)
                {
                    sp = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixRequestUnlockConnector", connector));
                }
                if (sp != null)
                {
                    // The request runs on its own task, so this handler returns without waiting
                    // for the station. The locals captured here belong to this call only.
                    Task.Factory.StartNew(() => { HandleRequest(station, connector, con, val, sp); });
                }
            }
        }

        private void RefreshChargePointBridge_InTask(OCPPChannel station, int connector, bool createChargePowerPlot)
        {
            // All refreshes go through one queue that a single background task drains. A new task
            // is only started when the flag shows no task is running.
            ChargePointRefreshQueue.Enqueue(new KeyValuePair<OCPPChannel, int>(station, connector));
            if (!ChargePointRefreshTaskRunning)
            {
                ChargePointRefreshTaskRunning = true;
                // The createChargePowerPlot value captured here applies to every entry this task
                // dequeues, including entries enqueued by later calls.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        while (ChargePointRefreshQueue.IsEmpty == false)
                        {
                            try
                            {
                                // TryDequeue can still fail after IsEmpty returned false. In that
                                // case this pass does nothing and the loop checks again.
                                if (ChargePointRefreshQueue.TryDequeue(out KeyValuePair<OCPPChannel, int> res))
                                    RefreshChargePointBridge(res.Key, res.Value, createChargePowerPlot);
                                // When the queue runs empty, the worker polls every 10 ms and
                                // stops waiting as soon as a new entry appears. Entries that
                                // arrive just after a refresh are then handled by this same task.
                                if (ChargePointRefreshQueue.IsEmpty)
                                {
                                    int timeOut = Environment.TickCount;
                                    while (TimeFunctions.IsTimeoutEllapsed(timeOut, 500))
                                    {
                                        Thread.Sleep(10);
                                        if (ChargePointRefreshQueue.IsEmpty == false)
                                            break;
                                    }
                                }

                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                    // The flag is cleared only after the loop has exited, once the queue was found
                    // empty.
                    ChargePointRefreshTaskRunning = false;
                });
            }
        }

        private void RefreshChargePointBridge(OCPPChannel station, int connector, bool createChargePowerPlot)
        {
            // A station with no recorded state (lastState < 0) is treated as Unavailable, so no
            // charge-power plot is generated for it.
            StatusNotificationRequestStatus status = StatusNotificationRequestStatus.Unavailable;
            int lastState = station.GetLastState(connector);
            if (lastState >= 0)
            {
                try
                {
                    status = (StatusNotificationRequestStatus)lastState;
                }
                catch
                {
                }
            }

            // The maximum current is always sent for connector 0 as well. For the requested
            // connector it is sent again further down.
            SendDataToChargePointBridge(station, 0, ChargeStationBridgeDataKeys.DefinedMaxCurrent, station.GetMaxCurrent(0));
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.DefinedCalendar, new CalendarToEditorData() { IgnoreUserManagement = true, Sender = CalendarDataSender.Module, Outputs = _UserListForCalendarEditor, Appointments = (CalendarAppointmentList)station._Appointments.Clone() });
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.DefinedStationActive, station.GetEnabled(connector));
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.DefinedConvertDcToAc, station.ExtendedSettingsToUse.ConvertDC2AC);
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.DefinedAuthorizationActive, station.AuthorizationActive);

            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.DefinedStationId, station.StationId);
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.DefinedStationOnOff, station.StationOnOff);
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.ChargeStationExists, station.Connected);
            // A station counts as read-only whenever a proxy backend id is set. A value of -1
            // means none is set.
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.ChargeStationReadonly, station.ProxyBackendId != -1);
            // The comparison with true turns anything other than true into false.
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.Connected, station.BackendConnected == true);
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.ChargeStationConnectorPref, station.GetLastValue("Preferred"));
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.ChargeStationFirmware, station.GetLastValue("Firmware"));
            SendDataToChargePointBridge(station, MiscValues.ConnectorIndependendIDentifier, ChargeStationBridgeDataKeys.ChargeStationSerialNo, station.GetLastValue("Serial"));


            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.TotalEnergyMeter, station.GetTotalEnergy(connector, false));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.TotalTransferedEnergyMeter, station.GetTotalEnergy(connector, true));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.DefinedMaxCurrent, station.GetMaxCurrent(connector));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeCardLastAccepted, station.GetLastValue(string.Format("LastAcceptedIdTag_{0}", connector)));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeCardLastRejected, station.GetLastValue(string.Format("LastRejectedIdTag_{0}", connector)));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationStateOfCharge, GetMeterValue(station, connector, SampledValuePhase.N, SampledValueMeasurand.SoC, SampledValueLocation.Inlet));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationCurrentL1, GetMeterValue(station, connector, SampledValuePhase.L1, SampledValueMeasurand.Current_Import, SampledValueLocation.Outlet));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationCurrentL2, GetMeterValue(station, connector, SampledValuePhase.L2, SampledValueMeasurand.Current_Import, SampledValueLocation.Outlet));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationCurrentL3, GetMeterValue(station, connector, SampledValuePhase.L3, SampledValueMeasurand.Current_Import, SampledValueLocation.Outlet));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationVoltageL1, GetMeterValue(station, connector, SampledValuePhase.L1N, SampledValueMeasurand.Voltage, SampledValueLocation.Outlet));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationVoltageL2, GetMeterValue(station, connector, SampledValuePhase.L2N, SampledValueMeasurand.Voltage, SampledValueLocation.Outlet));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationVoltageL3, GetMeterValue(station, connector, SampledValuePhase.L3N, SampledValueMeasurand.Voltage, SampledValueLocation.Outlet));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationPower, GetMeterValue(station, connector, SampledValuePhase.N, SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Outlet));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationEnergy, GetMeterValue(station, connector, SampledValuePhase.N, SampledValueMeasurand.Power_Active_Import, SampledValueLocation.Cable));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationVoltage, GetMeterValue(station, connector, SampledValuePhase.N, SampledValueMeasurand.Voltage, SampledValueLocation.Cable));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.StartedChargingStationCurrent, GetMeterValue(station, connector, SampledValuePhase.N, SampledValueMeasurand.Current_Import, SampledValueLocation.Cable));
            // The plot values stored so far are published straight away. A freshly generated plot,
            // if any, follows from the background task below.
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeStationChargePowerPlot, station.GetChargePowerPlot(ID, connector, false));
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeStationChargePowerPlotHTTP, station.GetChargePowerPlot(ID, connector, true));

            base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixChargePowerPlot", -1))?.SendValue(station.GetChargePowerPlot(ID, connector, false));
            base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixChargePowerPlotHttp", -1))?.SendValue(station.GetChargePowerPlot(ID, connector, true));


            // The lambda captures this copy, so the background task uses the connector this
            // refresh was made for.
            int conCopy = connector;
            // A new plot is only generated while the connector is charging and the caller asked
            // for it. Generation runs off this thread. The stored plot, the bridge and both shared
            // properties are updated only when generation succeeds.
            if (status == StatusNotificationRequestStatus.Charging && createChargePowerPlot)
            {
                Task.Factory.StartNew(() =>
                {
                    if (GenerateChargePowerPlot(station, conCopy, out string uri, "", false, ""))
                    {
                        PublishImage(uri, out string httpUri);
                        station.SetChargePowerPlot(conCopy, uri, httpUri);
                        SendDataToChargePointBridge(station, conCopy, ChargeStationBridgeDataKeys.ChargeStationChargePowerPlot, uri);
                        SendDataToChargePointBridge(station, conCopy, ChargeStationBridgeDataKeys.ChargeStationChargePowerPlotHTTP, httpUri);
                        base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixChargePowerPlot", -1))?.SendValue(station.GetChargePowerPlot(ID, conCopy, false));
                        base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(station.Name, "SpNameSuffixChargePowerPlotHttp", -1))?.SendValue(station.GetChargePowerPlot(ID, conCopy, true));
                    }
                });
            }


            TransactionData tD = station.GetTransactionDataByConnector(connector);
            // The energy transferred since charging started is only sent while transaction data
            // exists for the connector.
            if (tD != null)
            {
                SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.TotalTransferedEnergySinceChargingStart, tD.MeterTransfered);
            }

            // The state keys are only sent when a state was recorded, so subscribers keep their
            // previous state rather than receiving the Unavailable default.
            if (lastState >= 0)
            {
                try
                {

                    SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeStationState, GetStatusNumber(status));
                    SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeStationStateText1, status);
                    SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeStationStateText2, status.ToString());
                    SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeStationIsReady, status.Equals(StatusNotificationRequestStatus.Available));
                    SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeStationIsCharging, status.Equals(StatusNotificationRequestStatus.Charging));
                }
                catch
                {
                }
            }
            object errorObj = station.GetLastValue(string.Format("{0}_Con{1}", "Error", connector));
            // Only a value whose exact type is StatusNotificationRequestErrorCode is published.
            // Any other stored value sends no error code.
            if (errorObj != null && errorObj.GetType() == typeof(StatusNotificationRequestErrorCode))
            {
                StatusNotificationRequestErrorCode error = (StatusNotificationRequestErrorCode)errorObj;
                SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeStationErrorCodeNumber, (int)error);
                SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeStationErrorCodeText, error.ToString());
            }
            object vendorError = station.GetLastValue(string.Format("{0}_Con{1}", "VendorError", connector));
            // The vendor error is sent even when nothing is stored, so a null reaches the bridge
            // in that case.
            SendDataToChargePointBridge(station, connector, ChargeStationBridgeDataKeys.ChargeStationVendorErrorCodeText, vendorError);
        }
        private OCPPChannel GetStationByName(string stationName)
        {
            foreach (OCPPChannel station in _Property_Channels.Values)
            {
                // Names are compared with a case-sensitive Equals and the first matching channel
                // is returned. The method returns null when no channel matches.
                if (station.Name.Equals(stationName))
                {
                    return station;
                }
            }
            return null;
        }
        private void SpHandler_SendMessage(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Messages that arrive before initialization has finished are ignored.
            if (!initDone)
            {
                return;
            }
            OCPPChannel station = GetStation(sharedProperty);
            if (station == null)
            {
                return;
            }
            // Stations not used in the project never receive raw messages.
            if (!station.UseInProject)
            {
                return;
            }
            // Only string values are forwarded as raw messages. Other values are ignored.
            if (SydefenValueChecker.IsString(value))
            {
                ChargePoint con = GetConnection(station);
                _ocpp.SendMessage(con, (string)SydefenValueConverter.ConvertToStringDotNetType(value));
            }
        }
        private void SpHandler_StationId(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SpHandler_Decoupled_StationId(value, sharedProperty, true);
        }
    }
}
