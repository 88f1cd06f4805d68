/*
 * Registers the property descriptions of HusqvarnaComponent and places its settings. After the
 * base registration it adds each property with a display name and description looked up through
 * PDRes, attaching a 10..600 range rule to UpdateInterval. It then calls SortProperties, which
 * calls AddBasicProperties and places Connection, Channels, CyclicUpdate, UpdateInterval and
 * DriverOnOff in the settings category. Channels and Connection match the keys used by
 * HusqvarnaPropertyEditorInfos.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Husqvarna
{
    public class HusqvarnaComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels is the only entry flagged PROPERTY_MULTI_COUNT_UNLIMITED.
            AddPropertyDescription("HusqvarnaComponent", "Channels", PDRes.GetPropertyName("Husqvarna.Channels"), PDRes.GetPropertyDescription("Husqvarna.Channels"),
                                   (int)SydefenFlags.PROPERTY_MULTI_COUNT_UNLIMITED);
            // The display name comes from the Husqvarna.Connection key but the description comes
            // from the Connection.Connection key, so editing a Husqvarna description resource does
            // not change this text.
            AddPropertyDescription("HusqvarnaComponent", "Connection", PDRes.GetPropertyName("Husqvarna.Connection"), PDRes.GetPropertyDescription("Connection.Connection"), 0);
            AddPropertyDescription("HusqvarnaComponent", "UpdateInterval", PDRes.GetPropertyName("Husqvarna.UpdateInterval"), PDRes.GetPropertyDescription("Husqvarna.UpdateInterval"), 0, new IntegerRangeValidationRule(10, 600));
            AddPropertyDescription("HusqvarnaComponent", "CyclicUpdate", PDRes.GetPropertyName("Husqvarna.CyclicUpdate"), PDRes.GetPropertyDescription("Husqvarna.CyclicUpdate"), 0);
            AddPropertyDescription("HusqvarnaComponent", "DriverOnOff", PDRes.GetPropertyName("Husqvarna.DriverOnOff"), PDRes.GetPropertyDescription("Husqvarna.DriverOnOff"), 0);

            //Component Properties
            AddPropertyDescription("HusqvarnaComponent", "SpDriverOnOff", PDRes.GetPropertyName("Husqvarna.DriverOnOff"), PDRes.GetPropertyDescription("Husqvarna.DriverOnOff"), 0);
            AddPropertyDescription("HusqvarnaComponent", "Debug", PDRes.GetPropertyName("Husqvarna.Debug"), PDRes.GetPropertyDescription("Husqvarna.Debug"), 0);
            AddPropertyDescription("HusqvarnaComponent", "DebugVerbose", PDRes.GetPropertyName("Husqvarna.DebugVerbose"), PDRes.GetPropertyDescription("Husqvarna.DebugVerbose"), 0);
            AddPropertyDescription("HusqvarnaComponent", "Update", PDRes.GetPropertyName("Husqvarna.Update"), PDRes.GetPropertyDescription("Husqvarna.Update"), 0);
            // SPUpdateInterval and SPCyclicUpdate reuse the resource keys of UpdateInterval and
            // CyclicUpdate, as SpDriverOnOff does for DriverOnOff, so each pair shows identical
            // texts. SPUpdateInterval gets no range rule.
            AddPropertyDescription("HusqvarnaComponent", "SPUpdateInterval", PDRes.GetPropertyName("Husqvarna.UpdateInterval"), PDRes.GetPropertyDescription("Husqvarna.UpdateInterval"), 0);
            AddPropertyDescription("HusqvarnaComponent", "SPCyclicUpdate", PDRes.GetPropertyName("Husqvarna.CyclicUpdate"), PDRes.GetPropertyDescription("Husqvarna.CyclicUpdate"), 0);

            SortProperties();
        }

        /// <summary>
        /// Only the five settings below are placed; Debug, DebugVerbose, Update and the Sp and SP
        /// entries are not passed to AddToSortOrder.
        /// </summary>
        private void SortProperties()
        {

            AddBasicProperties();

            //Settings
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            // CyclicUpdate is placed before UpdateInterval, the reverse of their registration
            // order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdate");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");

        }


    }
}
