/*
 * Adds one DaliManagerComponent property to the base descriptions, with PDRes texts under the
 * "DaliManagerComponent.SPInOutDaliComponent" key, and then builds the sort order.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.DaliManager
{
	public class DaliManagerDescription : ComponentTypePropertyDescriptions
	{
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();
			//Eigene Eigenschaften			
			AddPropertyDescription("DaliManagerComponent", "SPInOutDaliComponent", PDRes.GetPropertyName("DaliManagerComponent.SPInOutDaliComponent"), PDRes.GetPropertyDescription("DaliManagerComponent.SPInOutDaliComponent"));

			//Sortierreihenfolge bestimmen...
			SortOrder();
		}

		/// <summary>
		/// Named SortOrder rather than SortProperties as in the sibling files. It adds the basic
		/// entries and then the look entries, and gives SPInOutDaliComponent no sort entry.
		/// </summary>
		private void SortOrder()
		{
			AddBasicProperties();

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
