/*
 * Describes ThemeSelectorViewModel's CurrentTheme and ThemeSelectorComponent's SPInChangeTheme. It
 * then sorts the basic entries and eight look-category entries.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.ThemeSelector
{
    public class ThemeSelectorComponentDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            AddPropertyDescription("ThemeSelectorViewModel", "CurrentTheme", PDRes.GetPropertyName("ThemeSelector.CurrentTheme"), PDRes.GetPropertyDescription("ThemeSelector.CurrentTheme"));
            // SPInChangeTheme reads its texts from the "ThemeSelectorComponent.CurrentTheme" key,
            // which differs from the view model's "ThemeSelector.CurrentTheme" above.
            AddPropertyDescription("ThemeSelectorComponent", "SPInChangeTheme", PDRes.GetPropertyName("ThemeSelectorComponent.CurrentTheme"), PDRes.GetPropertyDescription("ThemeSelectorComponent.CurrentTheme"));

            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();
            // Neither described property gets a sort entry. The list ends with
            // ControlBackgroundImage, which the Text component's list does not have.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ControlBackgroundImage");
        }
    }
}
