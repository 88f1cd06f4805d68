/*
 * Binds editor descriptor types to the Channels and Connection properties of HomeConnectComponent
 * in the EditorsProvider registry.
 */
using Sydefen.Editors;
using Sydefen.Editors.HomeConnect;

namespace Sydefen.ComponentProvider.Descriptions.HomeConnect
{
    public class HomeConnectPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            #region HomeConnectComponent

            EditorsProvider.Singleton.RegisterEditorDescriptor("HomeConnectComponent.Channels",
                typeof(HomeConnectChannelsEditorDescriptor));

            // Connection uses EditorDescriptorConnection, a different type from GardenaNew's
            // ConnectionEditorDescriptor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("HomeConnectComponent.Connection",
                typeof(EditorDescriptorConnection));

            #endregion HomeConnectComponent
        }
    }
}
