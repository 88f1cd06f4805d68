/*
 * Describes the energy consumption counter component for the property grid. The base setup runs
 * first. Then one description per counter property is added under the owner
 * EnergyConsumptionCounterComponent, with text looked up in PDRes. Finally, SortProperties places
 * three of these entries into the Settings category. Every description call here passes 0 as the
 * fifth argument. Settings is also bound to EnergyConsumptionCounterSettingsEditorDescriptor under
 * the key EnergyConsumptionCounterComponent.Settings in
 * EnergyConsumptionCounterPropertyEditorInfos.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.EnergyConsumptionCounter;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.EnergyConsumptionCounter
{
    /// <summary>
    /// Description of a component type
    /// </summary>
    public class EnergyConsumptionCounterComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        #region Public Methods

        /// <summary>
        /// Runs the base setup, then 21 counter descriptions, then SortProperties. The descriptions
        /// are added in an order unrelated to the sort calls, which name only Settings, Threshold
        /// and InvertCountEnable. A second call would add every entry again.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base entries are registered before the counter entries.
            base.InitPropertyDescriptions();

            // Description für LastLog hinzufuegen
            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "LastLog",
                PDRes.GetPropertyName("EnergyConsumptionCounter.LastLog"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.LastLog"),
                0);

            // DimReflection, ValveReflection and FlowTemperatureReflection share name stems with
            // the entries DimValue, ValveValue and FlowTemperature further down. Each has its own
            // resource key.
            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "DimReflection",
                PDRes.GetPropertyName("EnergyConsumptionCounter.DimReflection"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.DimReflection"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "ValveReflection",
                PDRes.GetPropertyName("EnergyConsumptionCounter.ValveReflection"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.ValveReflection"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "FlowTemperatureReflection",
                PDRes.GetPropertyName("EnergyConsumptionCounter.FlowTemperatureReflection"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.Flow TemperatureReflection"),
                0);

            // ThresholdReached is a separate entry from Threshold, which is described further down
            // and is the one placed in Settings.
            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "ThresholdReached",
                PDRes.GetPropertyName("EnergyConsumptionCounter.ThresholdReached"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.ThresholdReached"),
                0);

            // EnergySum and DirectValueSum are separate entries. DirectValueSum shares its name
            // stem with DirectValue, which is described further down.
            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "EnergySum",
                PDRes.GetPropertyName("EnergyConsumptionCounter.EnergySum"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.EnergySum"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "DirectValueSum",
                PDRes.GetPropertyName("EnergyConsumptionCounter.DirectValueSum"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.DirectValueSum"),
                0);

            // NumberOfSwitchCycles and the counter and hour entries after it get descriptions
            // only, with no sort entry.
            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "NumberOfSwitchCycles",
                PDRes.GetPropertyName("EnergyConsumptionCounter.NumberOfSwitchCycles"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.NumberOfSwitchCycles"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "CounterAbsolut",
                PDRes.GetPropertyName("EnergyConsumptionCounter.CounterAbsolut"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.CounterAbsolut"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "CounterStateless",
                PDRes.GetPropertyName("EnergyConsumptionCounter.CounterStateless"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.CounterStateless"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "OffHours",
                PDRes.GetPropertyName("EnergyConsumptionCounter.OffHours"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.OffHours"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "OnHours",
                PDRes.GetPropertyName("EnergyConsumptionCounter.OnHours"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.OnHours"),
                0);

            // Input, DimValue, ValveValue, Reset, FlowTemperature and DirectValue also get no
            // AddToSortOrder call in SortProperties.
            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "Input",
                PDRes.GetPropertyName("EnergyConsumptionCounter.Input"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.Input"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "DimValue",
                PDRes.GetPropertyName("EnergyConsumptionCounter.DimValue"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.DimValue"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "ValveValue",
                PDRes.GetPropertyName("EnergyConsumptionCounter.ValveValue"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.ValveValue"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "Reset",
                PDRes.GetPropertyName("EnergyConsumptionCounter.Reset"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.Reset"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "FlowTemperature",
                PDRes.GetPropertyName("EnergyConsumptionCounter.FlowTemperature"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.FlowTemperature"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "DirectValue",
                PDRes.GetPropertyName("EnergyConsumptionCounter.DirectValue"),
                PDRes.GetPropertyDescription("EnergyConsumptionCounter.DirectValue"),
                0);

            // Settings, Threshold and InvertCountEnable are the three entries that SortProperties
            // places in the Settings category. Renaming one means changing both places.
            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "Settings",
                PDRes.GetPropertyName("EnergyConsumptionCounter.Settings"),
                PDRes.GetPropertyName("EnergyConsumptionCounter.Settings"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "Threshold",
                PDRes.GetPropertyName("EnergyConsumptionCounter.Threshold"),
                PDRes.GetPropertyName("EnergyConsumptionCounter.Threshold"),
                0);

            AddPropertyDescription("EnergyConsumptionCounterComponent",
                "InvertCountEnable",
                PDRes.GetPropertyName("EnergyConsumptionCounter.InvertCountEnable"),
                PDRes.GetPropertyName("EnergyConsumptionCounter.InvertCountEnable"),
                0);

            // Sorting is registered only after all descriptions above exist.
            SortProperties();
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Register all properties and groups for sorting
        /// </summary>
        private void SortProperties()
        {
            // AddBasicProperties runs first. The three Settings entries are then handed over in
            // the order Settings, Threshold, InvertCountEnable. No Look entries are added here,
            // unlike in the door phone and fault manager classes.
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Settings");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Threshold");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "InvertCountEnable");
        }
        #endregion Private Methods
    }
}
