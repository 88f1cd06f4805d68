/*
 * Describes the picture component's NoCaching and SpInputImageUrl properties and hides TextFormat.
 * It then sets the look order and places NoCaching under settings.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Actor.TypeRef;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Picture
{
    public class PictureComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            this.AddPropertyDescription("PictureComponent", "NoCaching", PDRes.GetPropertyName("PictureComponent.NoCaching"), 
                                                                            PDRes.GetPropertyDescription("PictureComponent.NoCaching"));

            // Called between the two AddPropertyDescription calls. It passes empty strings and the
            // Hidden flag, as the panel does for its TextFormat entry.
            this.UpdatePropertyDescription("SydefenViewModel", "TextFormat", "", "", PropertyDescriptionFlags.Hidden);

            this.AddPropertyDescription("PictureComponent", "SpInputImageUrl", PDRes.GetPropertyName("PictureComponent.SpInputImageUrl"), 
                                                                            PDRes.GetPropertyDescription("PictureComponent.SpInputImageUrl"));

            this.SortProperties();
        }

        private void SortProperties()
        {
            this.AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            // NoCaching is the only settings placement. SpInputImageUrl is described but receives
            // no AddToSortOrder call.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NoCaching");
        }
    }
}
