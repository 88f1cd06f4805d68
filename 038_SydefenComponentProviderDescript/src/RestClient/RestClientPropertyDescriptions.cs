/*
 * Describes eight RestClientComponent properties and orders its settings. Channels,
 * ParameterProfiles, ResponseProfiles and Connection are registered with no validation rule and
 * with the shared _DependentProperties list, which names all four. The switches DriverOnOff,
 * Debug, DebugVerbose and Sp_DriverOnOff get only text and a group. Display text is read from
 * PDRes under "RestClient." keys; the base registrations come first and SortProperties last.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Properties;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.EnergyPrices;
using Sydefen.Resources.FTConnect;
using Sydefen.Resources.IEC60870Server;
using Sydefen.Resources.CYTEZA;
using Sydefen.Resources.PropertyGroup;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Descriptions.RestClient
{
    public class RestClientPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region public overrides

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            {
                string component  = "RestClientComponent";
                string propertyName = "Channels";
                string pn = PDRes.GetPropertyName($"RestClient.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"RestClient.{propertyName}");
                // Bitwise OR gives Channels both the Settings and the Management flag, while the
                // two profile properties below combine Settings with Union.
                var pg = PropertyGroups.Settings |
                                  PropertyGroups.Management;

                // The null fills the validation rule slot, so the dependent list lands in the
                // parameter after it.
                AddPropertyDescription(component, propertyName, pn, pd, pg, null, _DependentProperties);
            }
            {
                string component  = "RestClientComponent";
                string propertyName = "ParameterProfiles";
                string pn = PDRes.GetPropertyName($"RestClient.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"RestClient.{propertyName}");
                // ParameterProfiles and ResponseProfiles are Settings plus Union, the same pair
                // ClientControllerComponent uses for its Channels.
                var pg = PropertyGroups.Settings |
                                  PropertyGroups.Union;

                AddPropertyDescription(component, propertyName, pn, pd, pg, null, _DependentProperties);
            }
            {
                string component  = "RestClientComponent";
                string propertyName = "ResponseProfiles";
                string pn = PDRes.GetPropertyName($"RestClient.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"RestClient.{propertyName}");
                var pg = PropertyGroups.Settings |
                                  PropertyGroups.Union;

                AddPropertyDescription(component, propertyName, pn, pd, pg, null, _DependentProperties);
            }
            { 
                string component  = "RestClientComponent";
                string propertyName = "Connection";
                string pn = PDRes.GetPropertyName($"RestClient.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"RestClient.{propertyName}");
                // Connection is in Settings only, yet it receives the same dependent list as the
                // three properties above.
                var pg = PropertyGroups.Settings;

                AddPropertyDescription(component, propertyName, pn, pd, pg, null, _DependentProperties);
            }

            {
                string component  = "RestClientComponent";
                string propertyName = "DriverOnOff";
                string pn = PDRes.GetPropertyName($"RestClient.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"RestClient.{propertyName}");
                var pg = PropertyGroups.Operation;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "RestClientComponent";
                string propertyName = "Debug";
                string pn = PDRes.GetPropertyName($"RestClient.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"RestClient.{propertyName}");
                var pg = PropertyGroups.Debug;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            {
                string component  = "RestClientComponent";
                string propertyName = "DebugVerbose";
                string pn = PDRes.GetPropertyName($"RestClient.{propertyName}");
                string pd = PDRes.GetPropertyDescription($"RestClient.{propertyName}");
                var pg = PropertyGroups.Debug;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }
            {
                string component  = "RestClientComponent";
                string propertyName = "Sp_DriverOnOff";
                // Sp_DriverOnOff uses the DriverOnOff resource text and sits in Content rather
                // than Operation.
                string pn = PDRes.GetPropertyName($"RestClient.DriverOnOff");
                string pd = PDRes.GetPropertyDescription($"RestClient.DriverOnOff");
                var pg = PropertyGroups.Content;

                AddPropertyDescription(component, propertyName, pn, pd, pg);
            }

            SortProperties();

        }

        #endregion

        #region private functions

        private void SortProperties()
        {
            AddBasicProperties();

            var CategorieNameSettings = PropertyGroupRes.SETTINGS_CATEGORY_NAME;

            // Connection comes first, then the two profile lists, then Channels and DriverOnOff.
            // Debug, DebugVerbose and Sp_DriverOnOff are not placed here.
            AddToSortOrder(CategorieNameSettings, "Connection");
            AddToSortOrder(CategorieNameSettings, "ParameterProfiles");
            AddToSortOrder(CategorieNameSettings, "ResponseProfiles");
            AddToSortOrder(CategorieNameSettings, "Channels");
            AddToSortOrder(CategorieNameSettings, "DriverOnOff");

        }

        #endregion
        #region private fields

        /// <summary>
        /// One static list shared by every instance of the class, built once by its static
        /// initializer. Each of the four properties above receives this same reference, so each
        /// one's dependent list also contains its own name.
        /// </summary>
        private static List<string> _DependentProperties = new List<string>()
        {
            "Channels",
            "Connection",
            "ParameterProfiles",
            "ResponseProfiles"
        };

        #endregion
    }
}
