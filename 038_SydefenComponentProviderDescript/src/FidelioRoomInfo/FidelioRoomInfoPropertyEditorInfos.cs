/*
 * Links FidelioRoomInfoComponent properties to custom editor descriptors in
 * EditorsProvider.Singleton. Each key is "FidelioRoomInfoComponent." followed by the property name
 * used in FidelioRoomInfoComponentPropertyDescriptions. Six properties get an editor:
 * RoomMappings, the four sync timing values and ResponseCulture. Each call passes null as its
 * third argument.
 */
using Sydefen.Editors;
using Sydefen.Editors.FidelioRoomInfo;
using Sydefen.Editors.Common;

namespace Sydefen.ComponentProvider.Descriptions.FidelioRoomInfo
{
    public class FidelioRoomInfoPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            //RoomMapping
            EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioRoomInfoComponent.RoomMappings", typeof(EditorDescriptorRoomMapping), null);
            // Each sync timing property is paired with its own descriptor type, and each key must
            // spell the property name exactly as it is described, as "SyncStartTime" does here.
            EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioRoomInfoComponent.SyncStartTime", typeof(EditorDescriptorUIntStart), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioRoomInfoComponent.SyncEndTime", typeof(EditorDescriptorUIntEnd), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioRoomInfoComponent.SyncInterval", typeof(EditorDescriptorUIntInterval), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioRoomInfoComponent.SyncPeriod", typeof(EditorDescriptorUIntPeriod), null);
            //FidelioRoomInfoComponent.ResponseCulture
            EditorsProvider.Singleton.RegisterEditorDescriptor("FidelioRoomInfoComponent.ResponseCulture", typeof(EditorDescriptorCulture), null);
        }
    }
}
