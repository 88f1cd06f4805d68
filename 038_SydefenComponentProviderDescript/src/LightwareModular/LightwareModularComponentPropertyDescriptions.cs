/*
 * Registers the property descriptions of LightwareModularComponent and places its settings. The
 * base registration runs first, then each property is added with "LightwareModular." resource
 * keys. SortProperties then calls AddBasicProperties before placing Devices, StatusCheckInterval
 * and DriverOnOff in the settings category. Devices is the property
 * LightwareModularPropertyEditorInfos binds to an editor.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.LightwareModular
{
    public class LightwareModularComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Devices is the only entry flagged PROPERTY_MULTI_COUNT_UNLIMITED.
            AddPropertyDescription("LightwareModularComponent", "Devices", PDRes.GetPropertyName("LightwareModular.Devices"), PDRes.GetPropertyDescription("LightwareModular.Devices"),
                                   (int)SydefenFlags.PROPERTY_MULTI_COUNT_UNLIMITED);
            // StatusCheckInterval accepts 1..60.
            AddPropertyDescription("LightwareModularComponent", "StatusCheckInterval", PDRes.GetPropertyName("LightwareModular.StatusCheckInterval"), PDRes.GetPropertyDescription("LightwareModular.StatusCheckInterval"), 0, new IntegerRangeValidationRule(1, 60));
            AddPropertyDescription("LightwareModularComponent", "DriverOnOff", PDRes.GetPropertyName("LightwareModular.DriverOnOff"), PDRes.GetPropertyDescription("LightwareModular.DriverOnOff"), 0);
            AddPropertyDescription("LightwareModularComponent", "Debug", PDRes.GetPropertyName("LightwareModular.Debug"), PDRes.GetPropertyDescription("LightwareModular.Debug"), 0);

            //Component Properties
            AddPropertyDescription("LightwareModularComponent", "DebugVerbose", PDRes.GetPropertyName("LightwareModular.DebugVerbose"), PDRes.GetPropertyDescription("LightwareModular.DebugVerbose"), 0);
            // Sp_DriverOnOff reuses the DriverOnOff resource keys and therefore shows the same
            // name and description.
            AddPropertyDescription("LightwareModularComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("LightwareModular.DriverOnOff"), PDRes.GetPropertyDescription("LightwareModular.DriverOnOff"), 0);
            AddPropertyDescription("LightwareModularComponent", "DriverState", PDRes.GetPropertyName("LightwareModular.DriverState"), PDRes.GetPropertyDescription("LightwareModular.DriverState"), 0);

            SortProperties();
        }

        /// <summary>
        /// Debug, DebugVerbose, Sp_DriverOnOff and DriverState are described but not placed in the
        /// settings category.
        /// </summary>
        private void SortProperties()
        {

            AddBasicProperties();

            //Settings
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Devices");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StatusCheckInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");

        }


    }
}
