/*
 * Gives a shared property a display name by matching the end of its internal name against a fixed
 * list of suffix literals, then asking TranslateDynSpName for the text that goes with a key tied
 * to the matched literal. Results go out through the spinf argument: the chosen text is written to
 * spinf.DisplayName. If the registry lookup by internal name found a SharedProperty, its
 * DisplayName is then set from spinf as well. The if/else chain stops at the first literal that
 * matches, and a name that matches none leaves spinf as the caller passed it. The registry lookup
 * runs before the chain, so it happens even when no literal applies.
 */
using Sydefen.Component.Communication.Common;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Config;
using Sydefen.Component.Definitions.Definition;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;

using Sydefen.ComponentUtils;

using System;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    public partial class TeslaComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Nothing is returned; the caller reads spinf.DisplayName after the call. The only member
        /// of spinf this method assigns is DisplayName, so any other values the caller put into
        /// spinf stay as they were. Both the lookup and the suffix tests use the full spName,
        /// including any text before the suffix.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // A null or empty name, or a null spinf, returns before the registry lookup, so
            // nothing is read or written. For example, spName "" with a valid spinf leaves
            // spinf.DisplayName unchanged. Without this guard, the first EndsWith call on a null
            // spName would throw a NullReferenceException. A null spinf would throw as soon as a
            // branch tried to assign its DisplayName.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            // The result may be null, and the final block checks for that. It is fetched here but
            // not used until the chain has decided spinf.DisplayName, so whatever the lookup
            // returns has no effect on which branch is taken.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // string.EndsWith with a single string argument compares case-sensitively, so a name
            // ending in "spnamesuffixapiversion" matches no branch. Any text may come before the
            // literal, so "Car1SpNameSuffixApiVersion" matches, and so does a bare
            // "SpNameSuffixApiVersion" with nothing before it.
            if (spName.EndsWith("SpNameSuffixApiVersion"))
            {
                // The second argument is the matched literal with "Tesla." in front, and the full
                // spName is passed alongside it. Whatever TranslateDynSpName returns, including
                // null or empty, becomes spinf.DisplayName, and the final block decides whether to
                // copy it.
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixApiVersion");
            }
            else if (spName.EndsWith("SpNameSuffixAutoparkState"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixAutoparkState");
            }
            else if (spName.EndsWith("SpNameSuffixAutoparkStateV2"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixAutoparkStateV2");
            }
            else if (spName.EndsWith("SpNameSuffixAutoparkStyle"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixAutoparkStyle");
            }
            else if (spName.EndsWith("SpNameSuffixBatteryCurrent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixBatteryCurrent");
            }
            else if (spName.EndsWith("SpNameSuffixBatteryHeaterOn"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixBatteryHeaterOn");
            }
            else if (spName.EndsWith("SpNameSuffixBatteryLevel"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixBatteryLevel");
            }
            else if (spName.EndsWith("SpNameSuffixBatteryNotEnoughtPowerToHeat"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixBatteryNotEnoughtPowerToHeat");
            }
            else if (spName.EndsWith("SpNameSuffixBatteryRange"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixBatteryRange");
            }
            else if (spName.EndsWith("SpNameSuffixCalendarEnabled"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixCalendarEnabled");
            }
            else if (spName.EndsWith("SpNameSuffixCalendarSupported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixCalendarSupported");
            }
            else if (spName.EndsWith("SpNameSuffixCarVersion"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixCarVersion");
            }
            else if (spName.EndsWith("SpNameSuffixCenterDisplayState"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixCenterDisplayState");
            }
            else if (spName.EndsWith("SpNameSuffixChargeCurrentRequest"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeCurrentRequest");
            }
            else if (spName.EndsWith("SpNameSuffixChargeCurrentRequestMax"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeCurrentRequestMax");
            }
            else if (spName.EndsWith("SpNameSuffixChargeDoorOpen"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeDoorOpen");
            }
            else if (spName.EndsWith("SpNameSuffixChargeEnegrgyAdded"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeEnegrgyAdded");
            }
            else if (spName.EndsWith("SpNameSuffixChargeLimitSoc"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeLimitSoc");
            }
            else if (spName.EndsWith("SpNameSuffixChargeLimitSocMax"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeLimitSocMax");
            }
            else if (spName.EndsWith("SpNameSuffixChargeLimitSocMin"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeLimitSocMin");
            }
            else if (spName.EndsWith("SpNameSuffixChargeLimitSocStd"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeLimitSocStd");
            }
            else if (spName.EndsWith("SpNameSuffixChargeMilesAddedIdeal"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeMilesAddedIdeal");
            }
            else if (spName.EndsWith("SpNameSuffixChargeMilesAddedRated"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeMilesAddedRated");
            }
            else if (spName.EndsWith("SpNameSuffixChargePortLatch"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargePortLatch");
            }
            else if (spName.EndsWith("SpNameSuffixChargerActualCurrent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargerActualCurrent");
            }
            else if (spName.EndsWith("SpNameSuffixChargeRate"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeRate");
            }
            else if (spName.EndsWith("SpNameSuffixChargerPhases"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargerPhases");
            }
            else if (spName.EndsWith("SpNameSuffixChargerPilotCurrent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargerPilotCurrent");
            }
            else if (spName.EndsWith("SpNameSuffixChargerPower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargerPower");
            }
            else if (spName.EndsWith("SpNameSuffixChargerVoltage"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargerVoltage");
            }
            else if (spName.EndsWith("SpNameSuffixChargeToMaxRange"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargeToMaxRange");
            }
            else if (spName.EndsWith("SpNameSuffixChargingState"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixChargingState");
            }
            else if (spName.EndsWith("SpNameSuffixDf"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixDf");
            }
            else if (spName.EndsWith("SpNameSuffixDr"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixDr");
            }
            else if (spName.EndsWith("SpNameSuffixDriverTemperatureSetting"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixDriverTemperatureSetting");
            }
            else if (spName.EndsWith("SpNameSuffixEstimatedBatteryRange"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixEstimatedBatteryRange");
            }
            else if (spName.EndsWith("SpNameSuffixFanStatus"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixFanStatus");
            }
            else if (spName.EndsWith("SpNameSuffixFastChargerPresent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixFastChargerPresent");
            }
            else if (spName.EndsWith("SpNameSuffixFastChargerType"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixFastChargerType");
            }
            else if (spName.EndsWith("SpNameSuffixFt"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixFt");
            }
            else if (spName.EndsWith("SpNameSuffixGpsAsOff"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixGpsAsOff");
            }
            else if (spName.EndsWith("SpNameSuffixHeadding"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixHeadding");
            }
            else if (spName.EndsWith("SpNameSuffixHomelinkNearby"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixHomelinkNearby");
            }
            else if (spName.EndsWith("SpNameSuffixIdealBatteryRange"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixIdealBatteryRange");
            }
            else if (spName.EndsWith("SpNameSuffixInsideTemperature"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixInsideTemperature");
            }
            else if (spName.EndsWith("SpNameSuffixLeftTempDirection"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixLeftTempDirection");
            }
            else if (spName.EndsWith("SpNameSuffixRightTempDirection"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixRightTempDirection");
            }
            else if (spName.EndsWith("SpNameSuffixIsClimateOn"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixIsClimateOn");
            }
            else if (spName.EndsWith("SpNameSuffixMinAvailableTemp"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixMinAvailableTemp");
            }
            else if (spName.EndsWith("SpNameSuffixMaxAvailableTemp"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixMaxAvailableTemp");
            }
            else if (spName.EndsWith("SpNameSuffixIsAutoConditioningOn"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixIsAutoConditioningOn");
            }
            else if (spName.EndsWith("SpNameSuffixIsFrontDefrosterOn"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixIsFrontDefrosterOn");
            }
            else if (spName.EndsWith("SpNameSuffixIsRearDefrosterOn"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixIsRearDefrosterOn");
            }
            else if (spName.EndsWith("SpNameSuffixLastAutoparkError"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixLastAutoparkError");
            }
            else if (spName.EndsWith("SpNameSuffixLatitude"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixLatitude");
            }
            else if (spName.EndsWith("SpNameSuffixLocked"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixLocked");
            }
            else if (spName.EndsWith("SpNameSuffixLongitude"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixLongitude");
            }
            else if (spName.EndsWith("SpNameSuffixManagedChargingActive"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixManagedChargingActive");
            }
            else if (spName.EndsWith("SpNameSuffixManagedChargingStartTime"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixManagedChargingStartTime");
            }
            else if (spName.EndsWith("SpNameSuffixManagedChargingUserCanceled"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixManagedChargingUserCanceled");
            }
            else if (spName.EndsWith("SpNameSuffixMaxRangeChargeCounter"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixMaxRangeChargeCounter");
            }
            else if (spName.EndsWith("SpNameSuffixMobileAccess"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixMobileAccess");
            }
            else if (spName.EndsWith("SpNameSuffixNotificationsSupported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixNotificationsSupported");
            }
            else if (spName.EndsWith("SpNameSuffixOdometer"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixOdometer");
            }
            else if (spName.EndsWith("SpNameSuffixOutsideTemperature"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixOutsideTemperature");
            }
            else if (spName.EndsWith("SpNameSuffixParsedCalendarSupported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixParsedCalendarSupported");
            }
            else if (spName.EndsWith("SpNameSuffixPassengerTemperatureSetting"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixPassengerTemperatureSetting");
            }
            else if (spName.EndsWith("SpNameSuffixPf"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixPf");
            }
            else if (spName.EndsWith("SpNameSuffixPr"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixPr");
            }
            else if (spName.EndsWith("SpNameSuffixRemoteStart"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixRemoteStart");
            }
            else if (spName.EndsWith("SpNameSuffixRemoteStartEnabled"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixRemoteStartEnabled");
            }
            else if (spName.EndsWith("SpNameSuffixRemoteStartSupported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixRemoteStartSupported");
            }
            else if (spName.EndsWith("SpNameSuffixRt"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixRt");
            }
            else if (spName.EndsWith("SpNameSuffixScheduledChargingPending"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixScheduledChargingPending");
            }
            else if (spName.EndsWith("SpNameSuffixScheduledChargingStartTime"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixScheduledChargingStartTime");
            }
            else if (spName.EndsWith("SpNameSuffixSeatHeaterLeft"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixSeatHeaterLeft");
            }
            else if (spName.EndsWith("SpNameSuffixSeatHeaterRearCenter"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixSeatHeaterRearCenter");
            }
            else if (spName.EndsWith("SpNameSuffixSeatHeaterRearLeft"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixSeatHeaterRearLeft");
            }
            else if (spName.EndsWith("SpNameSuffixSeatHeaterRearLeftBack"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixSeatHeaterRearLeftBack");
            }
            else if (spName.EndsWith("SpNameSuffixSeatHeaterRearRight"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixSeatHeaterRearRight");
            }
            else if (spName.EndsWith("SpNameSuffixSeatHeaterRearRightBack"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixSeatHeaterRearRightBack");
            }
            else if (spName.EndsWith("SpNameSuffixSeatHeaterRight"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixSeatHeaterRight");
            }
            else if (spName.EndsWith("SpNameSuffixShiftState"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixShiftState");
            }
            else if (spName.EndsWith("SpNameSuffixsmartPreconditioning"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsmartPreconditioning");
            }
            else if (spName.EndsWith("SpNameSuffixSpeed"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixSpeed");
            }
            else if (spName.EndsWith("SpNameSuffixState"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixState");
            }
            else if (spName.EndsWith("SpNameSuffixOptionCodes"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixOptionCodes");
            }
            else if (spName.EndsWith("SpNameSuffixSunroofPercentOpen"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixSunroofPercentOpen");
            }
            else if (spName.EndsWith("SpNameSuffixSunRoofState"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixSunRoofState");
            }
            else if (spName.EndsWith("SpNameSuffixTaskFlashLights"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskFlashLights");
            }
            else if (spName.EndsWith("SpNameSuffixTaskHonkHorn"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskHonkHorn");
            }
            else if (spName.EndsWith("SpNameSuffixTaskLockUnlockDoors"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskLockUnlockDoors");
            }
            else if (spName.EndsWith("SpNameSuffixTaskMovePanoramaRoof"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskMovePanoramaRoof");
            }
            else if (spName.EndsWith("SpNameSuffixTaskOpenPanoramaRoof"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskOpenPanoramaRoof");
            }
            else if (spName.EndsWith("SpNameSuffixTaskClosePanoramaRoof"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskClosePanoramaRoof");
            }
            else if (spName.EndsWith("SpNameSuffixTaskVentPanoramaRoof"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskVentPanoramaRoof");
            }
            else if (spName.EndsWith("SpNameSuffixTaskComfortPanoramaRoof"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskComfortPanoramaRoof");
            }
            else if (spName.EndsWith("SpNameSuffixTaskOpenChargePort"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskOpenChargePort");
            }
            else if (spName.EndsWith("SpNameSuffixTaskRemoteStart"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskRemoteStart");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSetChargeLimitToMax"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSetChargeLimitToMax");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSetChargeLimitToStandard"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSetChargeLimitToStandard");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSetChargeLimitToValue"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSetChargeLimitToValue");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSetTemperature"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSetTemperature");
            }
            else if (spName.EndsWith("SpNameSuffixTaskStartStopCharging"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskStartStopCharging");
            }
            else if (spName.EndsWith("SpNameSuffixTaskStartStopHVAC"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskStartStopHVAC");
            }
            else if (spName.EndsWith("SpNameSuffixTaskWakeup"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskWakeup");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSetValetMode"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSetValetMode");
            }
            else if (spName.EndsWith("SpNameSuffixTaskResetValetPin"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskResetValetPin");
            }
            else if (spName.EndsWith("SpNameSuffixTaskOpenTrunk"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskOpenTrunk");
            }
            else if (spName.EndsWith("SpNameSuffixTaskOpenFrunk"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskOpenFrunk");
            }
            else if (spName.EndsWith("SpNameSuffixTaskAutoparkForward"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskAutoparkForward");
            }
            else if (spName.EndsWith("SpNameSuffixTaskAutoparkReverse"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskAutoparkReverse");
            }
            else if (spName.EndsWith("SpNameSuffixTaskAutoparkAbort"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskAutoparkAbort");
            }
            else if (spName.EndsWith("SpNameSuffixTimeToFullCharge"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTimeToFullCharge");
            }
            else if (spName.EndsWith("SpNameSuffixTripCharging"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTripCharging");
            }
            else if (spName.EndsWith("SpNameSuffixUsableBatteryLevel"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixUsableBatteryLevel");
            }
            else if (spName.EndsWith("SpNameSuffixUserChargeEnableRequest"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixUserChargeEnableRequest");
            }
            else if (spName.EndsWith("SpNameSuffixValetMode"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixValetMode");
            }
            else if (spName.EndsWith("SpNameSuffixValetPinNeeded"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixValetPinNeeded");
            }
            else if (spName.EndsWith("SpNameSuffixVehicleName"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixVehicleName");
            }
            else if (spName.EndsWith("SpNameSuffixVin"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixVin");
            }
            else if (spName.EndsWith("SpNameSuffixcharge_port_cold_weather_mode"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixcharge_port_cold_weather_mode");
            }
            else if (spName.EndsWith("SpNameSuffixconn_charge_cable"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixconn_charge_cable");
            }
            else if (spName.EndsWith("SpNameSuffixfast_charger_brand"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixfast_charger_brand");
            }
            else if (spName.EndsWith("SpNameSuffixminutes_to_full_charge"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixminutes_to_full_charge");
            }
            else if (spName.EndsWith("SpNameSuffixbattery_heater"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixbattery_heater");
            }
            else if (spName.EndsWith("SpNameSuffixbattery_heater_no_power"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixbattery_heater_no_power");
            }
            else if (spName.EndsWith("SpNameSuffixclimate_keeper_mode"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixclimate_keeper_mode");
            }
            else if (spName.EndsWith("SpNameSuffixdefrost_mode"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixdefrost_mode");
            }
            else if (spName.EndsWith("SpNameSuffixis_preconditioning"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixis_preconditioning");
            }
            else if (spName.EndsWith("SpNameSuffixremote_heater_control_enabled"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixremote_heater_control_enabled");
            }
            else if (spName.EndsWith("SpNameSuffixside_mirror_heaters"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixside_mirror_heaters");
            }
            else if (spName.EndsWith("SpNameSuffixwiper_blade_heater"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixwiper_blade_heater");
            }
            else if (spName.EndsWith("SpNameSuffixnative_latitude"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixnative_latitude");
            }
            else if (spName.EndsWith("SpNameSuffixnative_location_supported"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixnative_location_supported");
            }
            else if (spName.EndsWith("SpNameSuffixnative_longitude"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixnative_longitude");
            }
            else if (spName.EndsWith("SpNameSuffixnative_type"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixnative_type");
            }
            else if (spName.EndsWith("SpNameSuffixpower"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixpower");
            }
            else if (spName.EndsWith("SpNameSuffixfd_window"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixfd_window");
            }
            else if (spName.EndsWith("SpNameSuffixfp_window"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixfp_window");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsHardWarningFl"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsHardWarningFl");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsHardWarningFr"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsHardWarningFr");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsHardWarningRl"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsHardWarningRl");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsHardWarningRr"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsHardWarningRr");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsSoftWarningFl"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsSoftWarningFl");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsSoftWarningFr"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsSoftWarningFr");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsSoftWarningRl"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsSoftWarningRl");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsSoftWarningRr"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsSoftWarningRr");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsLastSeenPressureTimeFl"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsLastSeenPressureTimeFl");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsLastSeenPressureTimeFr"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsLastSeenPressureTimeFr");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsLastSeenPressureTimeRl"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsLastSeenPressureTimeRl");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsLastSeenPressureTimeRr"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsLastSeenPressureTimeRr");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsPressureFl"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsPressureFl");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsPressureFr"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsPressureFr");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsPressureRl"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsPressureRl");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsPressureRr"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsPressureRr");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsRcpFrontValue"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsRcpFrontValue");
            }
            else if (spName.EndsWith("SpNameSuffixTpmsRcpRearValue"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTpmsRcpRearValue");
            }
            else if (spName.EndsWith("SpNameSuffixis_user_present"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixis_user_present");
            }
            else if (spName.EndsWith("SpNameSuffixrd_window"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixrd_window");
            }
            else if (spName.EndsWith("SpNameSuffixrp_window"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixrp_window");
            }
            else if (spName.EndsWith("SpNameSuffixsentry_mode"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsentry_mode");
            }
            else if (spName.EndsWith("SpNameSuffixsentry_mode_available"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsentry_mode_available");
            }
            else if (spName.EndsWith("SpNameSuffixsmart_summon_available"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsmart_summon_available");
            }
            else if (spName.EndsWith("SpNameSuffixsoftware_update_download_perc"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsoftware_update_download_perc");
            }
            else if (spName.EndsWith("SpNameSuffixsoftware_update_expected_duration_sec"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsoftware_update_expected_duration_sec");
            }
            else if (spName.EndsWith("SpNameSuffixsoftware_update_install_perc"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsoftware_update_install_perc");
            }
            else if (spName.EndsWith("SpNameSuffixsoftware_updates_tatus"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsoftware_update_status");
            }
            else if (spName.EndsWith("SpNameSuffixsoftware_update_version"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsoftware_update_version");
            }
            else if (spName.EndsWith("SpNameSuffixspeed_limit_mode_active"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixspeed_limit_mode_active");
            }
            else if (spName.EndsWith("SpNameSuffixspeed_limit_mode_current_limit_mph"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixspeed_limit_mode_current_limit_mph");
            }
            else if (spName.EndsWith("SpNameSuffixspeed_limit_mode_max_limit_mph"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixspeed_limit_mode_max_limit_mph");
            }
            else if (spName.EndsWith("SpNameSuffixspeed_limit_mode_min_limit_mph"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixspeed_limit_mode_min_limit_mph");
            }
            else if (spName.EndsWith("SpNameSuffixspeed_limit_mode_pin_code_set"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixspeed_limit_mode_pin_code_set");
            }
            else if (spName.EndsWith("SpNameSuffixsummon_standby_mode_enabled"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsummon_standby_mode_enabled");
            }
            else if (spName.EndsWith("SpNameSuffixcan_accept_navigation_requests"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixcan_accept_navigation_requests");
            }
            else if (spName.EndsWith("SpNameSuffixcan_actuate_trunks"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixcan_actuate_trunks");
            }
            else if (spName.EndsWith("SpNameSuffixcar_special_type"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixcar_special_type");
            }
            else if (spName.EndsWith("SpNameSuffixcar_type"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixcar_type");
            }
            else if (spName.EndsWith("SpNameSuffixcharge_port_type"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixcharge_port_type");
            }
            else if (spName.EndsWith("SpNameSuffixeu_vehicle"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixeu_vehicle");
            }
            else if (spName.EndsWith("SpNameSuffixexterior_color"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixexterior_color");
            }
            else if (spName.EndsWith("SpNameSuffixhas_air_suspension"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixhas_air_suspension");
            }
            else if (spName.EndsWith("SpNameSuffixhas_ludicrous_mode"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixhas_ludicrous_mode");
            }
            else if (spName.EndsWith("SpNameSuffixkey_version"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixkey_version");
            }
            else if (spName.EndsWith("SpNameSuffixmotorized_charge_port"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixmotorized_charge_port");
            }
            else if (spName.EndsWith("SpNameSuffixplg"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixplg");
            }
            else if (spName.EndsWith("SpNameSuffixrear_seat_heaters"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixrear_seat_heaters");
            }
            else if (spName.EndsWith("SpNameSuffixrear_seat_type"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixrear_seat_type");
            }
            else if (spName.EndsWith("SpNameSuffixrighthanddrive"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixrighthanddrive");
            }
            else if (spName.EndsWith("SpNameSuffixroof_color"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixroof_color");
            }
            else if (spName.EndsWith("SpNameSuffixseat_type"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixseat_type");
            }
            else if (spName.EndsWith("SpNameSuffixspoiler_type"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixspoiler_type");
            }
            else if (spName.EndsWith("SpNameSuffixsun_roof_installed"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixsun_roof_installed");
            }
            else if (spName.EndsWith("SpNameSuffixthird_row_seats"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixthird_row_seats");
            }
            else if (spName.EndsWith("SpNameSuffixuse_range_badging"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixuse_range_badging");
            }
            else if (spName.EndsWith("SpNameSuffixwheel_type"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixwheel_type");
            }
            else if (spName.EndsWith("SpNameSuffixTaskTriggerHomeLink"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskTriggerHomeLink");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSpeedLimitSet"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSpeedLimitSet");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSpeedLimitActivate"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSpeedLimitActivate");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSpeedLimitDeactivate"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSpeedLimitDeactivate");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSpeedLimitClearPin"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSpeedLimitClearPin");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSetSentryMode"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSetSentryMode");
            }
            else if (spName.EndsWith("SpNameSuffixTaskActuateTrunkFront"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskActuateTrunkFront");
            }
            else if (spName.EndsWith("SpNameSuffixTaskActuateTrunkRear"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskActuateTrunkRear");
            }
            else if (spName.EndsWith("SpNameSuffixTaskWindowControlVent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskWindowControlVent");
            }
            else if (spName.EndsWith("SpNameSuffixTaskWindowControlClose"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskWindowControlClose");
            }
            else if (spName.EndsWith("SpNameSuffixTaskChargePortDoorClose"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskChargePortDoorClose");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSetPReconditioningMax"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSetPReconditioningMax");
            }
            else if (spName.EndsWith("SpNameSuffixTaskRemoteSeatHeaterRequestDriver"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskRemoteSeatHeaterRequestDriver");
            }
            else if (spName.EndsWith("SpNameSuffixTaskRemoteSeatHeaterRequestPassenger"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskRemoteSeatHeaterRequestPassenger");
            }
            else if (spName.EndsWith("SpNameSuffixTaskRemoteSeatHeaterRequestRearLeft"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskRemoteSeatHeaterRequestRearLeft");
            }
            else if (spName.EndsWith("SpNameSuffixTaskRemoteSeatHeaterRequestRearCenter"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskRemoteSeatHeaterRequestRearCenter");
            }
            else if (spName.EndsWith("SpNameSuffixTaskRemoteSeatHeaterRequestRearRight"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskRemoteSeatHeaterRequestRearRight");
            }
            else if (spName.EndsWith("SpNameSuffixTaskRemoteSteeringWheelHeaterRequest"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskRemoteSteeringWheelHeaterRequest");
            }
            else if (spName.EndsWith("SpNameSuffixTaskMediaTogglePlayback"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskMediaTogglePlayback");
            }
            else if (spName.EndsWith("SpNameSuffixTaskMediaNextTrack"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskMediaNextTrack");
            }
            else if (spName.EndsWith("SpNameSuffixTaskMediaPreviousTrack"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskMediaPreviousTrack");
            }
            else if (spName.EndsWith("SpNameSuffixTaskMediaNextFavorite"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskMediaNextFavorite");
            }
            else if (spName.EndsWith("SpNameSuffixTaskMediaPreviousFavorite"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskMediaPreviousFavorite");
            }
            else if (spName.EndsWith("SpNameSuffixTaskMediaVolUp"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskMediaVolUp");
            }
            else if (spName.EndsWith("SpNameSuffixTaskMediaVolDown"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskMediaVolDown");
            }
            else if (spName.EndsWith("SpNameSuffixTaskShare"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskShare");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSoftwareUpdateSchedule"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSoftwareUpdateSchedule");
            }
            else if (spName.EndsWith("SpNameSuffixTaskSoftwareUpdateCancel"))
            {
                // This is the last of the 225 assignments. After it, control continues to the
                // final block whichever branch ran, or if none did.
                spinf.DisplayName = TranslateDynSpName(spName, "Tesla.SpNameSuffixTaskSoftwareUpdateCancel");
            }
            // This block runs whether or not a branch matched. If no literal matched but the
            // caller passed a non-empty spinf.DisplayName, that value is still copied to sp. If
            // the translation came back null or empty, sp keeps its current name, while spinf
            // still holds what TranslateDynSpName returned.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                // This copies the text itself into the registered property found by the earlier
                // lookup, so the SharedProperty and spinf end up with the same DisplayName.
                sp.DisplayName = spinf.DisplayName;
            }
        }
    }
}
