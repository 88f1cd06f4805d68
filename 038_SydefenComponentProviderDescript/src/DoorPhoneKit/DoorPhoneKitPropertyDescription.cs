/*
 * Describes the door phone kit's properties. Each entry pairs a type name and a property name with
 * name and description text that PDRes returns for one resource key, plus a category flag.
 * InitPropertyDescriptions first lets the base class initialize, then adds every entry, and
 * finally calls SortProperties. SortProperties adds the basic properties and fixes the order
 * inside the settings and look categories. The entries are spread over three type names:
 * DoorPhoneKitComponent, DoorPhoneKitViewModel and DoorPhoneComponent. Editors for some of them
 * are registered separately in DoorPhoneKitEditorInfos.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ComponentDescriptions;
using Sydefen.Definitions.ComponentState;

using Sydefen.Editors;
using Sydefen.Editors.EmailAccount;
using Sydefen.Editors.DoorPhone;
using Sydefen.Editors.HttpPost;

namespace Sydefen.ComponentProvider.Descriptions.DoorPhoneKit
{
    /// <summary>
    /// Gets AddPropertyDescription, AddBasicProperties and AddToSortOrder from
    /// ComponentTypePropertyDescriptions. This subclass only supplies the door phone kit entries
    /// and their sequence.
    /// </summary>
    public class DoorPhoneKitPropertyDescription : ComponentTypePropertyDescriptions
    {

        /// <summary>
        /// Runs in three fixed phases: the base setup, the entries below, and then SortProperties
        /// as the very last step.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Called first, so this type's entries are added after whatever the base class sets up
            // rather than before it.
            base.InitPropertyDescriptions();

            // This is the only entry keyed to DoorPhoneKitComponent and the only one with
            // CategoryEnum.StateOrEvent. Its text comes from the DoorPhoneComponent.EMailSettings
            // key, so the property name and the resource key differ. The same type and property
            // pair gets its editor in DoorPhoneKitEditorInfos.
            this.AddPropertyDescription("DoorPhoneKitComponent", "EMailAccountSettings", PDRes.GetPropertyName("DoorPhoneComponent.EMailSettings"), PDRes.GetPropertyDescription("DoorPhoneComponent.EMailSettings"), CategoryEnum.StateOrEvent);

            // From here through AutoHangUp, entries are keyed to DoorPhoneKitViewModel, the same
            // prefix the editor registrations use. DpDefaultSettingsContainer still takes its text
            // from a DoorPhoneComponent resource key.
            this.AddPropertyDescription("DoorPhoneKitViewModel", "DpDefaultSettingsContainer", PDRes.GetPropertyName("DoorPhoneComponent.DpDefaultSettingsContainer"), PDRes.GetPropertyDescription("DoorPhoneComponent.DpDefaultSettingsContainer"), CategoryEnum.UserStateChangable);

            // The text comes from the DoorPhoneViewModel.DtmfSignalingMode key, not a
            // DoorPhoneKitViewModel one. As a result, a resource named
            // DoorPhoneKitViewModel.DtmfSignalingMode would not be read here.
            this.AddPropertyDescription("DoorPhoneKitViewModel", "DtmfSignalingMode", PDRes.GetPropertyName("DoorPhoneViewModel.DtmfSignalingMode"), PDRes.GetPropertyDescription("DoorPhoneViewModel.DtmfSignalingMode"), CategoryEnum.UserStateChangable);
            // DtmfPlaySound, ExpirationTime, AutoHangUpTime and AutoHangUp use resource keys equal
            // to their own type and property names, for example DoorPhoneKitViewModel.AutoHangUp.
            this.AddPropertyDescription("DoorPhoneKitViewModel", "DtmfPlaySound", PDRes.GetPropertyName("DoorPhoneKitViewModel.DtmfPlaySound"), PDRes.GetPropertyDescription("DoorPhoneKitViewModel.DtmfPlaySound"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneKitViewModel", "ExpirationTime", PDRes.GetPropertyName("DoorPhoneKitViewModel.ExpirationTime"), PDRes.GetPropertyDescription("DoorPhoneKitViewModel.ExpirationTime"), CategoryEnum.UserStateChangable);
            // AutoHangUpTime is added before AutoHangUp here, but SortProperties passes AutoHangUp
            // first, which reverses this pair's sequence.
            this.AddPropertyDescription("DoorPhoneKitViewModel", "AutoHangUpTime", PDRes.GetPropertyName("DoorPhoneKitViewModel.AutoHangUpTime"), PDRes.GetPropertyDescription("DoorPhoneKitViewModel.AutoHangUpTime"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneKitViewModel", "AutoHangUp", PDRes.GetPropertyName("DoorPhoneKitViewModel.AutoHangUp"), PDRes.GetPropertyDescription("DoorPhoneKitViewModel.AutoHangUp"), CategoryEnum.UserStateChangable);
            
            // Every remaining entry is keyed to DoorPhoneComponent and uses
            // CategoryEnum.UserStateChangable. Each has the resource key DoorPhoneComponent plus
            // its property name, and none of them is named in SortProperties.
            this.AddPropertyDescription("DoorPhoneComponent", "SPInShowSettingsDialog", PDRes.GetPropertyName("DoorPhoneComponent.SPInShowSettingsDialog"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInShowSettingsDialog"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInShowVideo", PDRes.GetPropertyName("DoorPhoneComponent.SPInShowVideo"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInShowVideo"), CategoryEnum.UserStateChangable);

            this.AddPropertyDescription("DoorPhoneComponent", "SPOutRinging", PDRes.GetPropertyName("DoorPhoneComponent.SPOutRinging"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPOutRinging"), CategoryEnum.UserStateChangable);

            // There are twelve numbered entries, SPInDTMFSignal0 through SPInDTMFSignal11. Adding
            // another index means adding both the property name and a resource key that repeats
            // the same suffix, since both are literal strings.
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal0", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal0"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal0"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal1", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal1"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal1"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal2", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal2"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal2"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal3", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal3"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal3"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal4", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal4"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal4"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal5", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal5"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal5"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal6", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal6"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal6"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal7", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal7"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal7"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal8", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal8"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal8"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal9", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal9"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal9"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal10", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal10"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal10"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInDTMFSignal11", PDRes.GetPropertyName("DoorPhoneComponent.SPInDTMFSignal11"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInDTMFSignal11"), CategoryEnum.UserStateChangable);

            // The call entries follow the same key rule, so SPInCallNumber reads
            // DoorPhoneComponent.SPInCallNumber for both its name and its description.
            this.AddPropertyDescription("DoorPhoneComponent", "SPInCallNumber", PDRes.GetPropertyName("DoorPhoneComponent.SPInCallNumber"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInCallNumber"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInCall", PDRes.GetPropertyName("DoorPhoneComponent.SPInCall"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInCall"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInAccept", PDRes.GetPropertyName("DoorPhoneComponent.SPInAccept"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInAccept"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInHangUp", PDRes.GetPropertyName("DoorPhoneComponent.SPInHangUp"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInHangUp"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInOutMicrophoneVolume", PDRes.GetPropertyName("DoorPhoneComponent.SPInOutMicrophoneVolume"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInOutMicrophoneVolume"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInOutSpeakerVolume", PDRes.GetPropertyName("DoorPhoneComponent.SPInOutSpeakerVolume"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInOutSpeakerVolume"), CategoryEnum.UserStateChangable);

            this.AddPropertyDescription("DoorPhoneComponent", "SPInStartStopLocalVideo", PDRes.GetPropertyName("DoorPhoneComponent.SPInStartStopLocalVideo"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInStartStopLocalVideo"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInShowHideStatusText", PDRes.GetPropertyName("DoorPhoneComponent.SPInShowHideStatusText"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInShowHideStatusText"), CategoryEnum.UserStateChangable);

            this.AddPropertyDescription("DoorPhoneComponent", "SPInOpenDoor", PDRes.GetPropertyName("DoorPhoneComponent.SPInOpenDoor"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInOpenDoor"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInSwitchLight", PDRes.GetPropertyName("DoorPhoneComponent.SPInSwitchLight"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInSwitchLight"), CategoryEnum.UserStateChangable);

            // The two mute entries carry the SPInOut prefix, like the two volume entries above
            // them.
            this.AddPropertyDescription("DoorPhoneComponent", "SPInOutMicrophoneMute", PDRes.GetPropertyName("DoorPhoneComponent.SPInOutMicrophoneMute"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInOutMicrophoneMute"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInOutSpeakerMute", PDRes.GetPropertyName("DoorPhoneComponent.SPInOutSpeakerMute"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInOutSpeakerMute"), CategoryEnum.UserStateChangable);
            // SPOutPhoneLineState and SPShowCaller do not use the SPIn prefix but still get the
            // same category as the input entries.
            this.AddPropertyDescription("DoorPhoneComponent", "SPOutPhoneLineState", PDRes.GetPropertyName("DoorPhoneComponent.SPOutPhoneLineState"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPOutPhoneLineState"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPShowCaller", PDRes.GetPropertyName("DoorPhoneComponent.SPShowCaller"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPShowCaller"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInReRegister", PDRes.GetPropertyName("DoorPhoneComponent.SPInReRegister"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInReRegister"), CategoryEnum.UserStateChangable);

            // SPInSetAudioUrl and SPInPlayAudio are the last entries described before ordering
            // starts.
            this.AddPropertyDescription("DoorPhoneComponent", "SPInSetAudioUrl", PDRes.GetPropertyName("DoorPhoneComponent.SPInSetAudioUrl"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInSetAudioUrl"), CategoryEnum.UserStateChangable);
            this.AddPropertyDescription("DoorPhoneComponent", "SPInPlayAudio", PDRes.GetPropertyName("DoorPhoneComponent.SPInPlayAudio"), PDRes.GetPropertyDescription("DoorPhoneComponent.SPInPlayAudio"), CategoryEnum.UserStateChangable);


            // Ordering runs last, after every description above has been added.
            SortProperties();
        }

        /// <summary>
        /// Builds the order in three steps. It calls AddBasicProperties first, then makes seven
        /// settings calls, then seven look calls. Each AddToSortOrder call passes a category title
        /// from PropertyGroupRes and a property name. AddToSortOrder receives the call sequence
        /// here, not the sequence in which the descriptions were added.
        /// </summary>
        private void SortProperties()
        {
            // Called before any AddToSortOrder entry, so the basic properties are added ahead of
            // the category lists built below.
            this.AddBasicProperties();
            // Property names here appear without a type name. EMailAccountSettings sits among
            // DoorPhoneKitViewModel names even though it was described under
            // DoorPhoneKitComponent.
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DpDefaultSettingsContainer");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EMailAccountSettings");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DtmfSignalingMode");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DtmfPlaySound");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ExpirationTime");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoHangUp");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoHangUpTime");
            // The look entries name properties that this class never describes itself, such as
            // BackgroundBrush and ToolTip. All seven settings entries use names described above.
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            base.AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
        }

    }

}
