/*
 * Builds the table a connection view shows for a Tesla component: one row per shared property,
 * holding a localized display name, the vehicle it belongs to, a function group label and its
 * SPID. Create first defines four columns, both as ColumnInfo entries and as DataColumns in the
 * same order. It then asks each vehicle for the internal name of every known property suffix and
 * hands each name to AddExtraSP, which adds a row only when the component holds a property under
 * that name. TranslateDynSpName forms the row's display name by keeping the internal name up to
 * its last '#' and appending localized text. Static shared properties are appended last under the
 * label "global", named through GetDisplayName from a lazily loaded property info list.
 */
using System;
using System.Data;
using System.Text;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Tesla;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    /// <summary>
    /// The class has no fields and every member is static, so separate calls share nothing except
    /// the objects passed in.
    /// </summary>
    public class TeslaConnectionComponentInfoCreator
    {
        #region METHODS

        /// <summary>
        /// Returns a new ConnectionComponentInfo whose row table is filled in three stages: column
        /// setup, rows for each vehicle, then static rows. The component must not be null, because
        /// _Property_Vehicles is read from it straight away. lst is read only when a static
        /// property is found, so a component without static properties never forces the list to
        /// load. With no vehicles the result holds only static rows, and with neither it holds the
        /// four columns and no rows.
        /// </summary>
        public static ConnectionComponentInfo Create(TeslaComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            // rthis collects both the column descriptions (ColumnList) and the data table (DPs).
            // They are built side by side so that each ColumnInfo index matches the position of
            // its DataColumn.
            var rthis = new ConnectionComponentInfo();

            // Column index counter. The post-increments give 0, 1, 2 and 3 to the name, vehicle,
            // group and SPID columns in that order, which is also the order their DataColumns are
            // added below.
            var i = 0;
            // First column, the property's display name. Its ColumnInfo differs from those of the
            // vehicle and group columns only in the first flag, which is false here and true
            // there. Both row-adding paths put the display name in this position.
            rthis.ColumnList.Add(
                new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true,
                               null));

            // SpName holds text from TranslateDynSpName for vehicle rows and from GetDisplayName
            // for static rows. Rows are added by position, so this column must stay first for
            // those values to land here.
            var column = new DataColumn
                {
                    Caption = DPTViewRes.DPTVIEW_NAME_NAME,
                    ColumnName = "SpName",
                    ReadOnly = true,
                    DataType = typeof(string)
                };
            // The DataTable's column order is set by the order of these Add calls. A row value
            // ends up in a column according to this order, not according to ColumnName.
            rthis.DPs.Columns.Add(column);

            // Vehicle column. AddExtraSP fills it with the vehicle's Name, while static rows put
            // the literal "global" here.
            rthis.ColumnList.Add(
                new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_TESLA_CARNAME, true, true, true,
                               null));

            column = new DataColumn
                {
                    Caption = DPTViewRes.DPTVIEW_TESLA_CARNAME,
                    ColumnName = "VehicleName",
                    ReadOnly = true,
                    DataType = typeof(string)
                };
            rthis.DPs.Columns.Add(column);

            // Function group column. It receives the localized group label passed to AddExtraSP,
            // or the literal "global" for static rows.
            rthis.ColumnList.Add(
                new ColumnInfo(i++, Int32.MaxValue, DPTViewRes.DPTVIEW_TESLA_SPGROUP, true, true, true, null));
            column = new DataColumn
                {
                    Caption = DPTViewRes.DPTVIEW_TESLA_SPGROUP,
                    ColumnName = "FunctionGroup",
                    ReadOnly = true,
                    DataType = typeof(string)
                };
            rthis.DPs.Columns.Add(column);

            // SPID column. Its ColumnInfo has false for all three flags, unlike the other columns,
            // and its caption is a fixed literal instead of a localized resource. This column is
            // what links each row back to a shared property.
            rthis.ColumnList.Add(
                new ColumnInfo(i++, Int32.MaxValue, "SPID", false, false, false, null));
            // The column is typed as SharedPropertyID. The DataTable checks added values against
            // this type, so the fourth value in every Rows.Add call has to fit it or the add
            // fails.
            column = new DataColumn
                {
                    Caption = "SPID",
                    ColumnName = "SPID",
                    ReadOnly = true,
                    DataType = typeof(SharedPropertyID)
                };
            // A new column must be added both to ColumnList and to DPs. Every Rows.Add call in
            // this class then needs a value for it in the matching position, because those calls
            // supply values by position.
            rthis.DPs.Columns.Add(column);

            // Each vehicle yields at most one row per call below. Rows appear grouped by vehicle
            // and, within a vehicle, in the order of the calls. The vehicle object only builds
            // names. Whether a row is created depends on the component holding a shared property
            // with that internal name, so a vehicle whose properties the component lacks adds
            // nothing.
            foreach (var chan in component._Property_Vehicles.Values)
            {
                //Tasks
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskFlashLights"), "SpNameSuffixTaskFlashLights", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                // Task entries. GetTaskSpName builds the internal name from the suffix key. The
                // same key is passed on so TranslateDynSpName can look up "Tesla." plus that key
                // as the display text. All tasks share the "Tesla.Tasks" group label, which is
                // fetched again as an argument on every call.
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskHonkHorn"), "SpNameSuffixTaskHonkHorn", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskLockUnlockDoors"), "SpNameSuffixTaskLockUnlockDoors", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskMovePanoramaRoof"), "SpNameSuffixTaskMovePanoramaRoof", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskOpenPanoramaRoof"), "SpNameSuffixTaskOpenPanoramaRoof", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskClosePanoramaRoof"), "SpNameSuffixTaskClosePanoramaRoof", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskVentPanoramaRoof"), "SpNameSuffixTaskVentPanoramaRoof", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskComfortPanoramaRoof"), "SpNameSuffixTaskComfortPanoramaRoof", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskOpenChargePort"), "SpNameSuffixTaskOpenChargePort", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskRemoteStart"), "SpNameSuffixTaskRemoteStart", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSetChargeLimitToMax"), "SpNameSuffixTaskSetChargeLimitToMax", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSetChargeLimitToStandard"), "SpNameSuffixTaskSetChargeLimitToStandard", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSetChargeLimitToValue"), "SpNameSuffixTaskSetChargeLimitToValue", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSetTemperature"), "SpNameSuffixTaskSetTemperature", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskStartStopCharging"), "SpNameSuffixTaskStartStopCharging", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskStartStopHVAC"), "SpNameSuffixTaskStartStopHVAC", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskWakeup"), "SpNameSuffixTaskWakeup", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSetValetMode"), "SpNameSuffixTaskSetValetMode", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskResetValetPin"), "SpNameSuffixTaskResetValetPin", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskOpenTrunk"), "SpNameSuffixTaskOpenTrunk", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskOpenFrunk"), "SpNameSuffixTaskOpenFrunk", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskTriggerHomeLink"), "SpNameSuffixTaskTriggerHomeLink", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSpeedLimitSet"), "SpNameSuffixTaskSpeedLimitSet", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSpeedLimitActivate"), "SpNameSuffixTaskSpeedLimitActivate", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSpeedLimitDeactivate"), "SpNameSuffixTaskSpeedLimitDeactivate", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSpeedLimitClearPin"), "SpNameSuffixTaskSpeedLimitClearPin", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSetSentryMode"), "SpNameSuffixTaskSetSentryMode", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskActuateTrunkFront"), "SpNameSuffixTaskActuateTrunkFront", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskActuateTrunkRear"), "SpNameSuffixTaskActuateTrunkRear", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskWindowControlVent"), "SpNameSuffixTaskWindowControlVent", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskWindowControlClose"), "SpNameSuffixTaskWindowControlClose", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskChargePortDoorClose"), "SpNameSuffixTaskChargePortDoorClose", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSetPReconditioningMax"), "SpNameSuffixTaskSetPReconditioningMax", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskRemoteSeatHeaterRequestDriver"), "SpNameSuffixTaskRemoteSeatHeaterRequestDriver", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskRemoteSeatHeaterRequestPassenger"), "SpNameSuffixTaskRemoteSeatHeaterRequestPassenger", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskRemoteSeatHeaterRequestRearLeft"), "SpNameSuffixTaskRemoteSeatHeaterRequestRearLeft", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskRemoteSeatHeaterRequestRearCenter"), "SpNameSuffixTaskRemoteSeatHeaterRequestRearCenter", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskRemoteSeatHeaterRequestRearRight"), "SpNameSuffixTaskRemoteSeatHeaterRequestRearRight", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskRemoteSteeringWheelHeaterRequest"), "SpNameSuffixTaskRemoteSteeringWheelHeaterRequest", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskMediaTogglePlayback"), "SpNameSuffixTaskMediaTogglePlayback", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskMediaNextTrack"), "SpNameSuffixTaskMediaNextTrack", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskMediaPreviousTrack"), "SpNameSuffixTaskMediaPreviousTrack", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskMediaNextFavorite"), "SpNameSuffixTaskMediaNextFavorite", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskMediaPreviousFavorite"), "SpNameSuffixTaskMediaPreviousFavorite", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskMediaVolUp"), "SpNameSuffixTaskMediaVolUp", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskMediaVolDown"), "SpNameSuffixTaskMediaVolDown", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskShare"), "SpNameSuffixTaskShare", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSoftwareUpdateSchedule"), "SpNameSuffixTaskSoftwareUpdateSchedule", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));
                AddExtraSP(chan.GetTaskSpName("SpNameSuffixTaskSoftwareUpdateCancel"), "SpNameSuffixTaskSoftwareUpdateCancel", component, rthis, chan, PDRes.GetString("Tesla.Tasks"));

                //State
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixState"), "SpNameSuffixState", component, rthis, chan, PDRes.GetString("Tesla.Global"));
                // General status entries use the vehicle status name builder, the same one used by
                // the Vehicle State block further down. Only the group label differs:
                // "Tesla.Global" here and "Tesla.VehicleState" there.
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixOptionCodes"), "SpNameSuffixOptionCodes", component, rthis, chan, PDRes.GetString("Tesla.Global"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixVin"), "SpNameSuffixVin", component, rthis, chan, PDRes.GetString("Tesla.Global"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixRemoteStartEnabled"), "SpNameSuffixRemoteStartEnabled", component, rthis, chan, PDRes.GetString("Tesla.Global"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixCalendarEnabled"), "SpNameSuffixCalendarEnabled", component, rthis, chan, PDRes.GetString("Tesla.Global"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixMobileAccess"), "SpNameSuffixMobileAccess", component, rthis, chan, PDRes.GetString("Tesla.Global"));

                //ChargeState
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargingState"), "SpNameSuffixChargingState", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                // Charge state entries are built with GetChargeStateSpName. All but the last four
                // entries of this block carry the shared "Tesla.ChargeState" label.
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeLimitSoc"), "SpNameSuffixChargeLimitSoc", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeLimitSocStd"), "SpNameSuffixChargeLimitSocStd", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeLimitSocMin"), "SpNameSuffixChargeLimitSocMin", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeLimitSocMax"), "SpNameSuffixChargeLimitSocMax", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeToMaxRange"), "SpNameSuffixChargeToMaxRange", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixBatteryHeaterOn"), "SpNameSuffixBatteryHeaterOn", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixBatteryNotEnoughtPowerToHeat"), "SpNameSuffixBatteryNotEnoughtPowerToHeat", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixMaxRangeChargeCounter"), "SpNameSuffixMaxRangeChargeCounter", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixFastChargerPresent"), "SpNameSuffixFastChargerPresent", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixFastChargerType"), "SpNameSuffixFastChargerType", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixBatteryRange"), "SpNameSuffixBatteryRange", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixEstimatedBatteryRange"), "SpNameSuffixEstimatedBatteryRange", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixIdealBatteryRange"), "SpNameSuffixIdealBatteryRange", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixBatteryLevel"), "SpNameSuffixBatteryLevel", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixUsableBatteryLevel"), "SpNameSuffixUsableBatteryLevel", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixBatteryCurrent"), "SpNameSuffixBatteryCurrent", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeEnegrgyAdded"), "SpNameSuffixChargeEnegrgyAdded", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeMilesAddedRated"), "SpNameSuffixChargeMilesAddedRated", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeMilesAddedIdeal"), "SpNameSuffixChargeMilesAddedIdeal", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargerVoltage"), "SpNameSuffixChargerVoltage", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargerPilotCurrent"), "SpNameSuffixChargerPilotCurrent", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargerActualCurrent"), "SpNameSuffixChargerActualCurrent", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargerPower"), "SpNameSuffixChargerPower", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixTimeToFullCharge"), "SpNameSuffixTimeToFullCharge", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixTripCharging"), "SpNameSuffixTripCharging", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeRate"), "SpNameSuffixChargeRate", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeDoorOpen"), "SpNameSuffixChargeDoorOpen", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixScheduledChargingStartTime"), "SpNameSuffixScheduledChargingStartTime", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixScheduledChargingPending"), "SpNameSuffixScheduledChargingPending", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixUserChargeEnableRequest"), "SpNameSuffixUserChargeEnableRequest", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargerPhases"), "SpNameSuffixChargerPhases", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargePortLatch"), "SpNameSuffixChargePortLatch", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeCurrentRequest"), "SpNameSuffixChargeCurrentRequest", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixChargeCurrentRequestMax"), "SpNameSuffixChargeCurrentRequestMax", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixManagedChargingActive"), "SpNameSuffixManagedChargingActive", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixManagedChargingUserCanceled"), "SpNameSuffixManagedChargingUserCanceled", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixManagedChargingStartTime"), "SpNameSuffixManagedChargingStartTime", component, rthis, chan, PDRes.GetString("Tesla.ChargeState"));
                // This entry and the next three pass "Tesla." plus their own suffix as the group
                // key instead of the block's shared key. Many later entries do the same. In the
                // table, such rows show text specific to the property in the function group
                // column, not a common block label. Where the group key equals "Tesla." plus the
                // suffix passed as the second argument, one resource string serves as both the
                // group label and the translated tail of the display name.
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixcharge_port_cold_weather_mode"), "SpNameSuffixcharge_port_cold_weather_mode", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixcharge_port_cold_weather_mode"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixconn_charge_cable"), "SpNameSuffixconn_charge_cable", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixconn_charge_cable"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixfast_charger_brand"), "SpNameSuffixfast_charger_brand", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixfast_charger_brand"));
                AddExtraSP(chan.GetChargeStateSpName("SpNameSuffixminutes_to_full_charge"), "SpNameSuffixminutes_to_full_charge", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixminutes_to_full_charge"));

                //Climate State
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixInsideTemperature"), "SpNameSuffixInsideTemperature", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                // Climate entries use GetClimateStateSpName with the "Tesla.ClimateState" label up
                // to the smart preconditioning entry. The entries from the battery heater onward
                // switch to labels specific to each property.
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixOutsideTemperature"), "SpNameSuffixOutsideTemperature", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixDriverTemperatureSetting"), "SpNameSuffixDriverTemperatureSetting", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixPassengerTemperatureSetting"), "SpNameSuffixPassengerTemperatureSetting", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixLeftTempDirection"), "SpNameSuffixLeftTempDirection", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixRightTempDirection"), "SpNameSuffixRightTempDirection", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixIsAutoConditioningOn"), "SpNameSuffixIsAutoConditioningOn", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixIsFrontDefrosterOn"), "SpNameSuffixIsFrontDefrosterOn", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixIsRearDefrosterOn"), "SpNameSuffixIsRearDefrosterOn", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixFanStatus"), "SpNameSuffixFanStatus", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixIsClimateOn"), "SpNameSuffixIsClimateOn", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixMinAvailableTemp"), "SpNameSuffixMinAvailableTemp", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixMaxAvailableTemp"), "SpNameSuffixMaxAvailableTemp", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixSeatHeaterLeft"), "SpNameSuffixSeatHeaterLeft", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixSeatHeaterRight"), "SpNameSuffixSeatHeaterRight", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixSeatHeaterRearLeft"), "SpNameSuffixSeatHeaterRearLeft", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixSeatHeaterRearCenter"), "SpNameSuffixSeatHeaterRearCenter", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixSeatHeaterRearRight"), "SpNameSuffixSeatHeaterRearRight", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixSeatHeaterRearLeftBack"), "SpNameSuffixSeatHeaterRearLeftBack", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixSeatHeaterRearRightBack"), "SpNameSuffixSeatHeaterRearRightBack", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixsmartPreconditioning"), "SpNameSuffixsmartPreconditioning", component, rthis, chan, PDRes.GetString("Tesla.ClimateState"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixbattery_heater"), "SpNameSuffixbattery_heater", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixbattery_heater"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixbattery_heater_no_power"), "SpNameSuffixbattery_heater_no_power", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixbattery_heater_no_power"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixclimate_keeper_mode"), "SpNameSuffixclimate_keeper_mode", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixclimate_keeper_mode"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixdefrost_mode"), "SpNameSuffixdefrost_mode", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixdefrost_mode"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixis_preconditioning"), "SpNameSuffixis_preconditioning", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixis_preconditioning"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixremote_heater_control_enabled"), "SpNameSuffixremote_heater_control_enabled", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixremote_heater_control_enabled"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixside_mirror_heaters"), "SpNameSuffixside_mirror_heaters", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixside_mirror_heaters"));
                AddExtraSP(chan.GetClimateStateSpName("SpNameSuffixwiper_blade_heater"), "SpNameSuffixwiper_blade_heater", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixwiper_blade_heater"));

                //Drive State
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixShiftState"), "SpNameSuffixShiftState", component, rthis, chan, PDRes.GetString("Tesla.DriverAndPosition"));
                // Drive and position entries use GetDriverAndPositionSpName. The first six carry
                // the "Tesla.DriverAndPosition" label, and the entries after them carry labels
                // specific to each property.
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixSpeed"), "SpNameSuffixSpeed", component, rthis, chan, PDRes.GetString("Tesla.DriverAndPosition"));
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixLatitude"), "SpNameSuffixLatitude", component, rthis, chan, PDRes.GetString("Tesla.DriverAndPosition"));
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixLongitude"), "SpNameSuffixLongitude", component, rthis, chan, PDRes.GetString("Tesla.DriverAndPosition"));
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixHeadding"), "SpNameSuffixHeadding", component, rthis, chan, PDRes.GetString("Tesla.DriverAndPosition"));
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixGpsAsOff"), "SpNameSuffixGpsAsOff", component, rthis, chan, PDRes.GetString("Tesla.DriverAndPosition"));
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixnative_latitude"), "SpNameSuffixnative_latitude", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixnative_latitude"));
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixnative_location_supported"), "SpNameSuffixnative_location_supported", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixnative_location_supported"));
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixnative_longitude"), "SpNameSuffixnative_longitude", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixnative_longitude"));
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixnative_type"), "SpNameSuffixnative_type", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixnative_type"));
                AddExtraSP(chan.GetDriverAndPositionSpName("SpNameSuffixpower"), "SpNameSuffixpower", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixpower"));

                //Vehicle State
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixApiVersion"), "SpNameSuffixApiVersion", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                // Vehicle State entries use the same builder as the general status block. They are
                // labelled "Tesla.VehicleState" through the VehicleName entry and carry labels
                // specific to each property after it.
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixAutoparkState"), "SpNameSuffixAutoparkState", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixAutoparkStateV2"), "SpNameSuffixAutoparkStateV2", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixAutoparkStyle"), "SpNameSuffixAutoparkStyle", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixCalendarSupported"), "SpNameSuffixCalendarSupported", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixCarVersion"), "SpNameSuffixCarVersion", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixCenterDisplayState"), "SpNameSuffixCenterDisplayState", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixDf"), "SpNameSuffixDf", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixDr"), "SpNameSuffixDr", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixFt"), "SpNameSuffixFt", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixHomelinkNearby"), "SpNameSuffixHomelinkNearby", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixLastAutoparkError"), "SpNameSuffixLastAutoparkError", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixLocked"), "SpNameSuffixLocked", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixNotificationsSupported"), "SpNameSuffixNotificationsSupported", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixOdometer"), "SpNameSuffixOdometer", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixParsedCalendarSupported"), "SpNameSuffixParsedCalendarSupported", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixPf"), "SpNameSuffixPf", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixPr"), "SpNameSuffixPr", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixRemoteStart"), "SpNameSuffixRemoteStart", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixRemoteStartSupported"), "SpNameSuffixRemoteStartSupported", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixRt"), "SpNameSuffixRt", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixSunroofPercentOpen"), "SpNameSuffixSunroofPercentOpen", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixSunRoofState"), "SpNameSuffixSunRoofState", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixValetMode"), "SpNameSuffixValetMode", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixValetPinNeeded"), "SpNameSuffixValetPinNeeded", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixVehicleName"), "SpNameSuffixVehicleName", component, rthis, chan, PDRes.GetString("Tesla.VehicleState"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixfd_window"), "SpNameSuffixfd_window", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixfd_window"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixfp_window"), "SpNameSuffixfp_window", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixfp_window"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixis_user_present"), "SpNameSuffixis_user_present", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixis_user_present"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixrd_window"), "SpNameSuffixrd_window", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixrd_window"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixrp_window"), "SpNameSuffixrp_window", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixrp_window"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixsentry_mode"), "SpNameSuffixsentry_mode", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixsentry_mode"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixsentry_mode_available"), "SpNameSuffixsentry_mode_available", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixsentry_mode_available"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixsmart_summon_available"), "SpNameSuffixsmart_summon_available", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixsmart_summon_available"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixsoftware_update_download_perc"), "SpNameSuffixsoftware_update_download_perc", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixsoftware_update_download_perc"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixsoftware_update_expected_duration_sec"), "SpNameSuffixsoftware_update_expected_duration_sec", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixsoftware_update_expected_duration_sec"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixsoftware_update_install_perc"), "SpNameSuffixsoftware_update_install_perc", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixsoftware_update_install_perc"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixsoftware_updates_tatus"), "SpNameSuffixsoftware_updates_tatus", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixsoftware_update_status"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixsoftware_update_version"), "SpNameSuffixsoftware_update_version", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixsoftware_update_version"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixspeed_limit_mode_active"), "SpNameSuffixspeed_limit_mode_active", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixspeed_limit_mode_active"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixspeed_limit_mode_current_limit_mph"), "SpNameSuffixspeed_limit_mode_current_limit_mph", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixspeed_limit_mode_current_limit_mph"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixspeed_limit_mode_max_limit_mph"), "SpNameSuffixspeed_limit_mode_max_limit_mph", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixspeed_limit_mode_max_limit_mph"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixspeed_limit_mode_min_limit_mph"), "SpNameSuffixspeed_limit_mode_min_limit_mph", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixspeed_limit_mode_min_limit_mph"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixspeed_limit_mode_pin_code_set"), "SpNameSuffixspeed_limit_mode_pin_code_set", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixspeed_limit_mode_pin_code_set"));
                AddExtraSP(chan.GetVehicleStatusSpName("SpNameSuffixsummon_standby_mode_enabled"), "SpNameSuffixsummon_standby_mode_enabled", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixsummon_standby_mode_enabled"));

                //VehicleConfig
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixcan_accept_navigation_requests"), "SpNameSuffixcan_accept_navigation_requests", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixcan_accept_navigation_requests"));
                // Vehicle configuration entries. Every call in this block uses
                // GetVehicleConfigSpName and a label specific to its property, so no two rows here
                // share a common group text unless their resources happen to match.
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixcan_actuate_trunks"), "SpNameSuffixcan_actuate_trunks", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixcan_actuate_trunks"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixcar_special_type"), "SpNameSuffixcar_special_type", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixcar_special_type"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixcar_type"), "SpNameSuffixcar_type", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixcar_type"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixcharge_port_type"), "SpNameSuffixcharge_port_type", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixcharge_port_type"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixeu_vehicle"), "SpNameSuffixeu_vehicle", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixeu_vehicle"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixexterior_color"), "SpNameSuffixexterior_color", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixexterior_color"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixhas_air_suspension"), "SpNameSuffixhas_air_suspension", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixhas_air_suspension"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixhas_ludicrous_mode"), "SpNameSuffixhas_ludicrous_mode", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixhas_ludicrous_mode"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixkey_version"), "SpNameSuffixkey_version", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixkey_version"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixmotorized_charge_port"), "SpNameSuffixmotorized_charge_port", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixmotorized_charge_port"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixplg"), "SpNameSuffixplg", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixplg"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixrear_seat_heaters"), "SpNameSuffixrear_seat_heaters", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixrear_seat_heaters"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixrear_seat_type"), "SpNameSuffixrear_seat_type", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixrear_seat_type"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixrighthanddrive"), "SpNameSuffixrighthanddrive", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixrighthanddrive"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixroof_color"), "SpNameSuffixroof_color", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixroof_color"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixseat_type"), "SpNameSuffixseat_type", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixseat_type"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixspoiler_type"), "SpNameSuffixspoiler_type", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixspoiler_type"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixsun_roof_installed"), "SpNameSuffixsun_roof_installed", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixsun_roof_installed"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixthird_row_seats"), "SpNameSuffixthird_row_seats", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixthird_row_seats"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixuse_range_badging"), "SpNameSuffixuse_range_badging", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixuse_range_badging"));
                AddExtraSP(chan.GetVehicleConfigSpName("SpNameSuffixwheel_type"), "SpNameSuffixwheel_type", component, rthis, chan, PDRes.GetString("Tesla.SpNameSuffixwheel_type"));
            }

            //static sps
            var en = component.GetSharedProperties();
            // The enumerator is walked by hand. Each item is cast to SharedProperty, so an item of
            // an incompatible type would throw InvalidCastException and abort Create before it
            // returns.
            while (en.MoveNext())
            {
                var sp = (SharedProperty)en.Current;
                // Non-static properties get no row here; they appear only if the vehicle loop
                // matched them by internal name. This loop runs once, after the vehicle loop, so
                // each static property gets a single row however many vehicles there are.
                if (sp.IsStatic)
                {
                    // Static rows take their name from the info list, not from TranslateDynSpName,
                    // so no '#' handling applies. An SPID missing from the list shows as "<Not
                    // found>". The first call here is what makes the Lazy list load.
                    var name = GetDisplayName(sp.SPID, lst);
                    // "global" fills both the vehicle column and the group column, because these
                    // rows are not tied to any entry of _Property_Vehicles.
                    rthis.DPs.Rows.Add(name, "global", "global", sp.SPID);
                }
            }

            // Each call returns a fresh object and nothing is cached in this class. Calling Create
            // again rebuilds all columns and rows from the component's current properties.
            return rthis;
        }

        /// <summary>
        /// Looks up the display name of one SPID in the property info list. Reading lst.Value loads
        /// the list on first use, and later calls through the same Lazy instance reuse it.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // Placeholder returned when no entry matches, so a missing info entry still gives the
            // row readable text.
            var sDisplayName = "<Not found>";
            // Find receives a predicate that compares each entry's SPID with spid using ==, so
            // matching follows that operator as defined for SharedPropertyID.
            var spi = lst.Value.Find(x => x.SPID == spid);
            // When Find yields null, the placeholder set above is kept and returned.
            if (spi != null)
            {
                // A matching entry's DisplayName is returned as is, so the result is null only if
                // that property itself is null.
                sDisplayName = spi.DisplayName;
            }
            return sDisplayName;
        }

        /// <summary>
        /// Adds at most one row: the property found by its internal name, with its translated
        /// display name, the vehicle's Name and the given group label. sSPName is the internal name
        /// produced by one of the vehicle's name builders. suffixResKey is the key whose "Tesla."
        /// form supplies the display text. Nothing is returned, so callers cannot tell whether a
        /// row was added.
        /// </summary>
        private static void AddExtraSP(string sSPName, string suffixResKey, TeslaComponent component, ConnectionComponentInfo cci, TeslaVehicle chan, string functionGroup)
        {
            //Get new SP
            var sp = component.GetSharedPropertyByInternalName(sSPName);
            // A missing property is skipped silently, with no row and no trace. This is how
            // entries that a component does not hold drop out of the table, with no check needed
            // in Create.
            if (sp != null)
            {
                // Values go in column order: translated name, vehicle name, group label, SPID. The
                // display name is computed only after the property is known to exist, so
                // TranslateDynSpName and its error trace run only for rows that are actually
                // added.
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), chan.Name, functionGroup, sp.SPID);
            }
        }

        /// <summary>
        /// Turns an internal name into display text. It keeps everything up to and including the
        /// last '#' and appends the localized string stored under "Tesla." plus resKey. For
        /// example, with "A#B#C", LastIndexOf returns 3, Substring(0, 3) gives "A#B", and the
        /// result is "A#B#" followed by the localized text. Any exception falls back to the
        /// unchanged internal name.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            // Declared outside the try so that both the success path and the catch can assign it
            // before the single return.
            string rThis;
            try
            {
                //Remove variante
                var i = spName.LastIndexOf("#", StringComparison.Ordinal);
                // A name without '#' gives i = -1, and Substring(0, -1) throws
                // ArgumentOutOfRangeException, which the catch below turns into the raw name. A
                // name whose only '#' is at index 0 gives an empty prefix, so the result is "#"
                // followed by the localized text.
                rThis = spName.Substring(0, i) + "#";
                // Only the tail after the last '#' is replaced, and the prefix, including any
                // earlier '#' parts, is kept as it is. If the resource lookup returns null, string
                // concatenation treats it as empty and the result ends in '#'.
                rThis = rThis + PDRes.GetString("Tesla." + resKey);
            }
            catch (Exception ex)
            {
                // The failure is written to the trace as the full exception text, stack included,
                // and then swallowed. A bad name here never stops Create from building the rest of
                // the table.
                SimpleTrace.Error(ex.ToString());
                // The fallback keeps the row usable: the cell shows the internal name in full, '#'
                // parts included.
                rThis = spName;
            }
            return rThis;
        }
        #endregion
    }

}
