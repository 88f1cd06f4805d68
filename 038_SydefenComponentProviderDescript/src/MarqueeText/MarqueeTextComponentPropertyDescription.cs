/*
 * Describes MarqueeText properties on two types, MarqueeTextViewModel and MarqueeTextComponent,
 * and registers one editor descriptor for the view model's direction. The descriptions are added
 * after the base setup. SortProperties then places the look properties and the three view-model
 * settings.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Actor.TypeRef;
using Sydefen.Editors;
using Sydefen.Editors.MarqueeText;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.MarqueeText
{
    public class MarqueeTextPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // The key joins the view-model type name and MarqueeTextDirection, matching the
            // AddPropertyDescription call below, so a rename has to change both strings.
            EditorsProvider.Singleton.RegisterEditorDescriptor("MarqueeTextViewModel.MarqueeTextDirection", typeof(EditorDescriptorMarqueeDirection));
        }
    }

    public class MarqueeTextComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The view-model properties use resource keys without a prefix, such as
            // MarqueeText.Text. The component's Speed, Direction and Text below read keys with an
            // SP_ prefix, so each set gets its own names and descriptions.
            AddPropertyDescription("MarqueeTextViewModel", "MarqueeText", PDRes.GetPropertyName("MarqueeText.Text"), 
                                                                                PDRes.GetPropertyDescription("MarqueeText.Text"));
            AddPropertyDescription("MarqueeTextViewModel", "MarqueeTextSpeed", PDRes.GetPropertyName("MarqueeText.Speed"), 
                                                                                PDRes.GetPropertyDescription("MarqueeText.Speed"));
            AddPropertyDescription("MarqueeTextViewModel", "MarqueeTextDirection", PDRes.GetPropertyName("MarqueeText.Direction"), 
                                                                                PDRes.GetPropertyDescription("MarqueeText.Direction"));

            AddPropertyDescription("MarqueeTextComponent", "Speed", PDRes.GetPropertyName("MarqueeText.SP_Speed"), PDRes.GetPropertyDescription("MarqueeText.SP_Speed"));
            AddPropertyDescription("MarqueeTextComponent", "Direction", PDRes.GetPropertyName("MarqueeText.SP_Direction"), PDRes.GetPropertyDescription("MarqueeText.SP_Direction"));
            AddPropertyDescription("MarqueeTextComponent", "Text", PDRes.GetPropertyName("MarqueeText.SP_Text"), PDRes.GetPropertyDescription("MarqueeText.SP_Text"));

            SortProperties();
        }

        /// <summary>
        /// Only the view-model names MarqueeText, MarqueeTextSpeed and MarqueeTextDirection get
        /// settings placements. The component's Text, Speed and Direction are described but not
        /// sorted here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            // The look properties are passed as BackgroundBrush through ToolTip, the same seven
            // entries in the same order used by the panel and picture descriptions.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarqueeText");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarqueeTextSpeed");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MarqueeTextDirection");
        }
    }
}
