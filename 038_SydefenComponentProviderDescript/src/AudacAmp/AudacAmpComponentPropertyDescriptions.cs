/*
 * Registers display names and descriptions for the properties of the "AudacAmpComponent" type,
 * then supplies a sort order for some of them. InitPropertyDescriptions first lets the base class
 * run its own setup. It then adds one entry per property name, with text looked up from PDRes
 * under an "AudacAmp." key, and finally calls SortProperties. SortProperties adds the basic
 * properties and then places five configuration properties in the settings category. Only those
 * five appear in a sort-order call; the rest are described here but given no position.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Default;
using System.Windows.Controls;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.Descriptions.AudacAmp
{
    /// <summary>
    /// Overrides only the description setup; the sort helper is private and is reached through
    /// InitPropertyDescriptions alone.
    /// </summary>
    public class AudacAmpComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // The base registrations run before any AudacAmp entry is added.
            base.InitPropertyDescriptions();

            // The component type string is "AudacAmpComponent" while the resource keys use the
            // shorter "AudacAmp." prefix, so the two are independent strings. Channels is the only
            // entry here given a fifth argument, 1032.
            AddPropertyDescription("AudacAmpComponent", "Channels", PDRes.GetPropertyName("AudacAmp.Channels"), PDRes.GetPropertyDescription("AudacAmp.Channels"), 1032);
            AddPropertyDescription("AudacAmpComponent", "IpAddress", PDRes.GetPropertyName("AudacAmp.IpAddress"), PDRes.GetPropertyDescription("AudacAmp.IpAddress"));
            AddPropertyDescription("AudacAmpComponent", "DeviceAddress", PDRes.GetPropertyName("AudacAmp.DeviceAddress"), PDRes.GetPropertyDescription("AudacAmp.DeviceAddress"));
            AddPropertyDescription("AudacAmpComponent", "Address", PDRes.GetPropertyName("AudacAmp.Address"), PDRes.GetPropertyDescription("AudacAmp.Address"));
            AddPropertyDescription("AudacAmpComponent", "DriverOnOff", PDRes.GetPropertyName("AudacAmp.DriverOnOff"), PDRes.GetPropertyDescription("AudacAmp.DriverOnOff"));
            AddPropertyDescription("AudacAmpComponent", "Debug", PDRes.GetPropertyName("AudacAmp.Debug"), PDRes.GetPropertyDescription("AudacAmp.Debug"));
            // Each call passes the same key to GetPropertyName and GetPropertyDescription, so a
            // property's display name and its description sit under one resource key.
            AddPropertyDescription("AudacAmpComponent", "DriverState", PDRes.GetPropertyName("AudacAmp.DriverState"), PDRes.GetPropertyDescription("AudacAmp.DriverState"));
            
            // SpDriverOnOff reuses the "AudacAmp.DriverOnOff" key, so it shows the same name and
            // description text as DriverOnOff.
            AddPropertyDescription("AudacAmpComponent", "SpDriverOnOff", PDRes.GetPropertyName("AudacAmp.DriverOnOff"), PDRes.GetPropertyDescription("AudacAmp.DriverOnOff"));
            // For SpSave and SpLoadDefaults the key drops the Sp prefix, reading "AudacAmp.Save"
            // and "AudacAmp.LoadDefaults".
            AddPropertyDescription("AudacAmpComponent", "SpSave", PDRes.GetPropertyName("AudacAmp.Save"), PDRes.GetPropertyDescription("AudacAmp.Save"));
            AddPropertyDescription("AudacAmpComponent", "SpLoadDefaults", PDRes.GetPropertyName("AudacAmp.LoadDefaults"), PDRes.GetPropertyDescription("AudacAmp.LoadDefaults"));
            AddPropertyDescription("AudacAmpComponent", "SetWliInputVolume", PDRes.GetPropertyName("AudacAmp.SetWliInputVolume"), PDRes.GetPropertyDescription("AudacAmp.SetWliInputVolume"));
            AddPropertyDescription("AudacAmpComponent", "SetWmiInputVolume", PDRes.GetPropertyName("AudacAmp.SetWmiInputVolume"), PDRes.GetPropertyDescription("AudacAmp.SetWmiInputVolume"));
            AddPropertyDescription("AudacAmpComponent", "WliInputVolumeStatus", PDRes.GetPropertyName("AudacAmp.WliInputVolumeStatus"), PDRes.GetPropertyDescription("AudacAmp.WliInputVolumeStatus"));
            AddPropertyDescription("AudacAmpComponent", "WmiInputVolumeStatus", PDRes.GetPropertyName("AudacAmp.WmiInputVolumeStatus"), PDRes.GetPropertyDescription("AudacAmp.WmiInputVolumeStatus"));
            AddPropertyDescription("AudacAmpComponent", "SetVolumeAllZones", PDRes.GetPropertyName("AudacAmp.SetVolumeAllZones"), PDRes.GetPropertyDescription("AudacAmp.SetVolumeAllZones"));
            AddPropertyDescription("AudacAmpComponent", "SetMuteAllZones", PDRes.GetPropertyName("AudacAmp.SetMuteAllZones"), PDRes.GetPropertyDescription("AudacAmp.SetMuteAllZones"));
            AddPropertyDescription("AudacAmpComponent", "SetRoutingAllZones", PDRes.GetPropertyName("AudacAmp.SetRoutingAllZones"), PDRes.GetPropertyDescription("AudacAmp.SetRoutingAllZones"));
            AddPropertyDescription("AudacAmpComponent", "SetInput9Line", PDRes.GetPropertyName("AudacAmp.SetInput9Line"), PDRes.GetPropertyDescription("AudacAmp.SetInput9Line"));
            AddPropertyDescription("AudacAmpComponent", "SendCustomCommand", PDRes.GetPropertyName("AudacAmp.SendCustomCommand"), PDRes.GetPropertyDescription("AudacAmp.SendCustomCommand"));
            AddPropertyDescription("AudacAmpComponent", "SendCustomCommandResponse", PDRes.GetPropertyName("AudacAmp.SendCustomCommandResponse"), PDRes.GetPropertyDescription("AudacAmp.SendCustomCommandResponse"));
            // Called last, after every description above has been added.
            SortProperties();
        }

        /// <summary>
        /// Builds the ordering: the basic properties first, then the settings entries in the order
        /// of the calls below.
        /// </summary>
        private void SortProperties()
        {
            this.AddBasicProperties();
            // IpAddress is listed before Channels although Channels is registered first, because
            // the order here follows these calls and not the registration order.
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IpAddress");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceAddress");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Address");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
