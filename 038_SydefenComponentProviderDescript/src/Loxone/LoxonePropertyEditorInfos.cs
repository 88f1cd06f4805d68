/*
 * Binds editors to two Loxone properties in the shared EditorsProvider singleton under
 * <ComponentType>.<PropertyName> keys. Controls and Connection must match the names used in
 * LoxoneComponentPropertyDescriptions, so renaming either property means changing both places.
 */
using Sydefen.Editors;
using Sydefen.Editors.CommonObjects;
using Sydefen.Editors.Generic;
using Sydefen.Editors.EventLog;
using Sydefen.Editors.Loxone;
using Sydefen.Editors.Notification;
using Sydefen.Editors.Single;
using Sydefen.Editors.States;
using Sydefen.Editors.Timer;





namespace Sydefen.ComponentProvider.Descriptions.Loxone
{
    public class LoxonePropertyEditorInfos
    {
        static public void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("LoxoneComponent.Controls", typeof(LoxoneDeviceListEditorDescriptor), null);
                      
            // connection data
            EditorsProvider.Singleton.RegisterEditorDescriptor("LoxoneComponent.Connection", typeof(EditorDescriptorConnection), null);
        }
    }
}
