/*
 * Sets up property-grid entries for the controller under two owner keys: four under
 * "EiSController" and twelve under "ControllerViewModel", with their text taken from PDRes keys.
 * After the base setup and these additions, InitPropertyDescriptions changes the TextFormat entry
 * of "SydefenViewModel" through UpdatePropertyDescription. It then calls SortProperties, which
 * applies the shared basic ordering before placing the controller's look and settings entries.
 */
using Sydefen.Resources;
using Sydefen.Resources.Categories;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Controller
{
    public class ControllerPropertyDescriptions: ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The four EiSController entries are registered here but are not given a position in
            // SortProperties.
            AddPropertyDescription("EiSController", "InLockInput", PDRes.GetPropertyName("EiSController.InLockInput"), PDRes.GetPropertyDescription("EiSController.InLockInput"), CategoryType.Basic, null, null);
            AddPropertyDescription("EiSController", "Statuseingang", PDRes.GetPropertyName("EiSController.Statuseingang"), PDRes.GetPropertyDescription("EiSController.Statuseingang"), CategoryType.Basic, null, null);
            AddPropertyDescription("EiSController", "WertFloat", PDRes.GetPropertyName("EiSController.WertFloat"), PDRes.GetPropertyDescription("EiSController.WertFloat"), CategoryType.Basic, null, null);
            AddPropertyDescription("EiSController", "WertInteger", PDRes.GetPropertyName("EiSController.WertInteger"), PDRes.GetPropertyDescription("EiSController.WertInteger"), CategoryType.Basic, null, null);


            // ShowOnlyOnState reads its text from a "ControllerComponent." resource key and is the
            // last entry placed in the settings order.
            AddPropertyDescription("ControllerViewModel", "ShowOnlyOnState", PDRes.GetPropertyName("ControllerComponent.ShowOnlyOnState"), PDRes.GetPropertyDescription("ControllerComponent.ShowOnlyOnState"), CategoryType.Basic, null, null);

            // SP_CMax and SP_CMin reuse the resource keys of CMax and CMin, so each pair shows the
            // same name and description in the grid. Neither SP_ entry is positioned in
            // SortProperties.
            AddPropertyDescription("ControllerViewModel", "SP_CMax", PDRes.GetPropertyName("EiSController.CMax"), PDRes.GetPropertyDescription("EiSController.CMax"), CategoryType.Basic, null, null);
            AddPropertyDescription("ControllerViewModel", "SP_CMin", PDRes.GetPropertyName("EiSController.CMin"), PDRes.GetPropertyDescription("EiSController.CMin"), CategoryType.Basic, null, null);
            AddPropertyDescription("ControllerViewModel", "CMax", PDRes.GetPropertyName("EiSController.CMax"), PDRes.GetPropertyDescription("EiSController.CMax"), CategoryType.Basic, null, null);
            AddPropertyDescription("ControllerViewModel", "CMin", PDRes.GetPropertyName("EiSController.CMin"), PDRes.GetPropertyDescription("EiSController.CMin"), CategoryType.Basic, null, null);
            AddPropertyDescription("ControllerViewModel", "CInterval", PDRes.GetPropertyName("EiSController.CInterval"), PDRes.GetPropertyDescription("EiSController.CInterval"), CategoryType.Basic, null, null);
            // CValue is the only entry here with CategoryType.Check, and CSensitivity below is the
            // only one with CategoryType.ReadWrite; every other addition uses Basic.
            AddPropertyDescription("ControllerViewModel", "CValue", PDRes.GetPropertyName("EiSController.CValue"), PDRes.GetPropertyDescription("EiSController.CValue"), CategoryType.Check, null, null);
            AddPropertyDescription("ControllerViewModel", "CDisplayOnly", PDRes.GetPropertyName("EiSController.CDisplayOnly"), PDRes.GetPropertyDescription("EiSController.CDisplayOnly"), CategoryType.Basic, null, null);
            AddPropertyDescription("ControllerViewModel", "CSensitivity", PDRes.GetPropertyName("EiSController.CSensitivity"), PDRes.GetPropertyDescription("EiSController.CSensitivity"), CategoryType.ReadWrite, null, null);
            // UiStyle has a dedicated editor, registered in ControllerPropertyEditorInfos under
            // "ControllerViewModel.UiStyle".
            AddPropertyDescription("ControllerViewModel", "UiStyle", PDRes.GetPropertyName("EiSController.UiStyle"), PDRes.GetPropertyDescription("EiSController.UiStyle"), CategoryType.Basic, null, null);
            AddPropertyDescription("ControllerViewModel", "CIndicatorColor", PDRes.GetPropertyName("EiSController.CIndicatorColor"), PDRes.GetPropertyDescription("EiSController.CIndicatorColor"), CategoryType.Basic, null, null);
            AddPropertyDescription("ControllerViewModel", "CEnableToggle", PDRes.GetPropertyName("Eiscontroller.Toggle"), PDRes.GetPropertyDescription("Eiscontroller.Toggle"), CategoryType.Basic , null, null);

            // This call updates an entry rather than adding one: the TextFormat entry under the
            // owner key "SydefenViewModel" is given CategoryType.ReadWrite.
            UpdatePropertyDescription("SydefenViewModel", "TextFormat", "", "", CategoryType.ReadWrite, null, null);

            SortProperties();
        }

        private void SortProperties()
        {
            #region Sort Properties
            // The shared basic ordering goes first. The look entries below then append the
            // controller's UiStyle, CIndicatorColor and CEnableToggle after the common look
            // properties.
            AddBasicProperties();


            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "UiStyle");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CIndicatorColor");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CEnableToggle");

            // CValue, CSensitivity and the SP_ entries receive no settings position here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CMax");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CMin");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CDisplayOnly");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowOnlyOnState");
            #endregion
        }
    }
}
