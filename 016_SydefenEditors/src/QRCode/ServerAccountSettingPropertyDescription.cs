using Sydefen.Definitions.QRCode;

namespace Sydefen.Editors.QRCode
{
    /// <summary>
    /// The editor of the QR code component's server account (QrCodeComponent.ServerAccountSetting):
    /// its settings in a property grid popup.
    /// </summary>
    public class ServerAccountSettingPropertyDescription : PropertyGridPopupEditorDescriptor<QRServerAccountSetting>
    {
    }
}
