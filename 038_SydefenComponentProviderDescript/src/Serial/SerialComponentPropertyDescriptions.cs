/*
 * Describes the properties of SerialComponent. After the base class entries, it registers the
 * command grid, the driver, the line-ending flags and the cyclic trigger settings. It also
 * registers input and output values in text, byte and hex-string form, state and error entries,
 * and two Sp-prefixed entries. Each entry is keyed by component type name and property name and
 * carries PDRes-localized texts and a UI control type. CyclicTriggerInterval is the only entry
 * given a validation rule. SortProperties runs last and orders seven settings after the basic
 * properties.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.Serial
{
  /// <summary>
  /// Description of all Properties available inside an SerialComponent
  /// </summary>
  public class SerialComponentPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    #region description entries:

    public override void InitPropertyDescriptions()
    {
      // The base implementation runs first, so its entries are already present before the
      // component-specific ones are added.
      base.InitPropertyDescriptions();
      // Commands is shown as a grid with both GridView and BandedGridView flags set through a
      // bitwise OR. SerialPropertyEditorInfos gives it a dedicated editor descriptor.
      AddPropertyDescription("SerialComponent",
        "Commands",
        PDRes.GetPropertyName("Serial.Commands"),
        PDRes.GetPropertyDescription("Serial.Commands"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.GridView | PropertyDescriptionInfo.UiControlDevExpressControlTypes.BandedGridView);

      // Driver is a TextBox here, but SerialPropertyEditorInfos also registers a dedicated editor
      // descriptor under SerialComponent.Driver.
      AddPropertyDescription("SerialComponent",
        "Driver",
        PDRes.GetPropertyName("Serial.Driver"),
        PDRes.GetPropertyDescription("Serial.Driver"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("SerialComponent",
        "SerialAddCr",
        PDRes.GetPropertyName("Serial.SerialAddCr"),
        PDRes.GetPropertyDescription("Serial.SerialAddCr"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("SerialComponent",
        "SerialAddLf",
        PDRes.GetPropertyName("Serial.SerialAddLf"),
        PDRes.GetPropertyDescription("Serial.SerialAddLf"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("SerialComponent",
        "DriverOnOff",
        PDRes.GetPropertyName("Serial.DriverOnOff"),
        PDRes.GetPropertyDescription("Serial.DriverOnOff"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("SerialComponent",
        "CyclicTrigger",
        PDRes.GetPropertyName("Serial.CyclicTrigger"),
        PDRes.GetPropertyDescription("Serial.CyclicTrigger"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      // The IntegerRangeValidationRule bounds this value by 1 and 60. For example, an entry of 0
      // or 61 falls outside those bounds, while 30 lies within them.
      AddPropertyDescription("SerialComponent",
        "CyclicTriggerInterval",
        PDRes.GetPropertyName("Serial.CyclicTriggerInterval"),
        PDRes.GetPropertyDescription("Serial.CyclicTriggerInterval"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox,
        new IntegerRangeValidationRule(1, 60));

      // The entries from Debug onward pass no validation rule, only the five standard arguments.
      AddPropertyDescription(
        "SerialComponent",
        "Debug",
        PDRes.GetPropertyName("Serial.Debug"),
        PDRes.GetPropertyDescription("Serial.Debug"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox
        );

      // Input values appear in three forms, as text, as bytes and as a hex string, each a separate
      // property with its own resource keys.
      AddPropertyDescription("SerialComponent",
        "SerialInputText",
        PDRes.GetPropertyName("Serial.SerialInputText"),
        PDRes.GetPropertyDescription("Serial.SerialInputText"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox
        );

      AddPropertyDescription("SerialComponent",
        "SerialInputBytes",
        PDRes.GetPropertyName("Serial.SerialInputBytes"),
        PDRes.GetPropertyDescription("Serial.SerialInputBytes"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox
        );

      AddPropertyDescription("SerialComponent",
        "SerialInputBytesAsHexString",
        PDRes.GetPropertyName("Serial.SerialInputBytesAsHexString"),
        PDRes.GetPropertyDescription("Serial.SerialInputBytesAsHexString"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox
        );

      AddPropertyDescription("SerialComponent",
        "Gateway",
        PDRes.GetPropertyName("Serial.Gateway"),
        PDRes.GetPropertyDescription("Serial.Gateway"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox
        );

      // The output properties mirror the three input forms: text, byte and hex string.
      AddPropertyDescription("SerialComponent",
        "SerialOutputText",
        PDRes.GetPropertyName("Serial.SerialOutputText"),
        PDRes.GetPropertyDescription("Serial.SerialOutputText"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox
        );

      AddPropertyDescription("SerialComponent",
        "SerialOutputByte",
        PDRes.GetPropertyName("Serial.SerialOutputByte"),
        PDRes.GetPropertyDescription("Serial.SerialOutputByte"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox
        );

      AddPropertyDescription("SerialComponent",
        "SerialOutputBytesAsHexString",
        PDRes.GetPropertyName("Serial.SerialOutputBytesAsHexString"),
        PDRes.GetPropertyDescription("Serial.SerialOutputBytesAsHexString"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox
        );

      // DriverState, ErrorState and ErrorTrigger are described but receive no sort entry in
      // SortProperties.
      AddPropertyDescription("SerialComponent",
        "DriverState",
        PDRes.GetPropertyName("Serial.DriverState"),
        PDRes.GetPropertyDescription("Serial.DriverState"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("SerialComponent",
        "ErrorState",
        PDRes.GetPropertyName("Serial.ErrorState"),
        PDRes.GetPropertyDescription("Serial.ErrorState"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("SerialComponent",
        "ErrorTrigger",
        PDRes.GetPropertyName("Serial.ErrorTrigger"),
        PDRes.GetPropertyDescription("Serial.ErrorTrigger"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      // SpDriverOnOff and the following SpCyclicTrigger reuse the resource keys of DriverOnOff and
      // CyclicTrigger, so each pair shows identical localized texts.
      AddPropertyDescription("SerialComponent",
        "SpDriverOnOff",
        PDRes.GetPropertyName("Serial.DriverOnOff"),
        PDRes.GetPropertyDescription("Serial.DriverOnOff"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("SerialComponent",
        "SpCyclicTrigger",
        PDRes.GetPropertyName("Serial.CyclicTrigger"),
        PDRes.GetPropertyDescription("Serial.CyclicTrigger"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      SortProperties();
    }

    #endregion

    #region SortOrder

    /// <summary>
    /// Adds the basic properties, then seven settings entries. The calls run Driver before
    /// Commands, the reverse of their registration order above, and DriverOnOff comes last.
    /// </summary>
    private void SortProperties()
    {
      AddBasicProperties();

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Driver");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Commands");

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SerialAddCr");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SerialAddLf");

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicTrigger");
      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicTriggerInterval");

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
    }
    #endregion
  }
}
