/*
 * Describes how the AbbTerraComponent settings appear in the designer's property grid. Each
 * AddPropertyDescription call takes a component type name and a property name, and pairs them with
 * name and description texts looked up in PDRes by resource key, plus a numeric argument that is 0
 * for every entry here. InitPropertyDescriptions lets the base class register first, then adds the
 * AbbTerra entries, and ends with SortProperties, which fixes their order in the settings
 * category. The same type and property strings are the keys that AbbTerraPropertyEditorInfos uses
 * to attach its range editors.
 */
using Sydefen.Resources.Property;

using Sydefen.Resources.PropertyGroup;

using SydefenViewModel = Sydefen.Component.Definitions.ComponentViewModel;
using ConfigMDTypes = Sydefen.Definitions.MetaData.Configuration.ConfigurationTypes.ConfigurationTypes.ConfigMetaDataTypes;
using MetaDataTypes = Sydefen.Definitions.MetaData.PropertyMetaData.PropertyMetaDataTypes.PropertyMetaDataTypes;

namespace Sydefen.ComponentProvider.Descriptions.AbbTerra
{
    /// <summary>
    /// Only overrides InitPropertyDescriptions. AddPropertyDescription, AddBasicProperties and
    /// AddToSortOrder are all inherited, so the stored descriptions and sort order belong to the
    /// base hierarchy.
    /// </summary>
    public class AbbTerraComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// The order of steps matters: base entries first, then the AbbTerra entries, then
        /// SortProperties, which runs only once every property has been described.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Runs first so that the entries the base registers are already in place before the
            // AbbTerra ones are added.
            base.InitPropertyDescriptions();

            // The resource key is the type prefix without "Component" followed by the property
            // name, for example "AbbTerra.RemoteIpAddress". This property has no editor
            // registration in AbbTerraPropertyEditorInfos.
            AddPropertyDescription("AbbTerraComponent", "RemoteIpAddress",
                                   PDRes.GetPropertyName("AbbTerra.RemoteIpAddress"),
                                   PDRes.GetPropertyDescription("AbbTerra.RemoteIpAddress"),
                                   0,
                                   null, null);

            // RemotePort uses the same port range editor as ProCytezaComponent.Port.
            AddPropertyDescription("AbbTerraComponent", "RemotePort",
                                   PDRes.GetPropertyName("AbbTerra.RemotePort"),
                                   PDRes.GetPropertyDescription("AbbTerra.RemotePort"),
                                   0,
                                   null, null);

            // Its editor key "AbbTerraComponent.UpdateInterval" maps to
            // EditorDescriptorUIntRangeInterval, the same descriptor type that
            // ConnectioncheckInterval uses.
            AddPropertyDescription("AbbTerraComponent", "UpdateInterval",
                                   PDRes.GetPropertyName("AbbTerra.UpdateInterval"),
                                   PDRes.GetPropertyDescription("AbbTerra.UpdateInterval"),
                                   0,
                                   null, null);

            // The lowercase "c" in "Connectioncheck" must be kept. The editor key
            // "AbbTerraComponent.ConnectioncheckInterval" is spelled the same way, and any
            // difference would split the pair.
            AddPropertyDescription("AbbTerraComponent", "ConnectioncheckInterval",
                                   PDRes.GetPropertyName("AbbTerra.ConnectioncheckInterval"),
                                   PDRes.GetPropertyDescription("AbbTerra.ConnectioncheckInterval"),
                                   0,
                                   null, null);

            // Paired with EditorDescriptorUIntRangeTimeout under the key
            // "AbbTerraComponent.ReplyTimeout".
            AddPropertyDescription("AbbTerraComponent", "ReplyTimeout",
                                   PDRes.GetPropertyName("AbbTerra.ReplyTimeout"),
                                   PDRes.GetPropertyDescription("AbbTerra.ReplyTimeout"),
                                   0,
                                   null, null);

            // Described sixth here and also sorted sixth, as the last settings entry in
            // SortProperties.
            AddPropertyDescription("AbbTerraComponent", "DriverOnOff",
                                   PDRes.GetPropertyName("AbbTerra.DriverOnOff"),
                                   PDRes.GetPropertyDescription("AbbTerra.DriverOnOff"),
                                   0,
                                   null, null);

            // Debug, DebugVerbose, DriverState and SpDriverOnOff are described, but SortProperties
            // never calls AddToSortOrder for them.
            AddPropertyDescription("AbbTerraComponent", "Debug",
                                   PDRes.GetPropertyName("AbbTerra.Debug"),
                                   PDRes.GetPropertyDescription("AbbTerra.Debug"),
                                   0,
                                   null, null);

            AddPropertyDescription("AbbTerraComponent", "DebugVerbose",
                                   PDRes.GetPropertyName("AbbTerra.DebugVerbose"),
                                   PDRes.GetPropertyDescription("AbbTerra.DebugVerbose"),
                                   0,
                                   null, null);

            // Like the two debug entries, this property has no explicit position in
            // SortProperties.
            AddPropertyDescription("AbbTerraComponent", "DriverState",
                                   PDRes.GetPropertyName("AbbTerra.DriverState"),
                                   PDRes.GetPropertyDescription("AbbTerra.DriverState"),
                                   0,
                                   null, null);

            // Reuses the "AbbTerra.DriverOnOff" resource keys, so it gets the same name and
            // description text as DriverOnOff.
            AddPropertyDescription("AbbTerraComponent", "SpDriverOnOff",
                                   PDRes.GetPropertyName("AbbTerra.DriverOnOff"),
                                   PDRes.GetPropertyDescription("AbbTerra.DriverOnOff"),
                                   0,
                                   null, null);

            // Called last so that the sort order refers to properties that have all been described
            // above.
            SortProperties();
        }

        /// <summary>
        /// Builds the order: first the basic properties, then six AbbTerra settings in the order of
        /// the calls. Swapping two calls swaps the two positions.
        /// </summary>
        private void SortProperties()
        {
            // Comes before the settings calls, so whatever order it adds comes ahead of them.
            AddBasicProperties();
            // All six entries go into SETTINGS_CATEGORY_NAME. RemoteIpAddress is placed first and
            // DriverOnOff sixth.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RemoteIpAddress");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RemotePort");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectioncheckInterval");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReplyTimeout");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
