/*
 * Registers property-grid descriptions for PowerShadeComponent and then fixes the order of the
 * settings category. Names and descriptions are read with "PowerShade.<name>" keys through a PDRes
 * alias that points at Ressources.PropertyDescriptionResources. InitPropertyDescriptions runs the
 * base registration, adds the entries, and calls SortProperties last.
 */
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.Descriptions.PowerShade
{
  using Sydefen.Definitions;
  using Sydefen.ComponentProvider.Descriptions;
  using Sydefen.Editors;
  using PDRes = ComponentProvider.Descriptions.Ressources.PropertyDescriptionResources;

  /// <summary>
  /// Like the Modbus descriptions, it builds its state only through the inherited
  /// AddPropertyDescription, AddBasicProperties and AddToSortOrder calls.
  /// </summary>
  public class PowerShadeComponentPropertyDescription
    : ComponentTypePropertyDescriptions
  {

    /// <summary>
    /// Erzeugen der ComponentPropertyDescriptions (merken und später im PropertyGrid verwenden)
    /// </summary>
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();

      // Channels is the only entry here with flags, combining RefreshProperties and
      // CollectionEditor.
      AddPropertyDescription("PowerShadeComponent", "Channels", PDRes.GetPropertyName("PowerShade.Channels"), PDRes.GetPropertyDescription("PowerShade.Channels"), PropertyDescriptionFlags.RefreshProperties | PropertyDescriptionFlags.CollectionEditor);
      AddPropertyDescription("PowerShadeComponent", "Groups", PDRes.GetPropertyName("PowerShade.Groups"), PDRes.GetPropertyDescription("PowerShade.Groups"));

      AddPropertyDescription("PowerShadeComponent", "LocalIpAddress", PDRes.GetPropertyName("PowerShade.LocalIpAddress"), PDRes.GetPropertyDescription("PowerShade.LocalIpAddress"));
      AddPropertyDescription("PowerShadeComponent", "RemoteIpAddress", PDRes.GetPropertyName("PowerShade.RemoteIpAddress"), PDRes.GetPropertyDescription("PowerShade.RemoteIpAddress"));
      AddPropertyDescription("PowerShadeComponent", "RemotePort", PDRes.GetPropertyName("PowerShade.RemotePort"), PDRes.GetPropertyDescription("PowerShade.RemotePort"));

      AddPropertyDescription("PowerShadeComponent", "CyclicStatusRequestInterval", PDRes.GetPropertyName("PowerShade.CyclicStatusRequestInterval"), PDRes.GetPropertyDescription("PowerShade.CyclicStatusRequestInterval"));
      // "CommandDealy" is used as the property name, the resource-key suffix and the sort entry
      // below. All three must stay the same string.
      AddPropertyDescription("PowerShadeComponent", "CommandDealy", PDRes.GetPropertyName("PowerShade.CommandDealy"), PDRes.GetPropertyDescription("PowerShade.CommandDealy"));

      AddPropertyDescription("PowerShadeComponent", "DriverOnOff", PDRes.GetPropertyName("PowerShade.DriverOnOff"), PDRes.GetPropertyDescription("PowerShade.DriverOnOff"));

      // SpDriverOnOff reuses the DriverOnOff resource text, so both show the same name and
      // description.
      AddPropertyDescription("PowerShadeComponent", "SpDriverOnOff", PDRes.GetPropertyName("PowerShade.DriverOnOff"), PDRes.GetPropertyDescription("PowerShade.DriverOnOff"));
      // SpDriverOnOff, DriverState, the two debug switches and GatewaySerial are described, but
      // SortProperties gives them no position.
      AddPropertyDescription("PowerShadeComponent", "DriverState", PDRes.GetPropertyName("PowerShade.DriverState"), PDRes.GetPropertyDescription("PowerShade.DriverState"));

      AddPropertyDescription("PowerShadeComponent", "Debug", PDRes.GetPropertyName("PowerShade.Debug"), PDRes.GetPropertyDescription("PowerShade.Debug"));
      AddPropertyDescription("PowerShadeComponent", "DebugVerbose", PDRes.GetPropertyName("PowerShade.DebugVerbose"), PDRes.GetPropertyDescription("PowerShade.DebugVerbose"));

      AddPropertyDescription("PowerShadeComponent", "GatewaySerial", PDRes.GetPropertyName("PowerShade.GatewaySerial"), PDRes.GetPropertyDescription("PowerShade.GatewaySerial"));


      // Runs after all descriptions are added, so the order is built against the complete set.
      SortProperties();
    }

    /// <summary>
    /// PropertyGrid: Sortierreihenfolge
    /// </summary>
    private void SortProperties()
    {
      AddBasicProperties();

      // Eight settings are listed in call order: Channels and Groups, the local and remote
      // addresses and the port, the status-request interval, CommandDealy, and DriverOnOff last.
      // They follow the base entries placed by AddBasicProperties.
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Groups");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LocalIpAddress");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RemoteIpAddress");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RemotePort");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStatusRequestInterval");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CommandDealy");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
    }

  }
}
