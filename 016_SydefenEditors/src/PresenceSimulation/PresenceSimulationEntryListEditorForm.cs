using System.Windows.Forms;
using Sydefen.Definitions.PresenceSimulation;

namespace Sydefen.Editors.PresenceSimulation
{
    /// <summary>
    /// Dialog of the presence simulation's channels: name of each recorded value and whether it is played back.
    /// </summary>
    public class PresenceSimulationEntryListEditorForm : ChannelGridEditorForm<PresenceSimulationChannelList, PresenceSimulationChannel>
    {
        public PresenceSimulationEntryListEditorForm()
            : base("Presence simulation channels")
        {
            AddColumn(new DataGridViewCheckBoxColumn(), "Playback", "Playback");
        }
    }
}
