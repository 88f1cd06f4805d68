/*
 * Keeps a shared property bag in step with a changing list of vehicle candidates. Trim first takes
 * the candidates that are in oldList but gone from newList, removes each of their named points
 * through RemoveSp and drops them from oldList. It then calls
 * CompareListsAndUpdateEqualSharedProperties, and for whatever that call places in newCandidates
 * it registers task points with receive delegates and status points with value types, then adds
 * the candidate to oldList. Point names come from HelperFunctions, built from the vehicle and a
 * suffix key, so the removal block and the add block must name the same points. oldList is the
 * state carried from one call to the next.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Tesla;
// (It imported Sydefen.SharedPropertyCandidateListTrimmer, which is the trimmer class of Sydefen.Component, not a namespace.)

namespace Sydefen.ComponentProvider.Components.Tesla
{
    public partial class TeslaVehiclesSharedPropertyCandidateListTrimmer 
    {
        #region public

        /// <summary>
        /// Brings spbag and oldList in line with newList in three ordered steps: remove points of
        /// dropped candidates, let CompareListsAndUpdateEqualSharedProperties handle candidates
        /// present in both lists, then register points for new candidates. The delegate parameters
        /// are only handed on to AddSharedProperty for task points, so a delegate is bound to a
        /// point only when that point is created; a later call with different delegates does not
        /// rebind points of candidates that are not new. Every candidate reached here is cast to
        /// TeslaVehicle, so both lists must hold only that type. delcompid goes to every add call,
        /// cfac only to the removals.
        /// </summary>
        static public void Trim(
                #region
                GetComponentIDDelegate delcompid,
                ISharedPropertyBag spbag,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate wakup,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate openChargePort,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setChargeLimitStd,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setChargeLimitMax,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setChargeLimit,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate startStopCharge,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate flashLights,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate honkHorn,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate lockUnlockDoors,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setTemperature,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate startStopHVAC,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate panoramaRoofMove,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate remoteStart,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate setValetMode,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate resetValetPin,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate openTrunk,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate openFrunk,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate autoparkForward,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate autoparkReverse,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate autoparkAbort,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate TriggerHomeLink,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SpeedLimitSet,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SpeedLimitActivate,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SpeedLimitDeactivate,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SpeedLimitClearPin,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SetSentryMode,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ActuateTrunkFront,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ActuateTrunkRear,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate WindowControlClose,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate WindowControlVent,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate ChargePortDoorClose,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SetPReconditioningMax,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate RemoteSeatHeaterRequestDriver,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate RemoteSeatHeaterRequestPassenger,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate RemoteSeatHeaterRequestRearLeft,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate RemoteSeatHeaterRequestRearCenter,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate RemoteSeatHeaterRequestRearRight,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate RemoteSteeringWheelHeaterRequest,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MediaTogglePlayback,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MediaNextTrack,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MediaPreviousTrack,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MediaNextFavorite,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MediaPreviousFavorite,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MediaVolUp,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate MediaVolDown,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate Share,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SoftwareUpdateSchedule,
                SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate SoftwareUpdateCancel,
                #endregion
                ISharedPropertyCandidateList newList
                , ISharedPropertyCandidateList oldList
                , IComponentCommunicationFacade cfac
                
                )
        {

            // Starts empty and is filled only by CompareListsAndUpdateEqualSharedProperties
            // further down; the add loop registers points only for what ends up in here. If that
            // call adds nothing, no points are created and oldList gains no candidates in this
            // call.
            var newCandidates = new List<ISharedPropertyCandidate>();

            // A separate list owned by this method rather than the result of GetRemovedCandidates
            // itself. Because the loop below calls oldList.RemoveCandidate while it walks this
            // list, iterating a private copy keeps those removals from changing the collection
            // being enumerated. The list is also handed to
            // CompareListsAndUpdateEqualSharedProperties afterwards, so it still holds the removed
            // candidates after they have left oldList.
            var removedCandidates = new List<ISharedPropertyCandidate>();

            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            removedCandidates.AddRange(Sydefen.Component.Definitions.SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // For each dropped candidate, every point in the removal block is handed to RemoveSp,
            // grouped as tasks, vehicle status, charge state, climate state, drive state, vehicle
            // state and vehicle config, and only after all of them is the candidate taken out of
            // oldList. With no dropped candidates the loop body never runs and spbag is left as it
            // was for this step. A candidate listed twice in removedCandidates would be processed
            // twice.
            foreach (var candidate in removedCandidates)
            {
                #region

                // The explicit cast throws InvalidCastException when a candidate is not a
                // TeslaVehicle, and it runs before any RemoveSp call for that candidate, so such a
                // candidate leaves all of its points in place and stops Trim before oldList is
                // changed for it. Candidates handled earlier in the loop have already been removed
                // by then.
                var v = (TeslaVehicle)candidate;

                // Tasks

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskFlashLights"));
                // Task point names all come from GetTaskSpName with a suffix key string; the same
                // key must be used in the add loop, otherwise the removal looks up a different
                // name from the one that was registered. Each call passes the candidate itself,
                // the bag and the communication facade, so RemoveSp has what it needs beyond the
                // computed name.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskHonkHorn"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskLockUnlockDoors"));
                // The five roof task names from here through the comfort entry are separate
                // points, even though the add loop binds all five to the single panoramaRoofMove
                // delegate. Each of them has to be removed by its own name here; removing one does
                // not remove the others.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMovePanoramaRoof"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskOpenPanoramaRoof"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskClosePanoramaRoof"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskVentPanoramaRoof"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskComfortPanoramaRoof"));
                // Charge port and charge limit tasks follow. Three charge limit points (max,
                // standard, value) are removed separately because the add loop registers them as
                // three points with three different delegates.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskOpenChargePort"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteStart"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetChargeLimitToMax"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetChargeLimitToStandard"));
                // The value variant of the charge limit task is registered below with
                // typeof(object) as its accepted input type, not a numeric type, yet it is removed
                // here by name like all the others; the accepted types play no part in removal.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetChargeLimitToValue"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetTemperature"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskStartStopCharging"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskStartStopHVAC"));
                // The wakeup task sits among the others in no special position; the removal order
                // within one candidate follows the listing and has no dependency between entries
                // visible here.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskWakeup"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetValetMode"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskResetValetPin"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskOpenTrunk"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskOpenFrunk"));
                // Home link, speed limit and sentry tasks follow; their names come from the same
                // GetTaskSpName helper, so a vehicle whose name parts change between calls would
                // produce different names here than the ones registered when it was added.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskTriggerHomeLink"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSpeedLimitSet"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSpeedLimitActivate"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSpeedLimitDeactivate"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSpeedLimitClearPin"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetSentryMode"));
                // Front and rear trunk actuation are two points with two delegates, separate from
                // the OpenTrunk and OpenFrunk tasks above, which have their own suffix keys and
                // delegates; all four names must be removed.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskActuateTrunkFront"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskActuateTrunkRear"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskWindowControlClose"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskWindowControlVent"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskChargePortDoorClose"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetPReconditioningMax"));
                // The five seat heater tasks and the steering wheel heater task are removed one by
                // one; in the add loop the seat heaters accept a byte and the steering wheel
                // heater a bool, which makes no difference to their removal.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSeatHeaterRequestDriver"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSeatHeaterRequestPassenger"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSeatHeaterRequestRearLeft"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSeatHeaterRequestRearCenter"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSeatHeaterRequestRearRight"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSteeringWheelHeaterRequest"));
                // The media tasks from here down to volume down map one to one onto media
                // delegates in the add loop, seven points in all.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaTogglePlayback"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaNextTrack"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaPreviousTrack"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaNextFavorite"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaPreviousFavorite"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaVolUp"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaVolDown"));
                // Share and the two software update tasks close the task group; the task group
                // lists 49 names here and 49 registrations in the add loop.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskShare"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSoftwareUpdateSchedule"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSoftwareUpdateCancel"));

                // Vehicle Status

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixState"));
                // Vehicle status names come from GetVehicleStatusSpName, the same helper used for
                // the separate "Vehicle state" group further down. Because both groups share one
                // naming helper, a suffix key must not appear in both groups, or two points would
                // end up with the same name.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixOptionCodes"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixVin"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixRemoteStartEnabled"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixCalendarEnabled"));
                // Last of the six vehicle status entries; the add loop registers the same six, in
                // the same order, with string or DataPointBooleanValue types.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixMobileAccess"));

                // Charging State

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargingState"));
                // Charge state names come from GetChargeStateSpName. This group lists 42 suffix
                // keys here and 42 in the add loop; a key added to only one block either leaves a
                // point behind after removal or makes RemoveSp look for a point that was never
                // created.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeLimitSoc"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeLimitSocStd"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeLimitSocMin"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeLimitSocMax"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeToMaxRange"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixBatteryHeaterOn"));
                // Suffix keys are matched as exact strings, including their spelling, so the key
                // here must stay character for character the same as the one in the add loop.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixBatteryNotEnoughtPowerToHeat"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixMaxRangeChargeCounter"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixFastChargerPresent"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixFastChargerType"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixBatteryRange"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixEstimatedBatteryRange"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixIdealBatteryRange"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixBatteryLevel"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixUsableBatteryLevel"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixBatteryCurrent"));
                // Same rule as above: the key string must match the add loop exactly, otherwise
                // the name built here differs from the registered one.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeEnegrgyAdded"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeMilesAddedRated"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeMilesAddedIdeal"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargerVoltage"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargerPilotCurrent"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargerActualCurrent"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargerPower"));
                // Time and charging flags of the charge group; their add-time types range from
                // DataPoint4OctetFloatValue to DataPointBooleanValue, but removal uses only the
                // name.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixTimeToFullCharge"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixTripCharging"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeRate"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeDoorOpen"));
                // Two charge state points here are registered with typeof(object) in the add loop
                // (scheduled start time, and the user charge enable request below), which does not
                // change how they are removed.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixScheduledChargingStartTime"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixScheduledChargingPending"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixUserChargeEnableRequest"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargerPhases"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargePortLatch"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeCurrentRequest"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeCurrentRequestMax"));
                // The managed charging triple is removed as three separate names, matching three
                // registrations.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixManagedChargingActive"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixManagedChargingUserCanceled"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixManagedChargingStartTime"));
                // From here to the end of the charge group the suffix keys switch to a lower-case,
                // underscore style; they are used as they stand and must match the add loop
                // literally.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixcharge_port_cold_weather_mode"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixconn_charge_cable"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixfast_charger_brand"));
                // Last charge state entry; the add loop registers it as
                // DataPoint2OctetUnsignedValue.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixminutes_to_full_charge"));

                // Climate State

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixInsideTemperature"));
                // Climate names come from GetClimateStateSpName, a different helper from the
                // charge group, so the climate battery heater keys below produce names distinct
                // from the charge group's battery heater entries even though the meanings look
                // alike.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixOutsideTemperature"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixDriverTemperatureSetting"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixPassengerTemperatureSetting"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixLeftTempDirection"));
                // The two temperature direction points are registered with typeof(object) in the
                // add loop, as is the fan status below; removal is the same as for typed points.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixRightTempDirection"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixIsAutoConditioningOn"));
                // The front defroster point is registered with DataPoint2OctetSignedValue in the
                // add loop while the rear defroster is DataPointBooleanValue; each is removed here
                // by its own name.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixIsFrontDefrosterOn"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixIsRearDefrosterOn"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixFanStatus"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixIsClimateOn"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixMinAvailableTemp"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixMaxAvailableTemp"));
                // Seven seat heater status points follow, from left through the two rear back
                // seats; all are DataPoint2OctetUnsignedValue at add time and distinct from the
                // seat heater task points above, which use GetTaskSpName.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterLeft"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRight"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRearLeft"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRearCenter"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRearRight"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRearLeftBack"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRearRightBack"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixsmartPreconditioning"));
                // Climate group keys switch to the lower-case, underscore style from here; 29
                // climate entries are listed here and 29 in the add loop.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixbattery_heater"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixbattery_heater_no_power"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixclimate_keeper_mode"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixdefrost_mode"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixis_preconditioning"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixremote_heater_control_enabled"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixside_mirror_heaters"));
                // Last climate entry before the drive state group.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixwiper_blade_heater"));

                // Drive state

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixShiftState"));
                // Drive and position names come from GetDriverAndPositionSpName; this group has 11
                // entries here and 11 in the add loop, covering speed, coordinates, heading and
                // the native location fields.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixSpeed"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixLatitude"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixLongitude"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixHeadding"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixGpsAsOff"));
                // The native coordinates are separate points from the plain latitude and longitude
                // above, each with its own suffix key and each removed on its own.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixnative_latitude"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixnative_location_supported"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixnative_longitude"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixnative_type"));
                // Last drive state entry; its add-time type is DataPoint2OctetUnsignedValue.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixpower"));

                // Vehicle state

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixApiVersion"));
                // The vehicle state group again uses GetVehicleStatusSpName; 63 entries are listed
                // here and 63 in the add loop, but not in the same order: here the tyre pressure
                // entries come right after the two front window entries, while the add loop lists
                // them last. The blocks are matched by suffix key, so when a point is added or
                // dropped, both blocks need the edit.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixAutoparkState"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixAutoparkStateV2"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixAutoparkStyle"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixCalendarSupported"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixCarVersion"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixCenterDisplayState"));
                // These short suffix keys are used exactly as written; they are registered in the
                // add loop as DataPoint2OctetUnsignedValue and removed here by the same key.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixDf"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixDr"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixFt"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixHomelinkNearby"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixLastAutoparkError"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixLocked"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixNotificationsSupported"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixOdometer"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixParsedCalendarSupported"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixPf"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixPr"));
                // This remote start status point uses the vehicle status helper and is a different
                // point from the remote start task removed above with GetTaskSpName, and from the
                // RemoteStartEnabled status entry earlier in this method.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixRemoteStart"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixRemoteStartSupported"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixRt"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixSunroofPercentOpen"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixSunRoofState"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixValetMode"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixValetPinNeeded"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixVehicleName"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixfd_window"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixfp_window"));
                // Sixteen tyre pressure entries start here: four hard warnings, four soft
                // warnings, four last seen times and four pressures, then two more values. In the
                // add loop the times are DateTime and the pressures and the two values are plain
                // float rather than DataPoint wrapper types, which does not affect their removal.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsHardWarningFl"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsHardWarningFr"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsHardWarningRl"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsHardWarningRr"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsSoftWarningFl"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsSoftWarningFr"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsSoftWarningRl"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsSoftWarningRr"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsLastSeenPressureTimeFl"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsLastSeenPressureTimeFr"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsLastSeenPressureTimeRl"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsLastSeenPressureTimeRr"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsPressureFl"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsPressureFr"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsPressureRl"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsPressureRr"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsRcpFrontValue"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsRcpRearValue"));
                // After the tyre pressure block the remaining vehicle state keys switch to the
                // lower-case, underscore style; in the add loop these same keys sit before the
                // tyre pressure block.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixis_user_present"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixrd_window"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixrp_window"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsentry_mode"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsentry_mode_available"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsmart_summon_available"));
                // Four software update status points follow; in the add loop the expected duration
                // one is registered with plain uint and the two percentages with
                // DataPoint8BitUnsignedValue.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsoftware_update_download_perc"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsoftware_update_expected_duration_sec"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsoftware_update_install_perc"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsoftware_updates_tatus"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsoftware_update_version"));
                // The speed limit mode status points are distinct from the speed limit tasks
                // removed above; the tasks are built by GetTaskSpName and these by
                // GetVehicleStatusSpName.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixspeed_limit_mode_active"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixspeed_limit_mode_current_limit_mph"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixspeed_limit_mode_max_limit_mph"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixspeed_limit_mode_min_limit_mph"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixspeed_limit_mode_pin_code_set"));
                // Last vehicle state entry before the config group.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsummon_standby_mode_enabled"));

                // Vehicle Config

                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixcan_accept_navigation_requests"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixcan_actuate_trunks"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixcar_special_type"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixcar_type"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixcharge_port_type"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixeu_vehicle"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixexterior_color"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixhas_air_suspension"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixhas_ludicrous_mode"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixkey_version"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixmotorized_charge_port"));
                // A short suffix key used exactly as it stands; the add loop registers it as
                // DataPointBooleanValue.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixplg"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixrear_seat_heaters"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixrear_seat_type"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixrighthanddrive"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixroof_color"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixseat_type"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixspoiler_type"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixsun_roof_installed"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixthird_row_seats"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixuse_range_badging"));
                // Last of the removals for this candidate; after this point none of the names in
                // the removal block should remain for it in spbag, assuming RemoveSp removes what
                // it is given.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixwheel_type"));
                #endregion

                // The candidate leaves oldList only after all its points have been handed to
                // RemoveSp, so oldList never drops a candidate whose removal calls have not run.
                // On the next Trim it is no longer in oldList and so cannot be reported as removed
                // a second time.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removedCandidates, spbag);

            

            // Runs only after the removals and CompareListsAndUpdateEqualSharedProperties, so each
            // candidate reaching this loop is registered into a bag from which dropped candidates'
            // points have already been cleared. With an empty newCandidates nothing below runs.
            foreach (var candidate in newCandidates)
            {
                #region

                // As in the removal loop, the cast throws InvalidCastException before any point is
                // added if a candidate is not a TeslaVehicle, so such a candidate gets no points
                // and is not added to oldList; candidates earlier in the loop already have theirs.
                var v = (TeslaVehicle)candidate;

                // Tasks

                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskFlashLights"),
                    null, new Type[] { typeof(object) },
                    flashLights, null, false, false);
                // Task registrations pass null where status points pass a value type, an array of
                // accepted input types, the delegate to call when a value arrives from the
                // communication side, then null, false and false. A typeof(object) entry, as here,
                // puts no narrower type in the list, unlike the typed tasks below.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskHonkHorn"),
                    null, new Type[] { typeof(object) },
                    honkHorn, null, false, false);
                // Accepts either the DataPointBooleanValue wrapper or a raw bool, so senders using
                // either form are listed; the same two types appear on the charging, HVAC and
                // valet mode tasks below.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskLockUnlockDoors"),
                    null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                    lockUnlockDoors, null, false, false);
                // The move task takes a DataPoint8BitUnsignedValue, while the open, close, vent
                // and comfort roof tasks below take object; all five share panoramaRoofMove, so
                // that one delegate serves five points and must work out from what it receives
                // which roof action is meant. Changing it changes all five.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMovePanoramaRoof"),
                    null, new Type[] { typeof(DataPoint8BitUnsignedValue) },
                    panoramaRoofMove, null, false, false);
                // Second of the five roof points bound to panoramaRoofMove; only its accepted type
                // differs from the move task above.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskOpenPanoramaRoof"),
                    null, new Type[] { typeof(object) },
                    panoramaRoofMove, null, false, false);
                // Third roof point on the same delegate.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskClosePanoramaRoof"), 
                    null, new Type[] { typeof(object) },
                    panoramaRoofMove, null, false, false);
                // Fourth roof point on the same delegate.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskVentPanoramaRoof"), 
                    null, new Type[] { typeof(object) },
                    panoramaRoofMove, null, false, false);
                // Fifth and last roof point on panoramaRoofMove.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskComfortPanoramaRoof"),
                    null, new Type[] { typeof(object) },
                     panoramaRoofMove, null, false, false);
                // Each remaining task is bound to its own delegate parameter, so swapping two
                // arguments at the call site of Trim would silently connect a point to the wrong
                // action.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskOpenChargePort"), 
                    null, new Type[] { typeof(object) },
                    openChargePort, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteStart"), 
                    null, new Type[] { typeof(object) },
                    remoteStart, null, false, false);
                // The three charge limit tasks use three separate delegates: setChargeLimitMax
                // here, setChargeLimitStd next and setChargeLimit for the value task.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetChargeLimitToMax"),
                    null, new Type[] { typeof(object) },
                    setChargeLimitMax, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetChargeLimitToStandard"), 
                    null, new Type[] { typeof(object) },
                    setChargeLimitStd, null, false, false);
                // Unlike the temperature task below, which narrows its input to
                // DataPoint2OctetFloatValue, the value task lists only typeof(object).
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetChargeLimitToValue"), 
                    null, new Type[] { typeof(object) },
                    setChargeLimit, null, false, false);
                // The only task in this group whose accepted type is DataPoint2OctetFloatValue.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetTemperature"),
                    null, new Type[] { typeof(DataPoint2OctetFloatValue) },
                    setTemperature, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskStartStopCharging"), 
                    null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                    startStopCharge, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskStartStopHVAC"),
                    null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                    startStopHVAC, null, false, false);
                // The wakeup task is bound to the parameter spelled wakup, the first delegate
                // parameter of Trim.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskWakeup"),
                    null, new Type[] { typeof(object) },
                    wakup, null, false, false);
                // Same pair of accepted types as the lock task above: wrapper or raw bool.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetValetMode"), 
                    null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) },
                    setValetMode, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskResetValetPin"), 
                    null, new Type[] { typeof(object) },
                    resetValetPin, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskOpenTrunk"),
                    null, new Type[] { typeof(object) },
                    openTrunk, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskOpenFrunk"), 
                    null, new Type[] { typeof(object) },
                    openFrunk, null, false, false);
                // This delegate parameter is named with a capital letter like the ones after it;
                // its binding works the same as the lower-case ones above.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskTriggerHomeLink"),
                    null, new Type[] { typeof(object) },
                    TriggerHomeLink, null, false, false);
                // Accepts a raw byte rather than a DataPoint wrapper, so a value sent as a wrapper
                // type would not match this list.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSpeedLimitSet"), 
                    null, new Type[] { typeof(byte) },
                    SpeedLimitSet, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSpeedLimitActivate"), 
                    null, new Type[] { typeof(object) },
                    SpeedLimitActivate, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSpeedLimitDeactivate"), 
                    null, new Type[] { typeof(object) },
                    SpeedLimitDeactivate, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSpeedLimitClearPin"), 
                    null, new Type[] { typeof(object) },
                    SpeedLimitClearPin, null, false, false);
                // Accepts only a raw bool, not the DataPointBooleanValue wrapper that the lock,
                // charging, HVAC and valet tasks also accept.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetSentryMode"), 
                    null, new Type[] { typeof(bool) },
                    SetSentryMode, null, false, false);
                // Front and rear trunk actuation get their own delegates, separate from openTrunk
                // and openFrunk registered above.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskActuateTrunkFront"), 
                    null, new Type[] { typeof(object) },
                    ActuateTrunkFront, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskActuateTrunkRear"), 
                    null, new Type[] { typeof(object) },
                    ActuateTrunkRear, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskWindowControlClose"), 
                    null, new Type[] { typeof(object) },
                    WindowControlClose, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskWindowControlVent"), 
                    null, new Type[] { typeof(object) },
                    WindowControlVent, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskChargePortDoorClose"),
                    null, new Type[] { typeof(object) },
                    ChargePortDoorClose, null, false, false);
                // Accepts only a raw bool, like the sentry and steering wheel heater tasks.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSetPReconditioningMax"), 
                    null, new Type[] { typeof(bool) },
                    SetPReconditioningMax, null, false, false);
                // The five seat heater tasks from here on each take a raw byte and each have their
                // own delegate, one per seat.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSeatHeaterRequestDriver"),
                    null, new Type[] { typeof(byte) },
                    RemoteSeatHeaterRequestDriver, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSeatHeaterRequestPassenger"),
                    null, new Type[] { typeof(byte) },
                    RemoteSeatHeaterRequestPassenger, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSeatHeaterRequestRearLeft"),
                    null, new Type[] { typeof(byte) },
                    RemoteSeatHeaterRequestRearLeft, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSeatHeaterRequestRearCenter"),
                    null, new Type[] { typeof(byte) },
                    RemoteSeatHeaterRequestRearCenter, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSeatHeaterRequestRearRight"),
                    null, new Type[] { typeof(byte) },
                    RemoteSeatHeaterRequestRearRight, null, false, false);
                // Steering wheel heater takes a raw bool, unlike the byte taken by the seat
                // heaters above.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskRemoteSteeringWheelHeaterRequest"),
                    null, new Type[] { typeof(bool) },
                    RemoteSteeringWheelHeaterRequest, null, false, false);
                // Seven media tasks follow, each with typeof(object) and its own delegate.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaTogglePlayback"), 
                    null, new Type[] { typeof(object) },
                    MediaTogglePlayback, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaNextTrack"), 
                    null, new Type[] { typeof(object) },
                    MediaNextTrack, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaPreviousTrack"),
                    null, new Type[] { typeof(object) },
                    MediaPreviousTrack, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaNextFavorite"), 
                    null, new Type[] { typeof(object) },
                    MediaNextFavorite, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaPreviousFavorite"), 
                    null, new Type[] { typeof(object) },
                    MediaPreviousFavorite, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaVolUp"), 
                    null, new Type[] { typeof(object) },
                    MediaVolUp, null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskMediaVolDown"), 
                    null, new Type[] { typeof(object) },
                    MediaVolDown, null, false, false);
                // The Share delegate is bound to one point, accepting typeof(object).
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskShare"),
                    null, new Type[] { typeof(object) },
                    Share, null, false, false);
                // The schedule task accepts a raw uint; the only task here that takes an unsigned
                // 32-bit value.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSoftwareUpdateSchedule"), 
                    null, new Type[] { typeof(uint) },
                    SoftwareUpdateSchedule, null, false, false);
                // Last task point; from here on registrations use the shorter form, passing a
                // value type and null for the other three arguments, with no delegate in the call.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetTaskSpName((TeslaVehicle)candidate, "SpNameSuffixTaskSoftwareUpdateCancel"), 
                    null, new Type[] { typeof(object) },
                    SoftwareUpdateCancel, null, false, false);


                // Vehicle Status

                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixState"), typeof(string), null, null, null);
                // Vehicle status points are registered with a value type only; string and
                // DataPointBooleanValue are the two used in this group of six.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixOptionCodes"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixVin"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixRemoteStartEnabled"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixCalendarEnabled"), typeof(DataPointBooleanValue), null, null, null);
                // Status names are built with the same helper as at removal, so as long as the
                // vehicle's name parts do not change, the removal block finds exactly these names.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixMobileAccess"), typeof(DataPointBooleanValue), null, null, null);

                // Charging State

                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargingState"), typeof(string), null, null, null);
                // The four state of charge points are DataPoint8BitUnsignedValue, an 8-bit
                // unsigned type, so values written to them must fit in 0 to 255.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeLimitSoc"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeLimitSocStd"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeLimitSocMin"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeLimitSocMax"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeToMaxRange"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixBatteryHeaterOn"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixBatteryNotEnoughtPowerToHeat"), typeof(DataPointBooleanValue), null, null, null);
                // DataPoint2OctetUnsignedValue is used here and for the charger voltage and phases
                // below, a 16-bit unsigned range of 0 to 65535.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixMaxRangeChargeCounter"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixFastChargerPresent"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixFastChargerType"), typeof(string), null, null, null);
                // The three range points, battery current, energy and miles added, power, time to
                // full and rate use DataPoint4OctetFloatValue, a 32-bit float type.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixBatteryRange"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixEstimatedBatteryRange"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixIdealBatteryRange"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixBatteryLevel"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixUsableBatteryLevel"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixBatteryCurrent"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeEnegrgyAdded"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeMilesAddedRated"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeMilesAddedIdeal"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargerVoltage"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                // Pilot current, actual current and both current request points use
                // DataPoint2OctetFloatValue, the 2-octet float type.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargerPilotCurrent"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargerActualCurrent"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargerPower"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixTimeToFullCharge"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixTripCharging"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeRate"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeDoorOpen"), typeof(DataPointBooleanValue), null, null, null);
                // Registered with typeof(object), as are the user charge enable request and
                // managed charging start time below, so no narrower type is declared for them.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixScheduledChargingStartTime"), typeof(object), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixScheduledChargingPending"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixUserChargeEnableRequest"), typeof(object), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargerPhases"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargePortLatch"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeCurrentRequest"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixChargeCurrentRequestMax"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixManagedChargingActive"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixManagedChargingUserCanceled"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixManagedChargingStartTime"), typeof(object), null, null, null);
                // From here to the end of the charge group the suffix keys use the lower-case,
                // underscore style, matching the removal block.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixcharge_port_cold_weather_mode"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixconn_charge_cable"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixfast_charger_brand"), typeof(string), null, null, null);
                // Minutes to full charge is DataPoint2OctetUnsignedValue, while time to full
                // charge above is DataPoint4OctetFloatValue; they are separate points with
                // separate types.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetChargeStateSpName((TeslaVehicle)candidate, "SpNameSuffixminutes_to_full_charge"), typeof(DataPoint2OctetUnsignedValue), null, null, null);

                // Climate State

                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixInsideTemperature"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixOutsideTemperature"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixDriverTemperatureSetting"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixPassengerTemperatureSetting"), typeof(DataPoint2OctetFloatValue), null, null, null);
                // The two direction points and the fan status below are typeof(object).
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixLeftTempDirection"), typeof(object), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixRightTempDirection"), typeof(object), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixIsAutoConditioningOn"), typeof(DataPointBooleanValue), null, null, null);
                // Registered as DataPoint2OctetSignedValue while the rear defroster on the next
                // line is DataPointBooleanValue, so values written to the front one must be of the
                // signed 2-octet type.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixIsFrontDefrosterOn"), typeof(DataPoint2OctetSignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixIsRearDefrosterOn"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixFanStatus"), typeof(object), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixIsClimateOn"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixMinAvailableTemp"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixMaxAvailableTemp"), typeof(DataPoint2OctetFloatValue), null, null, null);
                // All seven seat heater status points use DataPoint2OctetUnsignedValue, while the
                // matching task points above take a raw byte as input.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterLeft"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRight"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRearLeft"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRearCenter"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRearRight"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRearLeftBack"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixSeatHeaterRearRightBack"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixsmartPreconditioning"), typeof(DataPointBooleanValue), null, null, null);
                // This battery heater point is built with the climate helper and is separate from
                // the charge group's battery heater point; both exist for each vehicle.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixbattery_heater"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixbattery_heater_no_power"), typeof(DataPointBooleanValue), null, null, null);
                // Climate keeper mode is a string, defrost mode a DataPoint8BitUnsignedValue.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixclimate_keeper_mode"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixdefrost_mode"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixis_preconditioning"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixremote_heater_control_enabled"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixside_mirror_heaters"), typeof(DataPointBooleanValue), null, null, null);
                // Last climate point; 29 climate points are registered, matching the 29 climate
                // removals.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetClimateStateSpName((TeslaVehicle)candidate, "SpNameSuffixwiper_blade_heater"), typeof(DataPointBooleanValue), null, null, null);

                // Drive state

                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixShiftState"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixSpeed"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixLatitude"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixLongitude"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixHeadding"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                // The only DataPoint4OctetUnsignedValue in this method, a 32-bit unsigned type.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixGpsAsOff"), typeof(DataPoint4OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixnative_latitude"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixnative_location_supported"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixnative_longitude"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixnative_type"), typeof(string), null, null, null);
                // Last drive state point, DataPoint2OctetUnsignedValue, matching the eleventh
                // drive removal.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDriverAndPositionSpName((TeslaVehicle)candidate, "SpNameSuffixpower"), typeof(DataPoint2OctetUnsignedValue), null, null, null);

                // Vehicle state

                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixApiVersion"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixAutoparkState"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixAutoparkStateV2"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixAutoparkStyle"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixCalendarSupported"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixCarVersion"), typeof(string), null, null, null);
                // The display state and the short keys after it (front and rear entries, Pf, Pr,
                // Rt) are all DataPoint2OctetUnsignedValue.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixCenterDisplayState"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixDf"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixDr"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixFt"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixHomelinkNearby"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixLastAutoparkError"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixLocked"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixNotificationsSupported"), typeof(DataPointBooleanValue), null, null, null);
                // Odometer is a DataPoint4OctetFloatValue, the widest float type in this group.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixOdometer"), typeof(DataPoint4OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixParsedCalendarSupported"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixPf"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixPr"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixRemoteStart"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixRemoteStartSupported"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixRt"), typeof(DataPoint2OctetUnsignedValue), null, null, null);
                // Sunroof percent open is a DataPoint2OctetFloatValue while sunroof state next is
                // a string.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixSunroofPercentOpen"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixSunRoofState"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixValetMode"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixValetPinNeeded"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixVehicleName"), typeof(string), null, null, null);
                // The four window points are DataPoint8BitUnsignedValue; in the removal block the
                // tyre pressure entries sit between the front and rear windows, but here they come
                // last.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixfd_window"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixfp_window"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixis_user_present"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixrd_window"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixrp_window"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsentry_mode"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsentry_mode_available"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsmart_summon_available"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsoftware_update_download_perc"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                // Registered with plain uint rather than a DataPoint wrapper type, unlike the two
                // percentage points beside it.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsoftware_update_expected_duration_sec"), typeof(uint), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsoftware_update_install_perc"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsoftware_updates_tatus"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsoftware_update_version"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixspeed_limit_mode_active"), typeof(DataPointBooleanValue), null, null, null);
                // The three speed limit values are DataPoint2OctetFloatValue; the speed limit task
                // that sets them accepts a raw byte.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixspeed_limit_mode_current_limit_mph"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixspeed_limit_mode_max_limit_mph"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixspeed_limit_mode_min_limit_mph"), typeof(DataPoint2OctetFloatValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixspeed_limit_mode_pin_code_set"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixsummon_standby_mode_enabled"), typeof(DataPointBooleanValue), null, null, null);
                // The tyre pressure block registers plain CLR types beyond the booleans: DateTime
                // for the four last seen times and float for the four pressures and the two values
                // at the end.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsHardWarningFl"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsHardWarningFr"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsHardWarningRl"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsHardWarningRr"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsSoftWarningFl"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsSoftWarningFr"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsSoftWarningRl"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsSoftWarningRr"), typeof(DataPointBooleanValue), null, null, null);
                // DateTime here is the .NET struct, not a DataPoint wrapper.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsLastSeenPressureTimeFl"), typeof(DateTime), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsLastSeenPressureTimeFr"), typeof(DateTime), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsLastSeenPressureTimeRl"), typeof(DateTime), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsLastSeenPressureTimeRr"), typeof(DateTime), null, null, null);
                // Plain float, the 32-bit single precision type, not DataPoint4OctetFloatValue.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsPressureFl"), typeof(float), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsPressureFr"), typeof(float), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsPressureRl"), typeof(float), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsPressureRr"), typeof(float), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsRcpFrontValue"), typeof(float), null, null, null);
                // Last vehicle state point; 63 are registered here, matching the 63 vehicle state
                // removals by count.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleStatusSpName((TeslaVehicle)candidate, "SpNameSuffixTpmsRcpRearValue"), typeof(float), null, null, null);

                // Vehicle Config

                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixcan_accept_navigation_requests"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixcan_actuate_trunks"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixcar_special_type"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixcar_type"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixcharge_port_type"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixeu_vehicle"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixexterior_color"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixhas_air_suspension"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixhas_ludicrous_mode"), typeof(DataPointBooleanValue), null, null, null);
                // Key version and rear seat heaters are DataPoint8BitUnsignedValue, 0 to 255.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixkey_version"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixmotorized_charge_port"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixplg"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixrear_seat_heaters"), typeof(DataPoint8BitUnsignedValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixrear_seat_type"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixrighthanddrive"), typeof(DataPointBooleanValue), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixroof_color"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixseat_type"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixspoiler_type"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixsun_roof_installed"), typeof(DataPointBooleanValue), null, null, null);
                // Third row seats is registered as a string, not a boolean.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixthird_row_seats"), typeof(string), null, null, null);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixuse_range_badging"), typeof(DataPointBooleanValue), null, null, null);
                // Last point for this candidate; 22 config points are registered, matching the 22
                // config removals.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetVehicleConfigSpName((TeslaVehicle)candidate, "SpNameSuffixwheel_type"), typeof(string), null, null, null);

                #endregion

                // The candidate joins oldList only after all its points have been registered, so
                // on the next Trim it counts as already present and, if it later drops out of
                // newList, the removal block finds the points created here. If an add call throws
                // partway through, the candidate stays out of oldList while the points already
                // added remain in spbag.
                oldList.AddCandidate(candidate);
            }
        }

        #endregion

    }
}
