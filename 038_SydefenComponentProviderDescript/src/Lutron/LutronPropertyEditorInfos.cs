/*
 * Registers editors for the Lutron device list and connection data with EditorsProvider.Singleton
 * under <ComponentType>.<PropertyName> keys that match the names in
 * LutronComponentPropertyDescriptions. Other Lutron properties, such as UpdateInterval, get no
 * editor here.
 */
using Sydefen.Editors;
using Sydefen.Classes;
using Sydefen.Definitions;
using Sydefen.Editors.Generic;
using Sydefen.Editors.States;
using Sydefen.Editors.Single;
using Sydefen.Editors.CommonObjects;
using Sydefen.Editors.EventLog;
using Sydefen.Editors.Notification;
using Sydefen.Editors.Lutron;
using Sydefen.Enums;


namespace Sydefen.ComponentProvider.Descriptions.Lutron
{
    public class LutronPropertyEditorInfos
    {
        static public void InitPropertyEditorInfos()
        {
            // device list
            EditorsProvider.Singleton.RegisterEditorDescriptor("LutronComponent.Devices", typeof(LutronDeviceListEditorDescriptor), null);
                      
            // connection data
            EditorsProvider.Singleton.RegisterEditorDescriptor("LutronComponent.Connection", typeof(EditorDescriptorConnection), null);
        }
    }
}
