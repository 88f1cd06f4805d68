/*
 * Registers editor descriptor types for the Channels and Connection properties of
 * HusqvarnaComponent with EditorsProvider.Singleton. The keys must match the component type and
 * property names used in HusqvarnaComponentPropertyDescriptions.
 */
using Sydefen.Editors;
using Sydefen.Editors.Husqvarna;

namespace Sydefen.ComponentProvider.Descriptions.Husqvarna
{
    public class HusqvarnaPropertyEditorInfos
    {

        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("HusqvarnaComponent.Channels", typeof(HusqvarnaChannelListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("HusqvarnaComponent.Connection", typeof(ConnectionEditorDescriptor), null);
        }
    }
}
