/*
 * Binds editor descriptor types to door phone properties in the shared EditorsProvider registry.
 * Each key is the owner name and the property name joined by a dot, for example
 * DoorPhoneViewModel.Port.
 */
using Sydefen.Editors;
using Sydefen.Editors.DoorPhone;

namespace Sydefen.ComponentProvider.Descriptions.DoorPhone
{
    public class DoorPhoneComponentEditorInfos
    {
        #region Public Methods

        /// <summary>
        /// Static and keeps no state, so it runs without an instance. Each call hands the same six
        /// key and type pairs to the singleton. The keys use the same owner and property pairs as
        /// DoorPhonePropertyDescriptions, for example DoorPhoneComponent with EMailAccountSettings,
        /// so renaming a property there means renaming its key here too.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Editoren bestimmten Eigenschaften zuordnen
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneComponent.EMailAccountSettings",
                typeof(Editors.EmailAccount.EmailAccountEditorDescription));
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneViewModel.Port",
                typeof(EditorDescriptorIntRangeIpPort));
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneViewModel.RegisterPassword",
                typeof(EditorDescriptorPasswordString));
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneViewModel.DpDefaultSettingsContainer",
                typeof(VoipSettingsContainerEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneViewModel.DtmfSignalingMode",
                typeof(EditorDescriptorDtmfSignalingModeEnum));

            EditorsProvider.Singleton.RegisterEditorDescriptor("DoorPhoneViewModel.AutoHangUpTime",
                typeof(EditorDescriptorIntRangeGtZero));
        }
        #endregion Public Methods
    }
}
