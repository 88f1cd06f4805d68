using Sydefen.Definitions.Clage;

namespace Sydefen.Editors.Clage
{
    /// <summary>
    /// Dialog of the Clage component's water heaters (one row a heater, by name).
    /// </summary>
    public class ClageChannelListEditorForm : ChannelGridEditorForm<ClageChannelList, ClageChannel>
    {
        public ClageChannelListEditorForm()
            : base("Clage")
        {
        }
    }
}
