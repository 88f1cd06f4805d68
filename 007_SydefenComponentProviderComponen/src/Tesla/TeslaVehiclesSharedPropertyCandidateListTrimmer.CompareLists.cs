/*
 * Reconciles an older list of vehicle candidates with a newer one and keeps a shared-property bag
 * in step with the result. A first pass walks the old list. Each old entry that has a match in the
 * new list takes on the new entry's data. If its name changed, every shared property whose name
 * comes from the old vehicle is renamed to the name that comes from the new one. The rename
 * happens at once when the target name is free; otherwise it is queued and applied through a
 * single swap call after the pass. Old entries with no match go into the caller's removal list. A
 * second pass, run after the queued swaps, gathers new entries that the old list does not contain
 * into the caller's list of new candidates.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Communication.ComponentHandeling;
using Sydefen.Component.Communication.ComponentHandeling.EventProcessing;
using Sydefen.Component.Communication.Service;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.CommonTools;
using Sydefen.Definitions.CommonTools.DynamicProgramming;
using Sydefen.Definitions.CommonTools.WebInteraction;
using Sydefen.Definitions.Component;
using Sydefen.Definitions.Component.Communication.SPMapping;
using Sydefen.Definitions.Concurrent;
using Sydefen.Definitions.SYDEFEN.Tools;
using Sydefen.Definitions.CytezaDaemonSupport;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Tcp;
using Sydefen.Definitions.Tesla;
using Sydefen.Definitions.Time;
using Sydefen.Definitions.Trigger;
using Sydefen.Resources;
using Sydefen.Utils.Common;
using Sydefen.Utils.Concurrent;
using MQTTnet;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Sydefen.ComponentProvider.Components.Tesla
{
    public partial class TeslaVehiclesSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Static, with no state of its own: all effects land in its arguments. NewCandidates and
        /// RemoveCandidates are only appended to, never cleared, so a caller that wants just this
        /// call's results must pass empty lists. spbag is changed in place, first by direct renames
        /// during the first pass and then by the swap call. Every matched pair is cast to
        /// TeslaVehicle. A matched candidate of any other type therefore ends the call with an
        /// InvalidCastException, possibly after earlier iterations have already renamed properties
        /// in the bag, and before the queued swaps are applied.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
        {
            // Holds renames that cannot be applied directly because the target name already exists
            // in the bag. Keys are the current Name of the shared property and values are
            // SwapCandidate objects. One table serves every old candidate in the loop, so swaps
            // for all renamed vehicles are collected here and handed to SwapNames in one call
            // after the first pass. Assigning through the indexer replaces any earlier entry with
            // the same key instead of throwing. If two steps queue a swap for the same property
            // Name, only the last one is kept.
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            {
                // First pass over the old list. The old entries are updated in place through
                // CopyFrom below, but this method never inserts into or removes from oldList
                // itself. Entries that should go are only collected in RemoveCandidates, and
                // removing them is left to the caller. The enumerator is the non-generic kind, so
                // elements arrive as object and are cast by hand.
                System.Collections.IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
                // Each old entry is handled exactly once. With an empty old list the body never
                // runs, nothing is renamed or queued, and ht stays empty, but SwapNames is still
                // called afterwards and the second pass still runs over the new list.
                while (enumerator.MoveNext())
                {
                    // This is the live entry held by the old list, not a copy. If a match is
                    // found, its state is overwritten by CopyFrom, and it is also the object that
                    // goes into RemoveCandidates when no match exists.
                    ISharedPropertyCandidate crazyCandidate = (ISharedPropertyCandidate)enumerator.Current;
					// Asks the new list for its entry that corresponds to this old one; the
					// matching rule belongs to the list, not to this method. A null result means
					// the vehicle is gone from the new data and sends the old entry to the removal
					// branch. Any non-null result is treated as the same vehicle, whose name and
					// other data may have changed.
					ISharedPropertyCandidate sane = newList.GetCandidate(crazyCandidate);
                    // Only matched pairs reach the update and rename logic. An unmatched old entry
                    // has no shared properties renamed, even if properties named after it exist in
                    // the bag.
                    if (sane != null)
                    {
                        // Both sides are cast to TeslaVehicle because the name helpers and Clone
                        // are used on that type. currentCandidate is the same object as
                        // crazyCandidate, so anything that changes crazyCandidate also changes
                        // what currentCandidate reports.
                        TeslaVehicle currentCandidate = (TeslaVehicle)crazyCandidate;
                        // newCandidate is likewise the live entry held by the new list, and it is
                        // the object the second pass later checks with Contains.
                        TeslaVehicle newCandidate = (TeslaVehicle)sane;
                        string currentName = currentCandidate.Name;
                        // Read at the same moment as currentName so that the two values compared
                        // below describe the pair exactly as it looked before any data was copied
                        // between them.
                        string newName = newCandidate.Name;

                        // Snapshot of the old entry taken before CopyFrom. Every old-side property
                        // name in sp1 is derived from this clone rather than from
                        // currentCandidate, so the list still reflects the pre-copy state even
                        // though the live object is overwritten next. Without the clone, sp1 would
                        // be built from the updated object and would match sp2 entry for entry,
                        // and no rename would happen.
                        TeslaVehicle currentCandidateCopy = (TeslaVehicle)currentCandidate.Clone();
                        // The new entry is cloned as well, so sp2 is built from an object that is
                        // independent of the live entry in newList and of any changes CopyFrom
                        // might make to objects it touches.
                        TeslaVehicle newCandidateCopy = (TeslaVehicle)newCandidate.Clone();

                        // Updates the old list's entry with the matched new entry's data. It must
                        // stay after the name reads and the clones above. Moving it earlier would
                        // make the old-side names and snapshot come from the post-copy object,
                        // hiding a rename whenever CopyFrom carries the name across. It runs for
                        // every matched pair, whether or not the name changed.
                        crazyCandidate.CopyFrom(sane);
					    // String != compares by value, ordinally and case-sensitively. For
					    // example, "Car" against "car" counts as a change and triggers the rename
					    // pass. Two null names compare equal and skip it, while null against any
					    // string counts as a change. Data other than the name is carried over by
					    // CopyFrom alone and never causes property renames.
					    if (currentName != newName)
                        {
                            // The old-side list of property names, built from the pre-copy
                            // snapshot. Each entry pairs a helper for one property group (tasks,
                            // vehicle status, charge state, climate state, drive and position,
                            // vehicle config) with a suffix key. sp2 below must be built with the
                            // same helper and suffix at every position, because the loop pairs
                            // sp1[i] with sp2[i] by index. Any entry added to, removed from or
                            // moved in this list must get the same change at the same position in
                            // sp2, or old properties will be renamed to the wrong new names.
                            List<string> sp1 = new List<string>() {
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskFlashLights"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskHonkHorn"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskLockUnlockDoors"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskMovePanoramaRoof"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskOpenPanoramaRoof"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskClosePanoramaRoof"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskVentPanoramaRoof"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskComfortPanoramaRoof"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskOpenChargePort"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskRemoteStart"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSetChargeLimitToMax"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSetChargeLimitToStandard"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSetChargeLimitToValue"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSetTemperature"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskStartStopCharging"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskStartStopHVAC"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskWakeup"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSetValetMode"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskResetValetPin"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskOpenTrunk"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskOpenFrunk"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskTriggerHomeLink"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSpeedLimitSet"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSpeedLimitActivate"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSpeedLimitDeactivate"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSpeedLimitClearPin"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSetSentryMode"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskActuateTrunkFront"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskActuateTrunkRear"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskWindowControlClose"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskWindowControlVent"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskChargePortDoorClose"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSetPReconditioningMax"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskRemoteSeatHeaterRequestDriver"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskRemoteSeatHeaterRequestPassenger"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskRemoteSeatHeaterRequestRearLeft"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskRemoteSeatHeaterRequestRearCenter"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskRemoteSeatHeaterRequestRearRight"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskRemoteSteeringWheelHeaterRequest"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskMediaTogglePlayback"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskMediaNextTrack"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskMediaPreviousTrack"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskMediaNextFavorite"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskMediaPreviousFavorite"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskMediaVolUp"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskMediaVolDown"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskShare"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSoftwareUpdateSchedule"),
                                HelperFunctions.GetTaskSpName(currentCandidateCopy, "SpNameSuffixTaskSoftwareUpdateCancel"),


                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixState"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixOptionCodes"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixVin"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixRemoteStartEnabled"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixCalendarEnabled"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixMobileAccess"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargingState"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeLimitSoc"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeLimitSocStd"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeLimitSocMin"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeLimitSocMax"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeToMaxRange"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixBatteryHeaterOn"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixBatteryNotEnoughtPowerToHeat"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixMaxRangeChargeCounter"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixFastChargerPresent"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixFastChargerType"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixBatteryRange"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixEstimatedBatteryRange"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixIdealBatteryRange"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixBatteryLevel"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixUsableBatteryLevel"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixBatteryCurrent"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeEnegrgyAdded"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeMilesAddedRated"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeMilesAddedIdeal"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargerVoltage"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargerPilotCurrent"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargerActualCurrent"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargerPower"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixTimeToFullCharge"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixTripCharging"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeRate"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeDoorOpen"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixScheduledChargingStartTime"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixScheduledChargingPending"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixUserChargeEnableRequest"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargerPhases"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargePortLatch"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeCurrentRequest"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixChargeCurrentRequestMax"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixManagedChargingActive"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixManagedChargingUserCanceled"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixManagedChargingStartTime"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixcharge_port_cold_weather_mode"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixconn_charge_cable"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixfast_charger_brand"),
                                HelperFunctions.GetChargeStateSpName(currentCandidateCopy, "SpNameSuffixminutes_to_full_charge"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixInsideTemperature"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixOutsideTemperature"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixDriverTemperatureSetting"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixPassengerTemperatureSetting"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixLeftTempDirection"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixRightTempDirection"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixIsAutoConditioningOn"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixIsFrontDefrosterOn"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixIsRearDefrosterOn"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixFanStatus"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixIsClimateOn"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixMinAvailableTemp"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixMaxAvailableTemp"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixSeatHeaterLeft"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixSeatHeaterRight"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixSeatHeaterRearLeft"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixSeatHeaterRearCenter"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixSeatHeaterRearRight"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixSeatHeaterRearLeftBack"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixSeatHeaterRearRightBack"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixsmartPreconditioning"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixbattery_heater"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixbattery_heater_no_power"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixclimate_keeper_mode"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixdefrost_mode"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixis_preconditioning"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixremote_heater_control_enabled"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixside_mirror_heaters"),
                                HelperFunctions.GetClimateStateSpName(currentCandidateCopy, "SpNameSuffixwiper_blade_heater"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixShiftState"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixSpeed"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixLatitude"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixLongitude"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixHeadding"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixGpsAsOff"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixnative_latitude"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixnative_location_supported"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixnative_longitude"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixnative_type"),
                                HelperFunctions.GetDriverAndPositionSpName(currentCandidateCopy, "SpNameSuffixpower"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixApiVersion"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixAutoparkState"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixAutoparkStateV2"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixAutoparkStyle"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixCalendarSupported"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixCarVersion"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixCenterDisplayState"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixDf"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixDr"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixFt"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixHomelinkNearby"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixLastAutoparkError"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixLocked"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixNotificationsSupported"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixOdometer"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixParsedCalendarSupported"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixPf"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixPr"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixRemoteStart"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixRemoteStartSupported"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixRt"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixSunroofPercentOpen"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixSunRoofState"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixValetMode"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixValetPinNeeded"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixVehicleName"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixfd_window"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixfp_window"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixis_user_present"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixrd_window"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixrp_window"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixsentry_mode"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixsentry_mode_available"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixsmart_summon_available"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixsoftware_update_download_perc"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixsoftware_update_expected_duration_sec"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixsoftware_update_install_perc"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixsoftware_updates_tatus"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixsoftware_update_version"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixspeed_limit_mode_active"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixspeed_limit_mode_current_limit_mph"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixspeed_limit_mode_max_limit_mph"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixspeed_limit_mode_min_limit_mph"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixspeed_limit_mode_pin_code_set"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixsummon_standby_mode_enabled"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsHardWarningFl"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsHardWarningFr"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsHardWarningRl"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsHardWarningRr"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsSoftWarningFl"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsSoftWarningFr"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsSoftWarningRl"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsSoftWarningRr"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsLastSeenPressureTimeFl"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsLastSeenPressureTimeFr"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsLastSeenPressureTimeRl"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsLastSeenPressureTimeRr"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsPressureFl"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsPressureFr"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsPressureRl"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsPressureRr"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsRcpFrontValue"),
                                HelperFunctions.GetVehicleStatusSpName(currentCandidateCopy, "SpNameSuffixTpmsRcpRearValue"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixcan_accept_navigation_requests"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixcan_actuate_trunks"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixcar_special_type"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixcar_type"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixcharge_port_type"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixeu_vehicle"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixexterior_color"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixhas_air_suspension"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixhas_ludicrous_mode"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixkey_version"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixmotorized_charge_port"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixplg"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixrear_seat_heaters"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixrear_seat_type"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixrighthanddrive"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixroof_color"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixseat_type"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixspoiler_type"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixsun_roof_installed"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixthird_row_seats"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixuse_range_badging"),
                                HelperFunctions.GetVehicleConfigSpName(currentCandidateCopy, "SpNameSuffixwheel_type")
                            };
                            // The new-side list, built from the snapshot of the matched new entry.
                            // Its order mirrors sp1 position by position, so sp2[i] is the name
                            // the property at sp1[i] should have after the rename. Keeping the two
                            // initialisers in the same order is the only thing that ties a
                            // property to its counterpart; nothing checks it at run time.
                            List<string> sp2 = new List<string>() {
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskFlashLights"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskHonkHorn"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskLockUnlockDoors"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskMovePanoramaRoof"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskOpenPanoramaRoof"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskClosePanoramaRoof"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskVentPanoramaRoof"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskComfortPanoramaRoof"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskOpenChargePort"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskRemoteStart"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSetChargeLimitToMax"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSetChargeLimitToStandard"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSetChargeLimitToValue"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSetTemperature"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskStartStopCharging"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskStartStopHVAC"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskWakeup"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSetValetMode"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskResetValetPin"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskOpenTrunk"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskOpenFrunk"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskTriggerHomeLink"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSpeedLimitSet"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSpeedLimitActivate"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSpeedLimitDeactivate"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSpeedLimitClearPin"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSetSentryMode"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskActuateTrunkFront"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskActuateTrunkRear"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskWindowControlClose"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskWindowControlVent"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskChargePortDoorClose"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSetPReconditioningMax"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskRemoteSeatHeaterRequestDriver"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskRemoteSeatHeaterRequestPassenger"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskRemoteSeatHeaterRequestRearLeft"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskRemoteSeatHeaterRequestRearCenter"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskRemoteSeatHeaterRequestRearRight"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskRemoteSteeringWheelHeaterRequest"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskMediaTogglePlayback"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskMediaNextTrack"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskMediaPreviousTrack"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskMediaNextFavorite"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskMediaPreviousFavorite"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskMediaVolUp"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskMediaVolDown"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskShare"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSoftwareUpdateSchedule"),
                                HelperFunctions.GetTaskSpName(newCandidateCopy, "SpNameSuffixTaskSoftwareUpdateCancel"),


                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixState"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixOptionCodes"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixVin"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixRemoteStartEnabled"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixCalendarEnabled"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixMobileAccess"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargingState"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeLimitSoc"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeLimitSocStd"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeLimitSocMin"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeLimitSocMax"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeToMaxRange"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixBatteryHeaterOn"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixBatteryNotEnoughtPowerToHeat"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixMaxRangeChargeCounter"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixFastChargerPresent"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixFastChargerType"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixBatteryRange"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixEstimatedBatteryRange"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixIdealBatteryRange"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixBatteryLevel"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixUsableBatteryLevel"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixBatteryCurrent"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeEnegrgyAdded"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeMilesAddedRated"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeMilesAddedIdeal"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargerVoltage"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargerPilotCurrent"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargerActualCurrent"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargerPower"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixTimeToFullCharge"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixTripCharging"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeRate"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeDoorOpen"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixScheduledChargingStartTime"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixScheduledChargingPending"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixUserChargeEnableRequest"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargerPhases"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargePortLatch"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeCurrentRequest"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixChargeCurrentRequestMax"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixManagedChargingActive"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixManagedChargingUserCanceled"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixManagedChargingStartTime"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixcharge_port_cold_weather_mode"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixconn_charge_cable"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixfast_charger_brand"),
                                HelperFunctions.GetChargeStateSpName(newCandidateCopy, "SpNameSuffixminutes_to_full_charge"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixInsideTemperature"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixOutsideTemperature"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixDriverTemperatureSetting"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixPassengerTemperatureSetting"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixLeftTempDirection"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixRightTempDirection"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixIsAutoConditioningOn"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixIsFrontDefrosterOn"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixIsRearDefrosterOn"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixFanStatus"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixIsClimateOn"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixMinAvailableTemp"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixMaxAvailableTemp"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixSeatHeaterLeft"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixSeatHeaterRight"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixSeatHeaterRearLeft"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixSeatHeaterRearCenter"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixSeatHeaterRearRight"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixSeatHeaterRearLeftBack"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixSeatHeaterRearRightBack"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixsmartPreconditioning"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixbattery_heater"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixbattery_heater_no_power"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixclimate_keeper_mode"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixdefrost_mode"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixis_preconditioning"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixremote_heater_control_enabled"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixside_mirror_heaters"),
                                HelperFunctions.GetClimateStateSpName(newCandidateCopy, "SpNameSuffixwiper_blade_heater"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixShiftState"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixSpeed"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixLatitude"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixLongitude"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixHeadding"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixGpsAsOff"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixnative_latitude"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixnative_location_supported"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixnative_longitude"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixnative_type"),
                                HelperFunctions.GetDriverAndPositionSpName(newCandidateCopy, "SpNameSuffixpower"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixApiVersion"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixAutoparkState"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixAutoparkStateV2"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixAutoparkStyle"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixCalendarSupported"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixCarVersion"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixCenterDisplayState"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixDf"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixDr"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixFt"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixHomelinkNearby"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixLastAutoparkError"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixLocked"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixNotificationsSupported"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixOdometer"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixParsedCalendarSupported"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixPf"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixPr"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixRemoteStart"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixRemoteStartSupported"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixRt"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixSunroofPercentOpen"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixSunRoofState"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixValetMode"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixValetPinNeeded"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixVehicleName"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixfd_window"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixfp_window"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixis_user_present"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixrd_window"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixrp_window"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixsentry_mode"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixsentry_mode_available"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixsmart_summon_available"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixsoftware_update_download_perc"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixsoftware_update_expected_duration_sec"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixsoftware_update_install_perc"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixsoftware_updates_tatus"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixsoftware_update_version"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixspeed_limit_mode_active"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixspeed_limit_mode_current_limit_mph"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixspeed_limit_mode_max_limit_mph"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixspeed_limit_mode_min_limit_mph"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixspeed_limit_mode_pin_code_set"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixsummon_standby_mode_enabled"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsHardWarningFl"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsHardWarningFr"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsHardWarningRl"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsHardWarningRr"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsSoftWarningFl"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsSoftWarningFr"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsSoftWarningRl"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsSoftWarningRr"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsLastSeenPressureTimeFl"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsLastSeenPressureTimeFr"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsLastSeenPressureTimeRl"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsLastSeenPressureTimeRr"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsPressureFl"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsPressureFr"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsPressureRl"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsPressureRr"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsRcpFrontValue"),
                                HelperFunctions.GetVehicleStatusSpName(newCandidateCopy, "SpNameSuffixTpmsRcpRearValue"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixcan_accept_navigation_requests"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixcan_actuate_trunks"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixcar_special_type"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixcar_type"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixcharge_port_type"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixeu_vehicle"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixexterior_color"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixhas_air_suspension"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixhas_ludicrous_mode"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixkey_version"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixmotorized_charge_port"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixplg"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixrear_seat_heaters"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixrear_seat_type"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixrighthanddrive"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixroof_color"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixseat_type"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixspoiler_type"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixsun_roof_installed"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixthird_row_seats"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixuse_range_badging"),
                                HelperFunctions.GetVehicleConfigSpName(newCandidateCopy, "SpNameSuffixwheel_type")
                            };
                            // Walks by sp1's length and indexes sp2 with the same index, relying
                            // on both lists having been built from the same sequence of entries.
                            // If sp2 were ever shorter, indexing it would throw
                            // ArgumentOutOfRangeException partway through, after some properties
                            // of this vehicle had already been renamed.
                            for (int i = 0; i < sp1.Count; i++)
                            {
                                // Positions whose names come out identical for both snapshots are
                                // skipped, since there is nothing to rename. Worked case: if
                                // sp1[3] is X and sp2[3] is Y with X different from Y, the
                                // property stored as X is moved to Y below. If both are X, the bag
                                // is left untouched for that property.
                                if (sp1[i] != sp2[i])
                                {
                                    // The property is found by the internal name built from the
                                    // old snapshot. From here on, its SPID and its Name as
                                    // recorded in the bag are used as the key and in the rename
                                    // calls, so the value acted on comes from the bag rather than
                                    // from sp1[i].
                                    SharedProperty Current = spbag.GetSharedPropertyByInternalName(sp1[i]);
                                    // A missing property is not an error that stops the pass. Only
                                    // this position is skipped, and every other name of the same
                                    // vehicle is still processed.
                                    if (Current != null)
                                    {
                                        // Chooses between an immediate rename and a queued swap by
                                        // checking whether the target name is already taken in the
                                        // bag. Worked case: two vehicles exchange names, so
                                        // vehicle A's property must become B's name and B's must
                                        // become A's. When A's entry is checked, B's name still
                                        // exists, and the same holds the other way round. Both
                                        // renames are queued in ht and handed to SwapNames
                                        // together, instead of being applied one after the other
                                        // onto names that are still in use.
                                        if (spbag.ExistSharedProperty(sp2[i]))
                                        {
                                            // The swap record holds the property's SPID, its
                                            // current Name and the target name sp2[i]. These are
                                            // all the values SwapNames receives through ht to
                                            // carry out the rename later.
                                            SwapCandidate swapCandidate = SwapCandidate.Create(Current.SPID, Current.Name, sp2[i]);
                                            // Keyed by the property's current Name, so a later
                                            // queued swap for a property with the same Name
                                            // replaces this one rather than adding a second entry.
                                            // Nothing is applied to the bag at this point. The
                                            // rename takes effect only when SwapNames runs after
                                            // the whole first pass.
                                            ht[Current.Name] = swapCandidate;
                                        }
                                        else
                                        {
                                            spbag.ChangeSharedPropertyName(Current.SPID, Current.Name, sp2[i]);
                                        }
                                    } else
                                    {
                                        // Only a trace warning naming the expected internal name
                                        // is written. No rename or swap is recorded for this
                                        // position, and the loop moves on to the next name.
                                        SimpleTrace.Warning("Shared Property not found: " + sp1[i]);
                                    }

                                }
                            }
                        }
                    }
                    else
                    {
                        // Old entries without a match in the new list are collected here for the
                        // caller to remove. Their data is not changed and no shared property is
                        // renamed for them. The same object may appear only once per call, since
                        // each old entry is visited once.
                        RemoveCandidates.Add(crazyCandidate);
                    }
                }
            }

            // Applies every queued swap from all vehicles in one call, after all direct renames of
            // the first pass have already taken effect. Because it runs before the second pass,
            // the bag's names are final by the time new candidates are gathered. It is called even
            // when ht is empty.
            SharedPropertyCandidateUtils.SwapNames(spbag, ht);

            {
                // Second pass, over the new list. It runs after CopyFrom has updated the matched
                // old entries, so the Contains check below compares new entries against the old
                // list in its updated state.
                System.Collections.IEnumerator enumerator = newList.GetSharedPropertyCandidateListEnumerator();
                // Each new entry is checked once. Entries that already had a match were merged
                // into their old counterparts in the first pass and are expected to be found by
                // Contains here, so they are not reported as new.
                while (enumerator.MoveNext())
                {
                    // The enumerator yields object, so each element is cast back to the candidate
                    // interface before it is looked up in the old list.
                    ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)enumerator.Current;
                    // Whether an entry counts as present depends on the old list's Contains rule,
                    // which is separate from the GetCandidate lookup used in the first pass. An
                    // entry that Contains does not find is reported as new, whatever the first
                    // pass decided.
                    if (!oldList.Contains(candidate))
                    {
                        // The live entry from the new list is added, not a copy. The caller
                        // receives the same objects the new list holds, appended after anything
                        // NewCandidates already contained when the method was called.
                        NewCandidates.Add(candidate);
                    }
                }
            }
        }

    }
}
