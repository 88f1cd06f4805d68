/*
 * Describes the properties of the "TTNv2Component" type, taking names and descriptions from PDRes
 * under "TTN." keys rather than "TTNv2." keys. After the base setup it adds each description and
 * calls SortProperties. SortProperties adds the basic properties, then places Profiles, Channels,
 * Connection and DriverOnOff in the settings category. Channels, Profiles and Connection match the
 * editor keys registered by TTNv2PropertyEditorInfos.
 */
using Sydefen.ComponentProvider.Descriptions.Properties;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;


namespace Sydefen.ComponentProvider.Descriptions.TTNv2
{
    /// <summary>
    /// Component Types might cache a PropertyDescription. Descriptions cannot be
    /// changed after using. Use the provider to serach and change a PropertyDescription
    /// or check DynamicComponents
    /// </summary>
    public class TTNv2ComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
 
        /// <summary>
        /// Initialize the propery description, which is expected
        /// to the interface, binaries, events
        /// The sorting of the properties is also configured
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base setup runs before this type adds its own descriptions.
            base.InitPropertyDescriptions();

            // Channels passes 1032 as its attribute value with no rule and no dependency list,
            // while Profiles below passes 8 through the shorter overload.
            AddPropertyDescription("TTNv2Component", "Channels", PDRes.GetPropertyName("TTN.Channels"), PDRes.GetPropertyDescription("TTN.Channels"), 1032, null, null);
            AddPropertyDescription("TTNv2Component", "Profiles", PDRes.GetPropertyName("TTN.Profiles"), PDRes.GetPropertyDescription("TTN.Profiles"), 8);
            AddPropertyDescription("TTNv2Component", "DriverOnOff", PDRes.GetPropertyName("TTN.DriverOnOff"), PDRes.GetPropertyDescription("TTN.DriverOnOff"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TTNv2Component", "Connection", PDRes.GetPropertyName("TTN.Connection"), PDRes.GetPropertyDescription("TTN.Connection"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TTNv2Component", "Debug", PDRes.GetPropertyName("TTN.Debug"), PDRes.GetPropertyDescription("TTN.Debug"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TTNv2Component", "DebugVerbose", PDRes.GetPropertyName("TTN.DebugVerbose"), PDRes.GetPropertyDescription("TTN.DebugVerbose"), PropertyDescription.AttributeNone);
            AddPropertyDescription("TTNv2Component", "State", PDRes.GetPropertyName("TTN.State"), PDRes.GetPropertyDescription("TTN.State"), PropertyDescription.AttributeNone);
            // Sp_DriverOnOff reuses the "TTN.DriverOnOff" keys, so it shows the same text as
            // DriverOnOff.
            AddPropertyDescription("TTNv2Component", "Sp_DriverOnOff", PDRes.GetPropertyName("TTN.DriverOnOff"), PDRes.GetPropertyDescription("TTN.DriverOnOff"), PropertyDescription.AttributeNone);
            
            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();

            // Profiles comes first in the settings category, ahead of Channels. Debug,
            // DebugVerbose, State and Sp_DriverOnOff are described but not placed there.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Profiles");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
