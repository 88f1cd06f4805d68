/*
 * Declares the designer properties of the culture-switching component and fixes their grouping and
 * order. InitPropertyDescriptions lets the base class register its descriptions first. It then
 * adds four of its own, three on ChangeCultureViewModel and one on ChangeCultureComponent, each
 * with a display name and description fetched from PDRes by a text key. It finishes with
 * SortProperties, which assigns names to categories in the sequence of its calls.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ComponentTypes;
using Sydefen.Definitions.VisiRule;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.ChangeCulture
{
	public class ChangeCultureComponentPropertyDescription : ComponentTypePropertyDescriptions
	{

		public override void InitPropertyDescriptions()
		{
			// Runs first so the inherited descriptions exist before these are added and sorted.
			base.InitPropertyDescriptions();
			//Eigene Eigenschaften

			AddPropertyDescription("ChangeCultureViewModel", "CurrentCulture", PDRes.GetPropertyName("ChangeCulture.CurrentCulture"), PDRes.GetPropertyDescription("ChangeCulture.CurrentCulture"));
			AddPropertyDescription("ChangeCultureViewModel", "CarouselPanelSkin", PDRes.GetPropertyName("ChangeCulture.CarouselPanelSkin"), PDRes.GetPropertyDescription("ChangeCulture.CarouselPanelSkin"));
			AddPropertyDescription("ChangeCultureViewModel", "SetCurrentCulture", PDRes.GetPropertyName("ChangeCulture.SetCurrentCulture"), PDRes.GetPropertyDescription("ChangeCulture.SetCurrentCulture"));
			// The key prefix here is "ChangeCultureComponent." while the view-model entries use
			// "ChangeCulture.", so each lookup depends on that exact key.
			AddPropertyDescription("ChangeCultureComponent", "SPChangeCulture", PDRes.GetPropertyName("ChangeCultureComponent.SPChangeCulture"), PDRes.GetPropertyDescription("ChangeCultureComponent.SPChangeCulture"));
		
			//Sortierreihenfolge bestimmen...
			SortProperties();
		}

		private void SortProperties()
		{			
			// Writes out the name and position entries one by one instead of calling
			// AddBasicProperties as the sibling descriptions do.
			AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");//Name
																			 //Position
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");

			//Optik
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
			// Rights goes into its own category even though it sits between look entries in the
			// call sequence.
			AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
						
			//Eigene Properties
			AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "CurrentCulture");
			// SetCurrentCulture and SPChangeCulture get descriptions above but no sort entry here.
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CarouselPanelSkin");			

			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
		
		}
	}
	
}
