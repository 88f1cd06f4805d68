/*
 * Adds three ChangeUserComponent properties on top of the base descriptions. Their names and texts
 * come from PDRes under "ChangeUserComponent.<property>" keys, and SortProperties runs last.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.ChangeUser
{
	public class ChangeUserPropertyDescription : ComponentTypePropertyDescriptions
	{
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();
			//Eigene Eigenschaften			
			AddPropertyDescription("ChangeUserComponent", "SPInCredentials", PDRes.GetPropertyName("ChangeUserComponent.SPInCredentials"), PDRes.GetPropertyDescription("ChangeUserComponent.SPInCredentials"));
			AddPropertyDescription("ChangeUserComponent", "SPOutUserName", PDRes.GetPropertyName("ChangeUserComponent.SPOutUserName"), PDRes.GetPropertyDescription("ChangeUserComponent.SPOutUserName"));
			AddPropertyDescription("ChangeUserComponent", "SPOutGroupName", PDRes.GetPropertyName("ChangeUserComponent.SPOutGroupName"), PDRes.GetPropertyDescription("ChangeUserComponent.SPOutGroupName"));

			//Sortierreihenfolge bestimmen...
			SortProperties();
		}

		private void SortProperties()
		{
			// Places the shared basic entries before the look entries below. None of the three
			// properties registered above gets a sort entry here.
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
