/*
 * Describes the properties of the "TorritoComponent" type, with names and descriptions from PDRes
 * under "Torrito." keys. After the base setup it adds each description and calls SortProperties.
 * SortProperties adds the basic properties, then places Connection, Channels, CyclicUpdate,
 * UpdateInterval and DriverOnOff in the settings category. Channels and Connection match the keys
 * under which TorritoPropertyEditorInfos registers editor descriptors, so both strings here must
 * stay in step with those keys.
 */
using Sydefen.ComponentProvider.Descriptions.Properties;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;


namespace Sydefen.ComponentProvider.Descriptions.Torrito
{
    /// <summary>
    /// Component Types might cache a PropertyDescription. Descriptions cannot be
    /// changed after using. Use the provider to serach and change a PropertyDescription
    /// or check DynamicComponents
    /// </summary>
    public class TorritoComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
 
        /// <summary>
        /// Initialize the propery description, which is expected
        /// to the interface, binaries, events
        /// The sorting of the properties is also configured
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base setup runs before any Torrito descriptions are added.
            base.InitPropertyDescriptions();

            // Channels passes 1032 as its attribute value instead of AttributeNone, and sets no
            // validation rule and no dependency list.
            AddPropertyDescription("TorritoComponent", "Channels", PDRes.GetPropertyName("Torrito.Channels"), PDRes.GetPropertyDescription("Torrito.Channels"), 1032, null, null);
            AddPropertyDescription("TorritoComponent", "Connection", PDRes.GetPropertyName("Torrito.Connection"), PDRes.GetPropertyDescription("Torrito.Connection"), PropertyDescription.AttributeNone, null, null);
            AddPropertyDescription("TorritoComponent", "CyclicUpdate", PDRes.GetPropertyName("Torrito.CyclicUpdate"), PDRes.GetPropertyDescription("Torrito.CyclicUpdate"), PropertyDescription.AttributeNone);
            // UpdateInterval is limited by a rule from 10 to 60, so 5 falls outside it. This is a
            // higher lower bound than the UPnP interval rule, which starts at 1.
            AddPropertyDescription("TorritoComponent", "UpdateInterval", PDRes.GetPropertyName("Torrito.UpdateInterval"), PDRes.GetPropertyDescription("Torrito.UpdateInterval"), PropertyDescription.AttributeNone, new IntegerRangeValidationRule(10, 60), null);
            AddPropertyDescription("TorritoComponent", "DriverOnOff", PDRes.GetPropertyName("Torrito.DriverOnOff"), PDRes.GetPropertyDescription("Torrito.DriverOnOff"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TorritoComponent", "Debug", PDRes.GetPropertyName("Torrito.Debug"), PDRes.GetPropertyDescription("Torrito.Debug"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TorritoComponent", "Responses", PDRes.GetPropertyName("Torrito.Responses"), PDRes.GetPropertyDescription("Torrito.Responses"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TorritoComponent", "DebugVerbose", PDRes.GetPropertyName("Torrito.DebugVerbose"), PDRes.GetPropertyDescription("Torrito.DebugVerbose"), PropertyDescription.AttributeNone);
            // Sp_DriverOnOff reuses the "Torrito.DriverOnOff" keys, so it shows the same name and
            // description as DriverOnOff.
            AddPropertyDescription("TorritoComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Torrito.DriverOnOff"), PDRes.GetPropertyDescription("Torrito.DriverOnOff"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TorritoComponent", "ConnectionState", PDRes.GetPropertyName("Torrito.ConnectionState"), PDRes.GetPropertyDescription("Torrito.ConnectionState"), PropertyDescription.AttributeNone);
   
            // Sorting runs after all ten descriptions above are added.
            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();

            // Connection is placed ahead of Channels here. Debug, Responses, DebugVerbose,
            // Sp_DriverOnOff and ConnectionState are described but left out of the settings
            // category.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdate");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
