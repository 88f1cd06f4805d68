/*
 * Describes two properties, each on a different type name, DaliDisplayViewModel and
 * DaliDisplayComponent, using text from DaliDisplayDescriptions.PDRes. It then orders the
 * look-related basic properties and the one setting.
 */
using Sydefen.DescriptionsLanguage;
using Sydefen.Resources.PropertyGroup;


namespace Sydefen.ComponentProvider.Descriptions.DaliDisplay
{
    public class DaliDisplayDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The description and the sort entry both use the bare name "InfoOpenDuration", while
            // the resource key is prefixed with "DaliDisplayViewModel.".
            AddPropertyDescription("DaliDisplayViewModel", "InfoOpenDuration", DaliDisplayDescriptions.PDRes.GetPropertyName("DaliDisplayViewModel.InfoOpenDuration"), DaliDisplayDescriptions.PDRes.GetPropertyDescription("DaliDisplayViewModel.InfoOpenDuration"));
            AddPropertyDescription("DaliDisplayComponent", "SPInOutDaliComponent", DaliDisplayDescriptions.PDRes.GetPropertyName("DaliDisplayComponent.SPInOutDaliComponent"), DaliDisplayDescriptions.PDRes.GetPropertyDescription("DaliDisplayComponent.SPInOutDaliComponent"));                        

            
            SortOrder();
        }

        private void SortOrder()
        {
            // After the basic properties, seven appearance entries go to the look category in the
            // listed order. InfoOpenDuration is the only settings entry.
            AddBasicProperties();
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"BackgroundBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"BorderBrush");            
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"BorderThicknessSurrogateValue");            
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"Visible");            
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"Opacity");            
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"ToolTip");
            
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "InfoOpenDuration");            
        }
    }
}
