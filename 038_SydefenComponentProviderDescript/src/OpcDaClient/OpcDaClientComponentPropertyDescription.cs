/*
 * Describes the properties of "OpcDaClientComponent", with names and descriptions looked up in
 * PDRes under the "OpcDaClient." key prefix. Nodes is the only property with flags, the same
 * shareable and insert-in-front pair used for other components' lists. SortProperties then orders
 * four properties in the settings category: ServerConnection, Nodes, ReadOnInit and DriverOnOff.
 * SpDriverOnOff, Debug and ConnectionState are described but get no sort-order entry.
 */
using Sydefen.Definitions;
using Sydefen.Editors.PropertyGroup;
using Sydefen.Resources.OpcDaClient;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.OpcDaClient
{
    public class OpcDaClientComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
      
            AddPropertyDescription("OpcDaClientComponent", @"Nodes", PDRes.GetPropertyName("OpcDaClient.Nodes"), PDRes.GetPropertyDescription("OpcDaClient.Nodes"), (int)PropertyTypes.PropertyCanBeShared | (int)PropertyTypes.ListOrderInsertInFrontIsPossible);
            // The property is named ServerConnection but its resource key is "OpcDaClient.Server".
            // Renaming either one does not change the other.
            AddPropertyDescription("OpcDaClientComponent", @"ServerConnection", PDRes.GetPropertyName("OpcDaClient.Server"), PDRes.GetPropertyDescription("OpcDaClient.Server"));
            AddPropertyDescription("OpcDaClientComponent", @"DriverOnOff", PDRes.GetPropertyName("OpcDaClient.DriverOnOff"), PDRes.GetPropertyDescription("OpcDaClient.DriverOnOff"));
            AddPropertyDescription("OpcDaClientComponent", @"ReadOnInit", PDRes.GetPropertyName("OpcDaClient.ReadOnInit"), PDRes.GetPropertyDescription("OpcDaClient.ReadOnInit"));

            // SpDriverOnOff reuses the DriverOnOff resource keys, so both properties show
            // identical text.
            AddPropertyDescription("OpcDaClientComponent", @"SpDriverOnOff", PDRes.GetPropertyName("OpcDaClient.DriverOnOff"), PDRes.GetPropertyDescription("OpcDaClient.DriverOnOff"));
            AddPropertyDescription("OpcDaClientComponent", @"Debug", PDRes.GetPropertyName("OpcDaClient.Debug"), PDRes.GetPropertyDescription("OpcDaClient.Debug"));
            
            AddPropertyDescription("OpcDaClientComponent", @"ConnectionState", PDRes.GetPropertyName("OpcDaClient.ConnectionState"), PDRes.GetPropertyDescription("OpcDaClient.ConnectionState"));
            
            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();

            // ServerConnection is placed first in the settings category, ahead of Nodes, even
            // though Nodes is described first.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ServerConnection");
            

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Nodes");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReadOnInit");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
