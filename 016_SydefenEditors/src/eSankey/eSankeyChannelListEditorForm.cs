using Sydefen.Definitions.eSankey;

namespace Sydefen.Editors.eSankey
{
    /// <summary>
    /// Dialog of the eSankey chart's channels (one row a channel, by name).
    /// </summary>
    public class eSankeyChannelListEditorForm : ChannelGridEditorForm<eSankeyChannelList, eSankeyChannel>
    {
        public eSankeyChannelListEditorForm()
            : base("eSankey")
        {
        }
    }
}
