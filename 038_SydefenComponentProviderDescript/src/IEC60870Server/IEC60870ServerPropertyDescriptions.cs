/*
 * Registers the descriptions of fourteen IEC60870ServerComponent properties and orders the
 * settings among them. Each block reads the display name and description from PDRes under an
 * "IEC60870Server." key, assigns a property group and calls AddPropertyDescription.
 * CyclicUpdateInterval is the only property that carries a validation rule. The base registrations
 * run first, and SortProperties runs after every description is in place.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Properties;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.EnergyPrices;
using Sydefen.Resources.IEC60870Server;
using Sydefen.Resources.CYTEZA;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.IEC60870Server
{
    public class IEC60870ServerPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region public overrides

        public override void InitPropertyDescriptions()
        {
            // Called before any component property is added, so the base entries are registered
            // first.
            base.InitPropertyDescriptions();

            {
                string component  = "IEC60870ServerComponent";
                string propertyName = "Channels";
                // The key text is built from propertyName, so "Channels" reads the
                // "IEC60870Server.Channels" resource entries.
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                // Bitwise OR puts Channels in both the Settings and the Management group.
                var pg = PropertyGroups.Settings|
                                  PropertyGroups.Management;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            { 
                string component  = "IEC60870ServerComponent";
                // Channels and Connection have editor descriptors registered in
                // IEC60870ServerPropertyEditorInfos under the same component and property strings.
                string propertyName = "Connection";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                var pg = PropertyGroups.Settings;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "IEC60870ServerComponent";
                string propertyName = "CyclicUpdateInterval";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                // CyclicUpdateInterval is bounded by 0 and 60, and the rule is passed as the sixth
                // argument.
                var validationRule = new IntegerRangeValidationRule(0, 60);
                var pg = PropertyGroups.Settings;

                AddPropertyDescription(component, propertyName, pn, pd, pg, validationRule) ;
            }

            {
                string component  = "IEC60870ServerComponent";
                string propertyName = "DriverOnOff";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                // DriverOnOff is an Operation-group property but is still added to the settings
                // sort order in SortProperties.
                var pg = PropertyGroups.Operation;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "IEC60870ServerComponent";
                string propertyName = "Debug";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                var pg = PropertyGroups.Debug;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "IEC60870ServerComponent";
                string propertyName = "RawData";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                // RawData and RawDataDecode both go to the Content group.
                var pg = PropertyGroups.Content;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "IEC60870ServerComponent";
                string propertyName = "RawDataDecode";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                var pg = PropertyGroups.Content;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "IEC60870ServerComponent";
                string propertyName = "ConnectionInitialized";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                // ConnectionInitialized, CommunicationOk, SyncDate and SyncTime form the Process
                // group, and none of them is sorted.
                var pg = PropertyGroups.Process;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "IEC60870ServerComponent";
                string propertyName = "CommunicationOk";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                var pg = PropertyGroups.Process;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                string component  = "IEC60870ServerComponent";
                string propertyName = "DebugVerbose";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                // DebugVerbose joins Debug in the Debug group.
                var pg = PropertyGroups.Debug;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                string component  = "IEC60870ServerComponent";
                string propertyName = "Sp_DriverOnOff";
                // Sp_DriverOnOff takes the DriverOnOff resource text. Both properties share a name
                // and description, but Sp_DriverOnOff sits in Content.
                string pn = PDRes.GetPropertyName($"IEC60870Server.DriverOnOff");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.DriverOnOff");
                var pg = PropertyGroups.Content;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component = "IEC60870ServerComponent";
                string propertyName = "Reset";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                // Reset is in the Operation group next to DriverOnOff, but unlike DriverOnOff it
                // is not in the sort order.
                var pg = PropertyGroups.Operation;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component = "IEC60870ServerComponent";
                string propertyName = "SyncDate";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                var pg = PropertyGroups.Process;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component = "IEC60870ServerComponent";
                string propertyName = "SyncTime";
                string pn = PDRes.GetPropertyName($"IEC60870Server.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"IEC60870Server.{propertyName}");
                var pg = PropertyGroups.Process;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            // Runs last so that every property it names has been described.
            SortProperties();

        }

        #endregion

        #region private functions

        private void SortProperties()
        {
            // The inherited basic properties are set up ahead of the component's sort entries.
            AddBasicProperties();

            var CategorieNameSettings = PropertyGroupRes.SETTINGS_CATEGORY_NAME;

            // Entries are handed to AddToSortOrder in the sequence Channels, Connection,
            // CyclicUpdateInterval, DriverOnOff. The Content, Process and Debug properties are not
            // listed.
            AddToSortOrder(CategorieNameSettings, "Channels");
            AddToSortOrder(CategorieNameSettings, "Connection");
            AddToSortOrder(CategorieNameSettings, "CyclicUpdateInterval");
            AddToSortOrder(CategorieNameSettings, "DriverOnOff");

        }

        #endregion
    }
}
