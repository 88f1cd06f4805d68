/*
 * Registers the display metadata for the "ChirpComponent" type. For each property name it fetches
 * a localized name and description from PDRes and passes them, with a numeric value, to the
 * inherited AddPropertyDescription. InitPropertyDescriptions runs the base registration first,
 * then adds the component entries, then calls SortProperties, which calls AddBasicProperties
 * before listing five names for the settings category. The property names are the same strings
 * that ChirpPropertyEditorInfos pairs with editor descriptors, as in "ChirpComponent.Channels".
 */
namespace Sydefen.ComponentProvider.Descriptions.Chirp
{
    using Sydefen.Definitions.ValidationRules;
    using Sydefen.Resources.PropertyGroup;
	using Sydefen.ComponentProvider.Descriptions;
    public class ChirpComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initializes the property descriptions
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The first five entries use the overload with two extra null arguments. Channels
            // passes 0x408, Profiles and Gateways pass 0x0008, and every other entry in this
            // method passes 0x0000.
            AddPropertyDescription("ChirpComponent", "Channels", PDRes.GetPropertyName("Chirp.Channels"), PDRes.GetPropertyDescription("Chirp.Channels"), 0x408, null, null);
            AddPropertyDescription("ChirpComponent", "Profiles", PDRes.GetPropertyName("Chirp.Profiles"), PDRes.GetPropertyDescription("Chirp.Profiles"), 0x0008, null, null);
            AddPropertyDescription("ChirpComponent", "Gateways", PDRes.GetPropertyName("Chirp.Gateways"), PDRes.GetPropertyDescription("Chirp.Gateways"), 0x0008, null, null);
            AddPropertyDescription("ChirpComponent", "Connection", PDRes.GetPropertyName("Chirp.Connection"), PDRes.GetPropertyDescription("Chirp.Connection"), 0x0000, null, null);
            AddPropertyDescription("ChirpComponent", "DriverOnOff", PDRes.GetPropertyName("Chirp.DriverOnOff"), PDRes.GetPropertyDescription("Chirp.DriverOnOff"), 0x0000, null, null);
            AddPropertyDescription("ChirpComponent", "Debug", PDRes.GetPropertyName("Chirp.Debug"), PDRes.GetPropertyDescription("Chirp.Debug"), 0x0000);
            AddPropertyDescription("ChirpComponent", "DebugVerbose", PDRes.GetPropertyName("Chirp.DebugVerbose"), PDRes.GetPropertyDescription("Chirp.DebugVerbose"), 0x0000);
            // Sp_DriverOnOff reads the Chirp.DriverOnOff resources, so it gets the same name and
            // description text as DriverOnOff while staying a separate property.
            AddPropertyDescription("ChirpComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Chirp.DriverOnOff"), PDRes.GetPropertyDescription("Chirp.DriverOnOff"), 0x0000);
            AddPropertyDescription("ChirpComponent", "ConnectionState", PDRes.GetPropertyName("Chirp.ConnectionState"), PDRes.GetPropertyDescription("Chirp.ConnectionState"), 0x0000);
            AddPropertyDescription("ChirpComponent", "ConnectionApi", PDRes.GetPropertyName("Chirp.ConnectionApi"), PDRes.GetPropertyDescription("Chirp.ConnectionApi"), 0x0000);
            AddPropertyDescription("ChirpComponent", "ConnectionEventSystem", PDRes.GetPropertyName("Chirp.ConnectionEventSystem"), PDRes.GetPropertyDescription("Chirp.ConnectionEventSystem"), 0x0000);
            AddPropertyDescription("ChirpComponent", "LastMessage", PDRes.GetPropertyName("Chirp.LastMessage"), PDRes.GetPropertyDescription("Chirp.LastMessage"), 0x0000);
            AddPropertyDescription("ChirpComponent", "UptimeSeconds", PDRes.GetPropertyName("Chirp.UptimeSeconds"), PDRes.GetPropertyDescription("Chirp.UptimeSeconds"), 0x0000);
            AddPropertyDescription("ChirpComponent", "Uptime", PDRes.GetPropertyName("Chirp.Uptime"), PDRes.GetPropertyDescription("Chirp.Uptime"), 0x0000);
            
            
            // Called last, so every name it lists has already been added above.
            this.SortProperties();
        }

        /// <summary>
        /// Sort the properties
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            
            
            // Only five of the fourteen registered names are placed in the settings category
            // order; entries such as Debug, ConnectionState or Uptime are not named here. The
            // listing order also differs from registration order: Connection comes first, although
            // Channels was added first.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Profiles");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Gateways");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");       
            
            
        }
    }
}
