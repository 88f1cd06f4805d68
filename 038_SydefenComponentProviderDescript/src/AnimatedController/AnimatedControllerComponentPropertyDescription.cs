/*
 * Describes the animated controller for the property grid. Input, lock and value properties sit on
 * AnimatedControllerComponent, and image, orientation and range settings sit on
 * AnimatedControllerViewModel, each with a name and description from PDRes. SortProperties runs
 * after the base initialisation and all descriptions have been added. Unlike the alarm indicator
 * and the clock, it does not call AddBasicProperties. Instead it lists the component, alignment,
 * look and rights entries itself, so those common entries are maintained here by hand.
 */
namespace Sydefen.ComponentProvider.Descriptions.AnimatedController
{
    public class AnimatedControllerComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        #region Methods

        public override void InitPropertyDescriptions()
        {
            // The base set-up runs before the controller-specific entries are added.
            base.InitPropertyDescriptions();
            AddPropertyDescription("AnimatedControllerComponent", "LockInput", PDRes.GetPropertyName("AnimatedControllerComponent.LockInput"), PDRes.GetPropertyDescription("AnimatedControllerComponent.LockInput"));
            AddPropertyDescription("AnimatedControllerComponent", "InputValue", PDRes.GetPropertyName("AnimatedControllerComponent.InputValue"), PDRes.GetPropertyDescription("AnimatedControllerComponent.InputValue"));
            AddPropertyDescription("AnimatedControllerComponent", "Value", PDRes.GetPropertyName("AnimatedControllerComponent.Value"), PDRes.GetPropertyDescription("AnimatedControllerComponent.Value"));

            // Several view-model entries borrow keys from other prefixes: Images uses
            // AnimatedControllerComponent.Images, ShowOnlyOnState uses ControllerComponent keys,
            // and CMax, CMin and CInterval use EiSController keys.
            AddPropertyDescription("AnimatedControllerViewModel", "Images", PDRes.GetPropertyName("AnimatedControllerComponent.Images"), PDRes.GetPropertyDescription("AnimatedControllerComponent.Images"));
            AddPropertyDescription("AnimatedControllerViewModel", "HorizontalOrientation", PDRes.GetPropertyName("AnimatedControllerComponent.HorizontalOrientation"), PDRes.GetPropertyDescription("AnimatedControllerComponent.HorizontalOrientation"));
            AddPropertyDescription("AnimatedControllerViewModel", "ShowOnlyOnState", PDRes.GetPropertyName("ControllerComponent.ShowOnlyOnState"), PDRes.GetPropertyDescription("ControllerComponent.ShowOnlyOnState"));
            AddPropertyDescription("AnimatedControllerViewModel", "CMax", PDRes.GetPropertyName("EiSController.CMax"), PDRes.GetPropertyDescription("EiSController.CMax"));
            AddPropertyDescription("AnimatedControllerViewModel", "CMin", PDRes.GetPropertyName("EiSController.CMin"), PDRes.GetPropertyDescription("EiSController.CMin"));
            AddPropertyDescription("AnimatedControllerViewModel", "CInterval", PDRes.GetPropertyName("EiSController.CInterval"), PDRes.GetPropertyDescription("EiSController.CInterval"));
            // Locked is shown with the same resource text as LockInput, since both use the
            // AnimatedControllerComponent.LockInput key.
            AddPropertyDescription("AnimatedControllerComponent", "Locked", PDRes.GetPropertyName("AnimatedControllerComponent.LockInput"), PDRes.GetPropertyDescription("AnimatedControllerComponent.LockInput"));
            
            // Sorting runs only after every description above is in place.
            SortProperties();
        }

        private void SortProperties()
        {
            // Name goes first, in the Component category; the following entries cover size,
            // position, Z and rotation in Alignment.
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
            // Rights is placed in its own Rights category, between the Look entries Effect and
            // CornerRadius.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");

            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");

            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // switch to default category (Settings)
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Images");
            // In Settings the range entries follow Images and HorizontalOrientation, with Locked
            // placed between CDisplayOnly and CInterval.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HorizontalOrientation");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CMax");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CMin");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CDisplayOnly");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Locked");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CInterval");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowOnlyOnState");
             
        }


        #endregion
    }
}
