/*
 * Registers property-grid descriptions for ModbusNewComponent and then sets the display order of
 * its settings category. Each description pairs a property name with a display name and a
 * description from PDRes, and one property also gets a validation rule. InitPropertyDescriptions
 * runs the base registration, adds every entry, and calls SortProperties last. Several properties
 * draw their text from a resource key that differs from their own name, so the key cannot be
 * derived from the property name. Property strings, including their casing, must match both the
 * sort list here and the "ModbusNewComponent.<name>" editor keys.
 */
namespace Sydefen.ComponentProvider.Descriptions.ModbusNew
{
  using Sydefen.Definitions;
  using Sydefen.ComponentProvider.Descriptions;
  using Definitions.ValidationRules;
  using PDRes = ComponentProvider.Descriptions.PDRes;

  /// <summary>
  /// Extends ComponentTypePropertyDescriptions. The descriptions and the sort order it builds are
  /// kept through the inherited AddPropertyDescription and AddToSortOrder calls.
  /// </summary>
  public class ModbusNewComponentPropertyDescription
    : ComponentTypePropertyDescriptions
  {

    /// <summary>
    /// Erzeugen der ComponentPropertyDescriptions (merken und später im PropertyGrid verwenden)
    /// </summary>
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();

      // Channels is flagged both RefreshProperties and CollectionEditor, combined with a bitwise
      // OR. It is the only entry in this method with flags other than None.
      AddPropertyDescription("ModbusNewComponent", "Channels", PDRes.GetPropertyName("ModbusNew.Channels"), PDRes.GetPropertyDescription("ModbusNew.Channels"), PropertyDescriptionFlags.RefreshProperties | PropertyDescriptionFlags.CollectionEditor);
      // The Auto* settings take their text from the CyclicUpdate, CyclicSend, UpdateDelay and
      // SendDelay keys; for example, AutoUpdateAutoStart reads "ModbusNew.CyclicUpdate". The
      // Cyclic* properties further down reuse the same keys, so each pair shows identical names in
      // the grid.
      AddPropertyDescription("ModbusNewComponent", "AutoUpdateAutoStart", PDRes.GetPropertyName("ModbusNew.CyclicUpdate"), PDRes.GetPropertyDescription("ModbusNew.CyclicUpdate"));
      AddPropertyDescription("ModbusNewComponent", "AutoSendAutoStart", PDRes.GetPropertyName("ModbusNew.CyclicSend"), PDRes.GetPropertyDescription("ModbusNew.CyclicSend"));
      AddPropertyDescription("ModbusNewComponent", "AutoUpdateDelay", PDRes.GetPropertyName("ModbusNew.UpdateDelay"), PDRes.GetPropertyDescription("ModbusNew.UpdateDelay"));
      AddPropertyDescription("ModbusNewComponent", "AutoSendDelay", PDRes.GetPropertyName("ModbusNew.SendDelay"), PDRes.GetPropertyDescription("ModbusNew.SendDelay"));
      AddPropertyDescription("ModbusNewComponent", "AutoDisconnect", PDRes.GetPropertyName("ModbusNew.AutoDisconnect"), PDRes.GetPropertyDescription("ModbusNew.AutoDisconnect"));

      AddPropertyDescription("ModbusNewComponent", "Connection", PDRes.GetPropertyName("ModbusNew.Connection"), PDRes.GetPropertyDescription("ModbusNew.Connection"));
      // The property is registered as "TimeOut" while its resource key is "ModbusNew.Timeout". The
      // property spelling is the one that the sort list and the editor key must use.
      AddPropertyDescription("ModbusNewComponent", "TimeOut", PDRes.GetPropertyName("ModbusNew.Timeout"), PDRes.GetPropertyDescription("ModbusNew.Timeout"));
      AddPropertyDescription("ModbusNewComponent", "UseBlockRead", PDRes.GetPropertyName("ModbusNew.UseBlockRead"), PDRes.GetPropertyDescription("ModbusNew.UseBlockRead"));
      AddPropertyDescription("ModbusNewComponent", "MaxBlockSize", PDRes.GetPropertyName("ModbusNew.MaxBlockSize"), PDRes.GetPropertyDescription("ModbusNew.MaxBlockSize"));

      AddPropertyDescription("ModbusNewComponent", "UseBlockWrite", PDRes.GetPropertyName("ModbusNew.UseBlockWrite"), PDRes.GetPropertyDescription("ModbusNew.UseBlockWrite"));
      AddPropertyDescription("ModbusNewComponent", "OnlyReadConnectedObjects", PDRes.GetPropertyName("ModbusNew.OnlyReadConnectedObjects"), PDRes.GetPropertyDescription("ModbusNew.OnlyReadConnectedObjects"));
      AddPropertyDescription("ModbusNewComponent", "ImmediateSendOnChange", PDRes.GetPropertyName("ModbusNew.ImmediateSendOnChange"), PDRes.GetPropertyDescription("ModbusNew.ImmediateSendOnChange"));
      AddPropertyDescription("ModbusNewComponent", "RetryRead", PDRes.GetPropertyName("ModbusNew.RetryRead"), PDRes.GetPropertyDescription("ModbusNew.RetryRead"));
      AddPropertyDescription("ModbusNewComponent", "UseLegacy", PDRes.GetPropertyName("ModbusNew.UseLegacy"), PDRes.GetPropertyDescription("ModbusNew.UseLegacy"));

      // Uses the six-argument form: PropertyDescriptionFlags.None fills the flags position so that
      // an IntegerRangeValidationRule with bounds 1 and 10 can follow it. A value such as 0 or 11
      // lies outside those bounds.
      AddPropertyDescription("ModbusNewComponent", "NumberOfErrorsBeforeFailure", PDRes.GetPropertyName("ModbusNew.NumberOfErrorsBeforeFailure"), PDRes.GetPropertyDescription("ModbusNew.NumberOfErrorsBeforeFailure"), PropertyDescriptionFlags.None, new IntegerRangeValidationRule(1, 10));

      AddPropertyDescription("ModbusNewComponent", "DriverOnOff", PDRes.GetPropertyName("ModbusNew.DriverOnOff"), PDRes.GetPropertyDescription("ModbusNew.DriverOnOff"));

      // SpDriverOnOff shares the "ModbusNew.DriverOnOff" text with DriverOnOff.
      AddPropertyDescription("ModbusNewComponent", "SpDriverOnOff", PDRes.GetPropertyName("ModbusNew.DriverOnOff"), PDRes.GetPropertyDescription("ModbusNew.DriverOnOff"));
      // The Cyclic*AllChannels and Cyclic*Delay entries map to the same resource keys as the Auto*
      // entries above. For example, CyclicRequestDelay and AutoUpdateDelay both read
      // "ModbusNew.UpdateDelay".
      AddPropertyDescription("ModbusNewComponent", "CyclicRequestAllChannels", PDRes.GetPropertyName("ModbusNew.CyclicUpdate"), PDRes.GetPropertyDescription("ModbusNew.CyclicUpdate"));
      AddPropertyDescription("ModbusNewComponent", "CyclicSendAllChannels", PDRes.GetPropertyName("ModbusNew.CyclicSend"), PDRes.GetPropertyDescription("ModbusNew.CyclicSend"));
      AddPropertyDescription("ModbusNewComponent", "CyclicRequestDelay", PDRes.GetPropertyName("ModbusNew.UpdateDelay"), PDRes.GetPropertyDescription("ModbusNew.UpdateDelay"));
      AddPropertyDescription("ModbusNewComponent", "CyclicSendDelay", PDRes.GetPropertyName("ModbusNew.SendDelay"), PDRes.GetPropertyDescription("ModbusNew.SendDelay"));

      // "Request" in the property name becomes "Update" in the resource key:
      // SingleRequestAllChannels reads "ModbusNew.SingleUpdateAllChannels".
      AddPropertyDescription("ModbusNewComponent", "SingleRequestAllChannels", PDRes.GetPropertyName("ModbusNew.SingleUpdateAllChannels"), PDRes.GetPropertyDescription("ModbusNew.SingleUpdateAllChannels"));
      AddPropertyDescription("ModbusNewComponent", "SingleSendAllChannels", PDRes.GetPropertyName("ModbusNew.SingleSendAllChannels"), PDRes.GetPropertyDescription("ModbusNew.SingleSendAllChannels"));

      // From here on the entries are described, but SortProperties does not place them in the
      // settings category.
      AddPropertyDescription("ModbusNewComponent", "Debug", PDRes.GetPropertyName("ModbusNew.Debug"), PDRes.GetPropertyDescription("ModbusNew.Debug"));
      AddPropertyDescription("ModbusNewComponent", "Traffic", PDRes.GetPropertyName("ModbusNew.Traffic"), PDRes.GetPropertyDescription("ModbusNew.Traffic"));
      AddPropertyDescription("ModbusNewComponent", "DebugVerbose", PDRes.GetPropertyName("ModbusNew.DebugVerbose"), PDRes.GetPropertyDescription("ModbusNew.DebugVerbose"));

      AddPropertyDescription("ModbusNewComponent", "LastReadTime", PDRes.GetPropertyName("ModbusNew.LastReadTime"), PDRes.GetPropertyDescription("ModbusNew.LastReadTime"));
      AddPropertyDescription("ModbusNewComponent", "UpdateInProgress", PDRes.GetPropertyName("ModbusNew.UpdateInProgress"), PDRes.GetPropertyDescription("ModbusNew.UpdateInProgress"));

      AddPropertyDescription("ModbusNewComponent", "LastWriteAllTime", PDRes.GetPropertyName("ModbusNew.LastWriteAllTime"), PDRes.GetPropertyDescription("ModbusNew.LastWriteAllTime"));
      AddPropertyDescription("ModbusNewComponent", "AtLeastOneInvalid", PDRes.GetPropertyName("ModbusNew.AtLeastOneInvalid"), PDRes.GetPropertyDescription("ModbusNew.AtLeastOneInvalid"));
      AddPropertyDescription("ModbusNewComponent", "WriteAllTimeInProgress", PDRes.GetPropertyName("ModbusNew.WriteAllTimeInProgress"), PDRes.GetPropertyDescription("ModbusNew.WriteAllTimeInProgress"));

      AddPropertyDescription("ModbusNewComponent", "Connected", PDRes.GetPropertyName("ModbusNew.Connected"), PDRes.GetPropertyDescription("ModbusNew.Connected"));
      AddPropertyDescription("ModbusNewComponent", "PingState", PDRes.GetPropertyName("ModbusNew.PingState"), PDRes.GetPropertyDescription("ModbusNew.PingState"));
      AddPropertyDescription("ModbusNewComponent", "ErrorneousDevices", PDRes.GetPropertyName("ModbusNew.ErrorneousDevices"), PDRes.GetPropertyDescription("ModbusNew.ErrorneousDevices"));

      AddPropertyDescription("ModbusNewComponent", "ComPort", PDRes.GetPropertyName("ModbusNew.ComPort"), PDRes.GetPropertyDescription("ModbusNew.ComPort"));
      AddPropertyDescription("ModbusNewComponent", "IpAddress", PDRes.GetPropertyName("ModbusNew.IpAddress"), PDRes.GetPropertyDescription("ModbusNew.IpAddress"));

      // These two keep the Sp prefix in their resource key, unlike SpDriverOnOff, which uses the
      // key without it.
      AddPropertyDescription("ModbusNewComponent", "SpDriverConnectMqtt", PDRes.GetPropertyName("ModbusNew.SpDriverConnectMqtt"), PDRes.GetPropertyDescription("ModbusNew.SpDriverConnectMqtt"));
      AddPropertyDescription("ModbusNewComponent", "SpDriverConnectBacnetServer", PDRes.GetPropertyName("ModbusNew.SpDriverConnectBacnetServer"), PDRes.GetPropertyDescription("ModbusNew.SpDriverConnectBacnetServer"));

      AddPropertyDescription("ModbusNewComponent", "FileLogger", PDRes.GetPropertyName("ModbusNew.FileLogger"), PDRes.GetPropertyDescription("ModbusNew.FileLogger"));

      // Called after every description is added, so the sort order is set against the complete
      // list.
      SortProperties();
    }

    /// <summary>
    /// PropertyGrid: Sortierreihenfolge
    /// </summary>
    private void SortProperties()
    {
      // The base-class basic properties are added to the order ahead of this type's settings.
      AddBasicProperties();

      // Seventeen settings are listed, in call order: Channels first, then Connection and TimeOut,
      // the automatic update and send settings with their delays, the block read and write
      // options, NumberOfErrorsBeforeFailure, UseLegacy, and DriverOnOff last. Each string must
      // match a name registered above exactly, including "TimeOut".
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeOut");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoUpdateAutoStart");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoUpdateDelay");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoSendAutoStart");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoSendDelay");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ImmediateSendOnChange");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RetryRead");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoDisconnect");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBlockRead");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBlockWrite");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxBlockSize");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OnlyReadConnectedObjects");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfErrorsBeforeFailure");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseLegacy");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
    }

  }
}
