/*
 * Registers editors for seven ZWaveComponent properties with EditorsProvider.Singleton. The four
 * lists (devices, rooms, sections and scenes) each get a list editor. Connection gets the
 * connection editor that the Loxone and Lutron components also register, and the update and event
 * check intervals each get their own descriptor. Each key has the form
 * <ComponentType>.<PropertyName> and must match a name from ZWaveComponentPropertyDescriptions.
 */
using Sydefen.Editors;
using Sydefen.Classes;
using Sydefen.Definitions;
using Sydefen.Editors.Generic;
using Sydefen.Editors.States;
using Sydefen.Editors.Single;
using Sydefen.Editors.CommonObjects;
using Sydefen.Editors.ZWave;
using Sydefen.Editors.EventLog;
using Sydefen.Editors.Notification;
using Sydefen.Enums;


namespace Sydefen.ComponentProvider.Descriptions.ZWave
{
    public class ZWavePropertyEditorInfos
    {
        /// <summary>
        /// Every call passes null as its third argument and uses a distinct key, so this method
        /// gives each of the seven properties exactly one descriptor.
        /// </summary>
        static public void InitPropertyEditorInfos()
        {
            // device list
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZWaveComponent.Devices", typeof(ZWaveDeviceListEditorDescriptor), null);

            // room list
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZWaveComponent.Rooms", typeof(ZWaveRoomListEditorDescriptor), null);

            // section list
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZWaveComponent.Sections", typeof(ZWaveSectionListEditorDescriptor), null);

            // szene list
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZWaveComponent.Scenes", typeof(ZWaveSceneListEditorDescriptor), null);

            // connection data
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZWaveComponent.Connection", typeof(EditorDescriptorConnection), null);

            // update interval
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZWaveComponent.UpdateInterval", typeof(EditorDescriptorUIntRangeUpdateInterval), null);

            // event check interval
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZWaveComponent.EventCheckInterval", typeof(EditorDescriptorUIntRangeEventInterval), null);

        }
    }
}
