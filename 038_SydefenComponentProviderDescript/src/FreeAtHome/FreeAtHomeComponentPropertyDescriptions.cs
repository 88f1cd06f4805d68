/*
 * Registers the property descriptions of FreeAtHomeComponent and places its settings.
 * InitPropertyDescriptions runs the base registration and adds each property with a "FreeAtHome."
 * resource key for its display name and description. It finishes with SortProperties, which calls
 * AddBasicProperties and then passes Connection, Channels, CyclicPollingIntervall and DriverOnOff,
 * in that order, to the settings category. Channels and Connection are the property names
 * FreeAtHomePropertyEditorInfos uses in its editor keys.
 */
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.FreeAtHome
{
    public class FreeAtHomeComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels alone carries PROPERTY_MULTI_COUNT_UNLIMITED; the other entries pass 0.
            AddPropertyDescription("FreeAtHomeComponent", "Channels", PDRes.GetPropertyName("FreeAtHome.Channels"), PDRes.GetPropertyDescription("FreeAtHome.Channels"),
                                   (int)SydefenFlags.PROPERTY_MULTI_COUNT_UNLIMITED);
            AddPropertyDescription("FreeAtHomeComponent", "Connection", PDRes.GetPropertyName("FreeAtHome.Connection"), PDRes.GetPropertyDescription("FreeAtHome.Connection"), 0);
            AddPropertyDescription("FreeAtHomeComponent", "DriverOnOff", PDRes.GetPropertyName("FreeAtHome.DriverOnOff"), PDRes.GetPropertyDescription("FreeAtHome.DriverOnOff"), 0);
            // CyclicPollingIntervall is bounded to 5..60 and is the only range-checked property of
            // this component.
            AddPropertyDescription("FreeAtHomeComponent", "CyclicPollingIntervall", PDRes.GetPropertyName("FreeAtHome.CyclicPollingIntervall"), PDRes.GetPropertyDescription("FreeAtHome.CyclicPollingIntervall"), 0, new IntegerRangeValidationRule(5, 60));

            //Component Properties 
            AddPropertyDescription("FreeAtHomeComponent", "Debug", PDRes.GetPropertyName("FreeAtHome.Debug"), PDRes.GetPropertyDescription("FreeAtHome.Debug"), 0);
            AddPropertyDescription("FreeAtHomeComponent", "DebugVerbose", PDRes.GetPropertyName("FreeAtHome.DebugVerbose"), PDRes.GetPropertyDescription("FreeAtHome.DebugVerbose"), 0);
            // Sp_DriverOnOff reads the FreeAtHome.DriverOnOff keys, so it shows the same texts as
            // DriverOnOff. Its name has an underscore, unlike SpDriverOnOff in the Feig and
            // Husqvarna descriptions.
            AddPropertyDescription("FreeAtHomeComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("FreeAtHome.DriverOnOff"), PDRes.GetPropertyDescription("FreeAtHome.DriverOnOff"), 0);
            AddPropertyDescription("FreeAtHomeComponent", "ConnectionState", PDRes.GetPropertyName("FreeAtHome.ConnectionState"), PDRes.GetPropertyDescription("FreeAtHome.ConnectionState"), 0);
            AddPropertyDescription("FreeAtHomeComponent", "WebsocketState", PDRes.GetPropertyName("FreeAtHome.WebsocketState"), PDRes.GetPropertyDescription("FreeAtHome.WebsocketState"), 0);

            SortProperties();
        }

        /// <summary>
        /// Debug, DebugVerbose, Sp_DriverOnOff, ConnectionState and WebsocketState are described
        /// but are not passed to AddToSortOrder.
        /// </summary>
        private void SortProperties()
        {

            AddBasicProperties();

            //Settings
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicPollingIntervall");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");

        }


    }
}
