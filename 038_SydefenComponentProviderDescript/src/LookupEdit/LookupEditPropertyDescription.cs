/*
 * Describes the lookup editor's properties for the property grid and then orders them. One entry
 * belongs to the view model type and the rest to the component type. Each entry's text is fetched
 * from PDRes under a key built from its owner type and property name. After all entries are added,
 * SortOrder adds the basic properties and then places the appearance properties and ReadOnly under
 * the look category.
 */
namespace Sydefen.ComponentProvider.Descriptions.LookupEdit
{
    public class LookupEditPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // ReadOnly is registered under LookupEditorViewmodel rather than
            // LookupEditorComponent. Its owner string and its key prefix use the same spelling.
            AddPropertyDescription("LookupEditorViewmodel", "ReadOnly", PDRes.GetPropertyName("LookupEditorViewmodel.ReadOnly"), PDRes.GetPropertyDescription("LookupEditorViewmodel.ReadOnly"), 0, null, null);

            AddPropertyDescription("LookupEditorComponent", "SPOutSelectedValue", PDRes.GetPropertyName("LookupEditorComponent.SPOutSelectedValue"), PDRes.GetPropertyDescription("LookupEditorComponent.SPOutSelectedValue"), 0, null, null);
            AddPropertyDescription("LookupEditorComponent", "SPInTriggerSendValue", PDRes.GetPropertyName("LookupEditorComponent.SPInTriggerSendValue"), PDRes.GetPropertyDescription("LookupEditorComponent.SPInTriggerSendValue"), 0, null, null);

            // The SP entries are split into two groups but are registered the same way. SortOrder
            // gives none of them a position.
            AddPropertyDescription("LookupEditorComponent", "SPClearInput", PDRes.GetPropertyName("LookupEditorComponent.SPClearInput"), PDRes.GetPropertyDescription("LookupEditorComponent.SPClearInput"), 0, null, null);
            AddPropertyDescription("LookupEditorComponent", "SPInBackSpace", PDRes.GetPropertyName("LookupEditorComponent.SPInBackSpace"), PDRes.GetPropertyDescription("LookupEditorComponent.SPInBackSpace"), 0, null, null);
            AddPropertyDescription("LookupEditorComponent", "SPInValueInput", PDRes.GetPropertyName("LookupEditorComponent.SPInValueInput"), PDRes.GetPropertyDescription("LookupEditorComponent.SPInValueInput"), 0, null, null);

            SortOrder();
        }

        private void SortOrder()
        {
            AddBasicProperties();
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // ReadOnly comes last in the look category, after the shared appearance entries.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ReadOnly");
        }
    }
}
