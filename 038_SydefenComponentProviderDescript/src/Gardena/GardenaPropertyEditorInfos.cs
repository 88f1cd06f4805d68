/*
 * Attaches editor descriptor types to three Gardena properties through the shared EditorsProvider
 * singleton. Each key is "GardenaComponent." plus the property name, the same two strings that
 * GardenaComponentPropertyDescriptions registers.
 */
using Sydefen.Editors;
using Sydefen.Editors.Gardena;

namespace Sydefen.ComponentProvider.Descriptions.Gardena
{
    public class GardenaPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("GardenaComponent.Channels", typeof(GardenaChannelListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("GardenaComponent.UpdateInterval", typeof(EditorDescriptorUIntRangeUpdateInterval));
            EditorsProvider.Singleton.RegisterEditorDescriptor("GardenaComponent.ConnectionConfig", typeof(EditorDescriptorConnection));
        }
    }
}
