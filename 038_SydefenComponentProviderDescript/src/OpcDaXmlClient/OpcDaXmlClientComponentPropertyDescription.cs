/*
 * Describes the OpcDaXmlClientComponent's grid properties: the node list, server connection,
 * driver and read-on-init switches, debug flag and connection state. Names come from PDRes
 * "OpcDaXmlClient." keys. Registration follows the base call, and SortProperties runs last to
 * order the settings entries.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.ValidationRules.Controls;
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions.Helper;
using Sydefen.Editors;
using Sydefen.Definitions.GridInformation;
using Sydefen.ComponentProvider.Descriptions;

namespace Sydefen.ComponentProvider.Descriptions.OpcDaXmlClient
{
  public class OpcDaXmlClientComponentPropertyDescription : ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();

      AddPropertyDescription("OpcDaXmlClientComponent", "Nodes", PDRes.GetPropertyName("OpcDaXmlClient.Nodes"), PDRes.GetPropertyDescription("OpcDaXmlClient.Nodes"), 1024 + 8);
      // ServerConnection takes its text from the "OpcDaXmlClient.Server" keys, not from a key
      // matching its property name.
      AddPropertyDescription("OpcDaXmlClientComponent", "ServerConnection", PDRes.GetPropertyName("OpcDaXmlClient.Server"), PDRes.GetPropertyDescription("OpcDaXmlClient.Server"));

      AddPropertyDescription("OpcDaXmlClientComponent", "DriverOnOff", PDRes.GetPropertyName("OpcDaXmlClient.DriverOnOff"), PDRes.GetPropertyDescription("OpcDaXmlClient.DriverOnOff"));
      AddPropertyDescription("OpcDaXmlClientComponent", "ReadOnInit", PDRes.GetPropertyName("OpcDaXmlClient.ReadOnInit"), PDRes.GetPropertyDescription("OpcDaXmlClient.ReadOnInit"));

      // SpDriverOnOff reuses the DriverOnOff keys, so both carry the same name and description.
      AddPropertyDescription("OpcDaXmlClientComponent", "SpDriverOnOff", PDRes.GetPropertyName("OpcDaXmlClient.DriverOnOff"), PDRes.GetPropertyDescription("OpcDaXmlClient.DriverOnOff"));
      AddPropertyDescription("OpcDaXmlClientComponent", "Debug", PDRes.GetPropertyName("OpcDaXmlClient.Debug"), PDRes.GetPropertyDescription("OpcDaXmlClient.Debug"));

      AddPropertyDescription("OpcDaXmlClientComponent", "ConnectionState", PDRes.GetPropertyName("OpcDaXmlClient.ConnectionState"), PDRes.GetPropertyDescription("OpcDaXmlClient.ConnectionState"));

      this.SortProperties();
    }

    /// <summary>
    /// ServerConnection is placed ahead of Nodes although Nodes is registered first. SpDriverOnOff,
    /// Debug and ConnectionState get no settings position.
    /// </summary>
    private void SortProperties()
    {
      this.AddBasicProperties();

      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ServerConnection");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Nodes");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReadOnInit");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
    }
  }
}
