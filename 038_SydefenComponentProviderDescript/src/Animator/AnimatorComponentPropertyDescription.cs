/*
 * Describes the animator for the property grid: an Images property on AnimatorViewModel, plus
 * value-range, speed, tick and Sp-prefixed state properties on AnimatorComponent, each with PDRes
 * text. Two speed properties carry a validation rule, the only input check attached anywhere in
 * these descriptions. SortOrder then writes out the full category layout itself, without
 * AddBasicProperties, ending with the Settings group.
 */
namespace Sydefen.ComponentProvider.Descriptions.Animator
{
    public class AnimatorComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // The base set-up runs before the animator entries are added.
            base.InitPropertyDescriptions();

            // Images reuses the animated controller's resource key, so both components show the
            // same name and description for it.
            AddPropertyDescription("AnimatorViewModel", "Images", PDRes.GetPropertyName("AnimatedControllerComponent.Images"), PDRes.GetPropertyDescription("AnimatedControllerComponent.Images"));
            // MinValue and MaxValue take their text from the AnimatorComponent.CMin and
            // AnimatorComponent.CMax keys rather than keys named after the properties.
            AddPropertyDescription("AnimatorComponent", "MinValue", PDRes.GetPropertyName("AnimatorComponent.CMin"), PDRes.GetPropertyDescription("AnimatorComponent.CMin"));
            AddPropertyDescription("AnimatorComponent", "MaxValue", PDRes.GetPropertyName("AnimatorComponent.CMax"), PDRes.GetPropertyDescription("AnimatorComponent.CMax"));
            // DefaultSpeed and MaxSpeed get a DoubleRangeValidationRule with a lower bound of 1
            // and an upper bound of double.MaxValue, so a speed of 0 or 0.5 lies outside the
            // range. MinSpeed, two lines down, has no rule.
            AddPropertyDescription("AnimatorComponent", "DefaultSpeed", PDRes.GetPropertyName("AnimatorComponent.DefaultSpeed"), PDRes.GetPropertyDescription("AnimatorComponent.DefaultSpeed"), pValidationRule: new Definitions.ValidationRules.DoubleRangeValidationRule(1, double.MaxValue));
            AddPropertyDescription("AnimatorComponent", "MaxSpeed", PDRes.GetPropertyName("AnimatorComponent.MaxSpeed"), PDRes.GetPropertyDescription("AnimatorComponent.MaxSpeed"), pValidationRule: new Definitions.ValidationRules.DoubleRangeValidationRule(1, double.MaxValue));
            AddPropertyDescription("AnimatorComponent", "MinSpeed", PDRes.GetPropertyName("AnimatorComponent.MinSpeed"), PDRes.GetPropertyDescription("AnimatorComponent.MinSpeed"));
            AddPropertyDescription("AnimatorComponent", "Ticks", PDRes.GetPropertyName("AnimatorComponent.Ticks"), PDRes.GetPropertyDescription("AnimatorComponent.Ticks"));

            // Each Sp-prefixed property has its own resource key under AnimatorComponent.
            AddPropertyDescription("AnimatorComponent", "SpIsRunning", PDRes.GetPropertyName("AnimatorComponent.SpIsRunning"), PDRes.GetPropertyDescription("AnimatorComponent.SpIsRunning"));
            AddPropertyDescription("AnimatorComponent", "SpIsRunningBackward", PDRes.GetPropertyName("AnimatorComponent.SpIsRunningBackward"), PDRes.GetPropertyDescription("AnimatorComponent.SpIsRunningBackward"));
            AddPropertyDescription("AnimatorComponent", "SpSetSpeed", PDRes.GetPropertyName("AnimatorComponent.SpSetSpeed"), PDRes.GetPropertyDescription("AnimatorComponent.SpSetSpeed"));
            AddPropertyDescription("AnimatorComponent", "SpCurrentPicturesPerSecond", PDRes.GetPropertyName("AnimatorComponent.SpCurrentPicturesPerSecond"), PDRes.GetPropertyDescription("AnimatorComponent.SpCurrentPicturesPerSecond"));

            // SortOrder runs after all descriptions are in place.
            SortOrder();
        }

        private void SortOrder()
        {
            // Name goes first, in the Component category, followed by the Alignment entries.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");

            // switch to default category (Alignment)
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");

            // switch to default category (Look)
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            // As in the animated controller, Rights sits in its own category between Effect and
            // the remaining Look entries.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // switch to default category (Settings)
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Images");
            // In Settings MaxValue comes before MinValue, the reverse of the description sequence;
            // the description calls and the sort calls are independent sequences.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxValue");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MinValue");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultSpeed");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxSpeed");
        }
    }
}
