using Sydefen.Resources.Property;

using Sydefen.Resources.PropertyGroup;

using SydefenViewModel = Sydefen.Component.Definitions.ComponentViewModel;
using ConfigMDTypes = Sydefen.Definitions.MetaData.Configuration.ConfigurationTypes.ConfigurationTypes.ConfigMetaDataTypes;
using MetaDataTypes = Sydefen.Definitions.MetaData.PropertyMetaData.PropertyMetaDataTypes.PropertyMetaDataTypes;

using Property = Sydefen.Resources.Property;

namespace Sydefen.ComponentProvider.Descriptions.ProCyteza
{
    /// <summary>
    /// Describes the ProCytezaComponent settings in the designer's property grid. The first argument
    /// must match the component type name that the editor registrations in
    /// ProCytezaPropertyEditorInfos use as their key prefix.
    /// </summary>
    public class ProCytezaComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Runs the base registration first so that the inherited entries exist before the
        /// component-specific ones are added. The sort order is applied only after every
        /// description below is in place.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Must stay first. The base class registers the common properties that SortProperties
            // later places through AddBasicProperties.
            base.InitPropertyDescriptions();

            // Devices is the only ProCyteza entry registered with the flag value 1032. The same value
            // is used for the Channels list of the other driver components, and Devices gets the
            // device-list editor under the key "ProCytezaComponent.Devices".
            AddPropertyDescription("ProCytezaComponent", "Devices",
                                   PDRes.GetPropertyName("ProCyteza.Devices"),
                                   PDRes.GetPropertyDescription("ProCyteza.Devices"),
                                   1032,
                                   null, null);

            // Port is the only entry here that gets a dedicated range editor, registered under
            // "ProCytezaComponent.Port". If this property is renamed, that key must change with it.
            AddPropertyDescription("ProCytezaComponent", "Port",
                                   PDRes.GetPropertyName("ProCyteza.Port"),
                                   PDRes.GetPropertyDescription("ProCyteza.Port"),
                                   0,
                                   null, null);

            AddPropertyDescription("ProCytezaComponent", "User",
                                   PDRes.GetPropertyName("ProCyteza.User"),
                                   PDRes.GetPropertyDescription("ProCyteza.User"),
                                   0,
                                   null, null);

            // The password is described with flag 0 and has no custom editor registered. In
            // MakroPanel, by contrast, Pwd uses flag 64 and a password-change editor.
            AddPropertyDescription("ProCytezaComponent", "Password",
                                   PDRes.GetPropertyName("ProCyteza.Password"),
                                   PDRes.GetPropertyDescription("ProCyteza.Password"),
                                   0,
                                   null, null);

            // UseSSL is described but never given a position in SortProperties below.
            AddPropertyDescription("ProCytezaComponent", "UseSSL",
                                   PDRes.GetPropertyName("ProCyteza.UseSSL"),
                                   PDRes.GetPropertyDescription("ProCyteza.UseSSL"),
                                   0,
                                   null, null);

            // This entry is paired with the range editor registered under
            // "ProCytezaComponent.TokenInvalidationTime". Both names must stay identical.
            AddPropertyDescription("ProCytezaComponent", "TokenInvalidationTime",
                                   PDRes.GetPropertyName("ProCyteza.TokenInvalidationTime"),
                                   PDRes.GetPropertyDescription("ProCyteza.TokenInvalidationTime"),
                                   0,
                                   null, null);

            AddPropertyDescription("ProCytezaComponent", "DriverOnOff",
                                   PDRes.GetPropertyName("ProCyteza.DriverOnOff"),
                                   PDRes.GetPropertyDescription("ProCyteza.DriverOnOff"),
                                   0,
                                   null, null);

            // Debug, LastRequestUrl and DriverState get texts here but no explicit sort position.
            AddPropertyDescription("ProCytezaComponent", "Debug",
                                   PDRes.GetPropertyName("ProCyteza.Debug"),
                                   PDRes.GetPropertyDescription("ProCyteza.Debug"),
                                   0,
                                   null, null);

            AddPropertyDescription("ProCytezaComponent", "LastRequestUrl",
                                   PDRes.GetPropertyName("ProCyteza.LastRequestUrl"),
                                   PDRes.GetPropertyDescription("ProCyteza.LastRequestUrl"),
                                   0,
                                   null, null);

            AddPropertyDescription("ProCytezaComponent", "DriverState",
                                   PDRes.GetPropertyName("ProCyteza.DriverState"),
                                   PDRes.GetPropertyDescription("ProCyteza.DriverState"),
                                   0,
                                   null, null);

            // SpDriverOnOff deliberately reuses the "ProCyteza.DriverOnOff" resource keys, so it
            // shows the same name and help text as DriverOnOff.
            AddPropertyDescription("ProCytezaComponent", "SpDriverOnOff",
                                   PDRes.GetPropertyName("ProCyteza.DriverOnOff"),
                                   PDRes.GetPropertyDescription("ProCyteza.DriverOnOff"),
                                   0,
                                   null, null);

            SortProperties();
        }

        /// <summary>
        /// Fixes the grid order inside the settings category. Entries are placed in the order of
        /// these calls.
        /// </summary>
        private void SortProperties()
        {
            // Places the inherited common properties ahead of the ProCyteza settings. Without this
            // call, only the entries listed below would get an explicit position.
            AddBasicProperties();
            // Order in the grid follows call order: Devices, Port, User, Password,
            // TokenInvalidationTime, DriverOnOff.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Devices");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Port");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "User");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Password");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TokenInvalidationTime");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");

        }
    }
}
