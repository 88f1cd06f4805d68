/*
 * Describes the properties of the LutronComponent type for the property grid. Each entry pairs a
 * property name with a display name and description that PDRes looks up under a "Lutron." key,
 * plus an integer passed to AddPropertyDescription unchanged. After the base class registers its
 * entries, this method adds the device list, connection, interval, monitoring, driver switch and
 * Sp-prefixed status entries. SortProperties then places five of them in the settings category.
 */
using System.Diagnostics;
using Sydefen.Definitions;
using Sydefen.Classes;
using Sydefen.Editors;
using Sydefen.Editors.Generic;
using Sydefen.Editors.States;
using Sydefen.Editors.Single;
using Sydefen.Editors.CommonObjects;
using Sydefen.Editors.ZWave;
using Sydefen.Editors.EventLog;
using Sydefen.Editors.Notification;
using Sydefen.Editors.Lutron;
using Sydefen.Resources.Enums;
using Sydefen.Resources.PropertyGroup;
using Sydefen.GUIControls;
using Sydefen.GUIControls.Single;
using Sydefen.Settings;

using System.Runtime.CompilerServices;


namespace Sydefen.ComponentProvider.Descriptions.Lutron
{
    public class LutronComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The Devices property takes its text from the Lutron.Channels resource key, not
            // Lutron.Devices. It is the only entry that passes 1032.
            AddPropertyDescription("LutronComponent", "Devices", 
                PDRes.GetPropertyName("Lutron.Channels"), PDRes.GetPropertyDescription("Lutron.Channels"),
                1032);


            AddPropertyDescription("LutronComponent", "Connection",
                PDRes.GetPropertyName("Lutron.Connection"), PDRes.GetPropertyDescription("Lutron.Connection"),
                0);

            AddPropertyDescription("LutronComponent", "UpdateInterval", 
                PDRes.GetPropertyName("Lutron.UpdateInterval"), PDRes.GetPropertyDescription("Lutron.UpdateInterval"),
                0);

            AddPropertyDescription("LutronComponent", "PropertyDriverOnOff",
                PDRes.GetPropertyName("Lutron.DriverOnOff"), PDRes.GetPropertyDescription("Lutron.DriverOnOff"),
                0);

            AddPropertyDescription("LutronComponent", "UpdateStatesOnInit",
                PDRes.GetPropertyName("Lutron.UpdateStatesOnInit"), PDRes.GetPropertyDescription("Lutron.UpdateStatesOnInit"),
                0);

            AddPropertyDescription("LutronComponent", "ActivateMonitoring",
                PDRes.GetPropertyName("Lutron.ActivateMonitoring"), PDRes.GetPropertyDescription("Lutron.ActivateMonitoring"),
                0);

            // SpDriverOnOff and SpActivateMonitoring reuse the resource keys of
            // PropertyDriverOnOff and ActivateMonitoring, so each pair shows the same name and
            // description.
            AddPropertyDescription("LutronComponent", "SpDriverOnOff",
                PDRes.GetPropertyName("Lutron.DriverOnOff"), PDRes.GetPropertyDescription("Lutron.DriverOnOff"),
                0);

            AddPropertyDescription("LutronComponent", "UpdateAll", 
                PDRes.GetPropertyName("Lutron.UpdateAll"), PDRes.GetPropertyDescription("Lutron.UpdateAll"), 
                0);

            AddPropertyDescription("LutronComponent", "SpActivateMonitoring",
                PDRes.GetPropertyName("Lutron.ActivateMonitoring"), PDRes.GetPropertyDescription("Lutron.ActivateMonitoring"),
                0);

            AddPropertyDescription("LutronComponent", "SpConnectionState",
                 PDRes.GetPropertyName("Lutron.ConnectionState"), PDRes.GetPropertyDescription("Lutron.ConnectionState"),
            0);

            AddPropertyDescription("LutronComponent", "SpDebug",
                PDRes.GetPropertyName("Lutron.Debug"), PDRes.GetPropertyDescription("Lutron.Debug"),
                0);

            // This key keeps the Sp prefix (Lutron.SpSentMessage). The keys of the other Sp
            // entries drop it.
            AddPropertyDescription("LutronComponent", "SpSentMessage",
                PDRes.GetPropertyName("Lutron.SpSentMessage"), PDRes.GetPropertyDescription("Lutron.SpSentMessage"),
                0);

            // Called only after every AddPropertyDescription call, so the sort step sees the
            // complete set.
            SortProperties();
        }

        void SortProperties()
        {
            AddBasicProperties();

            // Five settings are placed in this call order. UpdateInterval and UpdateAll are
            // described above but get no position here, and neither do the Sp entries.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Devices");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateStatesOnInit");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ActivateMonitoring");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyDriverOnOff");
        }
    }
}
