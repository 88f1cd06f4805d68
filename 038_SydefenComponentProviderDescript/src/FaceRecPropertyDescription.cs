/*
 * Extends the shared component descriptions with one FaceRecViewModel entry, EigenDistance, whose
 * label and description are the literal name rather than PDRes texts. The public SortProperties
 * builds the display order, but InitPropertyDescriptions in this class does not call it.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Editors.Data;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Editors;
namespace Sydefen.ComponentProvider.Descriptions
{
    public class FaceRecPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void  InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            AddPropertyDescription("FaceRecViewModel", "EigenDistance", "EigenDistance", "EigenDistance",0);
	     
	    }
        


        /// <summary>
        /// Adds the base order first, so the look entries below come after TextFormat and Effect in
        /// the look group.
        /// </summary>
        public void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Text");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "EigenDistance");
        }

    }

  
}
