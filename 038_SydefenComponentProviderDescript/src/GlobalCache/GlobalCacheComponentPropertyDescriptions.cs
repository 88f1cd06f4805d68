/*
 * Registers the property descriptions of GlobalCacheComponent with the shared
 * ComponentTypePropertyDescriptions base, then arranges some of them in the settings category.
 * InitPropertyDescriptions first lets the base class add its own entries. It then adds one entry
 * per property, keyed by the component type name and the property name, with a localized name and
 * description fetched from PDRes and a UI control type. It calls SortProperties once all of these
 * entries have been added.
 */
namespace Sydefen.ComponentProvider.Descriptions.GlobalCache
{
  /// <summary>
  /// Description of all Properties available inside an GlobalCacheComponent
  /// </summary>
  public class GlobalCacheComponentPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions()
    {
      // The base class entries are added before the component-specific ones, so both sets are in
      // place when SortProperties runs at the end.
      base.InitPropertyDescriptions();

      #region V1.0
      // The control type flags are combined with a bitwise OR, so this grid property carries both
      // GridView and BandedGridView. The fully qualified PDRes here names the same class that the
      // unqualified PDRes calls below resolve to inside this namespace.
      AddPropertyDescription("GlobalCacheComponent",
        "Connectors",
        Sydefen.ComponentProvider.Descriptions.GlobalCache.PDRes.GetPropertyName("GlobalCache.Connectors"),
        Sydefen.ComponentProvider.Descriptions.GlobalCache.PDRes.GetPropertyDescription("GlobalCache.Connectors"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.GridView | PropertyDescriptionInfo.UiControlDevExpressControlTypes.BandedGridView);

      // The property name and the resource key are separate strings: the property is IrCodes,
      // while the key is GlobalCache.IRCodes as written.
      AddPropertyDescription("GlobalCacheComponent",
        "IrCodes",
        Sydefen.ComponentProvider.Descriptions.GlobalCache.PDRes.GetPropertyName("GlobalCache.IRCodes"),
        Sydefen.ComponentProvider.Descriptions.GlobalCache.PDRes.GetPropertyDescription("GlobalCache.IRCodes"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.GridView | PropertyDescriptionInfo.UiControlDevExpressControlTypes.BandedGridView);

      AddPropertyDescription("GlobalCacheComponent",
        "IpAddress",
        PDRes.GetPropertyName("GlobalCache.IpAddress"),
        PDRes.GetPropertyDescription("GlobalCache.IpAddress"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("GlobalCacheComponent",
        "SerialAddCr",
        PDRes.GetPropertyName("GlobalCache.SerialAddCr"),
        PDRes.GetPropertyDescription("GlobalCache.SerialAddCr"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("GlobalCacheComponent",
        "SerialAddLf",
        PDRes.GetPropertyName("GlobalCache.SerialAddLf"),
        PDRes.GetPropertyDescription("GlobalCache.SerialAddLf"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("GlobalCacheComponent",
        "DriverOnOff",
        PDRes.GetPropertyName("GlobalCache.DriverOnOff"),
        PDRes.GetPropertyDescription("GlobalCache.DriverOnOff"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("GlobalCacheComponent",
        "Debug",
        PDRes.GetPropertyName("GlobalCache.Debug"),
        PDRes.GetPropertyDescription("GlobalCache.Debug"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("GlobalCacheComponent",
        "DriverState",
        PDRes.GetPropertyName("GlobalCache.DriverState"),
        PDRes.GetPropertyDescription("GlobalCache.DriverState"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      // SpDriverOnOff reuses the GlobalCache.DriverOnOff resource keys, so it shows the same
      // localized name and description as DriverOnOff.
      AddPropertyDescription("GlobalCacheComponent",
        "SpDriverOnOff",
        PDRes.GetPropertyName("GlobalCache.DriverOnOff"),
        PDRes.GetPropertyDescription("GlobalCache.DriverOnOff"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      
      #endregion

      SortProperties();
    }

    #region SortOrder

    /// <summary>
    /// Adds the basic properties first, then six of this component's properties to the settings
    /// category in the order of the calls. Debug, DriverState and SpDriverOnOff are described above
    /// but get no sort entry here.
    /// </summary>
    private void SortProperties()
    {
      AddBasicProperties();

      // Each call pairs the shared settings category name with the same property name string used
      // in its AddPropertyDescription call.
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IpAddress");

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connectors");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IrCodes");

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SerialAddCr");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SerialAddLf");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
    }
    #endregion
  }
}
