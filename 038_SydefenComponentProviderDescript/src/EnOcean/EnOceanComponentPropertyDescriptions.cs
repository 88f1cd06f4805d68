/*
 * Registers how the properties of an EnOcean component appear in the property grid. Each entry
 * ties a property name of the EnOceanComponent type to a display name and description from PDRes
 * under an "EnOcean." key, plus an integer that is passed through unchanged.
 * InitPropertyDescriptions first lets the base class register its own entries, then adds the
 * EnOcean ones, and ends by fixing the order of the settings category.
 */
using Sydefen.Classes;
using Sydefen.Definitions;
using Sydefen.Editors.Generic;
using Sydefen.GUIControls.Single;
using Sydefen.Resources.Enums;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Settings;
using System.Reflection;

// Module für die Beschreibung der Properties von EnOcean-Komponenten


namespace Sydefen.ComponentProvider.Descriptions.EnOcean
{
    public class EnOceanComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Devices is the only entry here that passes 1032 instead of 0; AddPropertyDescription
            // receives the value as is.
            AddPropertyDescription("EnOceanComponent", "Devices", 
                PDRes.GetPropertyName("EnOcean.Devices"), PDRes.GetPropertyDescription("EnOcean.Devices"),
                1032);

            AddPropertyDescription("EnOceanComponent", "Connection", 
                PDRes.GetPropertyName("EnOcean.Connection"), PDRes.GetPropertyDescription("EnOcean.Connection"),
                0);

            AddPropertyDescription("EnOceanComponent", "PropertyDriverOnOff",
                PDRes.GetPropertyName("EnOcean.DriverOnOff"), PDRes.GetPropertyDescription("EnOcean.DriverOnOff"),
                0);

            AddPropertyDescription("EnOceanComponent", "SpDebug",
                PDRes.GetPropertyName("EnOcean.Debug"), PDRes.GetPropertyDescription("EnOcean.Debug"),
                0);

            // SpDriverOnOff reads the same EnOcean.DriverOnOff resource as PropertyDriverOnOff, so
            // both show identical name and description text, and editing that resource changes
            // both.
            AddPropertyDescription("EnOceanComponent", "SpDriverOnOff",
                PDRes.GetPropertyName("EnOcean.DriverOnOff"), PDRes.GetPropertyDescription("EnOcean.DriverOnOff"),
                0);

            AddPropertyDescription("EnOceanComponent", "SpConnectionState",
                PDRes.GetPropertyName("EnOcean.ConnectionState"), PDRes.GetPropertyDescription("EnOcean.ConnectionState"),
                0);

            AddPropertyDescription("EnOceanComponent", "SpSendResults",
                PDRes.GetPropertyName("EnOcean.SendResults"), PDRes.GetPropertyDescription("EnOcean.SendResults"),
                0);

            AddPropertyDescription("EnOceanComponent", "SpEventsReceived",
                PDRes.GetPropertyName("EnOcean.EventsReceived"), PDRes.GetPropertyDescription("EnOcean.EventsReceived"),
                0);

            // Sorting runs after every description in this method and in the base class has been
            // added.
            SortProperties();
        }

        void SortProperties()
        {
            AddBasicProperties();

            // Only Devices, Connection and PropertyDriverOnOff get a position in the settings
            // category, in this call order. The Sp-prefixed entries are described above but are
            // not placed here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Devices");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyDriverOnOff");
        }
    }
}
