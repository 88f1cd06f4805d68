/*
 * Registers the property descriptions of the NetatmoComponent component type, then orders three of
 * its settings. After the base registration, seven descriptions are added. Each takes its name and
 * description text from PDRes under "Netatmo." keys and passes no validation rule. SortProperties
 * then calls AddBasicProperties and places Devices, UpdateInterval and DriverOnOff in the settings
 * category.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Netatmo
{
    public class NetatmoComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region Override

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Devices is the only Netatmo property whose flags are not None. It combines
            // HasNowMethod and HasSetMethod with a bitwise OR. NetatmoPropertyEditorInfos
            // registers a devices editor under "NetatmoComponent.Devices".
            AddPropertyDescription("NetatmoComponent", "Devices", PDRes.GetPropertyName("Netatmo.Devices"), PDRes.GetPropertyDescription("Netatmo.Devices"), PropertyFlags.HasNowMethod | PropertyFlags.HasSetMethod, null);
            // UpdateInterval has no validation rule here. NetatmoPropertyEditorInfos registers
            // EditorDescriptorUIntRangeUpdateInterval for it.
            AddPropertyDescription("NetatmoComponent", "UpdateInterval", PDRes.GetPropertyName("Netatmo.UpdateInterval"), PDRes.GetPropertyDescription("Netatmo.UpdateInterval"), PropertyFlags.None, null);
            AddPropertyDescription("NetatmoComponent", "DriverOnOff", PDRes.GetPropertyName("Netatmo.DriverOnOff"), PDRes.GetPropertyDescription("Netatmo.DriverOnOff"), PropertyFlags.None, null);
            AddPropertyDescription("NetatmoComponent", "Debug", PDRes.GetPropertyName("Netatmo.Debug"), PDRes.GetPropertyDescription("Netatmo.Debug"), PropertyFlags.None, null);
            AddPropertyDescription("NetatmoComponent", "DriverState", PDRes.GetPropertyName("Netatmo.DriverState"), PDRes.GetPropertyDescription("Netatmo.DriverState"), PropertyFlags.None, null);
            // SpDriverOnOff reuses the "Netatmo.DriverOnOff" keys, so it shows the same name and
            // description as DriverOnOff.
            AddPropertyDescription("NetatmoComponent", "SpDriverOnOff", PDRes.GetPropertyName("Netatmo.DriverOnOff"), PDRes.GetPropertyDescription("Netatmo.DriverOnOff"), PropertyFlags.None, null);
            AddPropertyDescription("NetatmoComponent", "Update", PDRes.GetPropertyName("Netatmo.Update"), PDRes.GetPropertyDescription("Netatmo.Update"), PropertyFlags.None, null);
            SortProperties();
        }

        #endregion

        #region Private functions

        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Devices");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

        #endregion
    }
}
