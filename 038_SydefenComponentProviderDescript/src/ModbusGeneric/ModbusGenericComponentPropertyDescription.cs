/*
 * Registers property-grid descriptions for ModbusGenericComponent and then fixes the order of its
 * settings. Each description pairs a component type key and a property name with a display name
 * and a description, both read from PDRes by a "ModbusGeneric.<name>" key.
 * InitPropertyDescriptions is the entry point: it runs the base registration, adds this type's
 * entries, and ends by calling SortProperties, so the ordering is applied only after every
 * description exists. Property-name strings here are matched by exact text in other places, such
 * as the sort list below and the "ModbusGenericComponent.<name>" keys used to register editors. A
 * renamed property therefore has to be changed in each of those places.
 */
namespace Sydefen.ComponentProvider.Descriptions.ModbusGeneric
{
  using Sydefen.Definitions;
  using Sydefen.ComponentProvider.Descriptions;
  using PDRes = ComponentProvider.Descriptions.PDRes;

  /// <summary>
  /// Adds its entries on top of those from ComponentTypePropertyDescriptions. All state it builds
  /// goes through the inherited AddPropertyDescription, AddBasicProperties and AddToSortOrder
  /// calls; the class declares no fields of its own.
  /// </summary>
  public class ModbusGenericComponentPropertyDescription
    : ComponentTypePropertyDescriptions
  {

    /// <summary>
    /// Erzeugen der ComponentPropertyDescriptions (merken und später im PropertyGrid verwenden)
    /// </summary>
    public override void InitPropertyDescriptions()
    {
      // Runs before any entry of this type is added, so the base registration is in place when the
      // type-specific calls below extend it.
      base.InitPropertyDescriptions();

      // DeviceType is the only entry in this method given a flag (RefreshProperties); every other
      // call uses the four-argument form with no flags.
      AddPropertyDescription("ModbusGenericComponent", "DeviceType", PDRes.GetPropertyName("ModbusGeneric.DeviceType"), PDRes.GetPropertyDescription("ModbusGeneric.DeviceType"), PropertyDescriptionFlags.RefreshProperties);
      AddPropertyDescription("ModbusGenericComponent", "DeviceId", PDRes.GetPropertyName("ModbusGeneric.DeviceId"), PDRes.GetPropertyDescription("ModbusGeneric.DeviceId"));
      AddPropertyDescription("ModbusGenericComponent", "UseLegacy", PDRes.GetPropertyName("ModbusGeneric.UseLegacy"), PDRes.GetPropertyDescription("ModbusGeneric.UseLegacy"));

      // The settings entries from CyclicUpdate to OnlyReadConnectedObjects each read their text
      // from a resource key equal to "ModbusGeneric." plus the property name; for example,
      // "Timeout" reads "ModbusGeneric.Timeout".
      AddPropertyDescription("ModbusGenericComponent", "CyclicUpdate", PDRes.GetPropertyName("ModbusGeneric.CyclicUpdate"), PDRes.GetPropertyDescription("ModbusGeneric.CyclicUpdate"));
      AddPropertyDescription("ModbusGenericComponent", "CyclicSend", PDRes.GetPropertyName("ModbusGeneric.CyclicSend"), PDRes.GetPropertyDescription("ModbusGeneric.CyclicSend"));
      AddPropertyDescription("ModbusGenericComponent", "UpdateDelay", PDRes.GetPropertyName("ModbusGeneric.UpdateDelay"), PDRes.GetPropertyDescription("ModbusGeneric.UpdateDelay"));
      AddPropertyDescription("ModbusGenericComponent", "SendDelay", PDRes.GetPropertyName("ModbusGeneric.SendDelay"), PDRes.GetPropertyDescription("ModbusGeneric.SendDelay"));
      AddPropertyDescription("ModbusGenericComponent", "MaxBlockSize", PDRes.GetPropertyName("ModbusGeneric.MaxBlockSize"), PDRes.GetPropertyDescription("ModbusGeneric.MaxBlockSize"));
      AddPropertyDescription("ModbusGenericComponent", "Connection", PDRes.GetPropertyName("ModbusGeneric.Connection"), PDRes.GetPropertyDescription("ModbusGeneric.Connection"));
      AddPropertyDescription("ModbusGenericComponent", "Timeout", PDRes.GetPropertyName("ModbusGeneric.Timeout"), PDRes.GetPropertyDescription("ModbusGeneric.Timeout"));
      AddPropertyDescription("ModbusGenericComponent", "UseBlockRead", PDRes.GetPropertyName("ModbusGeneric.UseBlockRead"), PDRes.GetPropertyDescription("ModbusGeneric.UseBlockRead"));
      AddPropertyDescription("ModbusGenericComponent", "OnlyReadConnectedObjects", PDRes.GetPropertyName("ModbusGeneric.OnlyReadConnectedObjects"), PDRes.GetPropertyDescription("ModbusGeneric.OnlyReadConnectedObjects"));

      AddPropertyDescription("ModbusNewComponent", "UseBlockWrite", PDRes.GetPropertyName("ModbusGeneric.UseBlockWrite"), PDRes.GetPropertyDescription("ModbusGeneric.UseBlockWrite"));
      AddPropertyDescription("ModbusNewComponent", "ImmediateSendOnChange", PDRes.GetPropertyName("ModbusGeneric.ImmediateSendOnChange"), PDRes.GetPropertyDescription("ModbusGeneric.ImmediateSendOnChange"));

      AddPropertyDescription("ModbusGenericComponent", "DriverOnOff", PDRes.GetPropertyName("ModbusGeneric.DriverOnOff"), PDRes.GetPropertyDescription("ModbusGeneric.DriverOnOff"));

      // The Sp* properties reuse the resource keys of their plain counterparts, so SpDriverOnOff
      // shows the same name and text as DriverOnOff. A separate wording for one of them would need
      // its own key here.
      AddPropertyDescription("ModbusGenericComponent", "SpDriverOnOff", PDRes.GetPropertyName("ModbusGeneric.DriverOnOff"), PDRes.GetPropertyDescription("ModbusGeneric.DriverOnOff"));
      AddPropertyDescription("ModbusGenericComponent", "SpCyclicUpdate", PDRes.GetPropertyName("ModbusGeneric.CyclicUpdate"), PDRes.GetPropertyDescription("ModbusGeneric.CyclicUpdate"));
      AddPropertyDescription("ModbusGenericComponent", "SpCyclicSend", PDRes.GetPropertyName("ModbusGeneric.CyclicSend"), PDRes.GetPropertyDescription("ModbusGeneric.CyclicSend"));
      AddPropertyDescription("ModbusGenericComponent", "SpDeviceId", PDRes.GetPropertyName("ModbusGeneric.DeviceId"), PDRes.GetPropertyDescription("ModbusGeneric.DeviceId"));
      AddPropertyDescription("ModbusGenericComponent", "SpUpdateDelay", PDRes.GetPropertyName("ModbusGeneric.UpdateDelay"), PDRes.GetPropertyDescription("ModbusGeneric.UpdateDelay"));
      AddPropertyDescription("ModbusGenericComponent", "SpSendDelay", PDRes.GetPropertyName("ModbusGeneric.SendDelay"), PDRes.GetPropertyDescription("ModbusGeneric.SendDelay"));

      // These two map to resource keys without the Sp prefix; for example,
      // SpSingleUpdateAllChannels reads "ModbusGeneric.SingleUpdateAllChannels".
      AddPropertyDescription("ModbusGenericComponent", "SpSingleUpdateAllChannels", PDRes.GetPropertyName("ModbusGeneric.SingleUpdateAllChannels"), PDRes.GetPropertyDescription("ModbusGeneric.SingleUpdateAllChannels"));
      AddPropertyDescription("ModbusGenericComponent", "SpSingleSendAllChannels", PDRes.GetPropertyName("ModbusGeneric.SingleSendAllChannels"), PDRes.GetPropertyDescription("ModbusGeneric.SingleSendAllChannels"));

      AddPropertyDescription("ModbusGenericComponent", "Debug", PDRes.GetPropertyName("ModbusGeneric.Debug"), PDRes.GetPropertyDescription("ModbusGeneric.Debug"));

      // LastReadTime through PingState are described here, but SortProperties does not place them
      // in the settings category.
      AddPropertyDescription("ModbusGenericComponent", "LastReadTime", PDRes.GetPropertyName("ModbusGeneric.LastReadTime"), PDRes.GetPropertyDescription("ModbusGeneric.LastReadTime"));
      AddPropertyDescription("ModbusGenericComponent", "UpdateInProgress", PDRes.GetPropertyName("ModbusGeneric.UpdateInProgress"), PDRes.GetPropertyDescription("ModbusGeneric.UpdateInProgress"));
      AddPropertyDescription("ModbusGenericComponent", "Connected", PDRes.GetPropertyName("ModbusGeneric.Connected"), PDRes.GetPropertyDescription("ModbusGeneric.Connected"));
      AddPropertyDescription("ModbusGenericComponent", "DeviceState", PDRes.GetPropertyName("ModbusGeneric.DeviceState"), PDRes.GetPropertyDescription("ModbusGeneric.DeviceState"));
      AddPropertyDescription("ModbusGenericComponent", "PingState", PDRes.GetPropertyName("ModbusGeneric.PingState"), PDRes.GetPropertyDescription("ModbusGeneric.PingState"));


      AddPropertyDescription("ModbusNewComponent", "LastWriteAllTime", PDRes.GetPropertyName("ModbusNew.LastWriteAllTime"), PDRes.GetPropertyDescription("ModbusNew.LastWriteAllTime"));
      AddPropertyDescription("ModbusNewComponent", "WriteAllTimeInProgress", PDRes.GetPropertyName("ModbusNew.WriteAllTimeInProgress"), PDRes.GetPropertyDescription("ModbusNew.WriteAllTimeInProgress"));

      // Called after all AddPropertyDescription calls, so the ordering is built once the full set
      // of descriptions is in place.
      SortProperties();
    }

    /// <summary>
    /// PropertyGrid: Sortierreihenfolge
    /// </summary>
    private void SortProperties()
    {
      // The base-class basic properties are put into the order before the settings-category
      // entries below.
      AddBasicProperties();

      // The settings are listed in the order of these calls: DeviceType, DeviceId, Connection and
      // Timeout come first, then the cyclic update and send settings with their delays, and
      // DriverOnOff ends the list. Each name must match the string used in AddPropertyDescription
      // exactly. Properties not listed here, such as Debug or the Sp* entries, get no position
      // from this method.
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceType");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceId");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdate");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateDelay");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicSend");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendDelay");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ImmediateSendOnChange");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBlockRead");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBlockWrite");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxBlockSize");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OnlyReadConnectedObjects");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseLegacy");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
    }


  }
}
