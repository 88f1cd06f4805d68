using Sydefen.Definitions.SlidingSwitch;

namespace Sydefen.Editors.SlidingSwitch
{
    /// <summary>
    /// Dialog of the sliding switch's outputs: the name of each.
    /// </summary>
    public class SlidingSwitchOutputEntryListEditorForm : ChannelGridEditorForm<SlidingSwitchOutputList, SlidingSwitchOutput>
    {
        public SlidingSwitchOutputEntryListEditorForm()
            : base("Sliding switch outputs")
        {
        }
    }
}
