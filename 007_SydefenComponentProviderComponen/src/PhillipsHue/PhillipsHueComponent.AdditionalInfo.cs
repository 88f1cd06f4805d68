/*
 * Builds a localized, readable display name from the internal name of a shared property of the Hue
 * component. It stores the result in the supplied SharedPropertyInfo and, when one exists, on the
 * matching SharedProperty. The internal name is tested against a fixed chain of suffixes, and the
 * first suffix it ends with selects a label from PDRes; that suffix is then cut off the name. Lamp
 * names get a localized "Lamps" category and '#' put in front. Sensor, group and scene names are
 * expected to already contain "Sensors#", "Groups#" or "Scenes#", and only that marker is swapped
 * for its localized text. The property lookup runs before the matching and the copy onto it runs
 * after, so the shared property changes only when the final display name is non-empty.
 */
namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions.Info;
    using System;

    public partial class PhillipsHueComponent : SydefenComponent
    {
        /// <summary>
        /// Works by side effect: nothing is returned, and the caller reads the result from
        /// spinf.DisplayName on the object it passed in. spName must be the internal name, with a
        /// suffix of the kind tested below at its very end.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // A null or empty name has no suffix to match, and a null info object has nowhere to
            // store a result, so either case leaves everything untouched.
            if (string.IsNullOrEmpty(spName) || (spinf == null))
            {
                // Returning here also skips the shared-property lookup, so no SharedProperty is
                // changed on bad input.
                return;
            }
            // Looked up first so the last step can copy the display name onto it. The final block
            // checks for null, so an internal name with no registered shared property still fills
            // spinf and changes nothing else.
            SharedProperty sp = base.SharedProperties.GetSharedPropertyByInternalName(spName);
            // Every matching branch overwrites this before it is read. When no branch matches, it
            // stays empty and is never used, and spinf.DisplayName keeps whatever the caller put
            // there.
            string suffix = "";
            // The chain is first-match-wins, so order matters only where one suffix is also the
            // tail of a later one. EndsWith here is case-sensitive, so "HUE" does not match names
            // ending in "Hue". "ONOFF" and the "…_ONOFF_STATUS" suffix below have different tails,
            // so neither can catch the other.
            if (spName.EndsWith("ONOFF"))
            {
                // Lamp branches all share one pattern: a localized suffix label, the localized
                // "Lamps" text, '#', then the name with the suffix removed.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_OnOff");
                // Substring(0, LastIndexOf(suffix)) removes exactly the trailing suffix, because
                // EndsWith has just confirmed it is there. LastIndexOf finds the final occurrence,
                // so an earlier repeat of the same text inside the lamp part is kept. Example:
                // "7ONOFF" gives index 1, prefix "7", and a DisplayName of the Lamps text, "#7",
                // then the on/off label.
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("ONOFF"))}{suffix}";
            }
            else if (spName.EndsWith("SP_NAME_SUFFIX_ONOFF_STATUS"))
            {
                // A status name ends in "_STATUS", not "ONOFF", so the branch above never catches
                // it. Example: "3SP_NAME_SUFFIX_ONOFF_STATUS" keeps prefix "3" and gets the
                // on/off-state label.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_OnOffState");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SP_NAME_SUFFIX_ONOFF_STATUS"))}{suffix}";
            }
            else if (spName.EndsWith("HUE"))
            {
                // A name ending "HUE_STATUS" ends in "STATUS", not "HUE", so it falls through to
                // the next branch even though this shorter test comes first.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Hue");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("HUE"))}{suffix}";
            }
            else if (spName.EndsWith("HUE_STATUS"))
            {
                // The state label differs from the set-value label above. Example: "2HUE_STATUS"
                // is cut at index 1, leaving "2".
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_HueState");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("HUE_STATUS"))}{suffix}";
            }
            else if (spName.EndsWith("SATTURATION"))
            {
                // Matches the suffix spelled exactly "SATTURATION", as the internal names use it,
                // while the resource key is spelled "Saturation". Renaming either side alone would
                // stop the match or the label lookup.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Saturation");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SATTURATION"))}{suffix}";
            }
            else if (spName.EndsWith("SATTURATION_STATUS"))
            {
                // Reached only for the status form. Its tail "_STATUS" can never satisfy the
                // "SATTURATION" test above.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_SaturationState");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SATTURATION_STATUS"))}{suffix}";
            }
            else if (spName.EndsWith("BRIGHTNESS"))
            {
                // Brightness set value. The status variant below ends in "_STATUS", so this test
                // never takes it.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Brightness");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("BRIGHTNESS"))}{suffix}";
            }
            else if (spName.EndsWith("BRIGHTNESS_STATUS"))
            {
                // Brightness state label, with the lamp part taken from before
                // "BRIGHTNESS_STATUS".
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_BrightnessState");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("BRIGHTNESS_STATUS"))}{suffix}";
            }
            else if (spName.EndsWith("Red") && !spName.EndsWith("StatusRed"))
            {
                // The extra !EndsWith("StatusRed") is needed because "StatusRed" also ends in
                // "Red". Without it, a status name would get the set-value label and keep "Status"
                // inside its lamp part. Example: "4StatusRed" is skipped here and handled further
                // down with prefix "4".
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Red");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("Red"))}{suffix}";
            }
            else if (spName.EndsWith("Green") && !spName.EndsWith("StatusGreen"))
            {
                // Same exclusion as for red, so "…StatusGreen" names reach their own state branch.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Green");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("Green"))}{suffix}";
            }
            else if (spName.EndsWith("Blue") && !spName.EndsWith("StatusBlue"))
            {
                // Same exclusion as for red, so "…StatusBlue" names reach their own state branch.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Blue");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("Blue"))}{suffix}";
            }
            else if (spName.EndsWith("StatusRed"))
            {
                // Reached only because the red branch above excludes this tail. Example:
                // "4StatusRed" is cut at index 1, giving the Lamps text, "#4" and the red-state
                // label.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_RedState");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("StatusRed"))}{suffix}";
            }
            else if (spName.EndsWith("StatusGreen"))
            {
                // Green state, reached through the exclusion in the green branch above.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_GreenState");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("StatusGreen"))}{suffix}";
            }
            else if (spName.EndsWith("StatusBlue"))
            {
                // Blue state, reached through the exclusion in the blue branch above.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_BlueState");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("StatusBlue"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampStateAlert"))
            {
                // From here on, each lamp branch uses the same text as the name suffix and as the
                // resource key after "PhillipsHue.", so adding a suffix means adding a resource
                // entry with the same name.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampStateAlert");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampStateAlert"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampStateLastEffect"))
            {
                // Last effect of the lamp state, with the label looked up under the same key as
                // the suffix.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampStateLastEffect");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampStateLastEffect"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampStateColorMode"))
            {
                // Color mode of the lamp state.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampStateColorMode");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampStateColorMode"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampStateColorTemperature"))
            {
                // "SpNameSuffixLampStateColorTemperature_Status" ends in "_Status", so it is not
                // caught here and reaches the next branch.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampStateColorTemperature");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampStateColorTemperature"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampStateColorTemperature_Status"))
            {
                // Here the resource key ends in "State" while the name suffix ends in "_Status",
                // so key and suffix differ in this branch.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampStateColorTemperatureState");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampStateColorTemperature_Status"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampStateReachable"))
            {
                // Reachability flag of the lamp, labelled from the matching resource key.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampStateReachable");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampStateReachable"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampType"))
            {
                // Lamp type, the first of the descriptive lamp values that follow.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampType");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampType"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampCommonManufacturerName"))
            {
                // The manufacturer, model, software-version and unique-id branches use
                // lamp-specific keys, separate from the sensor "SPSuffix_Common…" keys further
                // down.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampCommonManufacturerName");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampCommonManufacturerName"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampCommonModelId"))
            {
                // Lamp model id.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampCommonModelId");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampCommonModelId"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampCommonSwVersion"))
            {
                // Lamp software version.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampCommonSwVersion");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampCommonSwVersion"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampCommonUniqueId"))
            {
                // Lamp unique id.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampCommonUniqueId");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampCommonUniqueId"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampAlertLSelect"))
            {
                // "…AlertLSelect" and "…AlertSelect" differ in the character before "Select", so
                // neither suffix is the tail of the other and their order does not matter.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampAlertLSelect");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampAlertLSelect"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampAlertNone"))
            {
                // Alert "none" command for a lamp.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampAlertNone");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampAlertNone"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampAlertSelect"))
            {
                // Alert "select" command for a lamp. It is reached for names ending exactly
                // "SpNameSuffixLampAlertSelect", never for the LSelect form.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampAlertSelect");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampAlertSelect"))}{suffix}";
            }
            else if (spName.EndsWith("SpNameSuffixLampEffectColorloop"))
            {
                // Color-loop effect command for a lamp, the last lamp branch.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampEffectColorloop");
                spinf.DisplayName = $"{PDRes.GetString("PhillipsHue.Lamps")}#{spName.Substring(0, spName.LastIndexOf("SpNameSuffixLampEffectColorloop"))}{suffix}";
            }
            else if (spName.EndsWith("TapButton1"))
            {
                // Sensor branches prepend no category. The kept name part is expected to hold
                // "Sensors#", and Replace swaps every occurrence of it for the localized text plus
                // '#'. Example: "Sensors#12TapButton1" gives "Sensors#12" plus the tap-1 label,
                // then the localized Sensors text, "#12" and the label. A name without the marker
                // comes out without a category.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Tap1");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("TapButton1"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("TapButton2"))
            {
                // Tap button 2. Its number is part of the suffix, so each button needs its own
                // branch and label.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Tap2");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("TapButton2"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("TapButton3"))
            {
                // Tap button 3, handled like the other tap buttons.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Tap3");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("TapButton3"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("TapButton4"))
            {
                // Tap button 4, the last tap-button branch.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Tap4");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("TapButton4"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorDimmswitchOnShortReleased"))
            {
                // The four dimmer-switch release branches differ only in On/Off and Short/Long,
                // and all four suffixes have distinct tails.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorDimmswitchOnShortReleased");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorDimmswitchOnShortReleased"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorDimmswitchOffShortReleased"))
            {
                // Off button, short release.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorDimmswitchOffShortReleased");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorDimmswitchOffShortReleased"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorDimmswitchOnLongReleased"))
            {
                // On button, long release.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorDimmswitchOnLongReleased");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorDimmswitchOnLongReleased"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorDimmswitchOffLongReleased"))
            {
                // Off button, long release.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorDimmswitchOffLongReleased");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorDimmswitchOffLongReleased"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("DimmSwitchButtonIncrease"))
            {
                // Dimmer increase button, using a "SPSuffix_" resource key instead of the suffix
                // name.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_DimmSwitchIncrease");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("DimmSwitchButtonIncrease"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("DimmSwitchButtonDecrease"))
            {
                // Dimmer decrease button.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_DimmSwitchDecrease");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("DimmSwitchButtonDecrease"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("DimmSwitchBattery"))
            {
                // Dimmer switch battery value.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_DimmSwitchBattery");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("DimmSwitchBattery"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorCommonManufacturerName"))
            {
                // Sensor descriptive values take their labels from "SPSuffix_Common…" keys, not
                // from keys named like the suffix as the lamp equivalents do.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_CommonManufacturerName");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorCommonManufacturerName"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorCommonModelId"))
            {
                // Sensor model id.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_CommonModelId");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorCommonModelId"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorCommonSwVersion"))
            {
                // Sensor software version.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_CommonSwVersion");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorCommonSwVersion"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorCommonUniqueId"))
            {
                // Sensor unique id, the last of the sensor common-info branches.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_CommonUniqueId");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorCommonUniqueId"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsOnOff_"))
            {
                // Group branches work like sensor branches but swap the "Groups#" marker. Many
                // group suffixes end with '_'. The on/off label is the same one lamps use.
                // Example: "Groups#2SpNameSuffixGroupsOnOff_" gives "Groups#2" plus the on/off
                // label, then the localized Groups text.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_OnOff");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsOnOff_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsOnOffState_"))
            {
                // The state form ends "OnOffState_", so it cannot be taken by the "OnOff_" test
                // above.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_OnOffState");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsOnOffState_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsBrightness_"))
            {
                // Group brightness set value, sharing the lamp brightness label.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Brightness");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsBrightness_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsBrightnessState_"))
            {
                // Group brightness state, distinguished by its "State_" tail.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_BrightnessState");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsBrightnessState_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsHue_"))
            {
                // Group hue. Its suffix is mixed-case, so the case-sensitive lamp "HUE" test above
                // never takes it.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Hue");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsHue_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsHueState_"))
            {
                // Group hue state.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_HueState");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsHueState_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsSatturation_"))
            {
                // Uses the "Satturation" spelling in the name suffix and the "Saturation" spelling
                // in the shared resource key.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Saturation");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsSatturation_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsSatturationState_"))
            {
                // Group saturation state.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_SaturationState");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsSatturationState_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsRed_"))
            {
                // The group colour suffixes end in '_' and their state forms end in "State", so
                // none is a tail of another and no exclusion is needed, unlike the lamp
                // red/green/blue branches.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Red");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsRed_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsGreen_"))
            {
                // Group green set value.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Green");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsGreen_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsBlue_"))
            {
                // Group blue set value.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_Blue");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsBlue_"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsRedState"))
            {
                // Group red state. It shares the lamp red-state label.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_RedState");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsRedState"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsGreenState"))
            {
                // Group green state.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_GreenState");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsGreenState"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsBlueState"))
            {
                // Group blue state.
                suffix = PDRes.GetString("PhillipsHue.SPSuffix_BlueState");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsBlueState"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupStateAlert"))
            {
                // The group alert and last-effect states take their labels from the lamp resource
                // keys, so changing those lamp texts also changes the group names.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampStateAlert");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupStateAlert"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupStateLastEffect"))
            {
                // Group last effect, using the lamp label.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampStateLastEffect");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupStateLastEffect"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupStateColorTemperature"))
            {
                // "…GroupStateColorTemperatureState" ends in "State", not "ColorTemperature", so
                // the state form reaches the next branch. Both branches take lamp resource keys.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampStateColorTemperature");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupStateColorTemperature"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupStateColorTemperatureState"))
            {
                // Group colour-temperature state, using the lamp colour-temperature-state label.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixLampStateColorTemperatureState");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupStateColorTemperatureState"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupStateColorMode"))
            {
                // Unlike the branches just above, color mode uses a group-specific resource key.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupStateColorMode");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupStateColorMode"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupName"))
            {
                // Group name value.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupName");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupName"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupLights"))
            {
                // Group light list.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupLights");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupLights"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupType"))
            {
                // Group type.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupType");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupType"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupAlertLSelect"))
            {
                // As with lamps, "AlertLSelect" and "AlertSelect" have distinct tails, and these
                // group alerts have their own resource keys.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupAlertLSelect");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupAlertLSelect"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupAlertNone"))
            {
                // Group alert "none" command.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupAlertNone");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupAlertNone"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupAlertSelect"))
            {
                // Group alert "select" command.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupAlertSelect");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupAlertSelect"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupEffectColorloop"))
            {
                // Group colour-loop effect command.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupEffectColorloop");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupEffectColorloop"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsIncreaseBrightness"))
            {
                // The three "Increase" branches are group-only commands with their own keys.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupsIncreaseBrightness");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsIncreaseBrightness"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsIncreaseHue"))
            {
                // Increase hue for a group.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupsIncreaseHue");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsIncreaseHue"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixGroupsIncreaseSatturation"))
            {
                // Increase saturation for a group, again matched with the "Satturation" spelling.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixGroupsIncreaseSatturation");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixGroupsIncreaseSatturation"))}{suffix}".Replace("Groups#", $"{PDRes.GetString("PhillipsHue.Groups")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSceneCall"))
            {
                // Scene names use the "Scenes#" marker, which is swapped for the localized Scenes
                // text, the same way the sensor and group markers are handled.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSceneCall");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSceneCall"))}{suffix}".Replace("Scenes#", $"{PDRes.GetString("PhillipsHue.Scenes")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorZLLPresence_Sensitivity"))
            {
                // "…Sensitivity" and "…SensitivityMax" end differently, so a Max name passes this
                // test and reaches the next branch.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorZLLPresence_Sensitivity");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorZLLPresence_Sensitivity"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorZLLPresence_SensitivityMax"))
            {
                // Maximum sensitivity of a presence sensor.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorZLLPresence_SensitivityMax");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorZLLPresence_SensitivityMax"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorZLLPresence_Presence"))
            {
                // Presence value of a ZLL presence sensor, using the sensor marker replacement.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorZLLPresence_Presence");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorZLLPresence_Presence"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorZLLTemperature_Temperature"))
            {
                // ZLL temperature reading.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorZLLTemperature_Temperature");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorZLLTemperature_Temperature"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorLightLevel_LightLevel"))
            {
                // The three light-level suffixes end "_LightLevel", "_Dark" and "_Daylight", which
                // are all distinct tails.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorLightLevel_LightLevel");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorLightLevel_LightLevel"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorLightLevel_Dark"))
            {
                // Dark flag of the light-level sensor.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorLightLevel_Dark");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorLightLevel_Dark"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorLightLevel_Daylight"))
            {
                // Daylight flag of the light-level sensor. Its tail differs from
                // "SpNameSuffixSensorDaylight_Daylight" further down, so each reaches its own
                // branch.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorLightLevel_Daylight");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorLightLevel_Daylight"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorCLIPOpenClose_Open"))
            {
                // The CLIP branches below cover open/close, presence, temperature, humidity,
                // generic flag and generic status values.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorCLIPOpenClose_Open");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorCLIPOpenClose_Open"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorCLIPPresence_Presence"))
            {
                // CLIP presence value.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorCLIPPresence_Presence");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorCLIPPresence_Presence"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorCLIPTemperature_Temperature"))
            {
                // CLIP temperature value.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorCLIPTemperature_Temperature");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorCLIPTemperature_Temperature"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorCLIPHumidity_Humidity"))
            {
                // CLIP humidity value.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorCLIPHumidity_Humidity");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorCLIPHumidity_Humidity"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorDaylight_Daylight"))
            {
                // Daylight sensor value.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorDaylight_Daylight");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorDaylight_Daylight"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorCLIPGenericFlag_Flag"))
            {
                // CLIP generic flag value.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorCLIPGenericFlag_Flag");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorCLIPGenericFlag_Flag"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            else if (spName.EndsWith("SpNameSuffixSensorCLIPGenericStatus_Status"))
            {
                // CLIP generic status, the last branch. Names matching no suffix leave
                // spinf.DisplayName as the caller set it.
                suffix = PDRes.GetString("PhillipsHue.SpNameSuffixSensorCLIPGenericStatus_Status");
                spinf.DisplayName = $"{spName.Substring(0, spName.LastIndexOf("SpNameSuffixSensorCLIPGenericStatus_Status"))}{suffix}".Replace("Sensors#", $"{PDRes.GetString("PhillipsHue.Sensors")}#");
            }
            // The shared property is updated only when the lookup found one. Because the copy
            // reads spinf.DisplayName rather than a branch result, a non-empty name preset by the
            // caller is also copied when no suffix matched.
            if (sp != null)
            {
                if (!string.IsNullOrEmpty(spinf.DisplayName))
                {
                    // An empty display name is never written, so an existing name on the property
                    // survives.
                    sp.DisplayName = spinf.DisplayName;
                }
            }
        }
    }
}
