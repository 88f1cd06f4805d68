/*
 * Registers the code-lock component's designer properties and their order. After the base
 * descriptions it adds five CodeLockComponent properties with PDRes texts: CodeLockOutputs with
 * flag value 1032 and the rest with the short overload. It also adds a Margin property on
 * CodeLockViewModel. SortProperties lays out the name, position, look and rights entries by hand
 * and ends with three entries in the settings category.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.VisiRule;
using Sydefen.Editors;
using Sydefen.Editors.CodeLock;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.CodeLock
{
	public class CodeLockComponentPropertyDescriptions : ComponentTypePropertyDescriptions
	{
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();

			//Eigene Eigenschaften
			AddPropertyDescription("CodeLockComponent", "CodeLockOutputs", PDRes.GetPropertyName("CodeLockComponent.CodeLockOutputs"), PDRes.GetPropertyDescription("CodeLockComponent.CodeLockOutputs"), 1032);
			AddPropertyDescription("CodeLockComponent", "AccessGrantedValue", PDRes.GetPropertyName("CodeLockComponent.AccessGrantedValue"), PDRes.GetPropertyDescription("CodeLockComponent.AccessGrantedValue"));
			AddPropertyDescription("CodeLockComponent", "AccessDeniedValue", PDRes.GetPropertyName("CodeLockComponent.AccessDeniedValue"), PDRes.GetPropertyDescription("CodeLockComponent.AccessDeniedValue"));
			AddPropertyDescription("CodeLockComponent", "Code", PDRes.GetPropertyName("CodeLockComponent.Code"), PDRes.GetPropertyDescription("CodeLockComponent.Code"));
			AddPropertyDescription("CodeLockComponent", "SpOutAccessDenied", PDRes.GetPropertyName("CodeLockComponent.SpOutAccessDenied"), PDRes.GetPropertyDescription("CodeLockComponent.SpOutAccessDenied"));

			//Look
			AddPropertyDescription("CodeLockViewModel", "Margin", "Margin", "Margin");

			//Sortierreihenfolge bestimmen...
			SortProperties();
		}

		private void SortProperties()
		{
			// Writes out the name and position entries itself instead of calling
			// AddBasicProperties.
			AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");//Name
																			 //Position
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
			AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");

			//Optik
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "TextFormat");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
			AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");

			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");			
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");

			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");			
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
			// Margin, registered above, comes last among the look entries.
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Margin");

			//Settings
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CodeLockOutputs");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AccessDeniedValue");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AccessGrantedValue");
		}
	}
}
