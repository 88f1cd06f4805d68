/*
 * Fills the inherited property-description table for the component type "DaikinComponent". Each
 * AddPropertyDescription call binds one property name to a display name and a description read
 * from PDRes, plus an optional validation rule. InitPropertyDescriptions runs the base setup
 * first, adds every Daikin entry, and only then calls SortProperties. SortProperties appends the
 * shared basic properties and places three settings in the settings category. Besides the
 * configuration values, the entries cover connection state, power, mode, target values, fan rate
 * and fan direction, each with its own resource key.
 */
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.Daikin
{
    /// <summary>
    /// Holds no fields of its own; everything it registers is written into the
    /// ComponentTypePropertyDescriptions base through AddPropertyDescription and AddToSortOrder.
    /// </summary>
    public class DaikinComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Every entry passes "DaikinComponent" as the type name, and its name and description keys
        /// follow the pattern "Daikin." plus the property name. All entries here pass 0 as the
        /// fifth argument and null as the last. StatusCheckInterval is the only entry with a
        /// validation rule, an IntegerRangeValidationRule bounded by 1 and 60. Sp_DriverOnOff
        /// reuses the Daikin.DriverOnOff keys, so it shows the same label and description as
        /// DriverOnOff.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Keeps the inherited registrations in place before the Daikin entries; without this
            // call the override would add only the entries below.
            base.InitPropertyDescriptions();
            #region main

            ////// description for property DriverOnOff
            AddPropertyDescription("DaikinComponent", "DriverOnOff", PDRes.GetPropertyName("Daikin.DriverOnOff"),
                PDRes.GetPropertyDescription("Daikin.DriverOnOff"), 0, null, null);

            ////// description for property IpAddress
            AddPropertyDescription("DaikinComponent", "IpAddress", PDRes.GetPropertyName("Daikin.IpAddress"),
                PDRes.GetPropertyDescription("Daikin.IpAddress"), 0, null ,  null);
            
            ////// description for property StatusCheckInterval
            AddPropertyDescription("DaikinComponent", "StatusCheckInterval", PDRes.GetPropertyName("Daikin.StatusCheckInterval"),
                PDRes.GetPropertyDescription("Daikin.StatusCheckInterval"), 0, new IntegerRangeValidationRule(1,60) ,  null);

            ////// description for property Debug
            AddPropertyDescription("DaikinComponent", "Debug", PDRes.GetPropertyName("Daikin.Debug"),
                PDRes.GetPropertyDescription("Daikin.Debug"), 0, null, null);

            ////// description for property DebugVerbose
            AddPropertyDescription("DaikinComponent", "DebugVerbose", PDRes.GetPropertyName("Daikin.DebugVerbose"),
                PDRes.GetPropertyDescription("Daikin.DebugVerbose"), 0, null, null);
            
            ////// description for property Sp_DriverOnOff
            AddPropertyDescription("DaikinComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Daikin.DriverOnOff"),
                PDRes.GetPropertyDescription("Daikin.DriverOnOff"), 0, null, null);

            // ConnectionState and the entries after it have no marker comment but follow the same
            // pattern, with no validation rule.
            AddPropertyDescription("DaikinComponent", "ConnectionState", PDRes.GetPropertyName("Daikin.ConnectionState"),
                PDRes.GetPropertyDescription("Daikin.ConnectionState"), 0, null, null);

            AddPropertyDescription("DaikinComponent", "Power", PDRes.GetPropertyName("Daikin.Power"),
                PDRes.GetPropertyDescription("Daikin.Power"), 0, null, null);
            
            // Mode is registered together with ModeDehum, ModeCold, ModeHot, ModeFan and the
            // ModeAuto0, ModeAuto1 and ModeAuto7 entries, each under its own resource key; the
            // digits are part of both the property names and the keys.
            AddPropertyDescription("DaikinComponent", "Mode", PDRes.GetPropertyName("Daikin.Mode"),
                PDRes.GetPropertyDescription("Daikin.Mode"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "ModeDehum", PDRes.GetPropertyName("Daikin.ModeDehum"),
                PDRes.GetPropertyDescription("Daikin.ModeDehum"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "ModeCold", PDRes.GetPropertyName("Daikin.ModeCold"),
                PDRes.GetPropertyDescription("Daikin.ModeCold"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "ModeHot", PDRes.GetPropertyName("Daikin.ModeHot"),
                PDRes.GetPropertyDescription("Daikin.ModeHot"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "ModeFan", PDRes.GetPropertyName("Daikin.ModeFan"),
                PDRes.GetPropertyDescription("Daikin.ModeFan"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "ModeAuto0", PDRes.GetPropertyName("Daikin.ModeAuto0"),
                PDRes.GetPropertyDescription("Daikin.ModeAuto0"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "ModeAuto1", PDRes.GetPropertyName("Daikin.ModeAuto1"),
                PDRes.GetPropertyDescription("Daikin.ModeAuto1"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "ModeAuto7", PDRes.GetPropertyName("Daikin.ModeAuto7"),
                PDRes.GetPropertyDescription("Daikin.ModeAuto7"), 0, null, null);
            
            // TargetTemperature and TargetHumidity get no range rule here, so this description
            // imposes no limit on their values.
            AddPropertyDescription("DaikinComponent", "TargetTemperature", PDRes.GetPropertyName("Daikin.TargetTemperature"),
                PDRes.GetPropertyDescription("Daikin.TargetTemperature"), 0, null, null);

            AddPropertyDescription("DaikinComponent", "TargetHumidity", PDRes.GetPropertyName("Daikin.TargetHumidity"),
                PDRes.GetPropertyDescription("Daikin.TargetHumidity"), 0, null, null);

            // FanRate is followed by FanRateAuto, FanRateSilence and FanRate3 to FanRate7, each
            // looking up its label under a "Daikin." key with the same name.
            AddPropertyDescription("DaikinComponent", "FanRate", PDRes.GetPropertyName("Daikin.FanRate"),
                PDRes.GetPropertyDescription("Daikin.FanRate"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanRateAuto", PDRes.GetPropertyName("Daikin.FanRateAuto"),
                PDRes.GetPropertyDescription("Daikin.FanRateAuto"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanRateSilence", PDRes.GetPropertyName("Daikin.FanRateSilence"),
                PDRes.GetPropertyDescription("Daikin.FanRateSilence"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanRate3", PDRes.GetPropertyName("Daikin.FanRate3"),
                PDRes.GetPropertyDescription("Daikin.FanRate3"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanRate4", PDRes.GetPropertyName("Daikin.FanRate4"),
                PDRes.GetPropertyDescription("Daikin.FanRate4"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanRate5", PDRes.GetPropertyName("Daikin.FanRate5"),
                PDRes.GetPropertyDescription("Daikin.FanRate5"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanRate6", PDRes.GetPropertyName("Daikin.FanRate6"),
                PDRes.GetPropertyDescription("Daikin.FanRate6"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanRate7", PDRes.GetPropertyName("Daikin.FanRate7"),
                PDRes.GetPropertyDescription("Daikin.FanRate7"), 0, null, null);
            
            // FanDirection comes with four companion entries, Stopped, Vertical, Horizontal and
            // Both, registered the same way.
            AddPropertyDescription("DaikinComponent", "FanDirection", PDRes.GetPropertyName("Daikin.FanDirection"),
                PDRes.GetPropertyDescription("Daikin.FanDirection"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanDirectionStopped", PDRes.GetPropertyName("Daikin.FanDirectionStopped"),
                PDRes.GetPropertyDescription("Daikin.FanDirectionStopped"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanDirectionVertical", PDRes.GetPropertyName("Daikin.FanDirectionVertical"),
                PDRes.GetPropertyDescription("Daikin.FanDirectionVertical"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanDirectionHorizontal", PDRes.GetPropertyName("Daikin.FanDirectionHorizontal"),
                PDRes.GetPropertyDescription("Daikin.FanDirectionHorizontal"), 0, null, null);
            
            AddPropertyDescription("DaikinComponent", "FanDirectionBoth", PDRes.GetPropertyName("Daikin.FanDirectionBoth"),
                PDRes.GetPropertyDescription("Daikin.FanDirectionBoth"), 0, null, null);

            #endregion main
            // Called last, after every entry above has been added.
            SortProperties();
        }

        /// <summary>
        /// Builds the property order: the shared basic properties first, then three Daikin settings
        /// in the settings category. Properties not named here, such as Debug, DebugVerbose or the
        /// mode and fan entries, get no settings position from this method.
        /// </summary>
        private void SortProperties()
        {
            // Adds the inherited basic properties before any Daikin-specific setting.
            AddBasicProperties();
            // The settings sequence is IpAddress, StatusCheckInterval, DriverOnOff; each string is
            // the property name exactly as registered above.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IpAddress");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StatusCheckInterval");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

    }
}
