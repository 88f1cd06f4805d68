using Sydefen.Definitions.PresenceSimulation;

namespace Sydefen.Editors.PresenceSimulation
{
    /// <summary>
    /// Property-grid editor of the presence simulation's channels (PresenceSimulationComponent.PresenceSimulationChannels).
    /// </summary>
    public class PresenceSimulationEntryListEditorDescriptor : ChannelGridEditorDescriptor<PresenceSimulationChannelList, PresenceSimulationChannel, PresenceSimulationEntryListEditorForm>
    {
    }
}
