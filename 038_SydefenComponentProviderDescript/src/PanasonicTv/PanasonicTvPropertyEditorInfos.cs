/*
 * Registers two editor descriptor types, one for discovery and one for HbbTV channels, with the
 * shared EditorsProvider singleton, keyed by "Component.Property" strings.
 */
using Sydefen.Editors.PanasonicTv;

namespace Sydefen.ComponentProvider.Descriptions.PanasonicTv
{
	public class PanasonicTvPropertyEditorInfos
	{
		public static void InitPropertyEditorInfos()
		{
			Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("PanasonicTvComponent.Discover", typeof(PanasonicTvDiscoveryEditorDescriptor));
			Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("PanasonicTvComponent.HbbtvChannels", typeof(PanasonicHbbtvChannelsEditorDescriptor));
		}
	}
}
