/*
 * Describes the page-switching button for the designer: its target page, the background and text
 * for each state, the mouse-over and current-page look, and the component's state, output and
 * input properties. InitPropertyDescriptions calls the base and registers each entry under its
 * owner type and name with text from resources. It ends with SortProperties, which calls
 * AddBasicProperties and then places names into the look and settings categories. Several state
 * entries borrow keys from another control; for example, BackgroundOn and BackgroundOff read
 * DevExpressButton.Image1 and Image2, so changing those resources changes this component's labels
 * too. SwitchPageViewModel.SwitchPageType is also the key under which a dedicated editor is
 * registered.
 */
using Sydefen.ComponentProvider.Descriptions.PropertyDescriptions;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Descriptions.SwitchPage
{
    public class SwitchPagePropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// The base call must come before these additions, and SortProperties must follow them.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // OutputValue is registered with the same owner and keys as in the combo-box
            // descriptions.
            AddPropertyDescription("SwitchPageComponent", "OutputValue", PDRes.GetPropertyName("EiSPageSwitchColorButton.OutputValue"), PDRes.GetPropertyDescription("EiSPageSwitchColorButton.OutputValue"));
            // PageName is the only entry here with a flag, PageSelection, and it leaves the two
            // trailing arguments null.
            AddPropertyDescription("SwitchPageViewModel", "PageName", PDRes.GetPropertyName("EiSPageSwitchColorButton.PageName"), PDRes.GetPropertyDescription("EiSPageSwitchColorButton.PageName"), PropertyDescriptionFlags.PageSelection, null, null);
            // The On, Off and Undefined variants map to the Image1, Image2 and ImageUndefined keys
            // of DevExpressButton. The mouse-over variant uses its own SwitchPage key.
            AddPropertyDescription("SwitchPageViewModel", "BackgroundOn", PDRes.GetPropertyName("DevExpressButton.Image1"), PDRes.GetPropertyDescription("DevExpressButton.Image1"));
            AddPropertyDescription("SwitchPageViewModel", "BackgroundOff", PDRes.GetPropertyName("DevExpressButton.Image2"), PDRes.GetPropertyDescription("DevExpressButton.Image2"));
            AddPropertyDescription("SwitchPageViewModel", "BackgroundUndefined", PDRes.GetPropertyName("DevExpressButton.ImageUndefined"), PDRes.GetPropertyDescription("DevExpressButton.ImageUndefined"));
            AddPropertyDescription("SwitchPageViewModel", "BackgroundMouseOver", PDRes.GetPropertyName("SwitchPage.BackgroundMouseOver"), PDRes.GetPropertyDescription("SwitchPage.BackgroundMouseOver"));

            AddPropertyDescription("SwitchPageViewModel", "IsAnimated", PDRes.GetPropertyName("SwitchPage.IsAnimated"), PDRes.GetPropertyDescription("SwitchPage.IsAnimated"));

            // The texts follow the same pattern as the backgrounds: Text1, Text2 and TextUndefined
            // for On, Off and Undefined.
            AddPropertyDescription("SwitchPageViewModel", "TextOn", PDRes.GetPropertyName("DevExpressButton.Text1"), PDRes.GetPropertyDescription("DevExpressButton.Text1"));
            AddPropertyDescription("SwitchPageViewModel", "TextOff", PDRes.GetPropertyName("DevExpressButton.Text2"), PDRes.GetPropertyDescription("DevExpressButton.Text2"));
            AddPropertyDescription("SwitchPageViewModel", "TextUndefined", PDRes.GetPropertyName("DevExpressButton.TextUndefined"), PDRes.GetPropertyDescription("DevExpressButton.TextUndefined"));
            AddPropertyDescription("SwitchPageViewModel", "TextMouseOver", PDRes.GetPropertyName("SwitchPage.TextMouseOver"), PDRes.GetPropertyDescription("SwitchPage.TextMouseOver"));

            AddPropertyDescription("SwitchPageViewModel", "MouseOverImageActive", PDRes.GetPropertyName("SwitchPage.MouseOverImageActive"), PDRes.GetPropertyDescription("SwitchPage.MouseOverImageActive"));

            // ShowCurrentPageState takes its keys from SwitchPageViewModel, while the three
            // current-page entries after it use SwitchPage keys.
            AddPropertyDescription("SwitchPageViewModel", "ShowCurrentPageState", PDRes.GetPropertyName("SwitchPageViewModel.ShowCurrentPageState"), PDRes.GetPropertyDescription("SwitchPageViewModel.ShowCurrentPageState"));
            AddPropertyDescription("SwitchPageViewModel", "CurrentPageBackground", PDRes.GetPropertyName("SwitchPage.CurrentPageBackground"), PDRes.GetPropertyDescription("SwitchPage.CurrentPageBackground"));
            AddPropertyDescription("SwitchPageViewModel", "CurrentPageText", PDRes.GetPropertyName("SwitchPage.CurrentPageText"), PDRes.GetPropertyDescription("SwitchPage.CurrentPageText"));
            AddPropertyDescription("SwitchPageViewModel", "CurrentPageTextFormat", PDRes.GetPropertyName("SwitchPage.CurrentPageTextFormat"), PDRes.GetPropertyDescription("SwitchPage.CurrentPageTextFormat"));

            // SwitchPageType passes literal strings instead of resource lookups, so its name and
            // description are the bare property name whatever the resources contain.
            AddPropertyDescription("SwitchPageViewModel", "SwitchPageType", "SwitchPageType", "SwitchPageType");

            // Zustand, Schaltausgang, MouseOverImage and the SPIn entries belong to the component
            // and get no position in SortProperties.
            AddPropertyDescription("SwitchPageComponent", "Zustand", PDRes.GetPropertyName("SwitchPage.Zustand"), PDRes.GetPropertyDescription("SwitchPage.Zustand"));
            AddPropertyDescription("SwitchPageComponent", "Schaltausgang", PDRes.GetPropertyName("SwitchPage.Schaltausgang"), PDRes.GetPropertyDescription("SwitchPage.Schaltausgang"));
            AddPropertyDescription("SwitchPageComponent", "MouseOverImage", PDRes.GetPropertyName("SwitchPage.MouseOverImage"), PDRes.GetPropertyDescription("SwitchPage.MouseOverImage"));
            AddPropertyDescription("SwitchPageComponent", "SPInTriggerPageSwitch", PDRes.GetPropertyName("SwitchPage.SPInTriggerPageSwitch"), PDRes.GetPropertyDescription("SwitchPage.SPInTriggerPageSwitch"));
            AddPropertyDescription("SwitchPageComponent", "SPInOutSwitchValue", PDRes.GetPropertyName("SwitchPage.SPInOutSwitchValue"), PDRes.GetPropertyDescription("SwitchPage.SPInOutSwitchValue"));

            SortProperties();
        }

        /// <summary>
        /// The look list begins with border, visibility and opacity names that are not registered
        /// in this file. Inside the region, the state backgrounds come before the state texts.
        /// </summary>
        void SortProperties()
        {
            AddBasicProperties();

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");

            #region Look

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundOn");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundOff");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundUndefined");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundMouseOver");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "TextOn");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "TextOff");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "TextUndefined");
            // ToolTip is placed inside the text group, between TextUndefined and TextMouseOver,
            // rather than with the general look entries at the top.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "TextMouseOver");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "MouseOverImageActive");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "IsAnimated");

            // CurrentPageTextFormat comes before CurrentPageText, the reverse of their
            // registration order.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ShowCurrentPageState");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CurrentPageBackground");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CurrentPageTextFormat");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CurrentPageText");

            #endregion

            // Settings hold only the target page, the output value and the switch type, with
            // PageName first.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PageName");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OutputValue");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SwitchPageType");
        }
    }
}
