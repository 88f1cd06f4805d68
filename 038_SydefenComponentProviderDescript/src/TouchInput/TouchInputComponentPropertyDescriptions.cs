/*
 * Describes TouchInput view model and component properties with PDRes texts, then sorts six look
 * entries and ten settings entries after the basic ones. One group of descriptions covers settings
 * such as value limits, factor, format and locking. A second group of four (StateInput, Value,
 * SpTriggerSendValue, Lock) is described but not sorted. SortProperties refers to properties by
 * name alone, so its settings list mixes one view-model property with component ones.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.TouchInput
{
    public class TouchInputComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // SendOnLostFocus is on the view model. SendByInput is registered on the component yet
            // reads its texts from "TouchInputViewModel." keys.
            AddPropertyDescription("TouchInputViewModel", "SendOnLostFocus", PDRes.GetPropertyName("TouchInputViewModel.SendOnLostFocus"), PDRes.GetPropertyDescription("TouchInputViewModel.SendOnLostFocus"));
            AddPropertyDescription("TouchInputComponent", "SendByInput", PDRes.GetPropertyName("TouchInputViewModel.SendByInput"), PDRes.GetPropertyDescription("TouchInputViewModel.SendByInput"));

            // The limits are described with MaxValue first, and the settings order below also puts
            // MaxValue before MinValue.
            AddPropertyDescription("TouchInputComponent", "MaxValue", PDRes.GetPropertyName("TouchInput.MaxValue"), PDRes.GetPropertyDescription("TouchInput.MaxValue"));
            AddPropertyDescription("TouchInputComponent", "SendValueTriggerOnOff", PDRes.GetPropertyName("TouchInput.SendValueTriggerOnOff"), PDRes.GetPropertyDescription("TouchInput.SendValueTriggerOnOff"));
            AddPropertyDescription("TouchInputComponent", "MinValue", PDRes.GetPropertyName("TouchInput.MinValue"), PDRes.GetPropertyDescription("TouchInput.MinValue"));
            AddPropertyDescription("TouchInputComponent", "SendStateAtStartup", PDRes.GetPropertyName("TouchInput.SendStateAtStartup"), PDRes.GetPropertyDescription("TouchInput.SendStateAtStartup"));
            AddPropertyDescription("TouchInputComponent", "Factor", PDRes.GetPropertyName("TouchInput.Factor"), PDRes.GetPropertyDescription("TouchInput.Factor"));
            AddPropertyDescription("TouchInputComponent", "Format", PDRes.GetPropertyName("TouchInput.Format"), PDRes.GetPropertyDescription("TouchInput.Format"));
            AddPropertyDescription("TouchInputComponent", "AutoClear", PDRes.GetPropertyName("TouchInput.AutoClear"), PDRes.GetPropertyDescription("TouchInput.AutoClear"));
            AddPropertyDescription("TouchInputComponent", "Locked", PDRes.GetPropertyName("TouchInput.Locked"), PDRes.GetPropertyDescription("TouchInput.Locked"));

            // None of these four entries gets a sort entry.
            AddPropertyDescription("TouchInputComponent", "StateInput", PDRes.GetPropertyName("TouchInput.StateInput"), PDRes.GetPropertyDescription("TouchInput.StateInput"));
            AddPropertyDescription("TouchInputComponent", "Value", PDRes.GetPropertyName("TouchInput.Value"), PDRes.GetPropertyDescription("TouchInput.Value"));
            AddPropertyDescription("TouchInputComponent", "SpTriggerSendValue", PDRes.GetPropertyName("TouchInput.SpTriggerSendValue"), PDRes.GetPropertyDescription("TouchInput.SpTriggerSendValue"));
            // Lock reuses the "TouchInput.Locked" key, so it shows the same name and description
            // text as Locked above.
            AddPropertyDescription("TouchInputComponent", "Lock", PDRes.GetPropertyName("TouchInput.Locked"), PDRes.GetPropertyDescription("TouchInput.Locked"));

            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();

            // The look list starts at CornerRadius, so unlike the Text and theme selector lists it
            // has no BackgroundBrush entry.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxValue");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MinValue");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendStateAtStartup");
            // SendOnLostFocus belongs to TouchInputViewModel yet sits among component settings,
            // since AddToSortOrder takes only the property name.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendOnLostFocus");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendByInput");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendValueTriggerOnOff");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Factor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Format");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoClear");
            // Locked is the last settings entry. Lock, which shares its texts, is not sorted.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Locked");
        }
    }
}
