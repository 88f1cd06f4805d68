using Sydefen.ComponentProvider.Descriptions.Properties;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.Upnp
{
    /// <summary>
    /// Component Types might cache a PropertyDescription. Descriptions cannot be
    /// changed after using. Use the provider to serach and change a PropertyDescription
    /// or check DynamicComponents
    /// </summary>
    public class UpnpComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initialize the propery description, which is expected
        /// to the interface, binaries, events
        /// The sorting of the properties is also configured
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base descriptions are registered first.
            base.InitPropertyDescriptions();
            // configure the properties of the component
            AddPropertyDescription("UpnpComponent", "Channels", PDRes.GetPropertyName("Upnp.Channels"), PDRes.GetPropertyDescription("Upnp.Channels"), 1032, null, null);
            // Channels, just above, uses attribute value 1032 like the channel lists of the other
            // drivers.
            AddPropertyDescription("UpnpComponent", "SyncInvoke", PDRes.GetPropertyName("Upnp.SyncInvoke"), PDRes.GetPropertyDescription("Upnp.SyncInvoke"), PropertyDescription.AttributeNone);
            AddPropertyDescription("UpnpComponent", "CyclicUpdate", PDRes.GetPropertyName("Upnp.CyclicUpdate"), PDRes.GetPropertyDescription("Upnp.CyclicUpdate"), PropertyDescription.AttributeNone);
            // Accepts only 1 to 60, so an interval of 0 is rejected.
            AddPropertyDescription("UpnpComponent", "CyclicUpdateInterval", PDRes.GetPropertyName("Upnp.CyclicUpdateInterval"), PDRes.GetPropertyDescription("Upnp.CyclicUpdateInterval"), PropertyDescription.AttributeNone, new IntegerRangeValidationRule(1, 60), null);
            AddPropertyDescription("UpnpComponent", "DriverOnOff", PDRes.GetPropertyName("Upnp.DriverOnOff"), PDRes.GetPropertyDescription("Upnp.DriverOnOff"), PropertyDescription.AttributeNone);
            AddPropertyDescription("UpnpComponent", "Debug", PDRes.GetPropertyName("Upnp.Debug"), PDRes.GetPropertyDescription("Upnp.Debug"), PropertyDescription.AttributeNone);
            AddPropertyDescription("UpnpComponent", "Upate", PDRes.GetPropertyName("Upnp.Upate"), PDRes.GetPropertyDescription("Upnp.Upate"), PropertyDescription.AttributeNone);
            AddPropertyDescription("UpnpComponent", "DebugVerbose", PDRes.GetPropertyName("Upnp.DebugVerbose"), PDRes.GetPropertyDescription("Upnp.DebugVerbose"), PropertyDescription.AttributeNone);
            // Uses the DriverOnOff resource keys, so it is displayed exactly like DriverOnOff.
            AddPropertyDescription("UpnpComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Upnp.DriverOnOff"), PDRes.GetPropertyDescription("Upnp.DriverOnOff"), PropertyDescription.AttributeNone);
            AddPropertyDescription("UpnpComponent", "DriverState", PDRes.GetPropertyName("Upnp.DriverState"), PDRes.GetPropertyDescription("Upnp.DriverState"), PropertyDescription.AttributeNone);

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
            // The basic properties are placed before the settings listed below.
            AddBasicProperties();

            // The call order sets the display order. CyclicUpdateInterval follows CyclicUpdate so
            // that the interval appears next to its switch.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SyncInvoke");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdate");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdateInterval");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
