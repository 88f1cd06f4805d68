/*
 * Adds labels and help texts for the look-up editor's properties, which are split between a view
 * model key and a component key, then sets their display order. Most texts come from PDRes keys
 * named after the same class and property. SeparatorChar instead borrows the FileLogger separator
 * texts, matching the FileLogger separator editor that LookUpEditorOrgEditorInfos registers for
 * it. The sort step appends the basic properties, then eight entries in the look category and six
 * in the settings category.
 */
using Sydefen.ClassProvider.DeviceDescription;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.LookUpEditorOrg
{
    public class LookUpEditorOrgPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // SearchComponentMode, ComponentFilter and ShowAddNewDialog are described under
            // "LookUpEditorOrgViewModel", the rest under "LookUpEditorOrgComponent". The sort
            // order below refers to all of them by property name alone.
            AddPropertyDescription("LookUpEditorOrgViewModel", "SearchComponentMode", PDRes.GetPropertyName("LookUpEditorOrgViewModel.SearchComponentMode"), PDRes.GetPropertyDescription("LookUpEditorOrgViewModel.SearchComponentMode"));
            AddPropertyDescription("LookUpEditorOrgViewModel", "ComponentFilter", PDRes.GetPropertyName("LookUpEditorOrgViewModel.ComponentFilter"), PDRes.GetPropertyDescription("LookUpEditorOrgViewModel.ComponentFilter"));
            AddPropertyDescription("LookUpEditorOrgComponent", "SeparatorChar", PDRes.GetPropertyName("FileLogger.Separator"), PDRes.GetPropertyDescription("FileLogger.Separator"));
            AddPropertyDescription("LookUpEditorOrgViewModel", "ShowAddNewDialog", PDRes.GetPropertyName("LookUpEditorOrgViewModel.ShowAddNewDialog"), PDRes.GetPropertyDescription("LookUpEditorOrgViewModel.ShowAddNewDialog"));
            // The StoreTableData property takes its texts from the "StoreTableDate" resource keys,
            // so the keys, not the property name, decide which texts are found.
            AddPropertyDescription("LookUpEditorOrgComponent", "StoreTableData", PDRes.GetPropertyName("LookUpEditorOrgViewModel.StoreTableDate"), PDRes.GetPropertyDescription("LookUpEditorOrgViewModel.StoreTableDate"));
            // CytezaDiscoveryMode is the only entry here that passes a numeric argument, 520;
            // every other entry uses the four-text form.
            AddPropertyDescription("LookUpEditorOrgComponent", "CytezaDiscoveryMode", PDRes.GetPropertyName("LookUpEditorOrgViewModel.CytezaDiscoveryMode"), PDRes.GetPropertyDescription("LookUpEditorOrgViewModel.CytezaDiscoveryMode"), 520);
            AddPropertyDescription("LookUpEditorOrgComponent", "SPOutSelectedValue", PDRes.GetPropertyName("LookUpEditorOrgComponent.SPOutSelectedValue"), PDRes.GetPropertyDescription("LookUpEditorOrgComponent.SPOutSelectedValue"));
            AddPropertyDescription("LookUpEditorOrgComponent", "SPOutPreselectedValue", PDRes.GetPropertyName("LookUpEditorOrgComponent.SPOutPreselectedValue"), PDRes.GetPropertyDescription("LookUpEditorOrgComponent.SPOutPreselectedValue"));
            AddPropertyDescription("LookUpEditorOrgComponent", "SPInImportDataSource", PDRes.GetPropertyName("LookUpEditorOrgComponent.SPInImportDataSource"), PDRes.GetPropertyDescription("LookUpEditorOrgComponent.SPInImportDataSource"));
            AddPropertyDescription("LookUpEditorOrgComponent", "SPInImportDataSourceAsText", PDRes.GetPropertyName("LookUpEditorOrgComponent.SPInImportDataSourceAsText"), PDRes.GetPropertyDescription("LookUpEditorOrgComponent.SPInImportDataSourceAsText"));
            AddPropertyDescription("LookUpEditorOrgComponent", "SpInSelectedIndex", PDRes.GetPropertyName("LookUpEditorOrgComponent.SpInSelectedIndex"), PDRes.GetPropertyDescription("LookUpEditorOrgComponent.SpInSelectedIndex"));
            AddPropertyDescription("LookUpEditorOrgComponent", "SpInSelectedItem", PDRes.GetPropertyName("LookUpEditorOrgComponent.SpInSelectedItem"), PDRes.GetPropertyDescription("LookUpEditorOrgComponent.SpInSelectedItem"));
            AddPropertyDescription("LookUpEditorOrgComponent", "SpDiscoveryRefresh", PDRes.GetPropertyName("LookUpEditorOrgComponent.SpDiscoveryRefresh"), PDRes.GetPropertyDescription("LookUpEditorOrgComponent.SpDiscoveryRefresh"));

            SortOrder();
        }

        /// <summary>
        /// Appends the basic properties first, then the look and settings categories, where the
        /// call order gives the order within each category. None of the eight look entries, such as
        /// Text or Opacity, is described in InitPropertyDescriptions above.
        /// </summary>
        private void SortOrder()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Text");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // Settings order shown to the user: separator, add-new dialog, table storage, CYTEZA
            // discovery, then the search mode and filter.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SeparatorChar");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowAddNewDialog");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StoreTableData");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CytezaDiscoveryMode");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SearchComponentMode");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ComponentFilter");
        }
    }
}
