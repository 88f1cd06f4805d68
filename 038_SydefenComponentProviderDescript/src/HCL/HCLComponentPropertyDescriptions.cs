/*
 * Declares the property descriptions of the "HCLComponent" type: settings properties (some guarded
 * by integer range validation rules) and a long run of "Sp"-prefixed properties.
 * InitPropertyDescriptions calls the base setup, adds each description with its name and
 * description read from PDRes under an "HCL."-prefixed key, and finishes with SortProperties,
 * which orders only the settings subset. Several Sp properties share a resource key with a
 * settings property and therefore display the same text. The type and property strings must match
 * the keys HCLPropertyEditorInfos uses to attach editors.
 */
using Sydefen.Resources.PropertyGroup;
using System;

namespace Sydefen.ComponentProvider.Descriptions.HCL
{
    public class HCLComponentPropertyDescriptions : Descriptions.ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // The base setup runs before any HCL-specific description is added.
            base.InitPropertyDescriptions();
           
            // AutoStart and DriverOnOff are registered first here but are passed last in
            // SortProperties.
            AddPropertyDescription("HCLComponent", "AutoStart", PDRes.GetPropertyName("HCL.AutoStart"), PDRes.GetPropertyDescription("HCL.AutoStart"), 0);
            AddPropertyDescription("HCLComponent", "DriverOnOff", PDRes.GetPropertyName("HCL.DriverOnOff"), PDRes.GetPropertyDescription("HCL.DriverOnOff"), 0);
                                    
            AddPropertyDescription("HCLComponent", "Type", PDRes.GetPropertyName("HCL.Type"), PDRes.GetPropertyDescription("HCL.Type"), 0);
            // KonstantLichtRegelung and ExterneKonstantLichtRegelung are separate properties with
            // separate resource keys. Only the first gets an Sp counterpart,
            // SpKonstantLichtRegelung, further down.
            AddPropertyDescription("HCLComponent", "KonstantLichtRegelung", PDRes.GetPropertyName("HCL.KonstantLichtRegelung"), PDRes.GetPropertyDescription("HCL.KonstantLichtRegelung"), 0);
            AddPropertyDescription("HCLComponent", "ExterneKonstantLichtRegelung", PDRes.GetPropertyName("HCL.ExterneKonstantLichtRegelung"), PDRes.GetPropertyDescription("HCL.ExterneKonstantLichtRegelung"), 0);

            // LuxCorrection carries no validation rule here. Its editor is
            // EditorDescriptorRangeCorrectionFactor, registered in HCLPropertyEditorInfos.
            AddPropertyDescription("HCLComponent", "LuxCorrection", PDRes.GetPropertyName("HCL.LuxCorrection"), PDRes.GetPropertyDescription("HCL.LuxCorrection"), 0);
            AddPropertyDescription("HCLComponent", "Lumenpacket", PDRes.GetPropertyName("HCL.Lumenpacket"), PDRes.GetPropertyDescription("HCL.Lumenpacket"), 0);

            // This overload takes a validation rule after the flags argument. MaxFTemp gets
            // integer bounds 1000 and 8000, the same bounds as MinFTemp and HandwertColorTemp.
            AddPropertyDescription("HCLComponent", "MaxFTemp", PDRes.GetPropertyName("HCL.MaxFTemp"), PDRes.GetPropertyDescription("HCL.MaxFTemp"), 0,
                new Definitions.ValidationRules.IntegerRangeValidationRule(1000, 8000));
            // MaxHWert, MinHWert and HandwertBrightness share the bounds 10 and 100. Each rule
            // shown checks one property against fixed bounds only, so changing a range means
            // updating every property that shares it.
            AddPropertyDescription("HCLComponent", "MaxHWert", PDRes.GetPropertyName("HCL.MaxHWert"), PDRes.GetPropertyDescription("HCL.MaxHWert"), 0,
                new Definitions.ValidationRules.IntegerRangeValidationRule(10, 100));
            AddPropertyDescription("HCLComponent", "MinFTemp", PDRes.GetPropertyName("HCL.MinFTemp"), PDRes.GetPropertyDescription("HCL.MinFTemp"), 0,
                new Definitions.ValidationRules.IntegerRangeValidationRule(1000, 8000));
            AddPropertyDescription("HCLComponent", "MinHWert", PDRes.GetPropertyName("HCL.MinHWert"), PDRes.GetPropertyDescription("HCL.MinHWert"), 0,
                new Definitions.ValidationRules.IntegerRangeValidationRule(10, 100));

            // ModeConfig has no rule here. It is edited through EditorDescriptorMode and is passed
            // first in SortProperties.
            AddPropertyDescription("HCLComponent", "ModeConfig", PDRes.GetPropertyName("HCL.ModeConfig"), PDRes.GetPropertyDescription("HCL.ModeConfig"), 0);
            // The name "UpdateIntervall" appears in the property key, the resource key and the
            // sort call, so a rename must change all three. The rule limits it to integers between
            // 1 and 600.
            AddPropertyDescription("HCLComponent", "UpdateIntervall", PDRes.GetPropertyName("HCL.UpdateIntervall"), PDRes.GetPropertyDescription("HCL.UpdateIntervall"), 0,
                new Definitions.ValidationRules.IntegerRangeValidationRule(1, 600));
            // PauseMode gets EditorDescriptorPauseMode in HCLPropertyEditorInfos.
            AddPropertyDescription("HCLComponent", "PauseMode", PDRes.GetPropertyName("HCL.PauseMode"), PDRes.GetPropertyDescription("HCL.PauseMode"), 0);
            AddPropertyDescription("HCLComponent", "HandwertColorTemp", PDRes.GetPropertyName("HCL.HandwertColorTemp"), PDRes.GetPropertyDescription("HCL.HandwertColorTemp"), 0,
                new Definitions.ValidationRules.IntegerRangeValidationRule(1000, 8000));
            AddPropertyDescription("HCLComponent", "HandwertBrightness", PDRes.GetPropertyName("HCL.HandwertBrightness"), PDRes.GetPropertyDescription("HCL.HandwertBrightness"), 0,
                new Definitions.ValidationRules.IntegerRangeValidationRule(10, 100));
            // UsePresence is the settings form. SpUsePresence below reuses the same
            // "HCL.UsePresence" resource key.
            AddPropertyDescription("HCLComponent", "UsePresence", PDRes.GetPropertyName("HCL.UsePresence"), PDRes.GetPropertyDescription("HCL.UsePresence"), 0);
            // HysteresisUpperThreshold is registered without a range rule, unlike the temperature
            // and H-value settings above.
            AddPropertyDescription("HCLComponent", "HysteresisUpperThreshold", PDRes.GetPropertyName("HCL.HysteresisUpperThreshold"), PDRes.GetPropertyDescription("HCL.HysteresisUpperThreshold"), 0);

            // The property key is "Debug" while the resource key is "HCL.SPDebug". Property names
            // and resource keys differ in several places here, so a search for either string alone
            // can miss one.
            AddPropertyDescription("HCLComponent", "Debug", PDRes.GetPropertyName("HCL.SPDebug"), PDRes.GetPropertyDescription("HCL.SPDebug"), 0);
            AddPropertyDescription("HCLComponent", "SpDriverOnOff", PDRes.GetPropertyName("HCL.SPDriverOnOff"), PDRes.GetPropertyDescription("HCL.SPDriverOnOff"), 0);
            // From here on, most Sp properties read a resource key without the "Sp" part, for
            // example SpEndless uses "HCL.Endless".
            AddPropertyDescription("HCLComponent", "SpEndless", PDRes.GetPropertyName("HCL.Endless"), PDRes.GetPropertyDescription("HCL.Endless"), 0);
            // SpType and SpKonstantLichtRegelung share resource keys with Type and
            // KonstantLichtRegelung. Only the settings properties get editors in
            // HCLPropertyEditorInfos.
            AddPropertyDescription("HCLComponent", "SpType", PDRes.GetPropertyName("HCL.Type"), PDRes.GetPropertyDescription("HCL.Type"), 0);
            AddPropertyDescription("HCLComponent", "SpKonstantLichtRegelung", PDRes.GetPropertyName("HCL.KonstantLichtRegelung"), PDRes.GetPropertyDescription("HCL.KonstantLichtRegelung"), 0);
            AddPropertyDescription("HCLComponent", "SpMeassuredLight", PDRes.GetPropertyName("HCL.MeassuredLight"), PDRes.GetPropertyDescription("HCL.MeassuredLight"), 0);
            AddPropertyDescription("HCLComponent", "SpCurrentState", PDRes.GetPropertyName("HCL.CurrentState"), PDRes.GetPropertyDescription("HCL.CurrentState"), 0);
            // SpStart, SpStop, SpPause and SpReset each read their own resource key.
            AddPropertyDescription("HCLComponent", "SpStart", PDRes.GetPropertyName("HCL.Start"), PDRes.GetPropertyDescription("HCL.Start"), 0);
            AddPropertyDescription("HCLComponent", "SpStop", PDRes.GetPropertyName("HCL.Stop"), PDRes.GetPropertyDescription("HCL.Stop"), 0);
            AddPropertyDescription("HCLComponent", "SpPause", PDRes.GetPropertyName("HCL.Pause"), PDRes.GetPropertyDescription("HCL.Pause"), 0);
            AddPropertyDescription("HCLComponent", "SpReset", PDRes.GetPropertyName("HCL.Reset"), PDRes.GetPropertyDescription("HCL.Reset"), 0);
            AddPropertyDescription("HCLComponent", "SpHandwert", PDRes.GetPropertyName("HCL.Handwert"), PDRes.GetPropertyDescription("HCL.Handwert"), 0);
            AddPropertyDescription("HCLComponent", "SpIsInActiveRange", PDRes.GetPropertyName("HCL.IsInActiveRange"), PDRes.GetPropertyDescription("HCL.IsInActiveRange"), 0);
            AddPropertyDescription("HCLComponent", "SpUsePresence", PDRes.GetPropertyName("HCL.UsePresence"), PDRes.GetPropertyDescription("HCL.UsePresence"), 0);
            AddPropertyDescription("HCLComponent", "SpPresence", PDRes.GetPropertyName("HCL.Presence"), PDRes.GetPropertyDescription("HCL.Presence"), 0);
            // ExternalConstantLightRegulatorTargetValue has no Sp prefix, sits among the Sp
            // properties and is not passed to SortProperties.
            AddPropertyDescription("HCLComponent", "ExternalConstantLightRegulatorTargetValue", PDRes.GetPropertyName("HCL.ExternalConstantLightRegulatorTargetValue"), PDRes.GetPropertyDescription("HCL.ExternalConstantLightRegulatorTargetValue"), 0);
            AddPropertyDescription("HCLComponent", "SpCurrentPosition", PDRes.GetPropertyName("HCL.CurrentPosition"), PDRes.GetPropertyDescription("HCL.CurrentPosition"), 0);
            // SpCurrentActiveTime and SpCurrentPeriod use shortened resource keys,
            // "HCL.ActiveTime" and "HCL.Period", rather than their property names.
            AddPropertyDescription("HCLComponent", "SpCurrentActiveTime", PDRes.GetPropertyName("HCL.ActiveTime"), PDRes.GetPropertyDescription("HCL.ActiveTime"), 0);
            AddPropertyDescription("HCLComponent", "SpCurrentPeriod", PDRes.GetPropertyName("HCL.Period"), PDRes.GetPropertyDescription("HCL.Period"), 0);

            // Unlike most Sp properties, these five keep "Sp" in their resource keys.
            AddPropertyDescription("HCLComponent", "SpColorTemperature", PDRes.GetPropertyName("HCL.SpColorTemperature"), PDRes.GetPropertyDescription("HCL.SpColorTemperature"), 0);
            AddPropertyDescription("HCLComponent", "SpBrightness", PDRes.GetPropertyName("HCL.SpBrightness"), PDRes.GetPropertyDescription("HCL.SpBrightness"), 0);
            // SpBrightness255 is the exception in this group: its key is "HCL.Brightness255",
            // without "Sp".
            AddPropertyDescription("HCLComponent", "SpBrightness255", PDRes.GetPropertyName("HCL.Brightness255"), PDRes.GetPropertyDescription("HCL.Brightness255"), 0);
            AddPropertyDescription("HCLComponent", "SpBrightnessCompensated", PDRes.GetPropertyName("HCL.SpBrightnessCompensated"), PDRes.GetPropertyDescription("HCL.SpBrightnessCompensated"), 0);
            AddPropertyDescription("HCLComponent", "SpBrightnessCalculated", PDRes.GetPropertyName("HCL.SpBrightnessCalculated"), PDRes.GetPropertyDescription("HCL.SpBrightnessCalculated"), 0);
            AddPropertyDescription("HCLComponent", "SpBrightnessRegulated", PDRes.GetPropertyName("HCL.SpBrightnessRegulated"), PDRes.GetPropertyDescription("HCL.SpBrightnessRegulated"), 0);

            // There are four dim values, one for each combination of Lower or Higher with DaliLog
            // or Linear, and each has its own resource key.
            AddPropertyDescription("HCLComponent", "SpDimmValueLowerDaliLog", PDRes.GetPropertyName("HCL.DimmValueLowerDaliLog"), PDRes.GetPropertyDescription("HCL.DimmValueLowerDaliLog"), 0);
            AddPropertyDescription("HCLComponent", "SpDimmValueHigherDaliLog", PDRes.GetPropertyName("HCL.DimmValueHigherDaliLog"), PDRes.GetPropertyDescription("HCL.DimmValueHigherDaliLog"), 0);
            AddPropertyDescription("HCLComponent", "SpDimmValueLowerLinear", PDRes.GetPropertyName("HCL.DimmValueLowerLinear"), PDRes.GetPropertyDescription("HCL.DimmValueLowerLinear"), 0);
            AddPropertyDescription("HCLComponent", "SpDimmValueHigherLinear", PDRes.GetPropertyName("HCL.DimmValueHigherLinear"), PDRes.GetPropertyDescription("HCL.DimmValueHigherLinear"), 0);

            // The same four combinations with a "255" suffix, again each with its own key.
            AddPropertyDescription("HCLComponent", "SpDimmValueLowerDaliLog255", PDRes.GetPropertyName("HCL.DimmValueLowerDaliLog255"), PDRes.GetPropertyDescription("HCL.DimmValueLowerDaliLog255"), 0);
            AddPropertyDescription("HCLComponent", "SpDimmValueHigherDaliLog255", PDRes.GetPropertyName("HCL.DimmValueHigherDaliLog255"), PDRes.GetPropertyDescription("HCL.DimmValueHigherDaliLog255"), 0);
            AddPropertyDescription("HCLComponent", "SpDimmValueLowerLinear255", PDRes.GetPropertyName("HCL.DimmValueLowerLinear255"), PDRes.GetPropertyDescription("HCL.DimmValueLowerLinear255"), 0);
            AddPropertyDescription("HCLComponent", "SpDimmValueHigherLinear255", PDRes.GetPropertyName("HCL.DimmValueHigherLinear255"), PDRes.GetPropertyDescription("HCL.DimmValueHigherLinear255"), 0);

            // SpHandwertColorTemp and SpHandwertBrightness share resource keys with
            // HandwertColorTemp and HandwertBrightness. They are registered without the range
            // rules those two carry.
            AddPropertyDescription("HCLComponent", "SpHandwertColorTemp", PDRes.GetPropertyName("HCL.HandwertColorTemp"), PDRes.GetPropertyDescription("HCL.HandwertColorTemp"), 0);
            AddPropertyDescription("HCLComponent", "SpHandwertBrightness", PDRes.GetPropertyName("HCL.HandwertBrightness"), PDRes.GetPropertyDescription("HCL.HandwertBrightness"), 0);
            // HandwertBrightness255 has no Sp prefix, although it is grouped with the Sp Handwert
            // properties.
            AddPropertyDescription("HCLComponent", "HandwertBrightness255", PDRes.GetPropertyName("HCL.HandwertBrightness255"), PDRes.GetPropertyDescription("HCL.HandwertBrightness255"), 0);
            // SpLuxCorrection reuses the "HCL.LuxCorrection" key of the settings property.
            AddPropertyDescription("HCLComponent", "SpLuxCorrection", PDRes.GetPropertyName("HCL.LuxCorrection"), PDRes.GetPropertyDescription("HCL.LuxCorrection"), 0);

            // Mode24hStartTime and Mode24hEndTime carry no validation rule and are not passed to
            // SortProperties.
            AddPropertyDescription("HCLComponent", "Mode24hStartTime", PDRes.GetPropertyName("HCL.Mode24hStartTime"), PDRes.GetPropertyDescription("HCL.Mode24hStartTime"), 0);
            AddPropertyDescription("HCLComponent", "Mode24hEndTime", PDRes.GetPropertyName("HCL.Mode24hEndTime"), PDRes.GetPropertyDescription("HCL.Mode24hEndTime"), 0);

            // Called only after every description has been added, so all eighteen names it orders
            // already exist.
            SortProperties();
        }

        private void SortProperties()
        {
            // AddBasicProperties runs before the eighteen HCL settings names that follow.
            AddBasicProperties();
            // This order differs from the registration order. ModeConfig comes first, the Min and
            // Max color temperatures come before the H-values, and AutoStart and DriverOnOff come
            // last.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ModeConfig");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxFTemp");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MinFTemp");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxHWert");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MinHWert");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HandwertColorTemp");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HandwertBrightness");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Type");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateIntervall");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PauseMode");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "KonstantLichtRegelung");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ExterneKonstantLichtRegelung");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Lumenpacket");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LuxCorrection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UsePresence");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HysteresisUpperThreshold");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoStart");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
