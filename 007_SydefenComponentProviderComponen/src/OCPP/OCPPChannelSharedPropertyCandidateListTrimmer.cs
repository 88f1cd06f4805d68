using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using System.Collections.Generic;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Brings oldList in line with newList. Shared properties of stations that are no longer
        /// configured are removed, and a full set is created for each new station. On return,
        /// oldList holds the current stations, so the next call can compare against it. Stations
        /// found in both lists are handed to CompareListsAndUpdateEqualSharedProperties and are not
        /// rebuilt here.
        /// </summary>
        public static void Trim(
            GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate triggerHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setMaxSpHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate dlmHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate calendarHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate stationIdHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate stationOnOffHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate enableAuthorizationHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetMeterHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate disableBackendHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setMeterHandler,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate stationBackendLocalAuth,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate sendMessageHandler,
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            Component.Definitions.Communication.IComponentCommunicationFacade cfac)
        {
            //collect new candidates
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            // Both lists are filled only by CompareListsAndUpdateEqualSharedProperties. They stay
            // separate from oldList so that oldList is not modified while it is being compared.
            List<ISharedPropertyCandidate> obsoleteCandidates = new List<ISharedPropertyCandidate>();
            // This must run before the remove and add loops, because they act only on what it puts
            // into obsoleteCandidates and newCandidates. Only the trigger, meter reset, set meter,
            // max current and DLM handlers are passed on. Stations present in both lists are
            // therefore updated with those handlers only.
            CompareListsAndUpdateEqualSharedProperties(
                newList,
                oldList,
                newCandidates,
                obsoleteCandidates,
                spbag,
                cfac,
                delcompid,
                triggerHandler,
                resetMeterHandler,
                setMeterHandler,
                setMaxSpHandler,
                dlmHandler);

            // Each obsolete station has its shared properties removed by name. The names are
            // rebuilt from the station name and the same suffixes the add loop uses below. Any
            // suffix added there must also be added here, or the shared property outlives its
            // station.
            foreach (var candidate in obsoleteCandidates)
            {
                // The cast throws InvalidCastException if a candidate in the list is not an
                // OCPPChannel. That stops the trim partway, after earlier stations have already
                // been removed.
                OCPPChannel chanNew = (OCPPChannel)candidate;
                // remove outdated sps
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixMessages"));
                // Station-wide properties take only the channel name and a suffix, with no
                // connector index.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixSendMessage"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixDefinedStationId"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixStationOnOff"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixDisableBackend"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixOverrideBackendLocalAuthorization"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixAuthorizationActive"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixHistory"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixNumberOfConnectors"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixConnected"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixBackendConnected"));
                // This suffix starts with "SpSuffix" and not "SpNameSuffix". It has to match the
                // creation call exactly, or this removal misses its property.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpSuffixCalendarEditor"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixLastIdAccepted"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixLastIdRejected"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixFwVersion"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixMeterType"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixVendor"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixModel"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixSerial"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixHeartbeat"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixDataTransferRequest"));
                // The bound is inclusive, so a station with N connectors goes through N + 1
                // passes, for c = 0 through N. Connector 0 gets its own set of status properties.
                // Example: NumberOfConenctors = 2 removes three status sets. The count comes from
                // the old station object, so it matches the count used when these properties were
                // created only if that value has not changed since.
                for (int c = 0; c <= chanNew.NumberOfConenctors; c++)
                {
                    // Per-connector status names are built by GetStatusSpNameFromChannelName,
                    // which takes the connector index c. Each name here has to match its
                    // AddSharedProperty call one to one.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatus"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusNumber"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusNumberOcpp"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusChargingCombined"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusAvailable"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusCharging"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusFaulted"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusFinishing"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusPreparing"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusReserved"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusSuspendedEV"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusSuspendedEVSE"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusUnavailable"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusPlugState"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusPlugStateNotConnected"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusPlugStateConnectedAndClosed"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCode"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorInfo"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeConnectorLockFailure"));
                    // This suffix has no "SpNameSuffix" prefix. It has to stay exactly the same as
                    // the creation call further down.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "EVCommunicationError"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeGroundFailure"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeHighTemperature"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeInternalError"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeLocalListConflict"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeNoError"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeOtherError"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeOverCurrentFailure"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeOverVoltage"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodePowerMeterFailure"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodePowerSwitchFailure"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeReaderFailure"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeResetFailure"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeUnderVoltage"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeWeakSignal"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusVendorErrorCode"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusVendorId"));
                }
                // These two summary properties are named with connector index 0 and exist once per
                // station, outside the connector loop.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, 0, "SpNameSuffixStatusAtLeastOneCharging"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, 0, "SpNameSuffixStatusAtLeastOneError"));
                // This is a second pass over the same connectors, 0 through N inclusive, this time
                // for the transaction and meter properties.
                for (int c = 0; c <= chanNew.NumberOfConenctors; c++)
                {
                    // Transaction and total-energy properties exist only for real connectors, c >=
                    // 1. Connector 0 never gets them, so it is skipped here as well.
                    if (c > 0)
                    {
                        // Here the suffix comes before the connector index in the argument list.
                        // This is the three-argument overload of GetSpNameFromChannelName, not the
                        // status-name helper.
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TransactionId", c));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TransactionEnergyAtStart", c));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TransactionEnergyAtEnd", c));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TransactionEnergyTransfered", c));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "LastTransactionTimestamp", c));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "FirstTransactionTimestamp", c));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TotalEnergyMeter", c));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TotalEnergyMeterReset", c));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TotalEnergyMeterReal", c));
                    }
                    // These phase lists must hold the same phases, in the same groups, as the
                    // lists used at creation. A meter property name is made from the connector,
                    // phase.ToString() and measurand.ToString(). Renaming an enum member changes
                    // the name, and the old property would then be missed.
                    List<SampledValuePhase> phaseList = new List<SampledValuePhase>
                    {
                        SampledValuePhase.L1,
                        SampledValuePhase.L2,
                        SampledValuePhase.L3,
                        SampledValuePhase.Overall
                    };
                    // For the active-power measurands, each connector has four names: L1, L2, L3
                    // and Overall. Per connector, that is 4 phases x 2 measurands = 8 names.
                    foreach (var phase in phaseList)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Active_Import.ToString()));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Active_Export.ToString()));
                    }
                    // Voltage uses the phase-to-neutral members and not L1, L2, L3. Overall is
                    // kept as the fourth entry, in the same way as the other lists.
                    List<SampledValuePhase> phaseListVoltage = new List<SampledValuePhase>
                    {
                        SampledValuePhase.L1N,
                        SampledValuePhase.L2N,
                        SampledValuePhase.L3N,
                        SampledValuePhase.Overall
                    };
                    foreach (var phase in phaseListVoltage)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Voltage.ToString()));
                    }
                    // The energy register exists only with Overall as its phase, so it has one
                    // name per connector.
                    List<SampledValuePhase> phaseListEnergy = new List<SampledValuePhase>
                    {
                        SampledValuePhase.Overall
                    };
                    foreach (var phase in phaseListEnergy)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Energy_Active_Import_Register.ToString()));
                    }
                    // There is one current import and one current export name for each of L1, L2,
                    // L3 and Overall.
                    List<SampledValuePhase> phaseListAmp = new List<SampledValuePhase>
                    {
                        SampledValuePhase.L1,
                        SampledValuePhase.L2,
                        SampledValuePhase.L3,
                        SampledValuePhase.Overall
                    };
                    foreach (var phase in phaseListAmp)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Current_Export.ToString()));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Current_Import.ToString()));
                    }
                    // Only the Overall phase is used for these six measurands. That gives six
                    // names per connector.
                    List<SampledValuePhase> phaseListCurr = new List<SampledValuePhase>
                    {
                        SampledValuePhase.Overall
                    };
                    foreach (var phase in phaseListCurr)
                    {
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Factor.ToString()));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Current_Offered.ToString()));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Reactive_Import.ToString()));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Reactive_Export.ToString()));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Active_Export.ToString()));
                        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Active_Import.ToString()));
                    }
                }
                // Command properties at station level take no connector index.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestClearCache"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestGetLocalListVersion"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixLocalListVersion"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestResetHard"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestResetSoft"));
                // "SpNameSuffixRequestClearProfiles" also appears below with a connector index.
                // The two calls produce different names, and both have to be removed.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestClearProfiles"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestSendLocalList"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestFWUpdate"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixFWUpdateStatus"));
                // This third pass over connectors 0 through N removes the per-connector command
                // and plot properties. Unlike the transaction properties, these include connector
                // 0.
                for (int c = 0; c <= chanNew.NumberOfConenctors; c++)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestUnlockConnector", c));
                    // The suffix is spelled with a double "t". It has to be exactly the same as at
                    // creation.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequesttSetAvailable", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestCancelReservation", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestReserveNowSetId", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestReserveNow", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestRemoteStartTransaction", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestRemoteStopTransaction", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixSetMaxCurrent", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestClearProfiles", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixDlm", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixChargePowerPlot", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixChargePowerPlotHttp", c));
                    // The spelling of this suffix has to stay the same as at creation.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestTemoraryForceFreeCharge", c));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestCompositeSchedule", c));
                }
                // The station is dropped from oldList only after all of its properties are gone,
                // so that oldList lists only stations whose properties still exist. This changes
                // the list passed in by the caller.
                oldList.RemoveCandidate(candidate);
            }


            // A full set of properties is created for each new station. Every name made here has a
            // matching removal in the loop above. Any call added here needs a matching RemoveSp
            // call there.
            foreach (var candidate in newCandidates)
            {
                // The cast throws InvalidCastException if a candidate is not an OCPPChannel.
                // Stations added before it keep their properties, but they are not yet in oldList.
                OCPPChannel chanNew = (OCPPChannel)candidate;
                // add the new candidate
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixMessages"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                // This property has no read type and one string write type, so it is write-only. A
                // string written to it is passed to sendMessageHandler.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixSendMessage"),
                        null,
                        new Type[] { typeof(string) },
                        sendMessageHandler,
                        null,
                        false,
                        false);
                // Read type and write type are both string. The property can be read, and writes
                // are passed to stationIdHandler.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixDefinedStationId"),
                        typeof(string),
                        new Type[] { typeof(string) },
                        stationIdHandler,
                        null,
                        false,
                        false);
                // A bool that can be read and written. Writes go to stationOnOffHandler.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixStationOnOff"),
                        typeof(bool),
                        new Type[] { typeof(bool) },
                        stationOnOffHandler,
                        null,
                        false,
                        false);
                // A bool that can be read and written. Writes are passed to
                // stationBackendLocalAuth.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixOverrideBackendLocalAuthorization"),
                        typeof(bool),
                        new Type[] { typeof(bool) },
                        stationBackendLocalAuth,
                        null,
                        false,
                        false);
                // A write-only bool, because there is no read type. Writes go to
                // disableBackendHandler.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixDisableBackend"),
                        null,
                        new Type[] { typeof(bool) },
                        disableBackendHandler,
                        null,
                        false,
                        false);
                // A bool that can be read and written. Writes are passed to
                // enableAuthorizationHandler.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixAuthorizationActive"),
                        typeof(bool),
                        new Type[] { typeof(bool) },
                        enableAuthorizationHandler,
                        null,
                        false,
                        false);
                // From here on, properties with a read type and no write types or handler are
                // read-only values. They are only published from the station side.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixHistory"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                // The connector count is an int. The loops here run from 0 through
                // NumberOfConenctors inclusive, so the number of status sets created is this value
                // plus one.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixNumberOfConnectors"),
                        typeof(int),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixConnected"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixBackendConnected"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                // This is the only property whose suffix uses the "SpSuffix" prefix. Calendar data
                // can be read and written, and writes go to calendarHandler.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpSuffixCalendarEditor"),
                        typeof(CalendarToEditorData),
                        new Type[] { typeof(CalendarToEditorData) },
                        calendarHandler,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixLastIdAccepted"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixLastIdRejected"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixFwVersion"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixMeterType"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixVendor"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixModel"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixSerial"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                // The heartbeat is published as a bool and not as a timestamp.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixHeartbeat"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixDataTransferRequest"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                // Per-connector status properties for connectors 0 through N inclusive. Example: a
                // station with 2 connectors gets 3 sets of the status properties below.
                for (int c = 0; c <= chanNew.NumberOfConenctors; c++)
                {
                    // The status text is a string, and the next two properties are numeric ints.
                    // All three are read-only.
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatus"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusNumber"),
                        typeof(int),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusNumberOcpp"),
                        typeof(int),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusChargingCombined"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusAvailable"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusCharging"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusFaulted"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusFinishing"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusPreparing"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusReserved"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusSuspendedEV"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusSuspendedEVSE"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusUnavailable"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    // The plug state is an int. The two bool properties that follow give separate
                    // flags for its states.
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusPlugState"),
                        typeof(int),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusPlugStateConnectedAndClosed"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusPlugStateNotConnected"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCode"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorInfo"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeConnectorLockFailure"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    // This suffix lacks the "SpNameSuffix" prefix. The RemoveSp call above uses
                    // the same string, so both must change together.
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "EVCommunicationError"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeGroundFailure"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeHighTemperature"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeInternalError"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeLocalListConflict"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeNoError"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeOtherError"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeOverCurrentFailure"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeOverVoltage"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodePowerMeterFailure"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodePowerSwitchFailure"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeReaderFailure"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeResetFailure"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeUnderVoltage"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusErrorCodeWeakSignal"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                    // The vendor error code and vendor ID are free-form strings. They are not bool
                    // flags like the error codes above.
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusVendorErrorCode"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, c, "SpNameSuffixStatusVendorId"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                }
                // These two summary flags exist once per station and use connector index 0 in
                // their names. They are not repeated for each connector.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, 0, "SpNameSuffixStatusAtLeastOneCharging"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetStatusSpNameFromChannelName(chanNew.Name, 0, "SpNameSuffixStatusAtLeastOneError"),
                        typeof(bool),
                        null,
                        null,
                        null,
                        false,
                        false);
                // A second pass over connectors 0 through N creates the transaction and meter
                // properties.
                for (int c = 0; c <= chanNew.NumberOfConenctors; c++)
                {
                    // Transaction and total-energy properties are created only for c >= 1.
                    // Connector 0 gets meter values but no transaction data.
                    if (c > 0)
                    {
                        spbag.AddSharedProperty(
                        delcompid,
                        // TransactionId, TransactionEnergyAtStart, TransactionEnergyAtEnd, TransactionEnergyTransfered, LastTransactionTimestamp, FirstTransactionTimestamp, TotalEnergyMeter, TotalEnergyMeterReset
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TransactionId", c),
                        typeof(int),
                        null,
                        null,
                        null,
                        false,
                        false);
                        // Energy at the start and end of a transaction, and the energy
                        // transferred, are all int. The meter readings below are double.
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TransactionEnergyAtStart", c),
                        typeof(int),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TransactionEnergyAtEnd", c),
                        typeof(int),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TransactionEnergyTransfered", c),
                        typeof(int),
                        null,
                        null,
                        null,
                        false,
                        false);
                        // The first and last transaction times are DateTime values that can only
                        // be read.
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "LastTransactionTimestamp", c),
                        typeof(DateTime),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "FirstTransactionTimestamp", c),
                        typeof(DateTime),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TotalEnergyMeter", c),
                        typeof(int),
                        null,
                        null,
                        null,
                        false,
                        false);
                        // A write-only trigger that takes any object. The value written goes to
                        // resetMeterHandler.
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TotalEnergyMeterReset", c),
                        null,
                        new Type[] { typeof(object) },
                        resetMeterHandler,
                        null,
                        false,
                        false);
                        // This can be read as an int and written as an int. Writes go to
                        // setMeterHandler.
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "TotalEnergyMeterReal", c),
                        typeof(int),
                        new Type[] { typeof(int) },
                        setMeterHandler,
                        null,
                        false,
                        false);
                    }

                    // These phase lists have to match the lists in the removal loop. A name is
                    // built from the connector, phase.ToString() and measurand.ToString(). With 2
                    // connectors, each list below runs for c = 0, 1 and 2.
                    List<SampledValuePhase> phaseList = new List<SampledValuePhase>
                    {
                        SampledValuePhase.L1,
                        SampledValuePhase.L2,
                        SampledValuePhase.L3,
                        SampledValuePhase.Overall
                    };
                    // The loop creates both active-power properties for each phase, giving 8
                    // properties per connector.
                    foreach (var phase in phaseList)
                    {
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Active_Import.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Active_Export.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);

                    }
                    // Voltage is recorded per phase-to-neutral, plus Overall.
                    List<SampledValuePhase> phaseListVoltage = new List<SampledValuePhase>
                    {
                        SampledValuePhase.L1N,
                        SampledValuePhase.L2N,
                        SampledValuePhase.L3N,
                        SampledValuePhase.Overall
                    };
                    foreach (var phase in phaseListVoltage)
                    {
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Voltage.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                    }
                    // There is one energy register per connector, under the Overall phase.
                    List<SampledValuePhase> phaseListEnergy = new List<SampledValuePhase>
                    {
                        SampledValuePhase.Overall
                    };
                    foreach (var phase in phaseListEnergy)
                    {
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Energy_Active_Import_Register.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                    }
                    // Current import and export are created for L1, L2, L3 and Overall.
                    List<SampledValuePhase> phaseListAmp = new List<SampledValuePhase>
                    {
                        SampledValuePhase.L1,
                        SampledValuePhase.L2,
                        SampledValuePhase.L3,
                        SampledValuePhase.Overall
                    };
                    foreach (var phase in phaseListAmp)
                    {
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Current_Export.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Current_Import.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                    }
                    // These six measurands are created only under the Overall phase.
                    List<SampledValuePhase> phaseListCurr = new List<SampledValuePhase>
                    {
                        SampledValuePhase.Overall
                    };
                    foreach (var phase in phaseListCurr)
                    {
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Factor.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Current_Offered.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Reactive_Import.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Reactive_Export.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Active_Export.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                        spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetMeterSpNameFromChannelName(chanNew.Name, c, phase.ToString(), SampledValueMeasurand.Power_Active_Import.ToString()),
                        typeof(double),
                        null,
                        null,
                        null,
                        false,
                        false);
                    }
                }
                // Station-level requests are write-only triggers, and all of them go to the same
                // triggerHandler. That handler must tell them apart by the property name, since
                // the type alone does not show which request was written.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestClearCache"),
                        null,
                        new Type[] { typeof(object) },
                        triggerHandler,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestGetLocalListVersion"),
                        null,
                        new Type[] { typeof(object) },
                        triggerHandler,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixLocalListVersion"),
                        typeof(int),
                        null,
                        null,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestResetHard"),
                        null,
                        new Type[] { typeof(object) },
                        triggerHandler,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestResetSoft"),
                        null,
                        new Type[] { typeof(object) },
                        triggerHandler,
                        null,
                        false,
                        false);
                // A station-level clear-profiles trigger. A second property for each connector is
                // built from the same suffix plus the connector index.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestClearProfiles"),
                        null,
                        new Type[] { typeof(object) },
                        triggerHandler,
                        null,
                        false,
                        false);
                // Sending the local list takes a string value, where the other triggers here take
                // any object.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestSendLocalList"),
                        null,
                        new Type[] { typeof(string) },
                        triggerHandler,
                        null,
                        false,
                        false);
                // The firmware update request takes a string. Progress is reported in the
                // read-only status property that follows.
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestFWUpdate"),
                        null,
                        new Type[] { typeof(string) },
                        triggerHandler,
                        null,
                        false,
                        false);
                spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixFWUpdateStatus"),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                // Per-connector commands for connectors 0 through N inclusive. Connector 0 gets
                // them as well, unlike the transaction properties.
                for (int c = 0; c <= chanNew.NumberOfConenctors; c++)
                {
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestUnlockConnector", c),
                        null,
                        new Type[] { typeof(object) },
                        triggerHandler,
                        null,
                        false,
                        false);
                    // The suffix is spelled with a double "t", the same as in the removal loop.
                    // The value is a bool that is passed to triggerHandler.
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequesttSetAvailable", c),
                        null,
                        new Type[] { typeof(bool) },
                        triggerHandler,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestCancelReservation", c),
                        null,
                        new Type[] { typeof(int) },
                        triggerHandler,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestReserveNowSetId", c),
                        null,
                        new Type[] { typeof(int) },
                        triggerHandler,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestReserveNow", c),
                        null,
                        new Type[] { typeof(string) },
                        triggerHandler,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestRemoteStartTransaction", c),
                        null,
                        new Type[] { typeof(string) },
                        triggerHandler,
                        null,
                        false,
                        false);
                    // This property declares two write types, object and int. Here,
                    // "SpNameSuffixRequestTemoraryForceFreeCharge" also declares two: object and
                    // string.
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestRemoteStopTransaction", c),
                        null,
                        new Type[] { typeof(object), typeof(int) },
                        triggerHandler,
                        null,
                        false,
                        false);
                    // The maximum current is a double and goes to setMaxSpHandler, not to
                    // triggerHandler.
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixSetMaxCurrent", c),
                        null,
                        new Type[] { typeof(double) },
                        setMaxSpHandler,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestClearProfiles", c),
                        null,
                        new Type[] { typeof(object) },
                        triggerHandler,
                        null,
                        false,
                        false);
                    // DLM data can be read and written as DLMStationData. Writes are passed to
                    // dlmHandler.
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixDlm", c),
                        typeof(DLMStationData),
                        new Type[] { typeof(DLMStationData) },
                        dlmHandler,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixChargePowerPlot", c),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixChargePowerPlotHttp", c),
                        typeof(string),
                        null,
                        null,
                        null,
                        false,
                        false);
                    // The suffix is spelled "Temorary". The removal call uses the same spelling,
                    // so both must change together.
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestTemoraryForceFreeCharge", c),
                        null,
                        new Type[] { typeof(object), typeof(string) },
                        triggerHandler,
                        null,
                        false,
                        false);
                    spbag.AddSharedProperty(
                        delcompid,
                        HelperFunctions.GetSpNameFromChannelName(chanNew.Name, "SpNameSuffixRequestCompositeSchedule", c),
                        null,
                        new Type[] { typeof(object) },
                        triggerHandler,
                        null,
                        false,
                        false);
                }
                // The station is added to oldList only after all of its properties exist. The next
                // call then sees it as present and does not create its properties a second time.
                oldList.AddCandidate(candidate);
            }
        }
    }
}
