/*
 * Registers the property descriptions of WallbeComponent and places its settings. After the base
 * registration it adds Channels, Connetion, UpdateInterval with a 10..600 range rule, DriverOnOff
 * and three further entries, all with "Wallbe." resource keys. It then calls SortProperties to add
 * the basic properties and place four settings.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Wallbe
{
    public class WallbeComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels is the only entry flagged PROPERTY_MULTI_COUNT_UNLIMITED.
            AddPropertyDescription("WallbeComponent", "Channels", PDRes.GetPropertyName("Wallbe.Channels"), PDRes.GetPropertyDescription("Wallbe.Channels"),
                                   (int)SydefenFlags.PROPERTY_MULTI_COUNT_UNLIMITED);
            // The property name and resource key are both spelled Connetion, and AddToSortOrder
            // below uses the same spelling; any lookup must match it.
            AddPropertyDescription("WallbeComponent", "Connetion", PDRes.GetPropertyName("Wallbe.Connetion"), PDRes.GetPropertyDescription("Wallbe.Connetion"), 0);
            AddPropertyDescription("WallbeComponent", "UpdateInterval", PDRes.GetPropertyName("Wallbe.UpdateInterval"), PDRes.GetPropertyDescription("Wallbe.UpdateInterval"), 0, new IntegerRangeValidationRule(10, 600));
            AddPropertyDescription("WallbeComponent", "DriverOnOff", PDRes.GetPropertyName("Wallbe.DriverOnOff"), PDRes.GetPropertyDescription("Wallbe.DriverOnOff"), 0);

            //Component Properties
            AddPropertyDescription("WallbeComponent", "Debug", PDRes.GetPropertyName("Wallbe.Debug"), PDRes.GetPropertyDescription("Wallbe.Debug"), 0);
            AddPropertyDescription("WallbeComponent", "DebugVerbose", PDRes.GetPropertyName("Wallbe.DebugVerbose"), PDRes.GetPropertyDescription("Wallbe.DebugVerbose"), 0);
            // Sp_DriverOnOff reuses the Wallbe.DriverOnOff keys, so it shows the same name and
            // description as DriverOnOff.
            AddPropertyDescription("WallbeComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Wallbe.DriverOnOff"), PDRes.GetPropertyDescription("Wallbe.DriverOnOff"), 0);

            SortProperties();
        }

        /// <summary>
        /// Debug, DebugVerbose and Sp_DriverOnOff are not placed; the settings go in as Connetion,
        /// Channels, UpdateInterval and then DriverOnOff.
        /// </summary>
        private void SortProperties()
        {

            AddBasicProperties();

            //Settings
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connetion");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");

        }


    }
}
