/*
 * Registers display metadata for the properties of the component type keyed "NanoleafComponent".
 * Each entry takes its localized name and description from PDRes under a "Nanoleaf.<name>" key.
 * Three entries pass a nonzero numeric argument, and only BlinkInterval passes a validation rule
 * in the sixth position. After registration, SortProperties adds the basic properties and then
 * five settings-category entries. Effects, Panels and Connection are also the three
 * "NanoleafComponent.<name>" keys for which NanoleafPropertyEditorInfos registers custom editor
 * descriptors.
 */
namespace Sydefen.ComponentProvider.Descriptions.Nanoleaf
{
  public class NanoleafPropertyDescriptions : Sydefen.ComponentProvider.Descriptions.ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions ()
    {
      // The base initialization runs before these entries are added.
      base.InitPropertyDescriptions();
      // Effects and Panels pass binary 1000 (decimal 8) as the numeric argument, Connection passes
      // binary 10000000000 (decimal 1024), and every other entry passes 0.
      AddPropertyDescription( "NanoleafComponent", "Effects", PDRes.GetPropertyName( "Nanoleaf.Effects" ), PDRes.GetPropertyDescription( "Nanoleaf.Effects" ), 0b1000,null,null);
      AddPropertyDescription( "NanoleafComponent", "Panels", PDRes.GetPropertyName( "Nanoleaf.Panels" ), PDRes.GetPropertyDescription( "Nanoleaf.Panels" ), 0b1000,null,null);
      // The name "Connection" must match the "NanoleafComponent.Connection" key used in
      // NanoleafPropertyEditorInfos; renaming one without the other breaks that pairing.
      AddPropertyDescription( "NanoleafComponent", "Connection", PDRes.GetPropertyName( "Nanoleaf.Connection" ), PDRes.GetPropertyDescription( "Nanoleaf.Connection" ), 0b10000000000,null,null);
      AddPropertyDescription( "NanoleafComponent", "DriverOnOff", PDRes.GetPropertyName( "Nanoleaf.DriverOnOff" ), PDRes.GetPropertyDescription( "Nanoleaf.DriverOnOff" ), 0,null,null);
      // BlinkInterval alone gets an IntegerRangeValidationRule, built with bounds 1 and 100. Every
      // other entry here passes null in that position.
      AddPropertyDescription( "NanoleafComponent", "BlinkInterval", PDRes.GetPropertyName( "Nanoleaf.BlinkInterval" ), PDRes.GetPropertyDescription( "Nanoleaf.BlinkInterval" ), 0,new Sydefen.Definitions.ValidationRules.IntegerRangeValidationRule(1, 100),null);
      AddPropertyDescription( "NanoleafComponent", "Debug", PDRes.GetPropertyName( "Nanoleaf.Debug" ), PDRes.GetPropertyDescription( "Nanoleaf.Debug" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "ConnectionState", PDRes.GetPropertyName( "Nanoleaf.ConnectionState" ), PDRes.GetPropertyDescription( "Nanoleaf.ConnectionState" ), 0,null,null);
      // SpBlinkInterval reuses the "Nanoleaf.BlinkInterval" resource keys, so it shows the same
      // name and description as BlinkInterval. It passes null where BlinkInterval passes the 1 to
      // 100 range rule.
      AddPropertyDescription( "NanoleafComponent", "SpBlinkInterval", PDRes.GetPropertyName( "Nanoleaf.BlinkInterval" ), PDRes.GetPropertyDescription( "Nanoleaf.BlinkInterval" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "DebugVerbose", PDRes.GetPropertyName( "Nanoleaf.DebugVerbose" ), PDRes.GetPropertyDescription( "Nanoleaf.DebugVerbose" ), 0,null,null);
      // Sp_DriverOnOff likewise reuses the "Nanoleaf.DriverOnOff" keys, so it shares DriverOnOff's
      // displayed name and description.
      AddPropertyDescription( "NanoleafComponent", "Sp_DriverOnOff", PDRes.GetPropertyName( "Nanoleaf.DriverOnOff" ), PDRes.GetPropertyDescription( "Nanoleaf.DriverOnOff" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "InfoName", PDRes.GetPropertyName( "Nanoleaf.InfoName" ), PDRes.GetPropertyDescription( "Nanoleaf.InfoName" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "InfoSerial", PDRes.GetPropertyName( "Nanoleaf.InfoSerial" ), PDRes.GetPropertyDescription( "Nanoleaf.InfoSerial" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "InfoFw", PDRes.GetPropertyName( "Nanoleaf.InfoFw" ), PDRes.GetPropertyDescription( "Nanoleaf.InfoFw" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "InfoHw", PDRes.GetPropertyName( "Nanoleaf.InfoHw" ), PDRes.GetPropertyDescription( "Nanoleaf.InfoHw" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "InfoModel", PDRes.GetPropertyName( "Nanoleaf.InfoModel" ), PDRes.GetPropertyDescription( "Nanoleaf.InfoModel" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "NumberOfPanels", PDRes.GetPropertyName( "Nanoleaf.NumberOfPanels" ), PDRes.GetPropertyDescription( "Nanoleaf.NumberOfPanels" ), 0,null,null);
      // StateOn through StateEffect and SetOn through SetEffect form seven matching pairs with the
      // same suffixes. Each pair has separate resource keys, so their texts can differ.
      AddPropertyDescription( "NanoleafComponent", "StateOn", PDRes.GetPropertyName( "Nanoleaf.StateOn" ), PDRes.GetPropertyDescription( "Nanoleaf.StateOn" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "StateBrightness", PDRes.GetPropertyName( "Nanoleaf.StateBrightness" ), PDRes.GetPropertyDescription( "Nanoleaf.StateBrightness" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "StateColorMode", PDRes.GetPropertyName( "Nanoleaf.StateColorMode" ), PDRes.GetPropertyDescription( "Nanoleaf.StateColorMode" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "StateColorTemperature", PDRes.GetPropertyName( "Nanoleaf.StateColorTemperature" ), PDRes.GetPropertyDescription( "Nanoleaf.StateColorTemperature" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "StateHue", PDRes.GetPropertyName( "Nanoleaf.StateHue" ), PDRes.GetPropertyDescription( "Nanoleaf.StateHue" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "StateSaturation", PDRes.GetPropertyName( "Nanoleaf.StateSaturation" ), PDRes.GetPropertyDescription( "Nanoleaf.StateSaturation" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "StateEffect", PDRes.GetPropertyName( "Nanoleaf.StateEffect" ), PDRes.GetPropertyDescription( "Nanoleaf.StateEffect" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "SetOn", PDRes.GetPropertyName( "Nanoleaf.SetOn" ), PDRes.GetPropertyDescription( "Nanoleaf.SetOn" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "SetBrightness", PDRes.GetPropertyName( "Nanoleaf.SetBrightness" ), PDRes.GetPropertyDescription( "Nanoleaf.SetBrightness" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "SetColorMode", PDRes.GetPropertyName( "Nanoleaf.SetColorMode" ), PDRes.GetPropertyDescription( "Nanoleaf.SetColorMode" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "SetColorTemperature", PDRes.GetPropertyName( "Nanoleaf.SetColorTemperature" ), PDRes.GetPropertyDescription( "Nanoleaf.SetColorTemperature" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "SetHue", PDRes.GetPropertyName( "Nanoleaf.SetHue" ), PDRes.GetPropertyDescription( "Nanoleaf.SetHue" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "SetSaturation", PDRes.GetPropertyName( "Nanoleaf.SetSaturation" ), PDRes.GetPropertyDescription( "Nanoleaf.SetSaturation" ), 0,null,null);
      AddPropertyDescription( "NanoleafComponent", "SetEffect", PDRes.GetPropertyName( "Nanoleaf.SetEffect" ), PDRes.GetPropertyDescription( "Nanoleaf.SetEffect" ), 0,null,null);
      // Sorting runs after the last AddPropertyDescription call, when every property above is
      // registered.
      SortProperties();
    }

    private void SortProperties()
    {
      // AddBasicProperties runs before the category entries, so its contributions precede the five
      // settings entries.
      AddBasicProperties();
      // The settings entries are added in the order Connection, Effects, Panels, BlinkInterval,
      // DriverOnOff, which differs from the registration order above (Effects, Panels,
      // Connection). Reordering these lines changes the sequence passed to AddToSortOrder.
      AddToSortOrder( Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection" );
      AddToSortOrder( Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Effects" );
      AddToSortOrder( Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Panels" );
      AddToSortOrder( Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BlinkInterval" );
      AddToSortOrder( Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff" );
    }
  }
}
