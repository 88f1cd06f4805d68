/*
 * Registers display names and descriptions for the counter component's properties, then sets the
 * order of its settings in the property list. InitPropertyDescriptions runs the base setup first.
 * It then adds each entry under the type name CounterComponent, with text looked up from PDRes by
 * the property name prefixed with "Counter.". It calls SortProperties only after every entry is
 * added, and SortProperties places the basic properties before three settings entries.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Counter
{
  public class CounterComponentPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions()
    {
      // The base entries are set up before the counter-specific ones are added.
      base.InitPropertyDescriptions();

      // These four entries are settings. SortProperties ranks three of them in the settings
      // category, but AccumulatorValueInput is described without being ranked there.
      AddPropertyDescription("CounterComponent", "CounterDirectionOnToOff", PDRes.GetPropertyName("Counter.CounterDirectionOnToOff"), PDRes.GetPropertyDescription("Counter.CounterDirectionOnToOff"));
      AddPropertyDescription("CounterComponent", "BorderForTrigger", PDRes.GetPropertyName("Counter.BorderForTrigger"), PDRes.GetPropertyDescription("Counter.BorderForTrigger"));
      AddPropertyDescription("CounterComponent", "TriggerTimeInMs", PDRes.GetPropertyName("Counter.TriggerTimeInMs"), PDRes.GetPropertyDescription("Counter.TriggerTimeInMs"));
      AddPropertyDescription("CounterComponent", "AccumulatorValueInput", PDRes.GetPropertyName("Counter.AccumulatorValueInput"), PDRes.GetPropertyDescription("Counter.AccumulatorValueInput"));

      // The remaining twelve entries receive names and descriptions only, and SortProperties gives
      // none of them a position.
      AddPropertyDescription("CounterComponent", "Value", PDRes.GetPropertyName("Counter.Value"), PDRes.GetPropertyDescription("Counter.Value"));
      AddPropertyDescription("CounterComponent", "Input", PDRes.GetPropertyName("Counter.Input"), PDRes.GetPropertyDescription("Counter.Input"));
      AddPropertyDescription("CounterComponent", "Reset", PDRes.GetPropertyName("Counter.Reset"), PDRes.GetPropertyDescription("Counter.Reset"));
      AddPropertyDescription("CounterComponent", "Count", PDRes.GetPropertyName("Counter.Count"), PDRes.GetPropertyDescription("Counter.Count"));
      AddPropertyDescription("CounterComponent", "CountAbs", PDRes.GetPropertyName("Counter.CountAbs"), PDRes.GetPropertyDescription("Counter.CountAbs"));
      AddPropertyDescription("CounterComponent", "CountStateLess", PDRes.GetPropertyName("Counter.CountStateLess"), PDRes.GetPropertyDescription("Counter.CountStateLess"));
      AddPropertyDescription("CounterComponent", "TimeOn", PDRes.GetPropertyName("Counter.TimeOn"), PDRes.GetPropertyDescription("Counter.TimeOn"));
      AddPropertyDescription("CounterComponent", "TimeOff", PDRes.GetPropertyName("Counter.TimeOff"), PDRes.GetPropertyDescription("Counter.TimeOff"));
      AddPropertyDescription("CounterComponent", "TimeOnSeconds", PDRes.GetPropertyName("Counter.TimeOnSeconds"), PDRes.GetPropertyDescription("Counter.TimeOnSeconds"));
      AddPropertyDescription("CounterComponent", "TimeOffSeconds", PDRes.GetPropertyName("Counter.TimeOffSeconds"), PDRes.GetPropertyDescription("Counter.TimeOffSeconds"));
      AddPropertyDescription("CounterComponent", "BorderReached", PDRes.GetPropertyName("Counter.BorderReached"), PDRes.GetPropertyDescription("Counter.BorderReached"));
      AddPropertyDescription("CounterComponent", "Deactivate", PDRes.GetPropertyName("Counter.Deactivate"), PDRes.GetPropertyDescription("Counter.Deactivate"));

      // This is called once, after all sixteen descriptions have been added.
      SortProperties();
    }

    private void SortProperties()
    {
      // The basic properties are added to the order first. The three AddToSortOrder calls that
      // follow rank CounterDirectionOnToOff, BorderForTrigger and TriggerTimeInMs within the
      // settings category, in call order.
      AddBasicProperties();
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CounterDirectionOnToOff");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BorderForTrigger");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TriggerTimeInMs");
    }
  }
}
