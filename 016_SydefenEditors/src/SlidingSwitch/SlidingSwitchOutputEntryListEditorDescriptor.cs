using Sydefen.Definitions.SlidingSwitch;

namespace Sydefen.Editors.SlidingSwitch
{
    /// <summary>
    /// Property-grid editor of the sliding switch's outputs (SlidingSwitchComponent.SlidingSwitchOutputs).
    /// </summary>
    public class SlidingSwitchOutputEntryListEditorDescriptor : ChannelGridEditorDescriptor<SlidingSwitchOutputList, SlidingSwitchOutput, SlidingSwitchOutputEntryListEditorForm>
    {
    }
}
