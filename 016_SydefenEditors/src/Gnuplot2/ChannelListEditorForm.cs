using Sydefen.Definitions.Gnuplot2;

namespace Sydefen.Editors.Gnuplot2
{
    /// <summary>
    /// Dialog of the second plotter's channels: the name of each (the channels are found by their
    /// ID, which a new one gets as the next free number).
    /// </summary>
    public class ChannelListEditorForm : ChannelGridEditorForm<ChannelList, Channel>
    {
        public ChannelListEditorForm()
            : base("Gnuplot2 channels")
        {
        }
    }
}
