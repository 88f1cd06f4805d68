/*
 * Describes the properties of the LoxoneComponent type for the property grid. Each entry pairs a
 * property name with a display name and description that PDRes looks up under a "Loxone." key,
 * plus an integer handed to AddPropertyDescription unchanged. InitPropertyDescriptions runs the
 * base registration first, then adds the device list, connection, driver switch, update and
 * several Sp-prefixed debug entries. It finishes with SortProperties, which sets the order of the
 * settings category.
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
using Sydefen.Resources.Enums;
using Sydefen.Resources.PropertyGroup;
using Sydefen.GUIControls;
using Sydefen.GUIControls.Single;
using Sydefen.Settings;

using System.Runtime.CompilerServices;


namespace Sydefen.ComponentProvider.Descriptions.Loxone
{
    public class LoxoneComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The grid property is named Controls, but its text comes from the Loxone.Devices
            // resource. It is the only entry that passes 1032; all the others pass 0.
            AddPropertyDescription("LoxoneComponent", "Controls", 
                PDRes.GetPropertyName("Loxone.Devices"), PDRes.GetPropertyDescription("Loxone.Devices"),
                1032);

            AddPropertyDescription("LoxoneComponent", "Connection",
                PDRes.GetPropertyName("Loxone.Connection"), PDRes.GetPropertyDescription("Loxone.Connection"),
                0);

            AddPropertyDescription("LoxoneComponent", "PropertyDriverOnOff",
                PDRes.GetPropertyName("Loxone.DriverOnOff"), PDRes.GetPropertyDescription("Loxone.DriverOnOff"),
                0);

            // SpDriverOnOff shares the Loxone.DriverOnOff resource with PropertyDriverOnOff, so
            // both display the same text.
            AddPropertyDescription("LoxoneComponent", "SpDriverOnOff",
                PDRes.GetPropertyName("Loxone.DriverOnOff"), PDRes.GetPropertyDescription("Loxone.DriverOnOff"),
            0);

            AddPropertyDescription("LoxoneComponent", "UpdateAll", 
                PDRes.GetPropertyName("Loxone.UpdateAll"), PDRes.GetPropertyDescription("Loxone.UpdateAll"), 
                0);

            AddPropertyDescription("LoxoneComponent", "SpConnectionState",
                 PDRes.GetPropertyName("Loxone.ConnectionState"), PDRes.GetPropertyDescription("Loxone.ConnectionState"),
            0);

            // Each Sp-prefixed debug entry from here down has its own Loxone.* resource key. None
            // of them is added to the sort order below.
            AddPropertyDescription("LoxoneComponent", "SpDebug",
                PDRes.GetPropertyName("Loxone.Debug"), PDRes.GetPropertyDescription("Loxone.Debug"),
                0);

            AddPropertyDescription("LoxoneComponent", "SpVerbose",
                PDRes.GetPropertyName("Loxone.Verbose"), PDRes.GetPropertyDescription("Loxone.Verbose"),
                0);

            AddPropertyDescription("LoxoneComponent", "SpDebugDayTimers",
                PDRes.GetPropertyName("Loxone.DebugDayTimers"), PDRes.GetPropertyDescription("Loxone.DebugDayTimers"),
                0);

            AddPropertyDescription("LoxoneComponent", "SpDebugTextMessages",
                PDRes.GetPropertyName("Loxone.DebugTextMessages"), PDRes.GetPropertyDescription("Loxone.DebugTextMessages"),
                0);

            AddPropertyDescription("LoxoneComponent", "SpDebugTextStates",
                PDRes.GetPropertyName("Loxone.DebugTextStates"), PDRes.GetPropertyDescription("Loxone.DebugTextStates"),
                0);

            AddPropertyDescription("LoxoneComponent", "SpDebugValueStates",
                PDRes.GetPropertyName("Loxone.DebugValueStates"), PDRes.GetPropertyDescription("Loxone.DebugValueStates"),
                0);

            AddPropertyDescription("LoxoneComponent", "SpDebugWeatherInfo",
                PDRes.GetPropertyName("Loxone.DebugWeatherInfo"), PDRes.GetPropertyDescription("Loxone.DebugWeatherInfo"),
                0);

            SortProperties();
        }

        void SortProperties()
        {
            AddBasicProperties();

            // Unlike the EnOcean and Lutron descriptions, Connection is placed before the device
            // list here. These three calls pass their entries to AddToSortOrder in this order, and
            // UpdateAll and the Sp entries get no position.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Controls");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyDriverOnOff");
        }
    }

}
