/*
 * Describes the properties of "MaximumMonitorComponent". Each property gets a display name and
 * description from PDRes, keyed as "MaximumMonitorComponent." plus the exact property name. Two
 * properties also carry PropertyTypes flags. SortProperties runs after all 26 descriptions are
 * registered, but it places only OutputLineChannels and DevicesParameters in the settings
 * category. These are the same two properties that MaximumMonitorPropertyEditorInfos registers
 * custom editors for.
 */
using Sydefen.Definitions;
using Sydefen.Editors.PropertyGroup;
using Sydefen.Resources.MaximumMonitor;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.MaximumMonitor
{
    public class MaximumMonitorComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // OutputLineChannels gets the same flag pair as the channel lists of the other
            // components: PropertyCanBeShared OR ListOrderInsertInFrontIsPossible.
            AddPropertyDescription("MaximumMonitorComponent", @"OutputLineChannels", PDRes.GetPropertyName("MaximumMonitorComponent.OutputLineChannels"), PDRes.GetPropertyDescription("MaximumMonitorComponent.OutputLineChannels"), (int)PropertyTypes.PropertyCanBeShared | (int)PropertyTypes.ListOrderInsertInFrontIsPossible);
            // DevicesParameters is the only property in this class marked ToInnerDllModel, and
            // that flag is passed on its own, not OR-ed with any other.
            AddPropertyDescription("MaximumMonitorComponent", @"DevicesParameters", PDRes.GetPropertyName("MaximumMonitorComponent.DevicesParameters"), PDRes.GetPropertyDescription("MaximumMonitorComponent.DevicesParameters"), (int)PropertyTypes.ToInnerDllModel);
            // Unlike the IRTrans and OpcDaClient descriptions, the resource keys here use the full
            // component type name as prefix. The property name string and the key suffix are kept
            // identical in every call.
            AddPropertyDescription("MaximumMonitorComponent", @"Zaehlereingang", PDRes.GetPropertyName("MaximumMonitorComponent.Zaehlereingang"), PDRes.GetPropertyDescription("MaximumMonitorComponent.Zaehlereingang"));
            AddPropertyDescription("MaximumMonitorComponent", @"Notbetrieb", PDRes.GetPropertyName("MaximumMonitorComponent.Notbetrieb"), PDRes.GetPropertyDescription("MaximumMonitorComponent.Notbetrieb"));
            AddPropertyDescription("MaximumMonitorComponent", @"Maximumvorwarnkontakt", PDRes.GetPropertyName("MaximumMonitorComponent.Maximumvorwarnkontakt"), PDRes.GetPropertyDescription("MaximumMonitorComponent.Maximumvorwarnkontakt"));
            AddPropertyDescription("MaximumMonitorComponent", @"Nachrichtenausgang", PDRes.GetPropertyName("MaximumMonitorComponent.Nachrichtenausgang"), PDRes.GetPropertyDescription("MaximumMonitorComponent.Nachrichtenausgang"));
            AddPropertyDescription("MaximumMonitorComponent", @"Lifecheck", PDRes.GetPropertyName("MaximumMonitorComponent.Lifecheck"), PDRes.GetPropertyDescription("MaximumMonitorComponent.Lifecheck"));

            // Each of these five properties is registered with name and description only, with no
            // PropertyTypes flags and no sort-order entry.
            AddPropertyDescription("MaximumMonitorComponent", @"MomLeistung", PDRes.GetPropertyName("MaximumMonitorComponent.MomLeistung"), PDRes.GetPropertyDescription("MaximumMonitorComponent.MomLeistung"));
            AddPropertyDescription("MaximumMonitorComponent", @"VerLeistung", PDRes.GetPropertyName("MaximumMonitorComponent.VerLeistung"), PDRes.GetPropertyDescription("MaximumMonitorComponent.VerLeistung"));
            AddPropertyDescription("MaximumMonitorComponent", @"TrendLeistung", PDRes.GetPropertyName("MaximumMonitorComponent.TrendLeistung"), PDRes.GetPropertyDescription("MaximumMonitorComponent.TrendLeistung"));
            AddPropertyDescription("MaximumMonitorComponent", @"PeriodenLeistung", PDRes.GetPropertyName("MaximumMonitorComponent.PeriodenLeistung"), PDRes.GetPropertyDescription("MaximumMonitorComponent.PeriodenLeistung"));
            AddPropertyDescription("MaximumMonitorComponent", @"MaxWaechter", PDRes.GetPropertyName("MaximumMonitorComponent.MaxWaechter"), PDRes.GetPropertyDescription("MaximumMonitorComponent.MaxWaechter"));

            // The Max2 to Max4 properties follow one naming pattern. A new level would need a
            // matching resource key built the same way.
            AddPropertyDescription("MaximumMonitorComponent", @"Max2Sollwertumschaltung", PDRes.GetPropertyName("MaximumMonitorComponent.Max2Sollwertumschaltung"), PDRes.GetPropertyDescription("MaximumMonitorComponent.Max2Sollwertumschaltung"));
            AddPropertyDescription("MaximumMonitorComponent", @"Max3Sollwertumschaltung", PDRes.GetPropertyName("MaximumMonitorComponent.Max3Sollwertumschaltung"), PDRes.GetPropertyDescription("MaximumMonitorComponent.Max3Sollwertumschaltung"));
            AddPropertyDescription("MaximumMonitorComponent", @"Max4Sollwertumschaltung", PDRes.GetPropertyName("MaximumMonitorComponent.Max4Sollwertumschaltung"), PDRes.GetPropertyDescription("MaximumMonitorComponent.Max4Sollwertumschaltung"));

            AddPropertyDescription("MaximumMonitorComponent", @"Synchronimpulse", PDRes.GetPropertyName("MaximumMonitorComponent.Synchronimpulse"), PDRes.GetPropertyDescription("MaximumMonitorComponent.Synchronimpulse"));
            AddPropertyDescription("MaximumMonitorComponent", @"KumulierteLeistung", PDRes.GetPropertyName("MaximumMonitorComponent.KumulierteLeistung"), PDRes.GetPropertyDescription("MaximumMonitorComponent.KumulierteLeistung"));

            // The SP-prefixed properties are described like the others but get no sort-order
            // entry.
            AddPropertyDescription("MaximumMonitorComponent", @"SPInSettingsByEmail", PDRes.GetPropertyName("MaximumMonitorComponent.SPInSettingsByEmail"), PDRes.GetPropertyDescription("MaximumMonitorComponent.SPInSettingsByEmail"));
            AddPropertyDescription("MaximumMonitorComponent", @"SPOutSettingsByEmailApplied", PDRes.GetPropertyName("MaximumMonitorComponent.SPOutSettingsByEmailApplied"), PDRes.GetPropertyDescription("MaximumMonitorComponent.SPOutSettingsByEmailApplied"));
            // Property name and resource key both use the spelling SPOutOuputLinesByEmailApplied.
            // Keep the two identical so the lookup addresses the entry for this property.
            AddPropertyDescription("MaximumMonitorComponent", @"SPOutOuputLinesByEmailApplied", PDRes.GetPropertyName("MaximumMonitorComponent.SPOutOuputLinesByEmailApplied"), PDRes.GetPropertyDescription("MaximumMonitorComponent.SPOutOuputLinesByEmailApplied"));
            AddPropertyDescription("MaximumMonitorComponent", @"SPInOutSetMax1Value", PDRes.GetPropertyName("MaximumMonitorComponent.SPInOutSetMax1Value"), PDRes.GetPropertyDescription("MaximumMonitorComponent.SPInOutSetMax1Value"));
            AddPropertyDescription("MaximumMonitorComponent", @"SPInOutSetMax2Value", PDRes.GetPropertyName("MaximumMonitorComponent.SPInOutSetMax2Value"), PDRes.GetPropertyDescription("MaximumMonitorComponent.SPInOutSetMax2Value"));
            AddPropertyDescription("MaximumMonitorComponent", @"SPInOutSetMax3Value", PDRes.GetPropertyName("MaximumMonitorComponent.SPInOutSetMax3Value"), PDRes.GetPropertyDescription("MaximumMonitorComponent.SPInOutSetMax3Value"));
            AddPropertyDescription("MaximumMonitorComponent", @"SPInOutSetMax4Value", PDRes.GetPropertyName("MaximumMonitorComponent.SPInOutSetMax4Value"), PDRes.GetPropertyDescription("MaximumMonitorComponent.SPInOutSetMax4Value"));
            AddPropertyDescription("MaximumMonitorComponent", @"SPInOutSetHysterese", PDRes.GetPropertyName("MaximumMonitorComponent.SPInOutSetHysterese"), PDRes.GetPropertyDescription("MaximumMonitorComponent.SPInOutSetHysterese"));
            AddPropertyDescription("MaximumMonitorComponent", @"SPInOutSetCalculationInterval", PDRes.GetPropertyName("MaximumMonitorComponent.SPInOutSetCalculationInterval"), PDRes.GetPropertyDescription("MaximumMonitorComponent.SPInOutSetCalculationInterval"));

            // The sort order is built only after every description has been added.
            SortProperties();
        }

        private void SortProperties()
        {
            // Only two settings entries are appended after the basic properties. The 24 other
            // described properties get no settings sort-order entry here.
            AddBasicProperties();

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OutputLineChannels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DevicesParameters");

        }
    }
}
