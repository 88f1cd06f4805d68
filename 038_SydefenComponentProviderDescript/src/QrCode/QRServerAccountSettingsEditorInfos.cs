/*
 * Registers the ServerAccountSettingPropertyDescription editor for the QrCodeComponent
 * ServerAccountSetting property in the shared editor registry.
 */
using Sydefen.Editors;
using Sydefen.Editors.QRCode;


namespace Sydefen.ComponentProvider.Descriptions.QrCode
{
    public class QRServerAccountSettingsEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("QrCodeComponent.ServerAccountSetting", typeof(ServerAccountSettingPropertyDescription));
        }
    }
}
