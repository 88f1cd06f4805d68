/*
 * Registers the named shared properties that this Tesla component exposes, once for each vehicle
 * it knows about. InitDynamicProperties first lets the base component do its own setup. It then
 * walks the vehicle collection and adds two kinds of entries for each vehicle. Command entries
 * pair a generated name with an array of accepted argument types and a handler method. Status
 * entries pair a generated name with a single value type and no handler. HelperFunctions builds
 * the names from the vehicle and a suffix string, using a separate builder for each group: task,
 * vehicle status, charge state, climate state, drive and position, and vehicle config. Every entry
 * is tagged with this component's GetID.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Tesla;
using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    public partial class TeslaComponent : SydefenComponent, IDataConfigAccess
    {
        #region Component Overrides and Events

        /// <summary>
        /// Initializes container for data packet inscriptions (overridable).
        /// </summary>
        public override void InitDynamicProperties()
        {
            // The base setup runs before any vehicle-specific entry is added, so whatever the base
            // component prepares is already in place when the loop starts. Dropping this call
            // would skip that base work for this component. Moving it after the loop would change
            // the order in which entries reach SharedProperties.
            base.InitDynamicProperties();

            // Only the values of _Property_Vehicles are visited, so entries exist only for
            // vehicles present when this method runs. With an empty collection nothing is added
            // beyond what the base call did, and a vehicle added later gets no entries unless this
            // method runs again. Every vehicle receives the same full set of suffixes. Their names
            // differ between vehicles only as far as the HelperFunctions builders fold the vehicle
            // into the name.
            foreach(var vehicle in _Property_Vehicles.Values)
            {                       
                // Every command entry has this shape: GetID, a name from GetTaskSpName built from
                // the vehicle and a task suffix, null in the third slot, an array of accepted
                // argument types, and a handler method. A lone typeof(object) is the widest
                // possible entry, since every .NET value is an object, so it names no narrower
                // argument type.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskFlashLights"), null, new Type[] { typeof(object) }, SPHandler_FlashLights);
                // This entry has the same shape as the one above, with its own suffix and handler.
                // Its argument type array again holds only object.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskHonkHorn"), null, new Type[] { typeof(object) }, SPHandler_HonkHorn);
                // The array lists two types, the DataPointBooleanValue wrapper and a plain bool,
                // so either form matches this entry. The same pair appears for the charging, HVAC
                // and valet mode entries. Changing the pair here changes which argument forms this
                // command accepts.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskLockUnlockDoors"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool)}, SPHandler_LockUnlockDoors);
                // SPHandler_MovePanoramaRoof is passed here and again for the open, close, vent
                // and comfort names below, so one handler serves five entries. Only this first
                // entry names DataPoint8BitUnsignedValue as its argument type; the other four name
                // object. Editing that handler affects all five roof commands at once.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskMovePanoramaRoof"), null, new Type[] { typeof(DataPoint8BitUnsignedValue) }, SPHandler_MovePanoramaRoof);
                // This entry reuses the roof handler with an object-typed argument. Its type array
                // and handler are identical to those of the close, vent and comfort entries that
                // follow, so only the suffix sets these four apart.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskOpenPanoramaRoof"), null, new Type[] { typeof(object) }, SPHandler_MovePanoramaRoof);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskClosePanoramaRoof"), null, new Type[] { typeof(object) }, SPHandler_MovePanoramaRoof);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskVentPanoramaRoof"), null, new Type[] { typeof(object) }, SPHandler_MovePanoramaRoof);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskComfortPanoramaRoof"), null, new Type[] { typeof(object) }, SPHandler_MovePanoramaRoof);
                // This is the charge port open command. Its closing counterpart is registered
                // further down under a separate suffix with SPHandler_ChargerPortClose, so the two
                // directions reach different methods.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskOpenChargePort"), null, new Type[] { typeof(object) }, SPHandler_ChargerPortOpen);
                // The suffix SpNameSuffixRemoteStart is also passed later to
                // GetVehicleStatusSpName for a boolean status entry. The two names come from
                // different builders, so they stay apart only as far as those builders produce
                // different names from the same suffix.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskRemoteStart"), null, new Type[] { typeof(object) }, SPHandler_RemoteStart);
                // There are three charge-limit commands here (to max, to standard, to a value),
                // each with its own handler. All three accept object, including the set-to-value
                // entry, so no numeric type is declared for the requested limit when it is
                // registered.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSetChargeLimitToMax"), null, new Type[] { typeof(object) }, SPHandler_SetChargeLimitToMax);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSetChargeLimitToStandard"), null, new Type[] { typeof(object) }, SPHandler_SetChargeLimitToStd);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSetChargeLimitToValue"), null, new Type[] { typeof(object) }, SPHandler_SetChargeLimitToValue);
                // Temperature setting is the only command in this list typed
                // DataPoint2OctetFloatValue. The climate group below uses the same type for the
                // driver and passenger temperature settings.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSetTemperature"), null, new Type[] { typeof(DataPoint2OctetFloatValue)}, SPHandler_SetTemperature);
                // Starting and stopping charging accepts the same two-type pair as the lock entry,
                // the wrapper or a plain bool.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskStartStopCharging"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool)}, SPHandler_StartStopCharging);
                // The HVAC command uses the wrapper-or-bool pair as well. Its status counterparts,
                // such as the climate-on flag, are registered in the climate group with
                // DataPointBooleanValue only.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskStartStopHVAC"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool) }, SPHandler_StartStopHVAC);
                // Wake-up takes an object-typed argument like most commands here.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskWakeup"), null, new Type[] { typeof(object) }, SPHandler_Wakeup);
                // Valet mode accepts the wrapper-or-bool pair. Resetting the valet pin, registered
                // next, takes object instead.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSetValetMode"), null, new Type[] { typeof(DataPointBooleanValue), typeof(bool)}, SPHandler_SetValetMode);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskResetValetPin"), null, new Type[] { typeof(object) }, SPHandler_ResetValetPin);
                // Opening the trunk and the frunk are registered here. Separate actuate entries
                // for the front and rear trunk come further down with their own suffixes and
                // handlers, so each of the four names reaches a different method.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskOpenTrunk"), null, new Type[] { typeof(object)}, SPHandler_OpenTrunk);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskOpenFrunk"), null, new Type[] { typeof(object) }, SPHandler_OpenFrunk);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskTriggerHomeLink"), null, new Type[] { typeof(object) }, SPHandler_TriggerHomeLink);
                // Setting the speed limit is typed byte, so the declared argument can only hold
                // whole numbers from 0 to 255. The activate, deactivate and clear-pin entries that
                // follow take object.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSpeedLimitSet"), null, new Type[] { typeof(byte) }, SPHandler_SpeedLimitSet);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSpeedLimitActivate"), null, new Type[] { typeof(object) }, SPHandler_SpeedLimitActivate);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSpeedLimitDeactivate"), null, new Type[] { typeof(object) }, SPHandler_SpeedLimitDeactivate);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSpeedLimitClearPin"), null, new Type[] { typeof(object) }, SPHandler_SpeedLimitClearPin);
                // Sentry mode accepts only a plain bool, unlike the lock, charging, HVAC and valet
                // entries that also accept the DataPointBooleanValue wrapper. A wrapper value does
                // not match this entry's type array.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSetSentryMode"), null, new Type[] { typeof(bool) }, SPHandler_SetSentryMode);
                // These are the actuate commands for the front and rear trunk, each with a handler
                // separate from the open-trunk and open-frunk ones above.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskActuateTrunkFront"), null, new Type[] { typeof(object) }, SPHandler_ActuateFrontTrunk);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskActuateTrunkRear"), null, new Type[] { typeof(object) }, SPHandler_ActuateRearTrunk);
                // Window close and vent are two object-typed commands with separate handlers. The
                // per-window position values are registered as status entries in the vehicle-state
                // group.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskWindowControlClose"), null, new Type[] { typeof(object) }, SPHandler_WindowControlClose);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskWindowControlVent"), null, new Type[] { typeof(object) }, SPHandler_WindowControlVent);
                // Charge port close pairs with the open command registered earlier; each of the
                // two has its own handler.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskChargePortDoorClose"), null, new Type[] { typeof(object) }, SPHandler_ChargerPortClose);
                // The preconditioning command is typed plain bool only, the same as sentry mode
                // and the steering wheel heater.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSetPReconditioningMax"), null, new Type[] { typeof(bool) }, SPHandler_SetPReconditioningMax);
                // The five seat heater requests (driver, passenger, rear left, rear center, rear
                // right) each take a byte and have one handler per seat. The matching seat heater
                // status entries in the climate group are typed DataPoint2OctetUnsignedValue and
                // cover seven positions.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskRemoteSeatHeaterRequestDriver"), null, new Type[] { typeof(byte) }, SPHandler_RemoteSeatHeaterRequestDriver);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskRemoteSeatHeaterRequestPassenger"), null, new Type[] { typeof(byte) }, SPHandler_RemoteSeatHeaterRequestPassenger);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskRemoteSeatHeaterRequestRearLeft"), null, new Type[] { typeof(byte) }, SPHandler_RemoteSeatHeaterRequestRearLeft);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskRemoteSeatHeaterRequestRearCenter"), null, new Type[] { typeof(byte) }, SPHandler_RemoteSeatHeaterRequestRearCenter);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskRemoteSeatHeaterRequestRearRight"), null, new Type[] { typeof(byte) }, SPHandler_RemoteSeatHeaterRequestRearRight);
                // The steering wheel heater request accepts only a plain bool.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskRemoteSteeringWheelHeaterRequest"), null, new Type[] { typeof(bool) }, SPHandler_RemoteSteeringWheelHeaterRequest);
                // The media controls that follow (toggle playback, next and previous track, next
                // and previous favorite, volume up and down) are all object-typed, each with its
                // own handler.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskMediaTogglePlayback"), null, new Type[] { typeof(object ) }, SPHandler_MediaTogglePlayback);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskMediaNextTrack"), null, new Type[] { typeof(object ) }, SPHandler_MediaNextTrack);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskMediaPreviousTrack"), null, new Type[] { typeof(object) }, SPHandler_MediaPreviousTrack);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskMediaNextFavorite"), null, new Type[] { typeof(object) }, SPHandler_MediaNextFavorite);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskMediaPreviousFavorite"), null, new Type[] { typeof(object) }, SPHandler_MediaPreviousFavorite);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskMediaVolUp"), null, new Type[] { typeof(object) }, SPHandler_MediaVolUp);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskMediaVolDown"), null, new Type[] { typeof(object) }, SPHandler_MediaVolDown);
                // Share is another object-typed command with its own handler.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskShare"), null, new Type[] { typeof(object) }, SPHandler_Share);
                // Scheduling a software update is the only command typed uint, whose range is 0 to
                // 4,294,967,295. The vehicle-state group registers a uint status entry named for
                // the expected update duration in seconds.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSoftwareUpdateSchedule"), null, new Type[] { typeof(uint) }, SPHandler_SoftwareUpdateSchedule);
                // Cancelling a software update is the last command for the vehicle. The entries
                // after it are status values.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetTaskSpName(vehicle, "SpNameSuffixTaskSoftwareUpdateCancel"), null, new Type[] { typeof(object) }, SPHandler_SoftwareUpdateCancel);

                #region Vehicle Status DataPacket SharedProperties
                
                // Status entries reverse the command shape. The value type sits in the third
                // argument, and the fourth, where commands pass a handler, is null, so no handler
                // is attached to these names. State, option codes and VIN are plain strings rather
                // than data point wrappers.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixState") , typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixOptionCodes"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixVin"), typeof(string), null);
                // Calendar enabled and mobile access use the DataPointBooleanValue wrapper rather
                // than a plain bool.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixCalendarEnabled"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixMobileAccess"), typeof(DataPointBooleanValue), null);

                #endregion

                #region Charge State DataPacket SharedProperties
                
                // Charge-state names come from GetChargeStateSpName, so they do not share a
                // builder with the vehicle-status entries. Charging state is kept as a string.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargingState"), typeof(string), null);
                // The four charge-limit values (current, standard, minimum and maximum) share
                // DataPoint8BitUnsignedValue, so they can be compared directly with each other and
                // with the battery level entries below.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeLimitSoc"), typeof(DataPoint8BitUnsignedValue), null); 
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeLimitSocStd"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeLimitSocMin"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeLimitSocMax"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeToMaxRange"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixBatteryHeaterOn"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixBatteryNotEnoughtPowerToHeat"), typeof(DataPointBooleanValue), null);
                // Within this group only the max-range charge counter, charger voltage, charger
                // phases and minutes to full charge use DataPoint2OctetUnsignedValue.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixMaxRangeChargeCounter"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixFastChargerPresent"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixFastChargerType"), typeof(string), null);
                // Battery, estimated and ideal range use DataPoint4OctetFloatValue, as does
                // battery current. Charger pilot and actual current and the charge current request
                // entries use DataPoint2OctetFloatValue.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixBatteryRange"), typeof(DataPoint4OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixEstimatedBatteryRange"), typeof(DataPoint4OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixIdealBatteryRange"), typeof(DataPoint4OctetFloatValue), null);
                // Battery level and usable battery level share the same type as the charge-limit
                // values above.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixBatteryLevel"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixUsableBatteryLevel"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixBatteryCurrent"), typeof(DataPoint4OctetFloatValue), null);
                // Energy added and the rated and ideal miles added during charging are all
                // four-octet float data points.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeEnegrgyAdded"), typeof(DataPoint4OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeMilesAddedRated"), typeof(DataPoint4OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeMilesAddedIdeal"), typeof(DataPoint4OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargerVoltage"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargerPilotCurrent"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargerActualCurrent"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargerPower"), typeof(DataPoint4OctetFloatValue), null);
                // Time to full charge is a four-octet float. The minutes-to-full-charge entry at
                // the end of this group is a two-octet unsigned value, and both are registered
                // side by side.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixTimeToFullCharge"), typeof(DataPoint4OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixTripCharging"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeRate"), typeof(DataPoint4OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeDoorOpen"), typeof(DataPointBooleanValue), null);
                // Scheduled charging start time is registered as object, so no narrower type is
                // declared for it. The user charge enable request and the managed charging start
                // time take the same approach.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixScheduledChargingStartTime"), typeof(object), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixScheduledChargingPending"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixUserChargeEnableRequest"), typeof(object), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargerPhases"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargePortLatch"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeCurrentRequest"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixChargeCurrentRequestMax"), typeof(DataPoint2OctetFloatValue), null);
                // Managed charging active and user-canceled are DataPointBooleanValue flags.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixManagedChargingActive"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixManagedChargingUserCanceled"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixManagedChargingStartTime"), typeof(object), null);
                // From here the suffixes are written in snake_case after the SpNameSuffix prefix.
                // Any code that reads these entries must pass the same suffix through the same
                // builder to arrive at the same name.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixcharge_port_cold_weather_mode"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixconn_charge_cable"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixfast_charger_brand"), typeof(string), null);
                // This is the last charge-state entry.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetChargeStateSpName(vehicle, "SpNameSuffixminutes_to_full_charge"), typeof(DataPoint2OctetUnsignedValue), null);
                
                #endregion

                #region Climate State DataPacket SharedProperties

                // Climate names come from GetClimateStateSpName. Inside and outside temperature
                // and both temperature settings share DataPoint2OctetFloatValue, the same type the
                // set-temperature command accepts.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixInsideTemperature"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixOutsideTemperature"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixDriverTemperatureSetting"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixPassengerTemperatureSetting"), typeof(DataPoint2OctetFloatValue), null);
                // The left and right temperature direction entries are typed object, as is the fan
                // status below.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixLeftTempDirection"), typeof(object), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixRightTempDirection"), typeof(object), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixIsAutoConditioningOn"), typeof(DataPointBooleanValue), null);
                // Front defroster is the only entry in this method typed
                // DataPoint2OctetSignedValue, while rear defroster is a DataPointBooleanValue.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixIsFrontDefrosterOn"), typeof(DataPoint2OctetSignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixIsRearDefrosterOn"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixFanStatus"), typeof(object), null);
                // Climate on is a DataPointBooleanValue. The available temperature bounds that
                // follow share the two-octet float type with the temperature settings, so the
                // settings can be checked against them directly.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixIsClimateOn"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixMinAvailableTemp"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixMaxAvailableTemp"), typeof(DataPoint2OctetFloatValue), null);
                // Seven seat heater levels are registered here, including two rear back positions,
                // all as DataPoint2OctetUnsignedValue. The request commands above cover five of
                // these positions and take byte.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixSeatHeaterLeft"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixSeatHeaterRight"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixSeatHeaterRearLeft"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixSeatHeaterRearCenter"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixSeatHeaterRearRight"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixSeatHeaterRearLeftBack"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixSeatHeaterRearRightBack"), typeof(DataPoint2OctetUnsignedValue), null);
                // Smart preconditioning and the battery heater flags are DataPointBooleanValue.
                // The battery heater entries here come from the climate builder, separate from the
                // battery heater entries in the charge-state group.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixsmartPreconditioning"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixbattery_heater"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixbattery_heater_no_power"), typeof(DataPointBooleanValue), null);
                // Climate keeper mode is a string, while defrost mode is a
                // DataPoint8BitUnsignedValue.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixclimate_keeper_mode"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixdefrost_mode"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixis_preconditioning"), typeof(DataPointBooleanValue), null);
                // Remote heater control and the side mirror and wiper blade heaters close the
                // climate group as DataPointBooleanValue flags.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixremote_heater_control_enabled"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixside_mirror_heaters"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetClimateStateSpName(vehicle, "SpNameSuffixwiper_blade_heater"), typeof(DataPointBooleanValue), null);

                #endregion
                
                #region Drive State DataPacket SharedProperties
                
                // Drive and position names come from GetDriverAndPositionSpName. Shift state is a
                // string and speed is a two-octet float data point.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixShiftState"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixSpeed"), typeof(DataPoint2OctetFloatValue), null);
                // Latitude and longitude, and their native_ counterparts below, use
                // DataPoint4OctetFloatValue, the wider of the two data point float types in this
                // method.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixLatitude"), typeof(DataPoint4OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixLongitude"), typeof(DataPoint4OctetFloatValue), null);
                // Heading is a two-octet unsigned data point.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixHeadding"), typeof(DataPoint2OctetUnsignedValue), null);
                // GpsAsOff is the only entry in this method typed DataPoint4OctetUnsignedValue.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixGpsAsOff"), typeof(DataPoint4OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixnative_latitude"), typeof(DataPoint4OctetFloatValue), null);
                // Native location supported is a boolean flag, and native type below is a string.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixnative_location_supported"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixnative_longitude"), typeof(DataPoint4OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixnative_type"), typeof(string), null);
                // Power is a two-octet unsigned data point and is the last drive entry.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetDriverAndPositionSpName(vehicle, "SpNameSuffixpower"), typeof(DataPoint2OctetUnsignedValue), null);
                
                #endregion

                #region Vehicle State DataPacket SharedProperties
                
                // This group is filled through GetVehicleStatusSpName, the same builder as the
                // first status group at the top of the loop. Its suffixes therefore share one set
                // of names with state, option codes, VIN, calendar enabled and mobile access, and
                // a suffix repeated across the two groups would produce the same name twice.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixApiVersion"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixAutoparkState"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixAutoparkStateV2"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixAutoparkStyle"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixCalendarSupported"), typeof(DataPointBooleanValue), null);
                // Car version is a string, and center display state is a two-octet unsigned data
                // point.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixCarVersion"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixCenterDisplayState"), typeof(DataPoint2OctetUnsignedValue), null);
                // The Df, Dr and Ft entries here, together with Pf, Pr and Rt further down, all
                // use DataPoint2OctetUnsignedValue.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixDf"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixDr"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixFt"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixHomelinkNearby"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixLastAutoparkError"), typeof(string), null);
                // Locked is a DataPointBooleanValue. The lock command above accepts the same
                // wrapper or a plain bool.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixLocked"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixNotificationsSupported"), typeof(DataPointBooleanValue), null);
                // Odometer uses the four-octet float data point.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixOdometer"), typeof(DataPoint4OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixParsedCalendarSupported"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixPf"), typeof(DataPoint2OctetUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixPr"), typeof(DataPoint2OctetUnsignedValue), null);
                // This remote start status entry uses the same suffix as the remote start command.
                // It is built through GetVehicleStatusSpName instead of GetTaskSpName.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixRemoteStart"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixRemoteStartSupported"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixRemoteStartEnabled"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixRt"), typeof(DataPoint2OctetUnsignedValue), null);
                // Sunroof percent open is a two-octet float, while sunroof state is a string.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixSunroofPercentOpen"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixSunRoofState"), typeof(string), null);
                // Valet mode and valet pin needed are boolean wrappers, matching the valet command
                // that accepts the wrapper or a plain bool.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixValetMode"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixValetPinNeeded"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixVehicleName"), typeof(string), null);
                // The four window entries are DataPoint8BitUnsignedValue, one per window.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixfd_window"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixfp_window"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixis_user_present"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixrd_window"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixrp_window"), typeof(DataPoint8BitUnsignedValue), null);
                // Sentry mode status uses DataPointBooleanValue, while the sentry mode command
                // accepts only a plain bool.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixsentry_mode"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixsentry_mode_available"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixsmart_summon_available"), typeof(DataPointBooleanValue), null);
                // The download and install percentages are DataPoint8BitUnsignedValue. The
                // expected duration is a plain uint rather than a data point wrapper, and the
                // status and version are strings.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixsoftware_update_download_perc"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixsoftware_update_expected_duration_sec"), typeof(uint), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixsoftware_update_install_perc"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixsoftware_updates_tatus"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixsoftware_update_version"), typeof(string), null);
                // The speed limit mode flag is boolean. The current, maximum and minimum limits
                // are two-octet floats, while the speed limit set command takes a byte.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixspeed_limit_mode_active"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixspeed_limit_mode_current_limit_mph"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixspeed_limit_mode_max_limit_mph"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixspeed_limit_mode_min_limit_mph"), typeof(DataPoint2OctetFloatValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixspeed_limit_mode_pin_code_set"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixsummon_standby_mode_enabled"), typeof(DataPointBooleanValue), null);
                // The TPMS warnings come in hard and soft variants, one per wheel (Fl, Fr, Rl,
                // Rr), giving eight DataPointBooleanValue entries.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsHardWarningFl"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsHardWarningFr"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsHardWarningRl"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsHardWarningRr"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsSoftWarningFl"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsSoftWarningFr"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsSoftWarningRl"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsSoftWarningRr"), typeof(DataPointBooleanValue), null);
                // The last-seen pressure times use System.DateTime directly, a value type from the
                // base library rather than a data point wrapper.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsLastSeenPressureTimeFl"), typeof(DateTime), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsLastSeenPressureTimeFr"), typeof(DateTime), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsLastSeenPressureTimeRl"), typeof(DateTime), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsLastSeenPressureTimeRr"), typeof(DateTime), null);
                // Tyre pressures are plain float (System.Single) rather than a data point type,
                // and so are the two Rcp values that follow.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsPressureFl"), typeof(float), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsPressureFr"), typeof(float), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsPressureRl"), typeof(float), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsPressureRr"), typeof(float), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsRcpFrontValue"), typeof(float), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleStatusSpName(vehicle, "SpNameSuffixTpmsRcpRearValue"), typeof(float), null);

                #endregion

                #region Veichle Config DataPacket SharedProperties

                // Config names come from GetVehicleConfigSpName. Capability flags are
                // DataPointBooleanValue, while descriptive fields such as car type, colors and
                // seat type are strings.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixcan_accept_navigation_requests"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixcan_actuate_trunks"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixcar_special_type"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixcar_type"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixcharge_port_type"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixeu_vehicle"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixexterior_color"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixhas_air_suspension"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixhas_ludicrous_mode"), typeof(DataPointBooleanValue), null);
                // Key version is a DataPoint8BitUnsignedValue. Rear seat heaters further down uses
                // the same type rather than a boolean.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixkey_version"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixmotorized_charge_port"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixplg"), typeof(DataPointBooleanValue), null);
                // Rear seat heaters is a DataPoint8BitUnsignedValue, and rear seat type after it
                // is a string.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixrear_seat_heaters"), typeof(DataPoint8BitUnsignedValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixrear_seat_type"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixrighthanddrive"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixroof_color"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixseat_type"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixspoiler_type"), typeof(string), null);
                // Sun roof installed is a boolean flag, while third row seats is a string.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixsun_roof_installed"), typeof(DataPointBooleanValue), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixthird_row_seats"), typeof(string), null);
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixuse_range_badging"), typeof(DataPointBooleanValue), null);
                // This is the last registration in the loop body. The next vehicle, if any, starts
                // again with its command entries.
                SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetVehicleConfigSpName(vehicle, "SpNameSuffixwheel_type"), typeof(string), null);

                #endregion

            }


        }       

        #endregion        
    }
}
