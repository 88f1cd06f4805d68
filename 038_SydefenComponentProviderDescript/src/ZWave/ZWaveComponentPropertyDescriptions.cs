/*
 * Describes the properties of the ZWaveComponent type for the property grid. Each entry pairs a
 * property name with a display name and description that PDRes looks up under a "ZWave." key, plus
 * an integer passed to AddPropertyDescription unchanged. After the base class registers its
 * entries, this method adds the device, scene, room and section lists. It then adds the
 * connection, two intervals, the driver switch, status entries and Sp-prefixed commands.
 * SortProperties closes by setting the order of the settings category.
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



namespace Sydefen.ComponentProvider.Descriptions.ZWave
{
    public class ZWaveComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Devices passes 1032, Scenes, Rooms and Sections pass 8, and every other entry here
            // passes 0. AddPropertyDescription receives these numbers unchanged.
            AddPropertyDescription("ZWaveComponent", "Devices", 
                PDRes.GetPropertyName("ZWave.Devices"), PDRes.GetPropertyDescription("ZWave.Devices"),
                1032);

            AddPropertyDescription("ZWaveComponent", "Scenes",
                PDRes.GetPropertyName("ZWave.Scenes"), PDRes.GetPropertyDescription("ZWave.Scenes"),
                8);

            AddPropertyDescription("ZWaveComponent", "Rooms",
                PDRes.GetPropertyName("ZWave.Rooms"), PDRes.GetPropertyDescription("ZWave.Rooms"),
                8);

            AddPropertyDescription("ZWaveComponent", "Sections",
                PDRes.GetPropertyName("ZWave.Sections"), PDRes.GetPropertyDescription("ZWave.Sections"),
                8);

            AddPropertyDescription("ZWaveComponent", "Connection", 
                PDRes.GetPropertyName("ZWave.Connection"), PDRes.GetPropertyDescription("ZWave.Connection"),
                0);

            // UpdateInterval and EventCheckInterval each get their own editor descriptor in
            // ZWavePropertyEditorInfos under the matching ZWaveComponent.* key. Renaming them here
            // requires renaming them there.
            AddPropertyDescription("ZWaveComponent", "UpdateInterval", 
                PDRes.GetPropertyName("ZWave.UpdateInterval"), PDRes.GetPropertyDescription("ZWave.UpdateInterval"),
                0);

            AddPropertyDescription("ZWaveComponent", "EventCheckInterval", 
                 PDRes.GetPropertyName("ZWave.EventCheckInterval"), PDRes.GetPropertyDescription("ZWave.EventCheckInterval"),
                0);
            
            AddPropertyDescription("ZWaveComponent", "PropertyDriverOnOff",
                PDRes.GetPropertyName("ZWave.DriverOnOff"), PDRes.GetPropertyDescription("ZWave.DriverOnOff"),
                0);




            // SpDriverOnOff shares the ZWave.DriverOnOff resource with PropertyDriverOnOff, so
            // both show the same text.
            AddPropertyDescription("ZWaveComponent", "SpDriverOnOff",
                 PDRes.GetPropertyName("ZWave.DriverOnOff"), PDRes.GetPropertyDescription("ZWave.DriverOnOff"),
            0);

            AddPropertyDescription("ZWaveComponent", "UpdateAll", 
                PDRes.GetPropertyName("ZWave.UpdateAll"), PDRes.GetPropertyDescription("ZWave.UpdateAll"), 
                0);

            AddPropertyDescription("ZWaveComponent", "SpConnectionState",
                  PDRes.GetPropertyName("ZWave.ConnectionState"), PDRes.GetPropertyDescription("ZWave.ConnectionState"),
            0);

            // ReceivedEvents, DeviceStates and SentMessages have no Sp prefix, but like the Sp
            // entries they are not placed in the sort order below.
            AddPropertyDescription("ZWaveComponent", "ReceivedEvents", 
                PDRes.GetPropertyName("ZWave.ReceivedEvents"), PDRes.GetPropertyDescription("ZWave.ReceivedEvents"), 
                0);

            AddPropertyDescription("ZWaveComponent", "DeviceStates",
                 PDRes.GetPropertyName("ZWave.DeviceStates"), PDRes.GetPropertyDescription("ZWave.DeviceStates"),
                0);

            AddPropertyDescription("ZWaveComponent", "SentMessages",
                PDRes.GetPropertyName("ZWave.SentMessages"), PDRes.GetPropertyDescription("ZWave.SentMessages"),
                0);

            AddPropertyDescription("ZWaveComponent", "SpDebug",
                PDRes.GetPropertyName("ZWave.Debug"), PDRes.GetPropertyDescription("ZWave.Debug"),
                0);

            AddPropertyDescription("ZWaveComponent", "SpArm",
                PDRes.GetPropertyName("ZWave.Arm"), PDRes.GetPropertyDescription("ZWave.Arm"),
                0);

            AddPropertyDescription("ZWaveComponent", "SpDisarm",
                PDRes.GetPropertyName("ZWave.Disarm"), PDRes.GetPropertyDescription("ZWave.Disarm"),
                0);

            SortProperties();
        }

        void SortProperties()
        {
            AddBasicProperties();

            // Eight settings are placed in this call order: connection first, then the four lists,
            // the two intervals and the driver switch. UpdateAll, the status entries and all Sp
            // entries are left out.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Devices");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Scenes");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Rooms");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Sections");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EventCheckInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertyDriverOnOff");
        }
    }
}
