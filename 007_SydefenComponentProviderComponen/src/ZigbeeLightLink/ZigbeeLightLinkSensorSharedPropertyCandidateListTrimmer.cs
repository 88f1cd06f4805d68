/*
 * Keeps a bag of shared properties in step with a changed list of ZigBee sensors. Each sensor type
 * owns a set of named points, and a ZHASwitch owns 21 points for every button and switch pair.
 * Trim is the only public entry. It deletes the points of sensors that left or changed type, lets
 * CompareListsAndUpdateEqualSharedProperties resize or rename the points of kept sensors and
 * collect the new ones, then creates points for those. RemoveSp does each single deletion and logs
 * problems instead of throwing. Every step builds names through HelperFunctions.GetSensorSpName,
 * and a point is found again only if later steps build exactly the same name.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions;
using System.Collections.Generic;
using System;
using System.Collections;
using Sydefen.Definitions.ZigbeeLightLink;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    /// <summary>
    /// This class removes and adds shared properties according to changed candidate lists
    /// </summary>
    public class ZigbeeLightLinkSensorSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Brings the shared points into line with the new sensor list in three steps: delete the
        /// points of removed sensors, update matched sensors, then create points for new ones.
        /// Deleting before creating frees the names of removed sensors before new points might
        /// reuse them. oldList is changed along the way, so afterwards it matches the sensors that
        /// have points.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid,
            ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Filled only by CompareListsAndUpdateEqualSharedProperties, with the newList entries
            // that oldList does not contain once the removals and updates are done. It is read by
            // the creation loop at the end of Trim.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            // Holds the oldList entries whose points are deleted below. The same list is also
            // handed to CompareListsAndUpdateEqualSharedProperties, which may append to it, but
            // Trim does not read it again after that call.
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Sensors gone from the new list, or whose type changed, lose their points first, before a kept sensor can take over their names.
            IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            // This pass only reads oldList and collects into RemoveCandidates. The removal from
            // oldList happens in the next loop, so oldList is not changed while its enumerator is
            // still in use.
            while (removedEnumerator.MoveNext())
            {
                ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
                // Returns the entry in newList that GetCandidate treats as the same sensor, or
                // null when newList has no such entry.
                ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
                // Both lists are cast to ZigbeeLightLinkSensor, and any other candidate type
                // throws InvalidCastException, which nothing here catches. A type change counts as
                // a removal. For example, a sensor that goes from ZHATemperature to ZHAHumidity
                // first loses its temperature point and its four info points. Because it is then
                // gone from oldList, it comes back as a new candidate and gets a humidity point
                // and four fresh info points.
                if (keptCandidate == null || ((ZigbeeLightLinkSensor)removedCandidate).SensorType != ((ZigbeeLightLinkSensor)keptCandidate).SensorType)
                {
                    RemoveCandidates.Add(removedCandidate);
                }
            }

            // Each branch below names the same suffixes that the creation loop adds for that type,
            // so every point that was created can be found by name and deleted. A name that is not
            // in the bag is only logged by RemoveSp, and the remaining names are still tried.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                // dc comes from oldList and has not yet been updated from newList, because the
                // update step runs later. So its name, type and counts are the ones that were used
                // when its points were created.
                ZigbeeLightLinkSensor dc = (ZigbeeLightLinkSensor)candidate;
                // A ZLL_Switch owns eleven points: six button events, the battery level and four
                // ZHA-style switch points. All eleven are deleted here, in a different order than
                // they are created, which is harmless because each lookup goes by name.
                if (dc.SensorType == SensorTypes.ZLL_Switch)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "DimmSwitchButtonDecrease"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "DimmSwitchButtonIncrease"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDimmswitchOffShortReleased"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDimmswitchOnShortReleased"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDimmswitchOffLongReleased"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDimmswitchOnLongReleased"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "DimmSwitchBattery"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Switch"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Dimm"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_MoveUpDown"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_StopAngle"));
                }
                else if (dc.SensorType == SensorTypes.ZLL_Tap)
                {
                    // A ZLL_Tap owns four button points, one per button index from 1 to 4.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "TapButton1"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "TapButton2"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "TapButton3"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "TapButton4"));
                }
                else if (dc.SensorType == SensorTypes.ZHASwitch)
                {
                    // Both loops are 1-based and inclusive. With zero buttons or zero switches per
                    // button the body never runs, and only the four info points below are deleted.
                    // For example, 2 buttons with 3 switches each give 6 pairs, so 6 × 21 = 126
                    // names reach RemoveSp here.
                    for (int idxButton = 1; idxButton <= dc.NumberOfButtons; idxButton++)
                    {
                        for (int idxSwitch = 1; idxSwitch <= dc.NumberOfSwitchesPerButton; idxSwitch++)
                        {
                            // The counts used here are the sensor's old counts from oldList, which
                            // match the index pairs that were created. Using the new counts would
                            // miss pairs that exist only in the old layout.
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_InitialPress", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Hold", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_DoublePress", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_TripplePress", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_QuadruplePress", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Shake", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Drop", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Tilt", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_ManyPress", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_ShortPressedToggle", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_LongPressActive", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_SwitchOn", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_SwitchOff", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_DimmUp", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_DimmDown", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_MoveUp", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_MoveDown", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_StopAngleUp", idxButton, idxSwitch));
                            RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_StopAngleDown", idxButton, idxSwitch));
                        }
                    }
                }
                else if (dc.SensorType == SensorTypes.ZHAAlarm)
                {
                    // The alarm, carbon monoxide, fire and water branches each own three boolean
                    // points: the main state plus low battery and tamper flags.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaAlarm_Alarm"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaAlarm_LowBat"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaAlarm_Tampared"));
                }
                else if (dc.SensorType == SensorTypes.ZHACarbonMonixide)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaCarbonMonixide_Alarm"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaCarbonMonixide_LowBat"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaCarbonMonixide_Tampared"));
                }
                else if (dc.SensorType == SensorTypes.ZHAConsumption)
                {
                    // Consumption and power sensors own only numeric points. They are created as
                    // double, so no boolean state is involved.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaConsumption_Consumption"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaConsumption_Power"));
                }
                else if (dc.SensorType == SensorTypes.ZHAFire)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaFire_Fire"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaFire_LowBat"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaFire_Tampared"));
                }
                else if (dc.SensorType == SensorTypes.ZHAHumidity)
                {
                    // The humidity suffix has an extra underscore after Zha, unlike its
                    // neighbours. It must stay spelled identically in all four places it is built,
                    // or the point can no longer be found.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZha_Humidity_Humidity"));
                }
                else if (dc.SensorType == SensorTypes.ZHALightLevel)
                {
                    // A light level sensor owns two boolean flags and two numeric readings, four
                    // points in all.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaLightLevel_Dark"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaLightLevel_Daylight"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaLightLevel_Level"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaLightLevel_Lux"));
                }
                else if (dc.SensorType == SensorTypes.ZHAOpenClose)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaOpenClose_Open"));
                }
                else if (dc.SensorType == SensorTypes.ZHAPower)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaPower_Current"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaPower_Power"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaPower_Voltage"));
                }
                else if (dc.SensorType == SensorTypes.ZHAPresence)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaPresence_Presence"));
                }
                else if (dc.SensorType == SensorTypes.ZHAPreassure)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaPreassure_Pressure"));
                }
                else if (dc.SensorType == SensorTypes.ZHATemperature)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaTemperature_Temperature"));
                }
                else if (dc.SensorType == SensorTypes.ZHAThermostat)
                {
                    // A thermostat mixes two booleans, on and window open, with two doubles,
                    // temperature and valve.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaThermostat_On"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaThermostat_Temperature"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaThermostat_Valve"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaThermostat_WindowOpen"));
                }
                else if (dc.SensorType == SensorTypes.ZHAVibration)
                {
                    // A vibration sensor owns six points: three orientation axes, a tilt angle, a
                    // boolean vibration state and a numeric strength.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_OrientationX"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_OrientationY"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_OrientationZ"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_TiltAngle"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_Vibration"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_VibrationStrength"));
                }
                else if (dc.SensorType == SensorTypes.ZHAWater)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaWater_LowBat"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaWater_Tampared"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaWater_Water"));
                }
                else if (dc.SensorType == SensorTypes.Daylight)
                {
                    // Daylight points are two booleans and two DateTime values, sunrise and
                    // sunset.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDaylight_Dark"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDaylight_Daylight"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDaylight_Sunrise"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDaylight_Sunset"));
                }
                else if (dc.SensorType == SensorTypes.CLIPGenericFlag)
                {
                    // Each CLIP sensor type owns exactly one point. Status and button event are
                    // int, flags and open, close and presence states are boolean, and humidity and
                    // temperature are double.
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_Flag"));
                }
                else if (dc.SensorType == SensorTypes.CLIPGenericStatus)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_Status"));
                }
                else if (dc.SensorType == SensorTypes.CLIPHumidity)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_Humidity"));
                }
                else if (dc.SensorType == SensorTypes.CLIPOpenClose)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_OpenClose"));
                }
                else if (dc.SensorType == SensorTypes.CLIPPresence)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_Presence"));
                }
                else if (dc.SensorType == SensorTypes.CLIPSwitch)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_ButtonEvent"));
                }
                else if (dc.SensorType == SensorTypes.CLIPTemperature)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_Temperature"));
                }

                // Every type except NoSensor carries the four info points. This includes a type
                // that matches none of the branches above, which then loses only these four. A
                // NoSensor entry loses nothing here but is still removed from oldList.
                if (dc.SensorType != SensorTypes.NoSensor)
                {
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixManufacturerName"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixModelId"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSwVersion"));
                    RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixUniqueId"));
                }

                // The entry is removed from oldList only after its points are gone.
                // CompareListsAndUpdateEqualSharedProperties then never sees it. If the same
                // sensor is still in newList with another type, it ends up in NewCandidates and is
                // created afresh.
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed
            // sensors. It fills NewCandidates and also updates the matched entries of oldList in
            // place.
            CompareListsAndUpdateEqualSharedProperties(delcompid, newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac);

            // Every entry here was missing from oldList after the update step, so none of its
            // points should exist yet. Points are created with the sensor's current name and
            // counts from newList.
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                // The cast sits outside the try, so a candidate of another type throws out of Trim
                // instead of being logged.
                ZigbeeLightLinkSensor dc = (ZigbeeLightLinkSensor)candidate;

                // One try covers all of a sensor's points. If any add throws, the message is
                // logged with the sensor's name, the remaining adds and oldList.AddCandidate for
                // this sensor are skipped, and the loop goes on with the next sensor. Points added
                // before the failure stay in the bag.
                try
                {
                    if (dc.SensorType == SensorTypes.ZLL_Tap)
                    {
                        // The types given here decide the value kind of each point. Button events
                        // are DataPointBooleanValue. The three null arguments and the two false
                        // flags are passed the same way for every point in this method.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "TapButton1"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "TapButton2"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "TapButton3"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "TapButton4"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZLL_Switch)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDimmswitchOnShortReleased"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDimmswitchOffShortReleased"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDimmswitchOnLongReleased"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDimmswitchOffLongReleased"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "DimmSwitchButtonIncrease"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "DimmSwitchButtonDecrease"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        // The battery level is the only 8-bit unsigned point, and the ZHA-style
                        // dimm point below is a 3-bit controlled value. The other nine ZLL_Switch
                        // points are boolean.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "DimmSwitchBattery"), typeof(DataPoint8BitUnsignedValue), null, null, null, false, false);

                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Switch"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Dimm"), typeof(DataPoint3BitControlledValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_MoveUpDown"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_StopAngle"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHASwitch)
                    {
                        // Mirrors the deletion loops with the same 1-based bounds. For example, 1
                        // button with 2 switches creates 2 × 21 = 42 points, of which 4 are
                        // dimming points.
                        for (int idxButton = 1; idxButton <= dc.NumberOfButtons; idxButton++)
                        {
                            for (int idxSwitch = 1; idxSwitch <= dc.NumberOfSwitchesPerButton; idxSwitch++)
                            {
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_InitialPress", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Hold", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_DoublePress", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_TripplePress", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_QuadruplePress", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Shake", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Drop", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_Tilt", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_ManyPress", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_ShortPressedToggle", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_LongPressActive", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_SwitchOn", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_SwitchOff", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                // The dimming events are 3-bit controlled values. All other
                                // per-switch events are booleans, and the count-change code
                                // adds the same types.
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_DimmUp", idxButton, idxSwitch), typeof(DataPoint3BitControlledValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_DimmDown", idxButton, idxSwitch), typeof(DataPoint3BitControlledValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_MoveUp", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_MoveDown", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_StopAngleUp", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaSwitch_StopAngleDown", idxButton, idxSwitch), typeof(DataPointBooleanValue), null, null, null, false, false);
                            }
                        }
                    }
                    else if (dc.SensorType == SensorTypes.ZHAAlarm)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaAlarm_Alarm"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaAlarm_LowBat"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaAlarm_Tampared"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHACarbonMonixide)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaCarbonMonixide_Alarm"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaCarbonMonixide_LowBat"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaCarbonMonixide_Tampared"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHAConsumption)
                    {
                        // Measured quantities such as consumption, power, current, voltage,
                        // humidity, pressure, temperature, lux and level are typed as double
                        // across all branches.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaConsumption_Consumption"), typeof(double), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaConsumption_Power"), typeof(double), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHAFire)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaFire_Fire"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaFire_LowBat"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaFire_Tampared"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHAHumidity)
                    {
                        // Must use the same humidity suffix as the deletion and rename steps,
                        // including its extra underscore.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZha_Humidity_Humidity"), typeof(double), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHALightLevel)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaLightLevel_Dark"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaLightLevel_Daylight"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaLightLevel_Level"), typeof(double), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaLightLevel_Lux"), typeof(double), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHAOpenClose)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaOpenClose_Open"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHAPower)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaPower_Current"), typeof(double), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaPower_Power"), typeof(double), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaPower_Voltage"), typeof(double), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHAPresence)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaPresence_Presence"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHAPreassure)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaPreassure_Pressure"), typeof(double), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHATemperature)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaTemperature_Temperature"), typeof(double), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHAThermostat)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaThermostat_On"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaThermostat_Temperature"), typeof(double), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaThermostat_Valve"), typeof(double), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaThermostat_WindowOpen"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHAVibration)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_OrientationX"), typeof(double), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_OrientationY"), typeof(double), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_OrientationZ"), typeof(double), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_TiltAngle"), typeof(double), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_Vibration"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaVibration_VibrationStrength"), typeof(double), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.ZHAWater)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaWater_LowBat"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaWater_Tampared"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorZhaWater_Water"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.Daylight)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDaylight_Dark"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDaylight_Daylight"), typeof(DataPointBooleanValue), null, null, null, false, false);
                        // Sunrise and sunset are the only DateTime points that this method
                        // creates.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDaylight_Sunrise"), typeof(DateTime), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorDaylight_Sunset"), typeof(DateTime), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.CLIPGenericFlag)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_Flag"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.CLIPGenericStatus)
                    {
                        // Status and button event are the only int points. They are created for
                        // the CLIPGenericStatus and CLIPSwitch types.
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_Status"), typeof(int), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.CLIPHumidity)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_Humidity"), typeof(double), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.CLIPOpenClose)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_OpenClose"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.CLIPPresence)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_Presence"), typeof(DataPointBooleanValue), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.CLIPSwitch)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_ButtonEvent"), typeof(int), null, null, null, false, false);
                    }
                    else if (dc.SensorType == SensorTypes.CLIPTemperature)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSensorCLIP_Temperature"), typeof(double), null, null, null, false, false);
                    }

                    // These four string points are added for every type except NoSensor, matching
                    // the deletion step. A type without its own branch still gets them.
                    if (dc.SensorType != SensorTypes.NoSensor)
                    {
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixManufacturerName"), typeof(string), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixModelId"), typeof(string), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixSwVersion"), typeof(string), null, null, null, false, false);
                        spbag.AddSharedProperty(delcompid, HelperFunctions.GetSensorSpName(dc, "SpNameSuffixUniqueId"), typeof(string), null, null, null, false, false);
                    }
                    // Reached only when every add for this sensor succeeded. Adding the entry
                    // makes the next Trim call treat the sensor as existing and look up the names
                    // just created.
                    oldList.AddCandidate(candidate);
                }
                catch (Exception ex) { SimpleTrace.Error("ZigBee LightLink - Exception adding Sensor SP for channe " + dc.Name + ":" + ex.Message); }
            }
        }

        /// <summary>
        /// Deletes one point by its internal name. A name that is not in the bag is logged as an
        /// error and skipped. Any exception from the lookup, the net delete or the bag removal is
        /// caught and logged with the sensor name and the point name. One failing point therefore
        /// never stops the deletion of the others.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                // The lookup goes by internal name, so spName must be built exactly as it was at
                // creation.
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // The net delete is issued first, while the point is still in the bag. If it
                    // throws, RemoveSharedProperty is not reached and the point stays in the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else
                    SimpleTrace.Error("Zigbee LightLink Sensor Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
            }
            catch (Exception E)
            { SimpleTrace.Error("Zigbee LightLink Sensor Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + E.Message); }
        }

        /// <summary>
        /// Walks oldList. For every entry whose newList match has the same type, it overwrites the
        /// entry with the new values, adds or removes ZHASwitch points when the button or switch
        /// counts changed, and renames all of the sensor's points when its name changed. Entries
        /// without a match or with another type are appended to RemoveCandidates. Renames blocked
        /// by an existing name are collected and passed to SwapNames together at the end. Last, it
        /// fills NewCandidates with the newList entries that oldList still lacks.
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(GetComponentIDDelegate delcompid, ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac)
        {
            // Maps a point's current name to a SwapCandidate holding its id, that name and the
            // wanted name. It is filled only when the wanted name is already in the bag, and it is
            // applied once for all sensors after the loop.
            Hashtable hashtableOldNewNameMatch = new Hashtable();

            // The loop changes only the entries' contents through CopyFrom and the bag. It never
            // adds or removes entries of oldList, so enumerating while it runs is not disturbed by
            // these calls.
            IEnumerator my = oldList.GetSharedPropertyCandidateListEnumerator();
            while (my.MoveNext())
            {
                ISharedPropertyCandidate c1 = (ISharedPropertyCandidate)my.Current;
                ISharedPropertyCandidate c2 = (ISharedPropertyCandidate)newList.GetCandidate(c1);
                if (c2 != null)
                {
                    ZigbeeLightLinkSensor dc1 = (ZigbeeLightLinkSensor)c1;
                    ZigbeeLightLinkSensor dc2 = (ZigbeeLightLinkSensor)c2;
                    if (dc1.SensorType == dc2.SensorType)
                    {
                        // Both names are read before CopyFrom, so that oldName still holds the
                        // name the existing points were built from.
                        String oldName = c1.GetName();
                        String newName = c2.GetName();
                        // copy old just for check if sp names have changed
                        dc1 = (ZigbeeLightLinkSensor)dc1.Clone();
                        // The clones keep the before view in dc1 and the after view in dc2. The
                        // checks below need both views, because c1 itself is overwritten next.
                        dc2 = (ZigbeeLightLinkSensor)dc2.Clone();

                        // Overwrites the oldList entry in place with the newList values. The entry
                        // stays in oldList, now describing the new state, so the final Contains
                        // pass does not count it as new.
                        c1.CopyFrom(c2);

                        // Runs whenever either count differs, and builds ZHASwitch names only.
                        // Names are built with dc1, the old sensor name, in both lists, so they
                        // match the points as they currently exist. A name change is handled
                        // afterwards by the rename block.
                        if (dc1.NumberOfButtons != dc2.NumberOfButtons || dc1.NumberOfSwitchesPerButton != dc2.NumberOfSwitchesPerButton)
                        {
                            // Remove ZHASwitch states and add remove list
                            List<string> oldStates = new List<string>();
                            List<string> newStates = new List<string>();
                            List<string> dimmStates = new List<string>();
                            // For example, going from 2 × 2 to 2 × 1 builds 84 old names and 42
                            // new ones. The 42 names that carry the second switch index are
                            // removed, and nothing is created.
                            for (int idxButton = 1; idxButton <= dc1.NumberOfButtons; idxButton++)
                            {
                                for (int idxSwitch = 1; idxSwitch <= dc1.NumberOfSwitchesPerButton; idxSwitch++)
                                {
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_InitialPress", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Hold", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DoublePress", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_TripplePress", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_QuadruplePress", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Shake", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Drop", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Tilt", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ManyPress", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ShortPressedToggle", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_LongPressActive", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_SwitchOn", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_SwitchOff", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DimmUp", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DimmDown", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_MoveUp", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_MoveDown", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_StopAngleUp", idxButton, idxSwitch));
                                    oldStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_StopAngleDown", idxButton, idxSwitch));
                                }
                            }
                            // Only the bounds come from dc2. The names still use dc1, so pairs
                            // present in both layouts produce identical strings and are kept
                            // untouched.
                            for (int idxButton = 1; idxButton <= dc2.NumberOfButtons; idxButton++)
                            {
                                for (int idxSwitch = 1; idxSwitch <= dc2.NumberOfSwitchesPerButton; idxSwitch++)
                                {
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_InitialPress", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Hold", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DoublePress", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_TripplePress", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_QuadruplePress", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Shake", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Drop", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Tilt", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ManyPress", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ShortPressedToggle", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_LongPressActive", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_SwitchOn", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_SwitchOff", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DimmUp", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DimmDown", idxButton, idxSwitch));
                                    // Records the two dimming names for each pair, so the creation
                                    // loop below can give them the 3-bit controlled type.
                                    dimmStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DimmUp", idxButton, idxSwitch));
                                    dimmStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DimmDown", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_MoveUp", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_MoveDown", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_StopAngleUp", idxButton, idxSwitch));
                                    newStates.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_StopAngleDown", idxButton, idxSwitch));
                                }
                            }

                            // Old names missing from the new layout lose their points through
                            // RemoveSp, in the net and in the bag. Missing points are logged there
                            // and skipped.
                            foreach (string oldState in oldStates)
                            {
                                if (!newStates.Contains(oldState))
                                {
                                    RemoveSp(c1, spbag, cfac, oldState);
                                }
                            }
                            // create new states : skip old names - not found yet
                            foreach (string newState in newStates)
                            {
                                // The check against the bag also skips a name that already exists
                                // for some other reason, so AddSharedProperty is never called
                                // twice for one name. Dimming points get the 3-bit controlled
                                // type used on creation, all other per-switch points are boolean.
                                if (!oldStates.Contains(newState) && spbag.GetSharedPropertyByInternalName(newState) == null)
                                    spbag.AddSharedProperty(delcompid, newState, dimmStates.Contains(newState) ? typeof(DataPoint3BitControlledValue) : typeof(DataPointBooleanValue), null, null, null, false, false);
                            }
                        }


                        // Renaming runs after any count change, so the points already match dc2's
                        // counts under the old name. Every point of the sensor is then renamed by
                        // pairing its old name with its new name.
                        if (oldName != newName)
                        {
                            // Filled in the same order as newSpNames below. The rename loop pairs
                            // the two lists by position.
                            StringList oldSpNames = new StringList();
                            StringList newSpNames = new StringList();

                            // get sp names for the changed candidate
                            if (dc1.SensorType == SensorTypes.ZLL_Tap)
                            {
                                // Old names come from dc1, the sensor's state before CopyFrom, so
                                // they match the points currently in the bag.
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "TapButton1"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "TapButton2"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "TapButton3"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "TapButton4"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZLL_Switch)
                            {
                                // Listed in the same order as the ZLL_Switch branch for
                                // newSpNames, eleven names in all.
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorDimmswitchOnShortReleased"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorDimmswitchOffShortReleased"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorDimmswitchOnLongReleased"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorDimmswitchOffLongReleased"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "DimmSwitchButtonIncrease"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "DimmSwitchButtonDecrease"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "DimmSwitchBattery"));

                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Switch"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Dimm"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_MoveUpDown"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_StopAngle"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHASwitch)
                            {
                                // The count-change step above already brought the points to the
                                // new counts under the old name.
                                for (int idxButton = 1; idxButton <= dc2.NumberOfButtons; idxButton++)
                                {
                                    for (int idxSwitch = 1; idxSwitch <= dc2.NumberOfSwitchesPerButton; idxSwitch++)
                                    {
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_InitialPress", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Hold", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DoublePress", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_TripplePress", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_QuadruplePress", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Shake", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Drop", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_Tilt", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ManyPress", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_ShortPressedToggle", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_LongPressActive", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_SwitchOn", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_SwitchOff", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DimmUp", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_DimmDown", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_MoveUp", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_MoveDown", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_StopAngleUp", idxButton, idxSwitch));
                                        oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaSwitch_StopAngleDown", idxButton, idxSwitch));
                                    }
                                }
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAAlarm)
                            {
                                // The single-value and few-value branches follow the same suffix
                                // order as their counterparts for newSpNames further down, which
                                // keeps positions aligned.
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaAlarm_Alarm"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaAlarm_LowBat"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaAlarm_Tampared"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHACarbonMonixide)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaCarbonMonixide_Alarm"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaCarbonMonixide_LowBat"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaCarbonMonixide_Tampared"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAConsumption)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaConsumption_Consumption"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaConsumption_Power"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAFire)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaFire_Fire"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaFire_LowBat"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaFire_Tampared"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAHumidity)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZha_Humidity_Humidity"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHALightLevel)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaLightLevel_Dark"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaLightLevel_Daylight"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaLightLevel_Level"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaLightLevel_Lux"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAOpenClose)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaOpenClose_Open"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAPower)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaPower_Current"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaPower_Power"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaPower_Voltage"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAPresence)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaPresence_Presence"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAPreassure)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaPreassure_Pressure"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHATemperature)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaTemperature_Temperature"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAThermostat)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaThermostat_On"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaThermostat_Temperature"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaThermostat_Valve"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaThermostat_WindowOpen"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAVibration)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaVibration_OrientationX"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaVibration_OrientationY"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaVibration_OrientationZ"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaVibration_TiltAngle"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaVibration_Vibration"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaVibration_VibrationStrength"));
                            }
                            else if (dc1.SensorType == SensorTypes.ZHAWater)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaWater_LowBat"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaWater_Tampared"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorZhaWater_Water"));
                            }
                            else if (dc1.SensorType == SensorTypes.Daylight)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorDaylight_Dark"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorDaylight_Daylight"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorDaylight_Sunrise"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorDaylight_Sunset"));
                            }
                            else if (dc1.SensorType == SensorTypes.CLIPGenericFlag)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorCLIP_Flag"));
                            }
                            else if (dc1.SensorType == SensorTypes.CLIPGenericStatus)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorCLIP_Status"));
                            }
                            else if (dc1.SensorType == SensorTypes.CLIPHumidity)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorCLIP_Humidity"));
                            }
                            else if (dc1.SensorType == SensorTypes.CLIPOpenClose)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorCLIP_OpenClose"));
                            }
                            else if (dc1.SensorType == SensorTypes.CLIPPresence)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorCLIP_Presence"));
                            }
                            else if (dc1.SensorType == SensorTypes.CLIPSwitch)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorCLIP_ButtonEvent"));
                            }
                            else if (dc1.SensorType == SensorTypes.CLIPTemperature)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSensorCLIP_Temperature"));
                            }

                            // Info names are added last for every type but NoSensor, in the same
                            // order as for newSpNames.
                            if (dc1.SensorType != SensorTypes.NoSensor)
                            {
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixManufacturerName"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixModelId"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixSwVersion"));
                                oldSpNames.Add(HelperFunctions.GetSensorSpName(dc1, "SpNameSuffixUniqueId"));
                            }

                            // New names are built from dc2 with the new sensor name. Since dc2 has
                            // the same type as dc1 and the ZHASwitch branches use dc2's counts on
                            // both sides, this list has the same length and order as oldSpNames.
                            if (dc2.SensorType == SensorTypes.ZLL_Tap)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "TapButton1"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "TapButton2"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "TapButton3"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "TapButton4"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZLL_Switch)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorDimmswitchOnShortReleased"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorDimmswitchOffShortReleased"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorDimmswitchOnLongReleased"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorDimmswitchOffLongReleased"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "DimmSwitchButtonIncrease"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "DimmSwitchButtonDecrease"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "DimmSwitchBattery"));

                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_Switch"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_Dimm"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_MoveUpDown"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_StopAngle"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHASwitch)
                            {
                                // Same bounds as the ZHASwitch branch of oldSpNames, so both lists
                                // hold 21 names per pair in matching positions.
                                for (int idxButton = 1; idxButton <= dc2.NumberOfButtons; idxButton++)
                                {
                                    for (int idxSwitch = 1; idxSwitch <= dc2.NumberOfSwitchesPerButton; idxSwitch++)
                                    {
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_InitialPress", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_Hold", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_DoublePress", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_TripplePress", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_QuadruplePress", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_Shake", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_Drop", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_Tilt", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_ManyPress", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_ShortPressedToggle", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_LongPressActive", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_SwitchOn", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_SwitchOff", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_DimmUp", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_DimmDown", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_MoveUp", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_MoveDown", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_StopAngleUp", idxButton, idxSwitch));
                                        newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaSwitch_StopAngleDown", idxButton, idxSwitch));
                                    }
                                }
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAAlarm)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaAlarm_Alarm"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaAlarm_LowBat"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaAlarm_Tampared"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHACarbonMonixide)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaCarbonMonixide_Alarm"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaCarbonMonixide_LowBat"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaCarbonMonixide_Tampared"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAConsumption)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaConsumption_Consumption"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaConsumption_Power"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAFire)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaFire_Fire"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaFire_LowBat"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaFire_Tampared"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAHumidity)
                            {
                                // Spelled like the humidity suffix in the other steps, so the
                                // renamed point keeps a name that deletion can find later.
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZha_Humidity_Humidity"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHALightLevel)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaLightLevel_Dark"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaLightLevel_Daylight"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaLightLevel_Level"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaLightLevel_Lux"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAOpenClose)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaOpenClose_Open"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAPower)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaPower_Current"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaPower_Power"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaPower_Voltage"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAPresence)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaPresence_Presence"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAPreassure)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaPreassure_Pressure"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHATemperature)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaTemperature_Temperature"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAThermostat)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaThermostat_On"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaThermostat_Temperature"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaThermostat_Valve"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaThermostat_WindowOpen"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAVibration)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaVibration_OrientationX"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaVibration_OrientationY"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaVibration_OrientationZ"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaVibration_TiltAngle"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaVibration_Vibration"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaVibration_VibrationStrength"));
                            }
                            else if (dc2.SensorType == SensorTypes.ZHAWater)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaWater_LowBat"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaWater_Tampared"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorZhaWater_Water"));
                            }
                            else if (dc2.SensorType == SensorTypes.Daylight)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorDaylight_Dark"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorDaylight_Daylight"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorDaylight_Sunrise"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorDaylight_Sunset"));
                            }
                            else if (dc2.SensorType == SensorTypes.CLIPGenericFlag)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorCLIP_Flag"));
                            }
                            else if (dc2.SensorType == SensorTypes.CLIPGenericStatus)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorCLIP_Status"));
                            }
                            else if (dc2.SensorType == SensorTypes.CLIPHumidity)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorCLIP_Humidity"));
                            }
                            else if (dc2.SensorType == SensorTypes.CLIPOpenClose)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorCLIP_OpenClose"));
                            }
                            else if (dc2.SensorType == SensorTypes.CLIPPresence)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorCLIP_Presence"));
                            }
                            else if (dc2.SensorType == SensorTypes.CLIPSwitch)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorCLIP_ButtonEvent"));
                            }
                            else if (dc2.SensorType == SensorTypes.CLIPTemperature)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSensorCLIP_Temperature"));
                            }

                            if (dc2.SensorType != SensorTypes.NoSensor)
                            {
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixManufacturerName"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixModelId"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixSwVersion"));
                                newSpNames.Add(HelperFunctions.GetSensorSpName(dc2, "SpNameSuffixUniqueId"));
                            }

                            // Pairs names by index. This holds because both lists were built by
                            // the same branch with the same counts. For example, a ZLL_Tap renamed
                            // from one name to another gives four pairs plus four info pairs,
                            // eight in all.
                            for (int i = 0; i < oldSpNames.Count; i++)
                            {
                                // Pairs whose names come out equal need no change and are skipped.
                                if (oldSpNames[i] != newSpNames[i])
                                {
                                    // A missing old point only produces a warning, and the
                                    // remaining pairs are still processed.
                                    SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSpNames[i]);
                                    if (sp != null)
                                    {
                                        // When the wanted name is already taken, for instance by
                                        // another sensor's point that will be renamed away later,
                                        // a direct rename would collide. The rename is therefore
                                        // recorded for SwapNames.
                                        if (spbag.ExistSharedProperty(newSpNames[i]))
                                        {
                                            // Swap not posiible due to offline connect/disconnect
                                            SwapCandidate candidate = SwapCandidate.Create(sp.SPID, sp.Name, newSpNames[i]);
                                            // Keyed by the current name, so a second entry for the
                                            // same name overwrites the first, which is how the
                                            // Hashtable indexer behaves.
                                            hashtableOldNewNameMatch[sp.Name] = candidate;
                                        }
                                        else
                                            spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSpNames[i]);
                                    }
                                    else
                                        SimpleTrace.Warning("Shared Property not found: " + oldSpNames[i]);
                                }
                            }
                        }
                    }
                    else
                        RemoveCandidates.Add(c1);
                }
                else
                    RemoveCandidates.Add(c1);
            }

            // Called once, after every sensor has been handled, with all deferred renames from all
            // sensors. The table is empty when no rename was blocked.
            Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, hashtableOldNewNameMatch);

            // New sensors are those in newList that oldList does not contain. This is computed
            // after the matched entries have been updated in place; removed sensors, and sensors
            // whose type changed, are already gone from oldList, so the latter count as new.
            IEnumerator my1 = newList.GetSharedPropertyCandidateListEnumerator();
            // Only reads oldList through Contains. NewCandidates is the sole output of this pass.
            while (my1.MoveNext())
            {
                ISharedPropertyCandidate c2 = (ISharedPropertyCandidate)my1.Current;
                // Matched entries were updated in place above, and removed entries left oldList in
                // Trim, so only sensors absent from oldList, or whose type changed, reach
                // NewCandidates.
                if (!oldList.Contains(c2))
                    NewCandidates.Add(c2);
            }
        }
    }
}
