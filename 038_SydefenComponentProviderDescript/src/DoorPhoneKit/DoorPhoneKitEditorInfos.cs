/*
 * Registers which editor descriptor type handles each door phone kit property, using keys that
 * join a type name and a property name with a dot. The registrations go to the shared
 * EditorsProvider.Singleton. The static InitPropertyEditorInfos holds no state and adds six
 * registrations in a fixed sequence.
 */
using Sydefen.Editors;
using Sydefen.Editors.EmailAccount;
using Sydefen.Editors.DoorPhone;

namespace Sydefen.ComponentProvider.Descriptions.DoorPhoneKit
{
    public class DoorPhoneKitEditorInfos
    {
       
        public static void InitPropertyEditorInfos()
        {
            // Four of the six keys repeat a type and property pair also described in
            // DoorPhoneKitPropertyDescription. Port and RegisterPassword are not described there.
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneKitComponent.EMailAccountSettings", typeof(EmailAccountEditorDescription), null);


            //Kit
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneKitViewModel.Port", typeof(EditorDescriptorIntRangeIpPort), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneKitViewModel.RegisterPassword", typeof(EditorDescriptorPasswordString), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneKitViewModel.DpDefaultSettingsContainer", typeof(VoipSettingsContainerEditorDescriptor), null);

            //Phone
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneKitViewModel.DtmfSignalingMode", typeof(EditorDescriptorDtmfSignalingModeEnum), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneKitViewModel.AutoHangUpTime", typeof(EditorDescriptorIntRangeGtZero), null);
        
        }
       
    } //end class
}
