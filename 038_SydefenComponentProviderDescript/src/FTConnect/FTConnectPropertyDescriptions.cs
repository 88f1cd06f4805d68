/*
 * Describes the nine properties of FTConnectComponent and then orders its settings. The base class
 * registers its own descriptions first. Each block then reads a display name and description from
 * PDRes under an "FTConnect." key, chooses a property group and calls the inherited
 * AddPropertyDescription. UpdatePause is the only property with a validation rule. SortProperties
 * runs last, so every property it names already exists.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Properties;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.EnergyPrices;
using Sydefen.Resources.FTConnect;
using Sydefen.Resources.IEC60870Server;
using Sydefen.Resources.CYTEZA;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.FTConnect
{
    public class FTConnectPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region public overrides

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            {
                string component  = "FTConnectComponent";
                string propertyName = "Channels";
                string pn = PDRes.GetPropertyName($"FTConnect.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"FTConnect.{propertyName}");
                // Channels carries both the Settings and the Management flag, combined by bitwise
                // OR.
                var pg = PropertyGroups.Settings| 
                                  PropertyGroups.Management;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            { 
                string component  = "FTConnectComponent";
                // Connection and Channels have editor descriptors registered in
                // FTConnectPropertyEditorInfos under "FTConnectComponent.Connection" and
                // "FTConnectComponent.Channels".
                string propertyName = "Connection";
                string pn = PDRes.GetPropertyName($"FTConnect.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"FTConnect.{propertyName}");
                var pg = PropertyGroups.Settings;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "FTConnectComponent";
                string propertyName = "DriverOnOff";
                string pn = PDRes.GetPropertyName($"FTConnect.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"FTConnect.{propertyName}");
                var pg = PropertyGroups.Operation;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "FTConnectComponent";
                string propertyName = "UpdatePause";
                string pn = PDRes.GetPropertyName($"FTConnect.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"FTConnect.{propertyName}");
                // UpdatePause is bounded by 0 and 30, so its range starts at 0 rather than at 1 as
                // in the Debugger and EnergyPrices rules.
                var validationRule = new IntegerRangeValidationRule(0, 30);
                var pg = PropertyGroups.Settings;

                AddPropertyDescription(component, propertyName, pn, pd, pg, validationRule);
            }

            {
                string component  = "FTConnectComponent";
                string propertyName = "Debug";
                string pn = PDRes.GetPropertyName($"FTConnect.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"FTConnect.{propertyName}");
                var pg = PropertyGroups.Debug;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "FTConnectComponent";
                string propertyName = "Messages";
                string pn = PDRes.GetPropertyName($"FTConnect.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"FTConnect.{propertyName}");
                // Messages and State are Process-group values and are not part of the sort order.
                var pg = PropertyGroups.Process;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                string component  = "FTConnectComponent";
                string propertyName = "DebugVerbose";
                string pn = PDRes.GetPropertyName($"FTConnect.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"FTConnect.{propertyName}");
                var pg = PropertyGroups.Debug;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                string component  = "FTConnectComponent";
                string propertyName = "Sp_DriverOnOff";
                // Sp_DriverOnOff reuses the DriverOnOff resource text but sits in the Content
                // group instead of Operation.
                string pn = PDRes.GetPropertyName($"FTConnect.DriverOnOff");
                string pd = PDRes.GetPropertyDescription($"FTConnect.DriverOnOff");
                var pg = PropertyGroups.Content;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "FTConnectComponent";
                string propertyName = "State";
                string pn = PDRes.GetPropertyName($"FTConnect.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"FTConnect.{propertyName}");
                var pg = PropertyGroups.Process;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            SortProperties();

        }

        #endregion

        #region private functions

        private void SortProperties()
        {
            // The inherited basic properties are set up before the component's own ordering.
            AddBasicProperties();

            var CategorieNameSettings = PropertyGroupRes.SETTINGS_CATEGORY_NAME;

            // Connection is handed to AddToSortOrder first here, while the IEC60870Server class
            // starts with Channels. DriverOnOff, an Operation-group property, is still listed in
            // the settings category.
            AddToSortOrder(CategorieNameSettings, "Connection");
            AddToSortOrder(CategorieNameSettings, "Channels");
            AddToSortOrder(CategorieNameSettings, "UpdatePause");
            AddToSortOrder(CategorieNameSettings, "DriverOnOff");

        }

        #endregion
    }
}
