/*
 * Describes the heating climate control. It covers view model brushes for the comfort, standby,
 * night setback, heat and anti-freeze protection and unknown states, plus the component's ON/OFF
 * values, switch state and input state properties. Each is added with localized PDRes texts and
 * attribute argument 0. SortProperties then fills the component, alignment, look, rights and
 * settings categories. It never calls AddBasicProperties, so every general entry it sorts is named
 * explicitly.
 */
using Sydefen.Component.Definitions.SystemEvents;
using Sydefen.Definitions;
using Sydefen.Definitions.Attributes;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Resources.ErrorInfo;
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions.HeatingClimate
{
    /// <summary>
    /// No fields; all calls below go to members of ComponentTypePropertyDescriptions.
    /// </summary>
    public class HeatingClimateComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // The base setup runs first, as in the other description classes here.
            base.InitPropertyDescriptions();

            // ComfortStateBrush is the only brush that takes its description from
            // GetPropertyDescription; the other four pass the name text as the description.
            AddPropertyDescription("HeatingClimateViewModel", "ComfortStateBrush", PDRes.GetPropertyName("HeatingClimate.ComfortStateBrush"), PDRes.GetPropertyDescription("HeatingClimate.ComfortStateBrush"), 0, null, null);
            AddPropertyDescription("HeatingClimateViewModel", "StandbyStateBrush", PDRes.GetPropertyName("HeatingClimate.StandbyStateBrush"), PDRes.GetPropertyName("HeatingClimate.StandbyStateBrush"), 0, null, null);
            AddPropertyDescription("HeatingClimateViewModel", "NightSetbackStateBrush", PDRes.GetPropertyName("HeatingClimate.NightSetbackStateBrush"), PDRes.GetPropertyName("HeatingClimate.NightSetbackStateBrush"), 0, null, null);
            AddPropertyDescription("HeatingClimateViewModel", "HeatAndAntiFreezeProtectionStateBrush", PDRes.GetPropertyName("HeatingClimate.HeatAndAntiFreezeProtectionStateBrush"), PDRes.GetPropertyName("HeatingClimate.HeatAndAntiFreezeProtectionStateBrush"), 0, null, null);
            AddPropertyDescription("HeatingClimateViewModel", "UnknownStateBrush", PDRes.GetPropertyName("HeatingClimate.UnknownStateBrush"), PDRes.GetPropertyName("HeatingClimate.UnknownStateBrush"), 0, null, null);

            // Unlike the HandAutomaticSwitch pairs, each ON and OFF value here has its own
            // description key.
            AddPropertyDescription("HeatingClimateComponent", "EIBComfortStateValueON", PDRes.GetPropertyName("HeatingClimate.EIBComfortStateValueON"), PDRes.GetPropertyDescription("HeatingClimate.EIBComfortStateValueON"), 0, null, null);
            AddPropertyDescription("HeatingClimateComponent", "EIBComfortStateValueOFF", PDRes.GetPropertyName("HeatingClimate.EIBComfortStateValueOFF"), PDRes.GetPropertyDescription("HeatingClimate.EIBComfortStateValueOFF"), 0, null, null);
            AddPropertyDescription("HeatingClimateComponent", "EIBStandbyStateValueON", PDRes.GetPropertyName("HeatingClimate.EIBStandbyStateValueON"), PDRes.GetPropertyDescription("HeatingClimate.EIBStandbyStateValueON"), 0, null, null);
            AddPropertyDescription("HeatingClimateComponent", "EIBStandbyStateValueOFF", PDRes.GetPropertyName("HeatingClimate.EIBStandbyStateValueOFF"), PDRes.GetPropertyDescription("HeatingClimate.EIBStandbyStateValueOFF"), 0, null, null);
            AddPropertyDescription("HeatingClimateComponent", "EIBNightSetbackStateValueON", PDRes.GetPropertyName("HeatingClimate.EIBNightSetbackStateValueON"), PDRes.GetPropertyDescription("HeatingClimate.EIBNightSetbackStateValueON"), 0, null, null);
            AddPropertyDescription("HeatingClimateComponent", "EIBNightSetbackStateValueOFF", PDRes.GetPropertyName("HeatingClimate.EIBNightSetbackStateValueOFF"), PDRes.GetPropertyDescription("HeatingClimate.EIBNightSetbackStateValueOFF"), 0, null, null);
            AddPropertyDescription("HeatingClimateComponent", "EIBHeatAndAntiFreezeProtectionStateValueON", PDRes.GetPropertyName("HeatingClimate.EIBHeatAndAntiFreezeProtectionStateValueON"), PDRes.GetPropertyDescription("HeatingClimate.EIBHeatAndAntiFreezeProtectionStateValueON"), 0, null, null);
            AddPropertyDescription("HeatingClimateComponent", "EIBHeatAndAntiFreezeProtectionStateValueOFF", PDRes.GetPropertyName("HeatingClimate.EIBHeatAndAntiFreezeProtectionStateValueOFF"), PDRes.GetPropertyDescription("HeatingClimate.EIBHeatAndAntiFreezeProtectionStateValueOFF"), 0, null, null);
            // SwitchState passes 0 here, like every other entry in this method.
            AddPropertyDescription("HeatingClimateComponent", "SwitchState", PDRes.GetPropertyName("HeatingClimate.SwitchState"), PDRes.GetPropertyDescription("HeatingClimate.SwitchState"), 0, null, null);
            // The four Input state entries and SwitchState are not placed in any category by
            // SortProperties.
            AddPropertyDescription("HeatingClimateComponent", "InputComfortState", PDRes.GetPropertyName("HeatingClimate.InputComfortState"), PDRes.GetPropertyDescription("HeatingClimate.InputComfortState"), 0, null, null);
            AddPropertyDescription("HeatingClimateComponent", "InputStandbyState", PDRes.GetPropertyName("HeatingClimate.InputStandbyState"), PDRes.GetPropertyDescription("HeatingClimate.InputStandbyState"), 0, null, null);
            AddPropertyDescription("HeatingClimateComponent", "InputNightSetbackState", PDRes.GetPropertyName("HeatingClimate.InputNightSetbackState"), PDRes.GetPropertyDescription("HeatingClimate.InputNightSetbackState"), 0, null, null);
            AddPropertyDescription("HeatingClimateComponent", "InputHeatAndAntiFreezeProtectionState", PDRes.GetPropertyName("HeatingClimate.InputHeatAndAntiFreezeProtectionState"), PDRes.GetPropertyDescription("HeatingClimate.InputHeatAndAntiFreezeProtectionState"), 0, null, null);

            // Sorting runs once all 18 descriptions have been added.
            SortProperties();
        } 

        /// <summary>
        /// Does not call AddBasicProperties; instead it lists the general entries itself: Name
        /// under component, and size, position and rotation under alignment. A change to the basic
        /// set therefore does not reach this type through this method.
        /// </summary>
        private void SortProperties()
        {
            // GroupCategory-Component
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");

            // GroupCategory-Alignment
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            // None of the alignment entries are described in this file; they are sorted by name
            // only.
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");

            // GroupCategory-Look
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            // This call targets RIGHTS_CATEGORY_NAME, not the look category used by the calls
            // around it.
            AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
            // CornerRadius, BorderBrush, BorderThicknessSurrogateValue, Visible, Opacity and
            // ToolTip follow the same sequence as in the HandAutomaticSwitch look block.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            // The five brushes follow in the order in which they were described.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ComfortStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "StandbyStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "NightSetbackStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "HeatAndAntiFreezeProtectionStateBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "UnknownStateBrush");

            // GroupCategory-Settings
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBComfortStateValueON");
            // Settings hold the eight ON/OFF values, each ON directly before its OFF.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBComfortStateValueOFF");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStandbyStateValueON");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBStandbyStateValueOFF");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBNightSetbackStateValueON");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBNightSetbackStateValueOFF");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBHeatAndAntiFreezeProtectionStateValueON");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EIBHeatAndAntiFreezeProtectionStateValueOFF");


        }
    }
}
