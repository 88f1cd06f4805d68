/*
 * Sets up the panel component's property descriptions: a hidden ViewModelContainer, a hidden
 * TextFormat and the look-category order.
 */
using System.Windows;
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Panel
{
    public class PanelComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Hidden entries pass empty strings for name and description in place of PDRes
            // lookups.
            AddPropertyDescription("PanelComponent", "ViewModelContainer", "", "", PropertyDescriptionFlags.Hidden);

            // The hidden TextFormat is keyed here on SydefenVisibleComponentViewModel, whereas the
            // picture component uses SydefenViewModel.
            this.UpdatePropertyDescription("SydefenVisibleComponentViewModel", "TextFormat", "", "", PropertyDescriptionFlags.Hidden);

            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();
            // These are the same seven look entries, in the same order, as in the picture
            // description.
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
