/*
 * Describes a multi-state fan switch whose state names are I, II, III, O and Auto, with the
 * properties split between MultiStateFanSwitchViewModel and MultiStateFanSwitchComponent.
 * InitPropertyDescriptions adds six view-model brushes, twenty component settings and six
 * interaction properties, then calls SortProperties. Each name and description comes from a PDRes
 * key made of MultiStateFanSwitch, a dot and the property name. SortProperties places the brushes
 * under the look category and ten of the settings under the settings category. This file registers
 * no editor descriptors.
 */
using Sydefen.ComponentProvider.MultiStateFanSwitch.ComponentViewModels;
using Sydefen.Definitions;

using Sydefen.ComponentProvider.MultiStateFanSwitch.Components;
using Sydefen.Definitions.Actor.TypeRef;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.MultiStateFanSwitch
{
    /// <summary>
    /// Overrides only InitPropertyDescriptions, adds a private SortProperties and declares no
    /// fields.
    /// </summary>
    public class MultiStateFanSwitchComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // Every resource key below is MultiStateFanSwitch. followed by the exact property
            // name, so a new property needs a resource entry under that key. No call in this
            // method passes flags.
            base.InitPropertyDescriptions();

            //
            // ViewModel
            //
            AddPropertyDescription("MultiStateFanSwitchViewModel", "AutoStateBrush", PDRes.GetPropertyName("MultiStateFanSwitch.AutoStateBrush"), PDRes.GetPropertyDescription("MultiStateFanSwitch.AutoStateBrush"));
            // The brushes are listed as Auto, O, I, II, III, Unknown, and SortProperties uses the
            // same order in the look category.
            AddPropertyDescription("MultiStateFanSwitchViewModel", "OStateBrush", PDRes.GetPropertyName("MultiStateFanSwitch.OStateBrush"), PDRes.GetPropertyDescription("MultiStateFanSwitch.OStateBrush"));
            AddPropertyDescription("MultiStateFanSwitchViewModel", "IStateBrush", PDRes.GetPropertyName("MultiStateFanSwitch.IStateBrush"), PDRes.GetPropertyDescription("MultiStateFanSwitch.IStateBrush"));
            AddPropertyDescription("MultiStateFanSwitchViewModel", "IIStateBrush", PDRes.GetPropertyName("MultiStateFanSwitch.IIStateBrush"), PDRes.GetPropertyDescription("MultiStateFanSwitch.IIStateBrush"));
            AddPropertyDescription("MultiStateFanSwitchViewModel", "IIIStateBrush", PDRes.GetPropertyName("MultiStateFanSwitch.IIIStateBrush"), PDRes.GetPropertyDescription("MultiStateFanSwitch.IIIStateBrush"));
            // UnknownStateBrush is the only brush with no matching value or input property, while
            // each of the five named states has a brush, value pairs and an input.
            AddPropertyDescription("MultiStateFanSwitchViewModel", "UnknownStateBrush", PDRes.GetPropertyName("MultiStateFanSwitch.UnknownStateBrush"), PDRes.GetPropertyDescription("MultiStateFanSwitch.UnknownStateBrush"));

            //
            // Component | Settings
            //
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBStateIValueON", PDRes.GetPropertyName("MultiStateFanSwitch.EIBStateIValueON"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBStateIValueON"));
            // Each state has a value pair, ON then OFF. The first ten entries are EIBState values
            // and the next ten are EIBOutput values, which gives 5 states × 2 × 2 = 20.
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBStateIValueOFF", PDRes.GetPropertyName("MultiStateFanSwitch.EIBStateIValueOFF"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBStateIValueOFF"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBStateIIValueON", PDRes.GetPropertyName("MultiStateFanSwitch.EIBStateIIValueON"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBStateIIValueON"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBStateIIValueOFF", PDRes.GetPropertyName("MultiStateFanSwitch.EIBStateIIValueOFF"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBStateIIValueOFF"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBStateIIIValueON", PDRes.GetPropertyName("MultiStateFanSwitch.EIBStateIIIValueON"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBStateIIIValueON"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBStateIIIValueOFF", PDRes.GetPropertyName("MultiStateFanSwitch.EIBStateIIIValueOFF"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBStateIIIValueOFF"));
            // Within each block the states run I, II, III, Auto, O. SortProperties lists the
            // EIBState values as I, II, III, O, Auto instead.
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBStateAutoValueON", PDRes.GetPropertyName("MultiStateFanSwitch.EIBStateAutoValueON"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBStateAutoValueON"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBStateAutoValueOFF", PDRes.GetPropertyName("MultiStateFanSwitch.EIBStateAutoValueOFF"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBStateAutoValueOFF"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBStateOValueON", PDRes.GetPropertyName("MultiStateFanSwitch.EIBStateOValueON"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBStateOValueON"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBStateOValueOFF", PDRes.GetPropertyName("MultiStateFanSwitch.EIBStateOValueOFF"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBStateOValueOFF"));
            // The ten EIBOutput values are described but get no AddToSortOrder call in
            // SortProperties.
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBOutputIValueON", PDRes.GetPropertyName("MultiStateFanSwitch.EIBOutputIValueON"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBOutputIValueON"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBOutputIValueOFF", PDRes.GetPropertyName("MultiStateFanSwitch.EIBOutputIValueOFF"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBOutputIValueOFF"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBOutputIIValueON", PDRes.GetPropertyName("MultiStateFanSwitch.EIBOutputIIValueON"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBOutputIIValueON"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBOutputIIValueOFF", PDRes.GetPropertyName("MultiStateFanSwitch.EIBOutputIIValueOFF"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBOutputIIValueOFF"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBOutputIIIValueON", PDRes.GetPropertyName("MultiStateFanSwitch.EIBOutputIIIValueON"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBOutputIIIValueON"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBOutputIIIValueOFF", PDRes.GetPropertyName("MultiStateFanSwitch.EIBOutputIIIValueOFF"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBOutputIIIValueOFF"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBOutputOValueON", PDRes.GetPropertyName("MultiStateFanSwitch.EIBOutputOValueON"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBOutputOValueON"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBOutputOValueOFF", PDRes.GetPropertyName("MultiStateFanSwitch.EIBOutputOValueOFF"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBOutputOValueOFF"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBOutputAutoValueON", PDRes.GetPropertyName("MultiStateFanSwitch.EIBOutputAutoValueON"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBOutputAutoValueON"));
            // The output block ends with the Auto pair, mirroring the state block above it.
            AddPropertyDescription("MultiStateFanSwitchComponent", "EIBOutputAutoValueOFF", PDRes.GetPropertyName("MultiStateFanSwitch.EIBOutputAutoValueOFF"), PDRes.GetPropertyDescription("MultiStateFanSwitch.EIBOutputAutoValueOFF"));

            //
            // Component | Interactions
            //
            AddPropertyDescription("MultiStateFanSwitchComponent", "SwitchState", PDRes.GetPropertyName("MultiStateFanSwitch.SwitchState"), PDRes.GetPropertyDescription("MultiStateFanSwitch.SwitchState"));
            // SwitchState is followed by one Input*State property per state name: I, II, III, O,
            // Auto. None of these six interaction properties is placed in a category by
            // SortProperties.
            AddPropertyDescription("MultiStateFanSwitchComponent", "InputIState", PDRes.GetPropertyName("MultiStateFanSwitch.InputIState"), PDRes.GetPropertyDescription("MultiStateFanSwitch.InputIState"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "InputIIState", PDRes.GetPropertyName("MultiStateFanSwitch.InputIIState"), PDRes.GetPropertyDescription("MultiStateFanSwitch.InputIIState"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "InputIIIState", PDRes.GetPropertyName("MultiStateFanSwitch.InputIIIState"), PDRes.GetPropertyDescription("MultiStateFanSwitch.InputIIIState"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "InputOState", PDRes.GetPropertyName("MultiStateFanSwitch.InputOState"), PDRes.GetPropertyDescription("MultiStateFanSwitch.InputOState"));
            AddPropertyDescription("MultiStateFanSwitchComponent", "InputAutoState", PDRes.GetPropertyName("MultiStateFanSwitch.InputAutoState"), PDRes.GetPropertyDescription("MultiStateFanSwitch.InputAutoState"));

            // Runs after all 32 descriptions (6 + 20 + 6) have been added.
            this.SortProperties();
        }

        /// <summary>
        /// After the basic properties, passes the look entries first and then the settings entries,
        /// one AddToSortOrder call each, in the order written.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            //
            // Look
            //
            // Base properties
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            // BackgroundBrush is missing from this look list, unlike the panel, picture and
            // marquee text lists, so the base look entries run from CornerRadius to ToolTip.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            // own properties
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "AutoStateBrush");
            // The six state brushes are passed after ToolTip, in the same order in which they were
            // described.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "OStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "IStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "IIStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "IIIStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "UnknownStateBrush");

            //
            // Settings
            //
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateIValueON");
            // Only the ten EIBState values are passed here, each state as an ON then OFF pair,
            // with O placed before Auto.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateIValueOFF");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateIIValueON");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateIIValueOFF");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateIIIValueON");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateIIIValueOFF");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateOValueON");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateOValueOFF");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateAutoValueON");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStateAutoValueOFF");
        }
    }
}
