/*
 * Describes four navigation and display settings of the WebBrowser view model, its BrowserEngine,
 * and eight component properties whose names start with SP_. It then sets a full sort order by
 * hand. All texts come from "WebBrowser." PDRes keys except BrowserEngine, whose name and
 * description are literal strings. The sort order covers the common name, alignment, look and
 * rights entries plus three settings. BrowserEngine's type and property names match the key
 * registered in WebbrowserEditorInfos.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.WebBrowser
{
    public class WebBrowserComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            AddPropertyDescription("WebBrowserViewModel", "HomeSite", PDRes.GetPropertyName("WebBrowser.HomeSite"), PDRes.GetPropertyDescription("WebBrowser.HomeSite"));
            AddPropertyDescription("WebBrowserViewModel", "Url", PDRes.GetPropertyName("WebBrowser.Url"), PDRes.GetPropertyDescription("WebBrowser.Url"));

            // BlockPopUps and ZoomFactor are described but get no sort entry.
            AddPropertyDescription("WebBrowserViewModel", "BlockPopUps", PDRes.GetPropertyName("WebBrowser.BlockPopUps"), PDRes.GetPropertyDescription("WebBrowser.BlockPopUps"));
            AddPropertyDescription("WebBrowserViewModel", "ZoomFactor", PDRes.GetPropertyName("WebBrowser.ZoomFactor"), PDRes.GetPropertyDescription("WebBrowser.ZoomFactor"));

            // BrowserEngine passes the same literal text as both name and description, so its
            // texts do not come from any PDRes lookup.
            AddPropertyDescription("WebBrowserViewModel", "BrowserEngine", "Browser Engine", "Browser Engine");

            // ViewProperties
            AddPropertyDescription("WebBrowserComponent", "SP_Url", PDRes.GetPropertyName("WebBrowser.SP_Url"), PDRes.GetPropertyDescription("WebBrowser.SP_Url"));
            // The SP_ entries, from SP_Url above through SP_Loading, are on WebBrowserComponent,
            // and none of them is sorted.
            AddPropertyDescription("WebBrowserComponent", "SP_Back", PDRes.GetPropertyName("WebBrowser.SP_Back"), PDRes.GetPropertyDescription("WebBrowser.SP_Back"));
            AddPropertyDescription("WebBrowserComponent", "SP_Next", PDRes.GetPropertyName("WebBrowser.SP_Next"), PDRes.GetPropertyDescription("WebBrowser.SP_Next"));
            AddPropertyDescription("WebBrowserComponent", "SP_Home", PDRes.GetPropertyName("WebBrowser.SP_Home"), PDRes.GetPropertyDescription("WebBrowser.SP_Home"));
            AddPropertyDescription("WebBrowserComponent", "SP_Reload", PDRes.GetPropertyName("WebBrowser.SP_Reload"), PDRes.GetPropertyDescription("WebBrowser.SP_Reload"));
            AddPropertyDescription("WebBrowserComponent", "SP_Print", PDRes.GetPropertyName("WebBrowser.SP_Print"), PDRes.GetPropertyDescription("WebBrowser.SP_Print"));
            AddPropertyDescription("WebBrowserComponent", "SP_ZoomFactor", PDRes.GetPropertyName("WebBrowser.SP_ZoomFactor"), PDRes.GetPropertyDescription("WebBrowser.SP_ZoomFactor"));
            AddPropertyDescription("WebBrowserComponent", "SP_Loading", PDRes.GetPropertyName("WebBrowser.SP_Loading"), PDRes.GetPropertyDescription("WebBrowser.SP_Loading"));

            SortProperties();
        }

        private void SortProperties()
        {
            // Like the Smile class, this one lists the common entries itself instead of calling
            // AddBasicProperties. These lines alone therefore decide which common entries it
            // sorts.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");

            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
            // From BackgroundBrush to ToolTip the look entries match the Text component's list,
            // except that Text itself is absent.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // Only these three of the described properties are sorted as settings, and all three
            // come from WebBrowserViewModel.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HomeSite");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Url");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BrowserEngine");
        }
    }
}
