/*
 * Registers PresenceSimulationEntryListEditorDescriptor for the channels property and two range
 * editor descriptors for the two interval properties. Each key is the component type name, a dot
 * and the exact property name, so a rename in the description class must be mirrored here.
 */
using Sydefen.Editors;
using Sydefen.Editors.PresenceSimulation;

namespace Sydefen.ComponentProvider.Descriptions.PresenceSimulation
{
    public class PresenceSimulationPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("PresenceSimulationComponent.PresenceSimulationChannels", typeof(PresenceSimulationEntryListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("PresenceSimulationComponent.PresenceSimulationIntervall", typeof(EditorDescriptorUIntRangeSimulationIntervall));
			EditorsProvider.Singleton.RegisterEditorDescriptor("PresenceSimulationComponent.PresenceSimulation_TimeLapseIntervall", typeof(EditorDescriptorUIntRangeTimeLapseIntervall));
        }
    }
}
