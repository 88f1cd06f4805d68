/*
 * Describes the properties of the "MqttBridgeComponent" type, with names and descriptions taken
 * from PDRes under "MqttBridge." keys. InitPropertyDescriptions runs the base setup, adds each
 * description, then calls SortProperties. SortProperties adds the basic properties and places
 * Channels, ConnectionA, ConnectionB and DriverOnOff in the settings category. The Channels,
 * ConnectionA and ConnectionB descriptions pair with editor descriptors that
 * MqttBridgePropertyEditorInfos registers under keys of the form "MqttBridgeComponent.<property>".
 */
using Sydefen.ComponentProvider.Descriptions.Properties;
using Sydefen.Definitions;


namespace Sydefen.ComponentProvider.Descriptions.MqttBridge
{
    /// <summary>
    /// Component Types might cache a PropertyDescription. Descriptions cannot be
    /// changed after using. Use the provider to serach and change a PropertyDescription
    /// or check DynamicComponents
    /// </summary>
    public class MqttBridgeComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
 
        /// <summary>
        /// Initialize the propery description, which is expected
        /// to the interface, binaries, events
        /// The sorting of the properties is also configured
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels passes 1032 as its attribute value rather than AttributeNone, and sets no
            // validation rule and no dependency list.
            AddPropertyDescription("MqttBridgeComponent", "Channels", PDRes.GetPropertyName("MqttBridge.Channels"), PDRes.GetPropertyDescription("MqttBridge.Channels"), 1032, null, null);
            AddPropertyDescription("MqttBridgeComponent", "DriverOnOff", PDRes.GetPropertyName("MqttBridge.DriverOnOff"), PDRes.GetPropertyDescription("MqttBridge.DriverOnOff"), PropertyDescription.AttributeNone);
            // ConnectionA and ConnectionB share one editor descriptor type, registered separately
            // for each key, so renaming either property here would leave its registered key
            // unmatched.
            AddPropertyDescription("MqttBridgeComponent", "ConnectionA", PDRes.GetPropertyName("MqttBridge.ConnectionA"), PDRes.GetPropertyDescription("MqttBridge.ConnectionA"), PropertyDescription.AttributeNone);
            AddPropertyDescription("MqttBridgeComponent", "ConnectionB", PDRes.GetPropertyName("MqttBridge.ConnectionB"), PDRes.GetPropertyDescription("MqttBridge.ConnectionB"), PropertyDescription.AttributeNone);
            AddPropertyDescription("MqttBridgeComponent", "Debug", PDRes.GetPropertyName("MqttBridge.Debug"), PDRes.GetPropertyDescription("MqttBridge.Debug"), PropertyDescription.AttributeNone);
            AddPropertyDescription("MqttBridgeComponent", "DebugVerbose", PDRes.GetPropertyName("MqttBridge.DebugVerbose"), PDRes.GetPropertyDescription("MqttBridge.DebugVerbose"), PropertyDescription.AttributeNone);
            // The State entry and the A and B state and uptime entries use AttributeNone with no
            // rule, and none of them is given a place in the settings sort order.
            AddPropertyDescription("MqttBridgeComponent", "State", PDRes.GetPropertyName("MqttBridge.State"), PDRes.GetPropertyDescription("MqttBridge.State"), PropertyDescription.AttributeNone);
            AddPropertyDescription("MqttBridgeComponent", "StateA", PDRes.GetPropertyName("MqttBridge.StateA"), PDRes.GetPropertyDescription("MqttBridge.StateA"), PropertyDescription.AttributeNone);
            AddPropertyDescription("MqttBridgeComponent", "StateB", PDRes.GetPropertyName("MqttBridge.StateB"), PDRes.GetPropertyDescription("MqttBridge.StateB"), PropertyDescription.AttributeNone);
            AddPropertyDescription("MqttBridgeComponent", "UptimeA", PDRes.GetPropertyName("MqttBridge.UptimeA"), PDRes.GetPropertyDescription("MqttBridge.UptimeA"), PropertyDescription.AttributeNone);
            AddPropertyDescription("MqttBridgeComponent", "UptimeB", PDRes.GetPropertyName("MqttBridge.UptimeB"), PDRes.GetPropertyDescription("MqttBridge.UptimeB"), PropertyDescription.AttributeNone);
            AddPropertyDescription("MqttBridgeComponent", "Uptime", PDRes.GetPropertyName("MqttBridge.Uptime"), PDRes.GetPropertyDescription("MqttBridge.Uptime"), PropertyDescription.AttributeNone);
            // Sp_DriverOnOff reuses the DriverOnOff resource keys, so its displayed name and
            // description match those of DriverOnOff.
            AddPropertyDescription("MqttBridgeComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("MqttBridge.DriverOnOff"), PDRes.GetPropertyDescription("MqttBridge.DriverOnOff"), PropertyDescription.AttributeNone);
            
            // Sorting runs after all descriptions are added, so each name it places already has a
            // description.
            SortProperties();
        }

        private void SortProperties()
        {
            // The basic properties are added before the four settings entries.
            AddBasicProperties();

            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectionA");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectionB");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
