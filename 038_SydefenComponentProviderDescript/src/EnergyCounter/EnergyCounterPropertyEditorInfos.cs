/*
 * Binds the two channel-list keys of EnergyCounterComponent to their list editor descriptors
 * through EditorsProvider.Singleton. The keys match the property names registered in
 * EnergyCounterComponentPropertyDescription.
 */
using Sydefen.Editors;
using Sydefen.Editors.EnergyCounter;

namespace Sydefen.ComponentProvider.Descriptions.EnergyCounter
{
	public class EnergyCounterPropertyEditorInfos
	{	

		public static void InitPropertyEditorInfos()
		{
			EditorsProvider.Singleton.RegisterEditorDescriptor("EnergyCounterComponent.PropertyChannels", typeof(EnergyCounterChannelListEditorDescriptor));
			EditorsProvider.Singleton.RegisterEditorDescriptor("EnergyCounterComponent.PropertyMainPowerChannels", typeof(MainPowerChannelListEditorDescriptor));
		}

	}
}
