/*
 * Registers two editor descriptor types with the shared editors provider, each under a string key
 * for one Wallbe component property.
 */
namespace Sydefen.ComponentProvider.Descriptions.Wallbe;
public class WallbePropertyEditorInfos
{
	public static void InitPropertyEditorInfos()
	{
		Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("WallbeComponent.Connetion", typeof(Editors.Wallbe.ConnectionEditorDescriptor), null);
		Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("WallbeComponent.Channels", typeof(Editors.Wallbe.WallbeChannelsEditorDescriptor), null);
	}
}
