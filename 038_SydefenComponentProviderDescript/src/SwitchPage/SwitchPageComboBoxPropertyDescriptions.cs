/*
 * Describes the combo-box variant of the page switcher. After the base setup it registers an
 * output value plus trigger and page-navigation inputs, then orders the entries. OutputValue
 * belongs to SwitchPageComponent and uses the same resource keys as the plain switch-page
 * descriptions, so its name and description match in both places.
 */
using Sydefen.ComponentProvider.Descriptions.PropertyDescriptions;

namespace Sydefen.ComponentProvider.Descriptions.SwitchPage
{
    public class SwitchPageComboBoxPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // The base call has to come before these additions so inherited descriptions are
            // already in place.
            base.InitPropertyDescriptions();

            AddPropertyDescription("SwitchPageComponent", "OutputValue", PDRes.GetPropertyName("EiSPageSwitchColorButton.OutputValue"), PDRes.GetPropertyDescription("EiSPageSwitchColorButton.OutputValue"));
            // SwitchTrigger and the SPIn entries below are registered but get no category position
            // in SortProperties.
            AddPropertyDescription("SwitchPageComboBoxComponent", "SwitchTrigger", PDRes.GetPropertyName("SwitchPageComboBoxComponent.SwitchTrigger"), PDRes.GetPropertyDescription("SwitchPageComboBoxComponent.SwitchTrigger"));
            AddPropertyDescription("SwitchPageComboBoxComponent", "SPInSwitchPageByName", PDRes.GetPropertyName("SwitchPageComboBoxComponent.SPInSwitchPageByName"), PDRes.GetPropertyDescription("SwitchPageComboBoxComponent.SPInSwitchPageByName"));

            AddPropertyDescription("SwitchPageComboBoxComponent", "SPInNextPage", PDRes.GetPropertyName("SwitchPageComboBoxComponent.SPInNextPage"), PDRes.GetPropertyDescription("SwitchPageComboBoxComponent.SPInNextPage"));
            AddPropertyDescription("SwitchPageComboBoxComponent", "SPInPreviousPage", PDRes.GetPropertyName("SwitchPageComboBoxComponent.SPInPreviousPage"), PDRes.GetPropertyDescription("SwitchPageComboBoxComponent.SPInPreviousPage"));

            SortProperties();
        }

        /// <summary>
        /// AddBasicProperties runs before the look entries. This list has no background or text
        /// names, and OutputValue is its only settings entry.
        /// </summary>
        void SortProperties()
        {
            AddBasicProperties();

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OutputValue");
        }
    }
}
