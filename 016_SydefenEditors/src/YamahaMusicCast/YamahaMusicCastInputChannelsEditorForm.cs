using Sydefen.Definitions.YamahaMusicCast;

namespace Sydefen.Editors.YamahaMusicCast
{
    /// <summary>
    /// Dialog of the MusicCast device's inputs: the name of each input channel.
    /// </summary>
    public class YamahaMusicCastInputChannelsEditorForm : ChannelGridEditorForm<InputChannelList, InputChannel>
    {
        public YamahaMusicCastInputChannelsEditorForm()
            : base("MusicCast inputs")
        {
        }
    }
}
