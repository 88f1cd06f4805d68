/*
 * Builds the property grid description for the door phone component. InitPropertyDescriptions
 * first runs the base setup, then adds a localized name and description for each door phone
 * property, and finally calls SortProperties to place entries into the Look and Settings
 * categories. The first two arguments of each entry name the owning type and the property. The
 * display text comes from PDRes lookups by resource key. Entries are split between two owners,
 * DoorPhoneComponent and DoorPhoneViewModel.
 */
using Sydefen.ComponentProvider.Descriptions.DoorPhone;
using Sydefen.Editors;
using Sydefen.Editors.DoorPhone;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.DoorPhone
{
    public class DoorPhonePropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region Public Methods

        public override void InitPropertyDescriptions()
        {
            // Base registration runs first, and the door phone entries below are added on top of
            // it.
            base.InitPropertyDescriptions();
            // The fifth argument differs between calls. It is 256 here and 0 for the
            // DtmfSignalingMode, SPIn and SPOut entries. It is left out for
            // DpDefaultSettingsContainer, DtmfPlaySound, ExpirationTime and the AutoHangUp
            // entries. Keep each property's value when moving or copying an entry.
            AddPropertyDescription("DoorPhoneComponent",
                "EMailAccountSettings",
                PDRes.GetPropertyName("DoorPhoneComponent.EMailSettings"),
                PDRes.GetPropertyDescription("DoorPhoneComponent.EMailSettings"),
                256);

            // Registered under DoorPhoneViewModel, but its text comes from a DoorPhoneComponent
            // resource key. The owner string and the resource key are independent, so changing one
            // leaves the other untouched.
            AddPropertyDescription("DoorPhoneViewModel",
                "DpDefaultSettingsContainer",
                PDRes.GetPropertyName("DoorPhoneComponent.DpDefaultSettingsContainer"),
                PDRes.GetPropertyDescription("DoorPhoneComponent.DpDefaultSettingsContainer"));

            AddPropertyDescription("DoorPhoneViewModel",
                "DtmfSignalingMode",
                PDRes.GetPropertyName("DoorPhoneViewModel.DtmfSignalingMode"),
                PDRes.GetPropertyDescription("DoorPhoneViewModel.DtmfSignalingMode"),
                0);

            // The text keys use the DoorPhoneKitViewModel prefix while the owner is
            // DoorPhoneViewModel. The same split holds for AutoHangUpTime, AutoHangUp and
            // ExpirationTime below.
            AddPropertyDescription("DoorPhoneViewModel",
                "DtmfPlaySound",
                PDRes.GetPropertyName("DoorPhoneKitViewModel.DtmfPlaySound"),
                PDRes.GetPropertyDescription("DoorPhoneKitViewModel.DtmfPlaySound"));

            AddPropertyDescription("DoorPhoneViewModel",
                "AutoHangUpTime",
                PDRes.GetPropertyName("DoorPhoneKitViewModel.AutoHangUpTime"),
                PDRes.GetPropertyDescription("DoorPhoneKitViewModel.AutoHangUpTime"));

            AddPropertyDescription("DoorPhoneViewModel",
                "AutoHangUp",
                PDRes.GetPropertyName("DoorPhoneKitViewModel.AutoHangUp"),
                PDRes.GetPropertyDescription("DoorPhoneKitViewModel.AutoHangUp"));

            AddPropertyDescription("DoorPhoneViewModel",
                "ExpirationTime",
                PDRes.GetPropertyName("DoorPhoneKitViewModel.ExpirationTime"),
                PDRes.GetPropertyDescription("DoorPhoneKitViewModel.ExpirationTime"));
            AddPropertyDescription("DoorPhoneComponent",
                "SPInShowSettingsDialog",
                PDRes.GetPropertyName("DoorPhoneComponent.SPInShowSettingsDialog"),
                PDRes.GetPropertyDescription("DoorPhoneComponent.SPInShowSettingsDialog"),
                0);
            AddPropertyDescription("DoorPhoneComponent",
                "SPInShowVideo",
                PDRes.GetPropertyName("DoorPhoneComponent.SPInShowVideo"),
                PDRes.GetPropertyDescription("DoorPhoneComponent.SPInShowVideo"),
                0);
            AddPropertyDescription("DoorPhoneComponent",
                "SPOutRinging",
                PDRes.GetPropertyName("DoorPhoneComponent.SPOutRinging"),
                PDRes.GetPropertyDescription("DoorPhoneComponent.SPOutRinging"),
                0);
            AddPropertyDescription("DoorPhoneComponent",
                "SPInCallNumber",
                PDRes.GetPropertyName("DoorPhoneComponent.SPInCallNumber"),
                PDRes.GetPropertyDescription("DoorPhoneComponent.SPInCallNumber"),
                0);
            AddPropertyDescription("DoorPhoneComponent",
                "SPInStartStopLocalVideo",
                PDRes.GetPropertyName("DoorPhoneComponent.SPInStartStopLocalVideo"),
                PDRes.GetPropertyDescription("DoorPhoneComponent.SPInStartStopLocalVideo"),
                0);

            AddPropertyDescription("DoorPhoneComponent",
                "SPInReRegister",
                PDRes.GetPropertyName("DoorPhoneComponent.SPInReRegister"),
                PDRes.GetPropertyDescription("DoorPhoneComponent.SPInReRegister"),
                0);

            // Sorting is registered only after every description above has been added.
            SortProperties();
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Starts with AddBasicProperties and then hands Look and Settings entries to
        /// AddToSortOrder one call at a time. The order of these calls is separate from the order
        /// of the descriptions. For example, AutoHangUpTime is described before AutoHangUp but is
        /// listed after it here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            // The Look entries name appearance properties that this class does not describe. Only
            // the Settings entries below refer to descriptions added in InitPropertyDescriptions.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DpDefaultSettingsContainer");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DtmfSignalingMode");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DtmfPlaySound");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ExpirationTime");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoHangUp");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoHangUpTime");
        }
        #endregion Private Methods
    }
}
