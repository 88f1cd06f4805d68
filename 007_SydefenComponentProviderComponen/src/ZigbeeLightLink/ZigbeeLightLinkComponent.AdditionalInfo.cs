/*
 * Builds a readable, localized display name for one shared property of this component from its
 * internal name. A long else-if chain looks only at the end of the internal name and replaces the
 * first matching tail with text fetched from PDRes by key. A second pass then expands
 * angle-bracket placeholders such as <Lamps>, <Groups> or <Sensors> that the chain leaves in front
 * of the tail. The result is written into the SharedPropertyInfo passed in. When the component's
 * SharedProperties holds a property with the same internal name, the result is also copied onto
 * that property.
 */
using System;
using System.Linq;
using System.Text;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Component.Definitions.Extensions;
using NLog;
using Sydefen.ComponentUtils;
using Sydefen.Utils;
using Sydefen.Resources;
using Sydefen.Definitions.Attributes;
//using ZigbeeLightLinkWrapper; // no namespace of that name: the wrapper is the class of Sydefen.ComponentUtils.ZigbeeLightLink
namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
	public partial class ZigbeeLightLinkComponent : SydefenComponent
    {

        /// <summary>
        /// Fills spinf.DisplayName from spName and mirrors it onto the matching shared property;
        /// nothing is returned, so both effects are writes into existing objects. The three stages
        /// must run in this order: the tail chain, then the placeholder pass, then the copy. The
        /// chain keeps everything in front of the tail, so placeholders survive into the second
        /// pass, and the copy at the end always receives the fully expanded name.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        { 
            // A null or empty internal name changes nothing: spinf keeps its incoming DisplayName
            // and no shared property is touched.
            if (string.IsNullOrEmpty(spName)) { return; }
            // Without a target object there is nowhere to write the name, so the method stops
            // before the lookup; this check also lets every later access to spinf go without a
            // null test.
            if (spinf == null) { return; }
            // The lookup uses the raw internal name before any renaming, because the method that
            // finds the property takes an internal name; a null result is allowed and only skips
            // the final copy onto the property.
            Sydefen.Component.Definitions.Communication.SharedProperty shp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            string DerivedDisplayName = "";

            // Each test in this chain compares only the tail of spName, and the first match wins.
            // No tested tail is itself the tail of another one in the chain, so the order of the
            // tests does not decide the branch. For example, a name ending in
            // SpNameSuffixOnOffStatus fails this test and reaches its own branch further down.
            if (spName.EndsWith("SpNameSuffixOnOff"))
            {
                // String.Replace swaps every occurrence of the tail text, not only the trailing
                // one, and keeps everything before it. Example: a name made of a prefix P followed
                // by SpNameSuffixOnOff becomes P followed by the text returned for
                // ZigbeeLightLink.SPSuffix_OnOff.
                spinf.DisplayName = spName.Replace("SpNameSuffixOnOff", PDRes.GetString("ZigbeeLightLink.SPSuffix_OnOff"));
            }
            else
            if (spName.EndsWith("SpNameSuffixHue"))
            {
                // Same shape as the on/off branch. Only one branch of the chain runs, so each call
                // fetches at most one tail resource; the placeholder lookups after the chain are
                // separate.
                spinf.DisplayName = spName.Replace("SpNameSuffixHue", PDRes.GetString("ZigbeeLightLink.SPSuffix_Hue"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSatturation"))
            {
                // The internal tail and the resource key are spelled differently here, so the key
                // cannot be built from the tail text; the two strings have to be kept paired by
                // hand when this branch is edited.
                spinf.DisplayName = spName.Replace("SpNameSuffixSatturation", PDRes.GetString("ZigbeeLightLink.SPSuffix_Saturation"));
            }
            else
            if (spName.EndsWith("SpNameSuffixBrightness"))
            {
                // Brightness belongs to the group of seven branches, from on/off down to blue,
                // whose keys use the SPSuffix_ family; the branches after blue switch to keys
                // named after the tail itself.
                spinf.DisplayName = spName.Replace("SpNameSuffixBrightness", PDRes.GetString("ZigbeeLightLink.SPSuffix_Brightness"));
            }
            else
            if (spName.EndsWith("SpNameSuffixRed"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixRed", PDRes.GetString("ZigbeeLightLink.SPSuffix_Red"));
            }
            else
            if (spName.EndsWith("SpNameSuffixGreen"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixGreen", PDRes.GetString("ZigbeeLightLink.SPSuffix_Green"));
            }
            else
            if (spName.EndsWith("SpNameSuffixBlue"))
            {
                // Red, green and blue are three separate properties, each renamed independently;
                // only the tail decides the branch, and Replace rewrites only text equal to this
                // branch's own tail.
                spinf.DisplayName = spName.Replace("SpNameSuffixBlue", PDRes.GetString("ZigbeeLightLink.SPSuffix_Blue"));
            }
            else
            if (spName.EndsWith("SpNameSuffixColorTemperature"))
            {
                // For most branches from here on, the resource key is ZigbeeLightLink. followed by
                // the tail text, so a new entry is usually one copied branch plus a resource under
                // that name; the exceptions are noted at their branches.
                spinf.DisplayName = spName.Replace("SpNameSuffixColorTemperature", PDRes.GetString("ZigbeeLightLink.SpNameSuffixColorTemperature"));
            }
            else
            if (spName.EndsWith("SpNameSuffixOnOffStatus"))
            {
                // Status tails have their own resource entries, so a property and its Status
                // counterpart with the same leading text get different display names.
                spinf.DisplayName = spName.Replace("SpNameSuffixOnOffStatus", PDRes.GetString("ZigbeeLightLink.SpNameSuffixOnOffStatus"));
            }
            else
            if (spName.EndsWith("SpNameSuffixHueStatus"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixHueStatus", PDRes.GetString("ZigbeeLightLink.SpNameSuffixHueStatus"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSatturationStatus"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSatturationStatus", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSatturationStatus"));
            }
            else
            if (spName.EndsWith("SpNameSuffixBrightnessStatus"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixBrightnessStatus", PDRes.GetString("ZigbeeLightLink.SpNameSuffixBrightnessStatus"));
            }
            else
            if (spName.EndsWith("SpNameSuffixRedStatus"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixRedStatus", PDRes.GetString("ZigbeeLightLink.SpNameSuffixRedStatus"));
            }
            else
            if (spName.EndsWith("SpNameSuffixGreenStatus"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixGreenStatus", PDRes.GetString("ZigbeeLightLink.SpNameSuffixGreenStatus"));
            }
            else
            if (spName.EndsWith("SpNameSuffixBlueStatus"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixBlueStatus", PDRes.GetString("ZigbeeLightLink.SpNameSuffixBlueStatus"));
            }
            else
            if (spName.EndsWith("SpNameSuffixColorTemperatureStatus"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixColorTemperatureStatus", PDRes.GetString("ZigbeeLightLink.SpNameSuffixColorTemperatureStatus"));
            }
            else
            if (spName.EndsWith("SpNameSuffixStateAlert"))
            {
                // The State tails for alert, last effect and color mode are matched like the rest;
                // no branch looks at the property's value or type, only at its name.
                spinf.DisplayName = spName.Replace("SpNameSuffixStateAlert", PDRes.GetString("ZigbeeLightLink.SpNameSuffixStateAlert"));
            }
            else
            if (spName.EndsWith("SpNameSuffixStateLastEffect"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixStateLastEffect", PDRes.GetString("ZigbeeLightLink.SpNameSuffixStateLastEffect"));
            }
            else
            if (spName.EndsWith("SpNameSuffixStateColorMode"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixStateColorMode", PDRes.GetString("ZigbeeLightLink.SpNameSuffixStateColorMode"));
            }
            else
            if (spName.EndsWith("SpNameSuffixAlertLSelect"))
            {
                // AlertLSelect, AlertNone and AlertSelect are distinct tails; AlertLSelect ends in
                // Select but not in AlertSelect, so neither branch can catch the other's names.
                spinf.DisplayName = spName.Replace("SpNameSuffixAlertLSelect", PDRes.GetString("ZigbeeLightLink.SpNameSuffixAlertLSelect"));
            }
            else
            if (spName.EndsWith("SpNameSuffixAlertNone"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixAlertNone", PDRes.GetString("ZigbeeLightLink.SpNameSuffixAlertNone"));
            }
            else
            if (spName.EndsWith("SpNameSuffixAlertSelect"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixAlertSelect", PDRes.GetString("ZigbeeLightLink.SpNameSuffixAlertSelect"));
            }
            else
            if (spName.EndsWith("SpNameSuffixEffectColorloop"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixEffectColorloop", PDRes.GetString("ZigbeeLightLink.SpNameSuffixEffectColorloop"));
            }
            else
            if (spName.EndsWith("SpNameSuffixManufacturerName"))
            {
                // The descriptive tails for manufacturer name, model id, software version and
                // unique id follow the same pattern; the property's value is never read here, only
                // its name is rewritten.
                spinf.DisplayName = spName.Replace("SpNameSuffixManufacturerName", PDRes.GetString("ZigbeeLightLink.SpNameSuffixManufacturerName"));
            }
            else
            if (spName.EndsWith("SpNameSuffixModelId"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixModelId", PDRes.GetString("ZigbeeLightLink.SpNameSuffixModelId"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSwVersion"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSwVersion", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSwVersion"));
            }
            else
            if (spName.EndsWith("SpNameSuffixUniqueId"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixUniqueId", PDRes.GetString("ZigbeeLightLink.SpNameSuffixUniqueId"));
            }
            else
            if (spName.EndsWith("SpNameSuffixLampStateReachable"))
            {
                // Reachability and lamp type are renamed like any other tail; a lamp property
                // whose tail is not listed keeps the DisplayName that spinf already held.
                spinf.DisplayName = spName.Replace("SpNameSuffixLampStateReachable", PDRes.GetString("ZigbeeLightLink.SpNameSuffixLampStateReachable"));
            }
            else
            if (spName.EndsWith("SpNameSuffixLampType"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixLampType", PDRes.GetString("ZigbeeLightLink.SpNameSuffixLampType"));
            }
            else
            if (spName.EndsWith("SpNameSuffixGroupName"))
            {
                // Group tails follow. For a name such as <Groups> plus a stem plus
                // SpNameSuffixGroupName, the tail is replaced here and the <Groups> placeholder is
                // expanded later by the pass after the chain.
                spinf.DisplayName = spName.Replace("SpNameSuffixGroupName", PDRes.GetString("ZigbeeLightLink.SpNameSuffixGroupName"));
            }
            else
            if (spName.EndsWith("SpNameSuffixGroupLights"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixGroupLights", PDRes.GetString("ZigbeeLightLink.SpNameSuffixGroupLights"));
            }
            else
            if (spName.EndsWith("SpNameSuffixGroupType"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixGroupType", PDRes.GetString("ZigbeeLightLink.SpNameSuffixGroupType"));
            }
            else
            if (spName.EndsWith("SpNameSuffixGroupAllLightsOn"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixGroupAllLightsOn", PDRes.GetString("ZigbeeLightLink.SpNameSuffixGroupAllLightsOn"));
            }
            else
            if (spName.EndsWith("SpNameSuffixGroupAnyLightOn"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixGroupAnyLightOn", PDRes.GetString("ZigbeeLightLink.SpNameSuffixGroupAnyLightOn"));
            }
            else
            if (spName.EndsWith("SpNameSuffixGroupActiveScene"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixGroupActiveScene", PDRes.GetString("ZigbeeLightLink.SpNameSuffixGroupActiveScene"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSceneCall"))
            {
                // Scene call and scene active are two separate tails with their own resources;
                // neither is a tail of the other, so both are reachable.
                spinf.DisplayName = spName.Replace("SpNameSuffixSceneCall", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSceneCall"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSceneActive"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSceneActive", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSceneActive"));
            }
            else
            if (spName.EndsWith("TapButton1"))
            {
                // The tap-button and dim-switch entries test bare tails without the SpNameSuffix
                // stem, and their resource keys do not repeat the tail: TapButton1 looks up
                // ZigbeeLightLink.SpNameSuffixSensorTap1. Replace acts on every occurrence, so any
                // earlier TapButton1 in the name is rewritten as well.
                spinf.DisplayName = spName.Replace("TapButton1", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorTap1"));
            }
            else
            if (spName.EndsWith("TapButton2"))
            {
                spinf.DisplayName = spName.Replace("TapButton2", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorTap2"));
            }
            else
            if (spName.EndsWith("TapButton3"))
            {
                spinf.DisplayName = spName.Replace("TapButton3", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorTap3"));
            }
            else
            if (spName.EndsWith("TapButton4"))
            {
                spinf.DisplayName = spName.Replace("TapButton4", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorTap4"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorDimmswitchOnShortReleased"))
            {
                // The four dim-switch release tails differ in on/off and short/long, and each full
                // tail is distinct, so each press kind reaches exactly one resource.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorDimmswitchOnShortReleased", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDimmswitchOnShortReleased"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorDimmswitchOffShortReleased"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorDimmswitchOffShortReleased", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDimmswitchOffShortReleased"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorDimmswitchOnLongReleased"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorDimmswitchOnLongReleased", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDimmswitchOnLongReleased"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorDimmswitchOffLongReleased"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorDimmswitchOffLongReleased", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDimmswitchOffLongReleased"));
            }
            else
            if (spName.EndsWith("DimmSwitchButtonIncrease"))
            {
                // Another bare tail whose key is not the tail copied verbatim:
                // DimmSwitchButtonIncrease looks up
                // ZigbeeLightLink.SpNameSuffixSensorDimmswitchIncrease, and the decrease and
                // battery entries below follow the same mapping.
                spinf.DisplayName = spName.Replace("DimmSwitchButtonIncrease", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDimmswitchIncrease"));
            }
            else
            if (spName.EndsWith("DimmSwitchButtonDecrease"))
            {
                spinf.DisplayName = spName.Replace("DimmSwitchButtonDecrease", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDimmswitchDecrease"));
            }
            else
            if (spName.EndsWith("DimmSwitchBattery"))
            {
                spinf.DisplayName = spName.Replace("DimmSwitchBattery", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDimmswitchBattery"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_InitialPress"))
            {
                // From here on, each switch event tail maps to a resource of the same name. All of
                // these tails share the SpNameSuffixSensorZhaSwitch_ stem, but the tests compare
                // the whole tail, so events with similar words never share a branch.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_InitialPress", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_InitialPress"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_Hold"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_Hold", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_Hold"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_ReleaseAfterPress"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_ReleaseAfterPress", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_ReleaseAfterPress"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_ReleaseAfterhold"))
            {
                // string.EndsWith(string) compares case-sensitively, and this tail is spelled
                // ReleaseAfterhold with a lowercase h, so a name must use exactly that casing to
                // reach this branch and not fall through the rest of the chain.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_ReleaseAfterhold", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_ReleaseAfterhold"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_DoublePress"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_DoublePress", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_DoublePress"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_TripplePress"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_TripplePress", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_TripplePress"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_QuadruplePress"))
            {
                // Double, triple and quadruple press are separate tails; none ends with another,
                // so adding a further press count means adding its own branch and resource.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_QuadruplePress", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_QuadruplePress"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_Shake"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_Shake", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_Shake"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_Drop"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_Drop", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_Drop"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_Tilt"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_Tilt", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_Tilt"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_ManyPress"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_ManyPress", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_ManyPress"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_ShortPressedToggle"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_ShortPressedToggle", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_ShortPressedToggle"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_LongPressActive"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_LongPressActive", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_LongPressActive"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_SwitchOn"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_SwitchOn", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_SwitchOn"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_SwitchOff"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_SwitchOff", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_SwitchOff"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_DimmUp"))
            {
                // The dim and move tails come in up/down pairs; each side of a pair has its own
                // branch and resource key, and the stop-angle pair below follows the same pattern.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_DimmUp", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_DimmUp"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_DimmDown"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_DimmDown", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_DimmDown"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_MoveUp"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_MoveUp", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_MoveUp"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_MoveDown"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_MoveDown", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_MoveDown"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_StopAngleUp"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_StopAngleUp", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_StopAngleUp"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaSwitch_StopAngleDown"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaSwitch_StopAngleDown", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaSwitch_StopAngleDown"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaAlarm_Alarm"))
            {
                // The alarm, carbon monoxide, fire and water sensors each carry their own Alarm,
                // LowBat and Tampared tails. The sensor kind is part of the tail, so the same
                // event word under two sensor kinds leads to two different resource lookups.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaAlarm_Alarm", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaAlarm_Alarm"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaAlarm_LowBat"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaAlarm_LowBat", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaAlarm_LowBat"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaAlarm_Tampared"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaAlarm_Tampared", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaAlarm_Tampared"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaCarbonMonixide_Alarm"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaCarbonMonixide_Alarm", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaCarbonMonixide_Alarm"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaCarbonMonixide_LowBat"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaCarbonMonixide_LowBat", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaCarbonMonixide_LowBat"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaCarbonMonixide_Tampared"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaCarbonMonixide_Tampared", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaCarbonMonixide_Tampared"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaConsumption_Consumption"))
            {
                // Consumption and Power under the consumption sensor are distinct from the Power
                // tail of the power sensor further down, because the sensor kind sits in front of
                // the underscore in each tail.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaConsumption_Consumption", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaConsumption_Consumption"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaConsumption_Power"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaConsumption_Power", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaConsumption_Power"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaFire_Fire"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaFire_Fire", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaFire_Fire"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaFire_LowBat"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaFire_LowBat", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaFire_LowBat"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaFire_Tampared"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaFire_Tampared", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaFire_Tampared"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZha_Humidity_Humidity"))
            {
                // Here the tail contains Zha_Humidity while the key is
                // ZigbeeLightLink.SpNameSuffixSensorZhaHumidity_Humidity, so this is another
                // branch where the key is not the tail copied verbatim.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZha_Humidity_Humidity", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaHumidity_Humidity"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaLightLevel_Lux"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaLightLevel_Lux", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaLightLevel_Lux"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaLightLevel_Level"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaLightLevel_Level", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaLightLevel_Level"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaLightLevel_Dark"))
            {
                // SpNameSuffixSensorZhaLightLevel_Dark and the daylight sensor's
                // SpNameSuffixSensorDaylight_Dark both end in _Dark, but their full tails differ,
                // so each name reaches only its own branch.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaLightLevel_Dark", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaLightLevel_Dark"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaLightLevel_Daylight"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaLightLevel_Daylight", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaLightLevel_Daylight"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaOpenClose_Open"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaOpenClose_Open", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaOpenClose_Open"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaPower_Power"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaPower_Power", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaPower_Power"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaPower_Voltage"))
            {
                // Power, voltage and current under the power sensor each get one branch; a name
                // must end in the full tail, so a bare _Voltage ending matches nothing here.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaPower_Voltage", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaPower_Voltage"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaPower_Current"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaPower_Current", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaPower_Current"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaPresence_Presence"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaPresence_Presence", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaPresence_Presence"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaPreassure_Pressure"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaPreassure_Pressure", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaPreassure_Pressure"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaTemperature_Temperature"))
            {
                // Temperature occurs in three tails: ZhaTemperature_, ZhaThermostat_ and CLIP_.
                // Each test compares the whole tail, so a thermostat temperature name is not taken
                // by this earlier branch.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaTemperature_Temperature", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaTemperature_Temperature"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaThermostat_On"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaThermostat_On", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaThermostat_On"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaThermostat_Temperature"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaThermostat_Temperature", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaThermostat_Temperature"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaThermostat_Valve"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaThermostat_Valve", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaThermostat_Valve"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaThermostat_WindowOpen"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaThermostat_WindowOpen", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaThermostat_WindowOpen"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaVibration_Vibration"))
            {
                // The vibration sensor has six tails: vibration, three orientation axes, tilt
                // angle and strength. The axis letter is the last character of each orientation
                // tail, so X, Y and Z names always land in separate branches.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaVibration_Vibration", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaVibration_Vibration"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaVibration_OrientationX"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaVibration_OrientationX", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaVibration_OrientationX"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaVibration_OrientationY"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaVibration_OrientationY", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaVibration_OrientationY"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaVibration_OrientationZ"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaVibration_OrientationZ", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaVibration_OrientationZ"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaVibration_TiltAngle"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaVibration_TiltAngle", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaVibration_TiltAngle"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaVibration_VibrationStrength"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaVibration_VibrationStrength", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaVibration_VibrationStrength"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaWater_Water"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaWater_Water", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaWater_Water"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaWater_LowBat"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaWater_LowBat", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaWater_LowBat"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorZhaWater_Tampared"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorZhaWater_Tampared", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorZhaWater_Tampared"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorDaylight_Dark"))
            {
                // The daylight sensor tails include Dark and Daylight, like the light-level sensor
                // above; the two sets stay apart only because the sensor kind is part of each
                // tail.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorDaylight_Dark", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDaylight_Dark"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorDaylight_Daylight"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorDaylight_Daylight", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDaylight_Daylight"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorDaylight_Sunrise"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorDaylight_Sunrise", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDaylight_Sunrise"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorDaylight_Sunset"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorDaylight_Sunset", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorDaylight_Sunset"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorCLIP_ButtonEvent"))
            {
                // The CLIP group reuses words such as Humidity, Presence and Temperature that
                // appear in other sensor tails; CLIP_ in front of the word keeps these branches
                // separate from the others.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorCLIP_ButtonEvent", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorCLIP_ButtonEvent"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorCLIP_Flag"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorCLIP_Flag", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorCLIP_Flag"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorCLIP_Humidity"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorCLIP_Humidity", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorCLIP_Humidity"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorCLIP_OpenClose"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorCLIP_OpenClose", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorCLIP_OpenClose"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorCLIP_Presence"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorCLIP_Presence", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorCLIP_Presence"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorCLIP_Status"))
            {
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorCLIP_Status", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorCLIP_Status"));
            }
            else
            if (spName.EndsWith("SpNameSuffixSensorCLIP_Temperature"))
            {
                // This is the last branch, and there is no final else. A name that matches none of
                // the tails keeps the DisplayName that spinf held on entry, and that value still
                // goes through the placeholder pass below.
                spinf.DisplayName = spName.Replace("SpNameSuffixSensorCLIP_Temperature", PDRes.GetString("ZigbeeLightLink.SpNameSuffixSensorCLIP_Temperature"));
            }
            
            // The placeholder pass runs on whatever the chain left, whichever branch matched. Each
            // Replace expands every occurrence of its placeholder, so a name carrying <Lamps>
            // twice has both expanded.
            if (spinf.DisplayName.Contains("<Lamps>"))
            {
                // Example: a name that left the chain as <Lamps>3 followed by the on/off text T
                // becomes the Lamps resource text, then 3, then T.
                spinf.DisplayName = spinf.DisplayName.Replace("<Lamps>", PDRes.GetString("ZigbeeLightLink.Lamps"));
            }
            if (spinf.DisplayName.Contains("<Groups>"))
            {
                // Groups and scenes are expanded independently and in this fixed order, so a name
                // holding both placeholders has both replaced.
                spinf.DisplayName = spinf.DisplayName.Replace("<Groups>", PDRes.GetString("ZigbeeLightLink.Groups"));
            }
            if (spinf.DisplayName.Contains("<Scenes>"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("<Scenes>", PDRes.GetString("ZigbeeLightLink.Scenes"));
            }
            if (spinf.DisplayName.Contains("<Sensors>"))
            {
                // Only the sensors placeholder gets a # appended after the localized word.
                // Example: <Sensors>5 followed by the tap text T becomes the Sensors resource
                // text, then #5, then T.
                spinf.DisplayName = spinf.DisplayName.Replace("<Sensors>", PDRes.GetString("ZigbeeLightLink.Sensors") + "#");
            }
            if (spinf.DisplayName.Contains("<Switches>"))
            {
                // Switches and buttons come last; no placeholder is required, and a name without
                // any of them passes through this whole stage unchanged.
                spinf.DisplayName = spinf.DisplayName.Replace("<Switches>", PDRes.GetString("ZigbeeLightLink.Switches"));
            }
            if (spinf.DisplayName.Contains("<Buttons>"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("<Buttons>", PDRes.GetString("ZigbeeLightLink.Buttons"));
            }
            // The copy happens only when the earlier lookup found a property; spinf has been
            // updated either way, so the caller gets the new name even for an internal name that
            // SharedProperties does not hold.
            if (shp != null)
            {             
                // An empty name is never pushed onto the shared property, so a DisplayName it
                // already holds is not blanked when the result here came out empty.
                if (!string.IsNullOrEmpty(spinf.DisplayName))
                {
                    // This puts the localized name on the property instance in
                    // this.SharedProperties as well, so code that reads the name from there sees
                    // the same text that was written into spinf.
                    shp.DisplayName = spinf.DisplayName;
                }

            }
        }
    }
}
