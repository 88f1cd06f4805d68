using Sydefen.Definitions.HoneywellMbSecure;

namespace Sydefen.Editors.HoneywellMbSecure
{
    /// <summary>
    /// Property-grid editor of the MB-Secure component's channels (HoneywellMbSecureComponent.Channels).
    /// </summary>
    public class HoneywellMbSecureChannelsEditorDescriptor : ChannelGridEditorDescriptor<HoneywellMbSecureChannelList, HoneywellMbSecureChannel, HoneywellMbSecureChannelListEditorForm>
    {
    }
}
