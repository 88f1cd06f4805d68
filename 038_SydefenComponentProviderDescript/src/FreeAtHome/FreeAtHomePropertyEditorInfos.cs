/*
 * Registers editor descriptor types with EditorsProvider.Singleton for the Channels and Connection
 * properties of FreeAtHomeComponent, each keyed as the component type and property name joined by
 * a dot.
 */
using Sydefen.Editors;
using Sydefen.Editors.FreeAtHome;

namespace Sydefen.ComponentProvider.Descriptions.FreeAtHome
{
    public class FreeAtHomePropertyEditorInfos
    {

        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("FreeAtHomeComponent.Channels", typeof(FreeAtHomeChannelsEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FreeAtHomeComponent.Connection", typeof(ConnectionEditorDescriptor), null);

        }
    }
}
