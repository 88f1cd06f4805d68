/*
 * Turns internal state-point names of the OCPP component into display names for users. TranslateSp
 * tests the end of a name against fixed suffix tokens and measurand enum names. It passes the
 * first match to TranslateDynSpName along with a resource key that starts with "Ocpp.". Folder and
 * connector tokens found in the name are then replaced with text from PDRes.GetString. Only
 * displayName is rebuilt; spName is only read. Any exception stops the work and returns
 * displayName as last assigned.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using Sydefen.ComponentUtils;
using Sydefen.ComponentUtils.Data;
using Sydefen.ComponentUtils.OCPP.Authorization.RemoteIdTagInfo;
using Sydefen.ComponentUtils.OCPP.Core.ChargingProfile;
using Sydefen.ComponentUtils.OCPP.Core.MeterValuesRequest;
using Sydefen.ComponentUtils.OCPP.Core.RemoteStartTransaction;
using Sydefen.ComponentUtils.OCPP.Core.ResetRequest;
using Sydefen.ComponentUtils.OCPP.Core.StartTransactionRequest;
using Sydefen.ComponentUtils.OCPP.Core.StatusNotificationRequest;
using Sydefen.ComponentUtils.OCPP.Core.StopTransactionRequest;
using Sydefen.ComponentUtils.OCPP.Core.UnlockConnectorRequest;
using Sydefen.ComponentUtils.OCPP.FirmwareManagement.UpdateFirmwareRequest;
using Sydefen.ComponentUtils.OCPP.Generic.PingPong;
using Sydefen.ComponentUtils.OCPP.LocalAuthList.ClearCache;
using Sydefen.ComponentUtils.OCPP.LocalAuthList.GetLocalListVersion;
using Sydefen.ComponentUtils.OCPP.LocalAuthList.SendLocalList;
using Sydefen.ComponentUtils.OCPP.RemoteTrigger.ChangeAvailability;
using Sydefen.ComponentUtils.OCPP.RemoteTrigger.TriggerMessage;
using Sydefen.ComponentUtils.OCPP.Reservatioin.CancelReservation;
using Sydefen.ComponentUtils.OCPP.Reservatioin.ReserveNow;
using Sydefen.ComponentUtils.OCPP.Scheduling.GetCompositeSchedule;
using Sydefen.ComponentUtils.OCPP.V16;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.ComponentUtils.OCPP.V16.LocalAuthList;
using Sydefen.ComponentUtils.OCPP.V16.Reservations;
using Sydefen.ComponentUtils.OCPP.V16.V201;
using Sydefen.Resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        #region Translation

        /// <summary>
        /// Builds a display name for one state point. spName is the internal name that decides
        /// which translation applies, and displayName is the fallback text that is returned if
        /// nothing matches. A matching suffix replaces displayName with the result of
        /// TranslateDynSpName. That call gets the full spName, the matched suffix text and the
        /// resource key, so how the suffix part is rendered is up to that helper. Token replacement
        /// then runs on whatever displayName holds. For example, "…SpNameSuffixHeartbeat" reaches
        /// TranslateDynSpName(spName, "SpNameSuffixHeartbeat", "Ocpp.SpNameSuffixHeartbeat"). A
        /// name with no known suffix keeps the caller's text, with only its folder and connector
        /// tokens swapped.
        /// </summary>
        private string TranslateSp(string spName, string displayName)
        {
            // Everything is inside one try so that a failure in TranslateDynSpName,
            // PDRes.GetString or a string call does not reach the caller. Because displayName is
            // only assigned after a call returns, the result is whatever was last assigned before
            // the throw. That may be the translated suffix without its tokens replaced, or the
            // caller's untouched text. One case follows from the language. If displayName is null,
            // no suffix matches, and spName contains a folder or connector token, then Replace
            // throws NullReferenceException. The exception is caught and null is returned.
            try
            {
                // A null or empty spName returns an empty string rather than the caller's
                // displayName. Nothing below runs in that case, so no EndsWith call is made on a
                // null reference, and no helper or resource lookup happens. Callers that need
                // their own fallback text for unnamed points must handle that before calling. Any
                // other value, even one of only whitespace, goes on through the suffix tests. Such
                // a value matches nothing, so the method returns displayName unchanged. Only the
                // folder and connector checks, which also fail for whitespace, remain.
                if (string.IsNullOrEmpty(spName))
                    return "";

                // This first chain handles only two suffixes, "SpNameSuffixConnected" and
                // "SpNameSuffixNumberOfConnectors". It is separate from the long chain that starts
                // below, because that chain begins with a new if rather than an else. So a name
                // matched here is still tested against every suffix there, and a later match would
                // overwrite this result. Neither suffix here is the ending of any suffix below,
                // nor the reverse. For example, "…SpNameSuffixBackendConnected" does not end with
                // "SpNameSuffixConnected" because the letters before "Connected" differ. So in
                // practice at most one chain assigns a value.
                if (spName.EndsWith("SpNameSuffixConnected"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixConnected", "Ocpp.SpNameSuffixConnected");
                else if (spName.EndsWith("SpNameSuffixNumberOfConnectors"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixNumberOfConnectors", "Ocpp.SpNameSuffixNumberOfConnectors");

                // In this chain the first branch whose suffix ends spName wins, and the rest are
                // skipped. When one suffix is the tail of another, the longer one has to come
                // first. Most pairs here differ in their last letters, for example
                // "…StatusErrorCode" against "…StatusErrorCodeWeakSignal", or "…SuspendedEVSE"
                // against "…SuspendedEV". So their order does not change the result. Some branches
                // match short bare suffixes such as "TransactionId" or "Frequency", which any name
                // ending that way will hit. The "EVCommunicationError" branch matches a shorter
                // suffix than its resource key names. The measurand branches compare against the
                // enum's ToString text, such as "Current_Export".
                if (spName.EndsWith("SpNameSuffixBackendConnected"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixBackendConnected", "Ocpp.SpNameSuffixBackendConnected");
                else if (spName.EndsWith("SpNameSuffixMessages"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixMessages", "Ocpp.SpNameSuffixMessages");
                else if (spName.EndsWith("SpNameSuffixSendMessage"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixSendMessage", "Ocpp.SpNameSuffixSendMessage");
                else if (spName.EndsWith("SpNameSuffixDefinedStationId"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixDefinedStationId", "Ocpp.SpNameSuffixDefinedStationId");
                else if (spName.EndsWith("SpNameSuffixAuthorizationActive"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixAuthorizationActive", "Ocpp.SpNameSuffixAuthorizationActive");
                else if (spName.EndsWith("SpNameSuffixStationOnOff"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStationOnOff", "Ocpp.SpNameSuffixStationOnOff");
                else if (spName.EndsWith("SpNameSuffixDisableBackend"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixDisableBackend", "Ocpp.SpNameSuffixDisableBackend");
                else if (spName.EndsWith("SpNameSuffixOverrideBackendLocalAuthorization"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixOverrideBackendLocalAuthorization", "Ocpp.SpNameSuffixOverrideBackendLocalAuthorization");
                else if (spName.EndsWith("SpNameSuffixHistory"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixHistory", "Ocpp.SpNameSuffixHistory");
                else if (spName.EndsWith("SpNameSuffixSetMaxCurrent"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixSetMaxCurrent", "Ocpp.SpNameSuffixSetMaxCurrent");
                else if (spName.EndsWith("SpNameSuffixDlm"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixDlm", "Ocpp.SpNameSuffixDlm");
                else if (spName.EndsWith("SpNameSuffixChargePowerPlot"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixChargePowerPlot", "Ocpp.SpNameSuffixChargePowerPlot");
                else if (spName.EndsWith("SpNameSuffixChargePowerPlotHttp"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixChargePowerPlotHttp", "Ocpp.SpNameSuffixChargePowerPlotHttp");
                else if (spName.EndsWith("SpNameSuffixLastIdAccepted"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixLastIdAccepted", "Ocpp.SpNameSuffixLastIdAccepted");
                else if (spName.EndsWith("SpNameSuffixLastIdRejected"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixLastIdRejected", "Ocpp.SpNameSuffixLastIdRejected");
                else if (spName.EndsWith("SpSuffixCalendarEditor"))
                    displayName = TranslateDynSpName(spName, "SpSuffixCalendarEditor", "Ocpp.SpSuffixCalendarEditor");
                else if (spName.EndsWith("TransactionId"))
                    displayName = TranslateDynSpName(spName, "TransactionId", "Ocpp.TransactionId");
                else if (spName.EndsWith("TransactionEnergyAtStart"))
                    displayName = TranslateDynSpName(spName, "TransactionEnergyAtStart", "Ocpp.TransactionEnergyAtStart");
                else if (spName.EndsWith("TransactionEnergyAtEnd"))
                    displayName = TranslateDynSpName(spName, "TransactionEnergyAtEnd", "Ocpp.TransactionEnergyAtEnd");
                else if (spName.EndsWith("TransactionEnergyTransfered"))
                    displayName = TranslateDynSpName(spName, "TransactionEnergyTransfered", "Ocpp.TransactionEnergyTransfered");
                else if (spName.EndsWith("LastTransactionTimestamp"))
                    displayName = TranslateDynSpName(spName, "LastTransactionTimestamp", "Ocpp.LastTransactionTimestamp");
                else if (spName.EndsWith("FirstTransactionTimestamp"))
                    displayName = TranslateDynSpName(spName, "FirstTransactionTimestamp", "Ocpp.FirstTransactionTimestamp");
                else if (spName.EndsWith("TotalEnergyMeter"))
                    displayName = TranslateDynSpName(spName, "TotalEnergyMeter", "Ocpp.TotalEnergyMeter");
                else if (spName.EndsWith("TotalEnergyMeterReal"))
                    displayName = TranslateDynSpName(spName, "TotalEnergyMeterReal", "Ocpp.TotalEnergyMeterReal");
                else if (spName.EndsWith("TotalEnergyMeterReset"))
                    displayName = TranslateDynSpName(spName, "TotalEnergyMeterReset", "Ocpp.TotalEnergyMeterReset");
                else if (spName.EndsWith("SpNameSuffixRequesttSetAvailable"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequesttSetAvailable", "Ocpp.SpNameSuffixRequesttSetAvailable");
                else if (spName.EndsWith("SpNameSuffixRequestCancelReservation"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestCancelReservation", "Ocpp.SpNameSuffixRequestCancelReservation");
                else if (spName.EndsWith("SpNameSuffixRequestReserveNowSetId"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestReserveNowSetId", "Ocpp.SpNameSuffixRequestReserveNowSetId");
                else if (spName.EndsWith("SpNameSuffixRequestReserveNow"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestReserveNow", "Ocpp.SpNameSuffixRequestReserveNow");
                else if (spName.EndsWith("SpNameSuffixRequestResetHard"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestResetHard", "Ocpp.SpNameSuffixRequestResetHard");
                else if (spName.EndsWith("SpNameSuffixRequestResetSoft"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestResetSoft", "Ocpp.SpNameSuffixRequestResetSoft");
                else if (spName.EndsWith("SpNameSuffixRequestClearProfiles"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestClearProfiles", "Ocpp.SpNameSuffixRequestClearProfiles");
                else if (spName.EndsWith("SpNameSuffixRequestUnlockConnector"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestUnlockConnector", "Ocpp.SpNameSuffixRequestUnlockConnector");
                else if (spName.EndsWith("SpNameSuffixRequestGetLocalListVersion"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestGetLocalListVersion", "Ocpp.SpNameSuffixRequestGetLocalListVersion");
                else if (spName.EndsWith("SpNameSuffixLocalListVersion"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixLocalListVersion", "Ocpp.SpNameSuffixLocalListVersion");
                else if (spName.EndsWith("SpNameSuffixRequestClearCache"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestClearCache", "Ocpp.SpNameSuffixRequestClearCache");
                else if (spName.EndsWith("SpNameSuffixRequestSendLocalList"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestSendLocalList", "Ocpp.SpNameSuffixRequestSendLocalList");
                else if (spName.EndsWith("SpNameSuffixRequestFWUpdate"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestFWUpdate", "Ocpp.SpNameSuffixRequestFWUpdate");
                else if (spName.EndsWith("SpNameSuffixFWUpdateStatus"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixFWUpdateStatus", "Ocpp.SpNameSuffixFWUpdateStatus");
                else if (spName.EndsWith("SpNameSuffixRequestRemoteStartTransaction"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestRemoteStartTransaction", "Ocpp.SpNameSuffixRequestRemoteStartTransaction");
                else if (spName.EndsWith("SpNameSuffixRequestRemoteStopTransaction"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestRemoteStopTransaction", "Ocpp.SpNameSuffixRequestRemoteStopTransaction");
                else if (spName.EndsWith("SpNameSuffixRequestTemoraryForceFreeCharge"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestTemoraryForceFreeCharge", "Ocpp.SpNameSuffixRequestTemoraryForceFreeCharge");
                else if (spName.EndsWith("SpNameSuffixRequestCompositeSchedule"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixRequestCompositeSchedule", "Ocpp.SpNameSuffixRequestCompositeSchedule");


                else if (spName.EndsWith("SpNameSuffixSerial"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixSerial", "Ocpp.SpNameSuffixSerial");
                else if (spName.EndsWith("SpNameSuffixModel"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixModel", "Ocpp.SpNameSuffixModel");
                else if (spName.EndsWith("SpNameSuffixFwVersion"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixFwVersion", "Ocpp.SpNameSuffixFwVersion");
                else if (spName.EndsWith("SpNameSuffixVendor"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixVendor", "Ocpp.SpNameSuffixVendor");
                else if (spName.EndsWith("SpNameSuffixMeterType"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixMeterType", "Ocpp.SpNameSuffixMeterType");
                else if (spName.EndsWith("SpNameSuffixHeartbeat"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixHeartbeat", "Ocpp.SpNameSuffixHeartbeat");
                else if (spName.EndsWith("SpNameSuffixDataTransferRequest"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixDataTransferRequest", "Ocpp.SpNameSuffixDataTransferRequest");


                else if (spName.EndsWith("SpNameSuffixStatusErrorInfo"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorInfo", "Ocpp.SpNameSuffixStatusErrorInfo");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCode"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCode", "Ocpp.SpNameSuffixStatusErrorCode");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeConnectorLockFailure"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeConnectorLockFailure", "Ocpp.SpNameSuffixStatusErrorCodeConnectorLockFailure");
                else if (spName.EndsWith("EVCommunicationError"))
                    displayName = TranslateDynSpName(spName, "EVCommunicationError", "Ocpp.SpNameSuffixStatusErrorCodeEVCommunicationError");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeGroundFailure"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeGroundFailure", "Ocpp.SpNameSuffixStatusErrorCodeGroundFailure");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeHighTemperature"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeHighTemperature", "Ocpp.SpNameSuffixStatusErrorCodeHighTemperature");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeInternalError"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeInternalError", "Ocpp.SpNameSuffixStatusErrorCodeInternalError");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeLocalListConflict"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeLocalListConflict", "Ocpp.SpNameSuffixStatusErrorCodeLocalListConflict");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeNoError"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeNoError", "Ocpp.SpNameSuffixStatusErrorCodeNoError");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeOtherError"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeOtherError", "Ocpp.SpNameSuffixStatusErrorCodeOtherError");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeOverCurrentFailure"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeOverCurrentFailure", "Ocpp.SpNameSuffixStatusErrorCodeOverCurrentFailure");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeOverVoltage"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeOverVoltage", "Ocpp.SpNameSuffixStatusErrorCodeOverVoltage");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodePowerMeterFailure"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodePowerMeterFailure", "Ocpp.SpNameSuffixStatusErrorCodePowerMeterFailure");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodePowerSwitchFailure"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodePowerSwitchFailure", "Ocpp.SpNameSuffixStatusErrorCodePowerSwitchFailure");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeReaderFailure"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeReaderFailure", "Ocpp.SpNameSuffixStatusErrorCodeReaderFailure");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeResetFailure"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeResetFailure", "Ocpp.SpNameSuffixStatusErrorCodeResetFailure");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeUnderVoltage"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeUnderVoltage", "Ocpp.SpNameSuffixStatusErrorCodeUnderVoltage");
                else if (spName.EndsWith("SpNameSuffixStatusErrorCodeWeakSignal"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusErrorCodeWeakSignal", "Ocpp.SpNameSuffixStatusErrorCodeWeakSignal");
                else if (spName.EndsWith("SpNameSuffixStatus"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatus", "Ocpp.SpNameSuffixStatus");

                else if (spName.EndsWith("SpNameSuffixStatusPlugState"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusPlugState", "Ocpp.SpNameSuffixStatusPlugState");
                else if (spName.EndsWith("SpNameSuffixStatusPlugStateConnectedAndClosed"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusPlugStateConnectedAndClosed", "Ocpp.SpNameSuffixStatusPlugStateConnectedAndClosed");
                else if (spName.EndsWith("SpNameSuffixStatusPlugStateNotConnected"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusPlugStateNotConnected", "Ocpp.SpNameSuffixStatusPlugStateNotConnected");

                else if (spName.EndsWith("SpNameSuffixStatusNumber"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusNumber", "Ocpp.SpNameSuffixStatusNumber");
                else if (spName.EndsWith("SpNameSuffixStatusNumberOcpp"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusNumberOcpp", "Ocpp.SpNameSuffixStatusNumberOcpp");

                else if (spName.EndsWith("SpNameSuffixStatusAvailable"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusAvailable", "Ocpp.SpNameSuffixStatusAvailable");
                else if (spName.EndsWith("SpNameSuffixStatusPreparing"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusPreparing", "Ocpp.SpNameSuffixStatusPreparing");
                else if (spName.EndsWith("SpNameSuffixStatusCharging"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusCharging", "Ocpp.SpNameSuffixStatusCharging");
                else if (spName.EndsWith("SpNameSuffixStatusChargingCombined"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusChargingCombined", "Ocpp.SpNameSuffixStatusChargingCombined");
                else if (spName.EndsWith("SpNameSuffixStatusSuspendedEVSE"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusSuspendedEVSE", "Ocpp.SpNameSuffixStatusSuspendedEVSE");
                else if (spName.EndsWith("SpNameSuffixStatusSuspendedEV"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusSuspendedEV", "Ocpp.SpNameSuffixStatusSuspendedEV");
                else if (spName.EndsWith("SpNameSuffixStatusFinishing"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusFinishing", "Ocpp.SpNameSuffixStatusFinishing");
                else if (spName.EndsWith("SpNameSuffixStatusReserved"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusReserved", "Ocpp.SpNameSuffixStatusReserved");
                else if (spName.EndsWith("SpNameSuffixStatusUnavailable"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusUnavailable", "Ocpp.SpNameSuffixStatusUnavailable");
                else if (spName.EndsWith("SpNameSuffixStatusFaulted"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusFaulted", "Ocpp.SpNameSuffixStatusFaulted");


                else if (spName.EndsWith("SpNameSuffixStatusVendorId"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusVendorId", "Ocpp.SpNameSuffixStatusVendorId");
                else if (spName.EndsWith("SpNameSuffixStatusVendorErrorCode"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusVendorErrorCode", "Ocpp.SpNameSuffixStatusVendorErrorCode");

                else if (spName.EndsWith("SpNameSuffixStatusAtLeastOneCharging"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusAtLeastOneCharging", "Ocpp.SpNameSuffixStatusAtLeastOneCharging");
                else if (spName.EndsWith("SpNameSuffixStatusAtLeastOneError"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixStatusAtLeastOneError", "Ocpp.SpNameSuffixStatusAtLeastOneError");

                else if (spName.EndsWith(SampledValueMeasurand.Current_Export.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Current_Export.ToString(), "Ocpp.Current_Export");
                else if (spName.EndsWith(SampledValueMeasurand.Current_Import.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Current_Import.ToString(), "Ocpp.Current_Import");
                else if (spName.EndsWith(SampledValueMeasurand.Current_Offered.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Current_Offered.ToString(), "Ocpp.Current_Offered");
                else if (spName.EndsWith(SampledValueMeasurand.Energy_Active_Export_Register.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Energy_Active_Export_Register.ToString(), "Ocpp.Energy_Active_Export_Register");
                else if (spName.EndsWith(SampledValueMeasurand.Energy_Active_Import_Register.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Energy_Active_Import_Register.ToString(), "Ocpp.Energy_Active_Import_Register");
                else if (spName.EndsWith(SampledValueMeasurand.Energy_Reactive_Export_Register.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Energy_Reactive_Export_Register.ToString(), "Ocpp.Energy_Reactive_Export_Register");
                else if (spName.EndsWith(SampledValueMeasurand.Energy_Reactive_Import_Register.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Energy_Reactive_Import_Register.ToString(), "Ocpp.Energy_Reactive_Import_Register");
                else if (spName.EndsWith(SampledValueMeasurand.Energy_Active_Export_Interval.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Energy_Active_Export_Interval.ToString(), "Ocpp.Energy_Active_Export_Interval");
                else if (spName.EndsWith(SampledValueMeasurand.Energy_Active_Import_Interval.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Energy_Active_Import_Interval.ToString(), "Ocpp.Energy_Active_Import_Interval");
                else if (spName.EndsWith(SampledValueMeasurand.Energy_Reactive_Export_Interval.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Energy_Reactive_Export_Interval.ToString(), "Ocpp.Energy_Reactive_Export_Interval");
                else if (spName.EndsWith(SampledValueMeasurand.Energy_Reactive_Import_Interval.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Energy_Reactive_Import_Interval.ToString(), "Ocpp.Energy_Reactive_Import_Interval");
                else if (spName.EndsWith(SampledValueMeasurand.Frequency.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Frequency.ToString(), "Ocpp.Frequency");
                else if (spName.EndsWith(SampledValueMeasurand.Power_Active_Export.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Power_Active_Export.ToString(), "Ocpp.Power_Active_Export");
                else if (spName.EndsWith(SampledValueMeasurand.Power_Active_Import.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Power_Active_Import.ToString(), "Ocpp.Power_Active_Import");
                else if (spName.EndsWith(SampledValueMeasurand.Power_Factor.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Power_Factor.ToString(), "Ocpp.Power_Factor");
                else if (spName.EndsWith(SampledValueMeasurand.Power_Offered.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Power_Offered.ToString(), "Ocpp.Power_Offered");
                else if (spName.EndsWith(SampledValueMeasurand.Power_Reactive_Export.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Power_Reactive_Export.ToString(), "Ocpp.Power_Reactive_Export");
                else if (spName.EndsWith(SampledValueMeasurand.Power_Reactive_Import.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Power_Reactive_Import.ToString(), "Ocpp.Power_Reactive_Import");
                else if (spName.EndsWith(SampledValueMeasurand.RPM.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.RPM.ToString(), "Ocpp.RPM");
                else if (spName.EndsWith(SampledValueMeasurand.SoC.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.SoC.ToString(), "Ocpp.SoC");
                else if (spName.EndsWith(SampledValueMeasurand.Temperature.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Temperature.ToString(), "Ocpp.Temperature");
                else if (spName.EndsWith(SampledValueMeasurand.Voltage.ToString()))
                    displayName = TranslateDynSpName(spName, SampledValueMeasurand.Voltage.ToString(), "Ocpp.Voltage");

                else if (spName.EndsWith("SpNameSuffixMeterValue"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixMeterValue", "Ocpp.SpNameSuffixMeterValue");
                else if (spName.EndsWith("SpNameSuffixMeterSetLastPeriodValue"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixMeterSetLastPeriodValue", "Ocpp.SpNameSuffixMeterSetLastPeriodValue");
                else if (spName.EndsWith("SpNameSuffixMeterConsumptionLastPeriod"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixMeterConsumptionLastPeriod", "Ocpp.SpNameSuffixMeterConsumptionLastPeriod");
                else if (spName.EndsWith("SpNameSuffixMeterConsumptionCurrentPeriod"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixMeterConsumptionCurrentPeriod", "Ocpp.SpNameSuffixMeterConsumptionCurrentPeriod");

                else if (spName.EndsWith("SpNameSuffixBackendLocalAuthorization"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixBackendLocalAuthorization", "Ocpp.SpNameSuffixBackendLocalAuthorization");
                else if (spName.EndsWith("SpNameSuffixBackendRequired"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixBackendRequired", "Ocpp.SpNameSuffixBackendRequired");
                else if (spName.EndsWith("SpNameSuffixBackendTransparent"))
                    displayName = TranslateDynSpName(spName, "SpNameSuffixBackendTransparent", "Ocpp.SpNameSuffixBackendTransparent");


                // The check looks at spName, but the replacement is made in displayName. So the
                // token is swapped wherever it appears in the current display text, whether that
                // text came from TranslateDynSpName or from the caller. If spName holds the token
                // but displayName does not, Replace finds nothing and the text is unchanged.
                // Replace swaps every occurrence, so a display name that repeats the token gets
                // the localized folder text in each place. For example,
                // "SpNameFolderMeassurements/X" becomes the resource text for
                // "Ocpp.SpNameFolderMeassurements" followed by "/X".
                if (spName.Contains("SpNameFolderMeassurements"))
                    displayName = displayName.Replace("SpNameFolderMeassurements", PDRes.GetString("Ocpp.SpNameFolderMeassurements"));

                // Does the same swap for the status folder token, using the
                // "Ocpp.SpNameFolderStatus" resource. These folder checks are independent ifs, not
                // an else chain. So one name holding several folder tokens gets each of them
                // replaced in turn, and the order of these four blocks matters only if one token's
                // translated text itself contains another token. As with the block above, the
                // presence test runs on spName and the edit on displayName. A token that
                // TranslateDynSpName has already removed from the display text leaves it unchanged
                // here.
                if (spName.Contains("SpNameFolderStatus"))
                    displayName = displayName.Replace("SpNameFolderStatus", PDRes.GetString("Ocpp.SpNameFolderStatus"));

                // Swaps the meters folder token for the "Ocpp.SpNameFolderMeters" resource text.
                // This token does not contain, and is not contained in, any other folder token
                // checked here. So it can be replaced in any order relative to them without
                // clipping part of another token. Like the rest, it replaces every occurrence in
                // displayName and leaves the text alone when the token is missing from the display
                // name but present in spName.
                if (spName.Contains("SpNameFolderMeters"))
                    displayName = displayName.Replace("SpNameFolderMeters", PDRes.GetString("Ocpp.SpNameFolderMeters"));

                // Swaps the backends folder token for the "Ocpp.SpNameFolderBackends" resource
                // text. This is the last folder token. The connector tokens below are handled
                // after all folder tokens, so they act on text in which every folder token has
                // already been localized.
                if (spName.Contains("SpNameFolderBackends"))
                    displayName = displayName.Replace("SpNameFolderBackends", PDRes.GetString("Ocpp.SpNameFolderBackends"));


                // The longer "SpNameConnectorMainSystem" token must be replaced before the plain
                // "SpNameConnector" token, because it begins with that text. If the order were
                // reversed, "SpNameConnectorMainSystem" would first become the connector text
                // followed by a leftover "MainSystem", and the main-system resource would never be
                // used. With this order, the whole token becomes the
                // "Ocpp.SpNameConnectorMainSystem" text. When the next check runs, no
                // "SpNameConnector" remains from it to change.
                if (spName.Contains("SpNameConnectorMainSystem"))
                    displayName = displayName.Replace("SpNameConnectorMainSystem", PDRes.GetString("Ocpp.SpNameConnectorMainSystem"));
                // spName still contains "SpNameConnector" whenever it held the main-system token,
                // so this check also fires in that case. The Replace call then only changes plain
                // connector tokens left in displayName. Any text after the token, such as a
                // connector number, is not part of the token and stays as it is. For example,
                // "SpNameConnector2" becomes the "Ocpp.SpNameConnector" resource text followed by
                // "2".
                if (spName.Contains("SpNameConnector"))
                    displayName = displayName.Replace("SpNameConnector", PDRes.GetString("Ocpp.SpNameConnector"));
            }
            catch (Exception) { }

            // This point is reached both after normal completion and after a swallowed exception.
            // So the value is either the fully translated name or the text as last assigned. When
            // no suffix matched and no token was present, it is exactly the caller's displayName.
            return displayName;
        }

        #endregion
    }
}
