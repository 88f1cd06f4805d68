/*
 * Adds a description for the view model's Text property after the base ones. It then orders eight
 * look-category entries after the basic entries, starting with Text itself.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Text
{
    public class TextComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            AddPropertyDescription("TextViewModel", "Text", PDRes.GetPropertyName("Text.Text"), PDRes.GetPropertyDescription("Text.Text"));

            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();

            // Text is the only property described in this class. The other seven look entries are
            // named here without a description of their own in this file.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Text");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
        }
    }
}
