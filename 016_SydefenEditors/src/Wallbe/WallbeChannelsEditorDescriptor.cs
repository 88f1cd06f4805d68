using Sydefen.Definitions.Wallbe;

namespace Sydefen.Editors.Wallbe
{
    /// <summary>
    /// Property-grid editor of the Wallbe charging stations (WallbeChannelListEditorForm).
    /// </summary>
    public class WallbeChannelsEditorDescriptor : ChannelGridEditorDescriptor<WallbeChannelList, WallbeChannel, WallbeChannelListEditorForm>
    {
    }
}
