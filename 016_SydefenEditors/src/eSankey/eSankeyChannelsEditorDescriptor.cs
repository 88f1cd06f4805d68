using Sydefen.Definitions.eSankey;

namespace Sydefen.Editors.eSankey
{
    /// <summary>
    /// Property-grid editor of the eSankey component's channels (eSankeyComponent.Channels).
    /// </summary>
    public class eSankeyChannelsEditorDescriptor : ChannelGridEditorDescriptor<eSankeyChannelList, eSankeyChannel, eSankeyChannelListEditorForm>
    {
    }
}
