using Sydefen.Definitions.ComponentTemplate;

namespace Sydefen.Editors.ComponentTemplate
{
    /// <summary>
    /// Dialog of the component template's channels: the name of each value shared property.
    /// </summary>
    public class ChannelListEditorForm : ChannelGridEditorForm<ChannelList, Channel>
    {
        public ChannelListEditorForm()
            : base("Channels")
        {
        }
    }
}
