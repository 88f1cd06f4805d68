using Sydefen.ComponentProvider.Descriptions.Properties;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions.RemoteTerminal
{
    /// <summary>
    /// Component Types might cache a PropertyDescription. Descriptions cannot be
    /// changed after using. Use the provider to serach and change a PropertyDescription
    /// or check DynamicComponents
    /// </summary>
    public class RemoteTerminalComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initialize the propery description, which is expected
        /// to the interface, binaries, events
        /// The sorting of the properties is also configured
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base registrations come before the driver-specific ones.
            base.InitPropertyDescriptions();
            // configure the properties of the component
            AddPropertyDescription("RemoteTerminalComponent", "Channels", PDRes.GetPropertyName("RemoteTerminal.Channels"), PDRes.GetPropertyDescription("RemoteTerminal.Channels"), 1032, null, null);
            // The Connection editor is registered under "RemoteTerminalComponent.Connection", so
            // this property name must stay in step with that key.
            AddPropertyDescription("RemoteTerminalComponent", "Connection", PDRes.GetPropertyName("RemoteTerminal.Connection"), PDRes.GetPropertyDescription("RemoteTerminal.Connection"), PropertyDescription.AttributeNone, null, null);
            AddPropertyDescription("RemoteTerminalComponent", "DriverOnOff", PDRes.GetPropertyName("RemoteTerminal.DriverOnOff"), PDRes.GetPropertyDescription("RemoteTerminal.DriverOnOff"), PropertyDescription.AttributeNone);
            AddPropertyDescription("RemoteTerminalComponent", "Debug", PDRes.GetPropertyName("RemoteTerminal.Debug"), PDRes.GetPropertyDescription("RemoteTerminal.Debug"), PropertyDescription.AttributeNone);
            AddPropertyDescription("RemoteTerminalComponent", "ConnectionState", PDRes.GetPropertyName("RemoteTerminal.ConnectionState"), PDRes.GetPropertyDescription("RemoteTerminal.ConnectionState"), PropertyDescription.AttributeNone);
            AddPropertyDescription("RemoteTerminalComponent", "DebugVerbose", PDRes.GetPropertyName("RemoteTerminal.DebugVerbose"), PDRes.GetPropertyDescription("RemoteTerminal.DebugVerbose"), PropertyDescription.AttributeNone);
            // Shares its resource texts with DriverOnOff.
            AddPropertyDescription("RemoteTerminalComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("RemoteTerminal.DriverOnOff"), PDRes.GetPropertyDescription("RemoteTerminal.DriverOnOff"), PropertyDescription.AttributeNone);
            AddPropertyDescription("RemoteTerminalComponent", "Command", PDRes.GetPropertyName("RemoteTerminal.Command"), PDRes.GetPropertyDescription("RemoteTerminal.Command"), PropertyDescription.AttributeNone);
            // "CommandAssync" is the property key as it stands. Renaming it would break any lookup
            // that uses this exact spelling.
            AddPropertyDescription("RemoteTerminalComponent", "CommandAssync", PDRes.GetPropertyName("RemoteTerminal.CommandAssync"), PDRes.GetPropertyDescription("RemoteTerminal.CommandAssync"), PropertyDescription.AttributeNone);
            AddPropertyDescription("RemoteTerminalComponent", "Response", PDRes.GetPropertyName("RemoteTerminal.Response"), PDRes.GetPropertyDescription("RemoteTerminal.Response"), PropertyDescription.AttributeNone);
            // configure the sort order
            SortProperties();
        }

        /// <summary>
        /// check the properties of the component, categarize the 
        /// properties, which is copied in the DynamicTriggers part
        /// and sort the properties in the ini-file
        /// </summary>
        private void SortProperties()
        {
            // The basic properties are ordered first.
            AddBasicProperties();
            // Connection is listed before Channels, which is the reverse of the order in which
            // they were registered. Only these three properties are placed in the settings
            // category.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
