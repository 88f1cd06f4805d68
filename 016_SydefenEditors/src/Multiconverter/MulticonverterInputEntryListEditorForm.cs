using Sydefen.Definitions.Multiconverter;

namespace Sydefen.Editors.Multiconverter
{
    /// <summary>
    /// Dialog of the multiconverter's inputs: the name of each (the code reads the input under it).
    /// </summary>
    public class MulticonverterInputEntryListEditorForm : ChannelGridEditorForm<MulticonverterInputEntryList, MulticonverterInputEntry>
    {
        public MulticonverterInputEntryListEditorForm()
            : base("Multiconverter inputs")
        {
        }
    }
}
