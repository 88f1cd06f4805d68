/*
 * Describes the five properties of "ComponentTemplateComponent" using
 * "ComponentTemplate."-prefixed resource keys and orders Channels and DriverOnOff into the
 * settings category. A separate static method registers an editor for Channels alone.
 */
using Sydefen.Editors;
using Sydefen.Editors.ComponentTemplate;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.ComponentTemplate
{
    public class ComponentTemplatePropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Unlike the Cim Channels entry, no dependent-property list is passed here; the fifth
            // argument is still 1032.
            AddPropertyDescription("ComponentTemplateComponent", "Channels", PDRes.GetPropertyName("ComponentTemplate.Channels"), PDRes.GetPropertyDescription("ComponentTemplate.Channels"), 1032, null, null);
            AddPropertyDescription("ComponentTemplateComponent", "DriverOnOff", PDRes.GetPropertyName("ComponentTemplate.DriverOnOff"), PDRes.GetPropertyDescription("ComponentTemplate.DriverOnOff"), 0, null, null);
            AddPropertyDescription("ComponentTemplateComponent", "Debug", PDRes.GetPropertyName("ComponentTemplate.Debug"), PDRes.GetPropertyDescription("ComponentTemplate.Debug"), 0, null, null);
            AddPropertyDescription("ComponentTemplateComponent", "DebugVerbose", PDRes.GetPropertyName("ComponentTemplate.DebugVerbose"), PDRes.GetPropertyDescription("ComponentTemplate.DebugVerbose"), 0, null, null);
            // Shares the "ComponentTemplate.DriverOnOff" resource keys with DriverOnOff, so both
            // entries carry the same texts.
            AddPropertyDescription("ComponentTemplateComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("ComponentTemplate.DriverOnOff"), PDRes.GetPropertyDescription("ComponentTemplate.DriverOnOff"), 0, null, null);
            SortProperties();
        }


        /// <summary>
        /// Debug, DebugVerbose and Sp_DriverOnOff stay out of the sort order; only Channels and
        /// DriverOnOff follow the basic properties.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }


    public class ComponentTemplatePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // The key must match the type and property names passed to AddPropertyDescription
            // above.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ComponentTemplateComponent.Channels", typeof(ChannelsEditorDescriptor));
        }
    }
}
