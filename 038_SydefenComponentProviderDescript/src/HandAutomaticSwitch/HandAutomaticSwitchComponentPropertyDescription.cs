/*
 * Describes the HandAutomaticSwitch type. It covers the view model brushes for each switch state,
 * plus the on/off values, switch state and input state properties of the component. Each is added
 * with localized PDRes texts and a plain integer attribute argument. SortProperties then adds the
 * basic properties and orders the look and settings categories, and the editor info class
 * registers nothing.
 */
using Sydefen.Component.Definitions.SystemEvents;
using Sydefen.Definitions;
using Sydefen.Definitions.Attributes;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Resources.ErrorInfo;
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions.HandAutomaticSwitch
{
    public class HandAutomaticSwitchComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The four brush entries use the "HandAutomaticSwitchViewModel" type name rather than
            // the component's, and pass GetPropertyName as the description too, so their
            // description repeats the name.
            AddPropertyDescription("HandAutomaticSwitchViewModel", "IStateBrush", PDRes.GetPropertyName("HandAutomaticSwitch.IStateBrush"), PDRes.GetPropertyName("HandAutomaticSwitch.IStateBrush"), 0, null, null);
            AddPropertyDescription("HandAutomaticSwitchViewModel", "OStateBrush", PDRes.GetPropertyName("HandAutomaticSwitch.OStateBrush"), PDRes.GetPropertyName("HandAutomaticSwitch.OStateBrush"), 0, null, null);
            AddPropertyDescription("HandAutomaticSwitchViewModel", "AutoStateBrush", PDRes.GetPropertyName("HandAutomaticSwitch.AutoStateBrush"), PDRes.GetPropertyName("HandAutomaticSwitch.AutoStateBrush"), 0, null, null);
            AddPropertyDescription("HandAutomaticSwitchViewModel", "UnknownStateBrush", PDRes.GetPropertyName("HandAutomaticSwitch.UnknownStateBrush"), PDRes.GetPropertyName("HandAutomaticSwitch.UnknownStateBrush"), 0, null, null);

            // Each On/Off pair shares one description key; for example, EIBStateIValueOn and
            // EIBStateIValueOff both read "HandAutomaticSwitch.EIBStateI", while their names come
            // from separate keys.
            AddPropertyDescription("HandAutomaticSwitchComponent", "EIBStateIValueOn", PDRes.GetPropertyName("HandAutomaticSwitch.EIBStateIValueOn"), PDRes.GetPropertyDescription("HandAutomaticSwitch.EIBStateI"), 0, null, null);
            AddPropertyDescription("HandAutomaticSwitchComponent", "EIBStateIValueOff", PDRes.GetPropertyName("HandAutomaticSwitch.EIBStateIValueOff"), PDRes.GetPropertyDescription("HandAutomaticSwitch.EIBStateI"), 0, null, null);
            AddPropertyDescription("HandAutomaticSwitchComponent", "EIBStateOValueOn", PDRes.GetPropertyName("HandAutomaticSwitch.EIBStateOValueOn"), PDRes.GetPropertyDescription("HandAutomaticSwitch.EIBStateO"), 0, null, null);
            AddPropertyDescription("HandAutomaticSwitchComponent", "EIBStateOValueOff", PDRes.GetPropertyName("HandAutomaticSwitch.EIBStateOValueOff"), PDRes.GetPropertyDescription("HandAutomaticSwitch.EIBStateO"), 0, null, null);
            AddPropertyDescription("HandAutomaticSwitchComponent", "EIBStateAutoValueOn", PDRes.GetPropertyName("HandAutomaticSwitch.EIBStateAutoValueOn"), PDRes.GetPropertyDescription("HandAutomaticSwitch.EIBStateAuto"), 0, null, null);
            AddPropertyDescription("HandAutomaticSwitchComponent", "EIBStateAutoValueOff", PDRes.GetPropertyName("HandAutomaticSwitch.EIBStateAutoValueOff"), PDRes.GetPropertyDescription("HandAutomaticSwitch.EIBStateAuto"), 0, null, null);
            // SwitchState is the only entry in this method passing 64 as the attribute argument;
            // all the others pass 0.
            AddPropertyDescription("HandAutomaticSwitchComponent", "SwitchState", PDRes.GetPropertyName("HandAutomaticSwitch.SwitchState"), PDRes.GetPropertyDescription("HandAutomaticSwitch.SwitchState"), 64, null, null);
            // The three Input state entries and SwitchState get no sort entry in SortProperties.
            AddPropertyDescription("HandAutomaticSwitchComponent", "InputIState", PDRes.GetPropertyName("HandAutomaticSwitch.InputIState"), PDRes.GetPropertyDescription("HandAutomaticSwitch.InputIState"), 0, null, null);
            AddPropertyDescription("HandAutomaticSwitchComponent", "InputOState", PDRes.GetPropertyName("HandAutomaticSwitch.InputOState"), PDRes.GetPropertyDescription("HandAutomaticSwitch.InputOState"), 0, null, null);
            AddPropertyDescription("HandAutomaticSwitchComponent", "InputAutoState", PDRes.GetPropertyName("HandAutomaticSwitch.InputAutoState"), PDRes.GetPropertyDescription("HandAutomaticSwitch.InputAutoState"), 0, null, null);

            SortProperties();
        }

        /// <summary>
        /// Private here; it adds the basic properties first, then places look entries before
        /// settings entries.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            // GroupCategory-Look
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            // CornerRadius through ToolTip are not described in this file; the sort order refers
            // to them by name only.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            // The four brushes follow in the same sequence as their descriptions above.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "IStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "OStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "AutoStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "UnknownStateBrush");
            // GroupCategory-Settings
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateIValueOn");
            // Settings hold only the six On/Off values, each On directly before its Off.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateIValueOff");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateOValueOn");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateOValueOff");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateAutoValueOn");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateAutoValueOff");
        }
    }

    /// <summary>
    /// Has no access modifier, so it is internal, and its method is empty, so no editor descriptors
    /// are registered for this component type here.
    /// </summary>
    class HandAutomaticSwitchComponentPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
        }
    }
}
