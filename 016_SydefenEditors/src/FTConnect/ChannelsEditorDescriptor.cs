using Sydefen.Definitions.FTConnect;

namespace Sydefen.Editors.FTConnect
{
    /// <summary>
    /// Property-grid editor of the FTConnect channels (FTConnectComponent.Channels).
    /// </summary>
    public class ChannelsEditorDescriptor : ChannelGridEditorDescriptor<ChannelList, Channel, ChannelListEditorForm>
    {
    }
}
