/*
 * Registers the property descriptions of EnergyPricesComponent and orders its settings.
 * InitPropertyDescriptions runs the base registrations first. It then describes fourteen
 * properties, each with display text read from PDRes under an "EnergyPrices." key and a property
 * group, and ends with SortProperties. Filter, Region, Resolution, Factor and UpdateInterval are
 * in Settings. The three CSV properties, Update and CurrentValue are in Process. The remaining
 * switches are split across Operation, Debug and Content.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Properties;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.EnergyPrices;
using Sydefen.Resources.Filter;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.EnergyPrices
{
    public class EnergyPricesPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region public overrides

        public override void InitPropertyDescriptions()
        {
            // Base registrations come first, so the component entries are added after them.
            base.InitPropertyDescriptions();

            {
                var component = "EnergyPricesComponent"; 
                var propertyName = "DriverOnOff";
                // The key is built from propertyName, e.g. "EnergyPrices.DriverOnOff", so renaming
                // the property also changes which resource text is read.
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                // DriverOnOff is in the Operation group, yet SortProperties also lists it last in
                // the settings category.
                var pg = PropertyGroups.Operation;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                var component = "EnergyPricesComponent";
                var propertyName = "Filter";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                // Filter, Region and Resolution each have an editor descriptor registered in
                // EnergyPricesPropertyEditorInfos under the same component and property strings.
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                var component = "EnergyPricesComponent";
                var propertyName = "Region";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                var component = "EnergyPricesComponent";
                var propertyName = "Resolution";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                var component = "EnergyPricesComponent"; 
                var propertyName = "Factor";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                var pg = PropertyGroups.Settings;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                var component = "EnergyPricesComponent";
                var propertyName = "UpdateInterval";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                var pg = PropertyGroups.Settings;
                // UpdateInterval is the only property here with a validation rule: an integer
                // range bounded by 1 and 24, passed as the sixth argument.
                var validationRule = new IntegerRangeValidationRule(1, 24);
                AddPropertyDescription(component, propertyName, pn, pd, pg, validationRule);
            }

            {
                var component = "EnergyPricesComponent";
                var propertyName = "Debug";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                // Debug and DebugVerbose both go into the Debug group, and SortProperties does not
                // place them.
                var pg = PropertyGroups.Debug; 
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                var component = "EnergyPricesComponent";
                var propertyName = "DebugVerbose";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                var pg = PropertyGroups.Debug;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                var component = "EnergyPricesComponent"; 
                // Sp_DriverOnOff reads the DriverOnOff name and description. The two properties
                // share display text but sit in different groups: Content here and Operation
                // above.
                var propertyName = "Sp_DriverOnOff";
                var pn = PDRes.GetPropertyName($"EnergyPrices.DriverOnOff");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.DriverOnOff");
                var pg = PropertyGroups.Content;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                var component = "EnergyPricesComponent"; 
                var propertyName = "DataCsvAll";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                // The three CSV data properties, Update and CurrentValue all use the Process
                // group, and none of them is in the sort order.
                var pg = PropertyGroups.Process;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "EnergyPricesComponent"; 
                var propertyName = "DataCsvToday";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                var pg = PropertyGroups.Process;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "EnergyPricesComponent"; 
                var propertyName = "DataCsvTomorrow";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                var pg = PropertyGroups.Process;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "EnergyPricesComponent"; 
                var propertyName = "Update";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                var pg = PropertyGroups.Process;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                var component = "EnergyPricesComponent"; 
                var propertyName = "CurrentValue";
                var pn = PDRes.GetPropertyName($"EnergyPrices.{propertyName}");
                var pd = PDRes.GetPropertyDescription($"EnergyPrices.{propertyName}");
                var pg = PropertyGroups.Process;
                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            // Runs after every description above has been added, so each name handed to
            // AddToSortOrder is already described.
            SortProperties();

        }

        #endregion

        #region private functions

        private void SortProperties()
        {
            // The inherited basic properties are set up before the component entries are given
            // their order.
            AddBasicProperties();
            var CategorieNameSettings = PropertyGroupRes.SETTINGS_CATEGORY_NAME;

            // The Settings-group properties are handed to AddToSortOrder in this sequence: Filter,
            // Region, Resolution, Factor, UpdateInterval.
            AddToSortOrder(CategorieNameSettings, "Filter");
            AddToSortOrder(CategorieNameSettings, "Region");
            AddToSortOrder(CategorieNameSettings, "Resolution");
            AddToSortOrder(CategorieNameSettings, "Factor");
            AddToSortOrder(CategorieNameSettings, "UpdateInterval");

            // DriverOnOff is added last and on its own, after the five Settings-group properties,
            // even though it was described in the Operation group.
            AddToSortOrder(CategorieNameSettings, "DriverOnOff");
            
        }

        #endregion
    }
}
