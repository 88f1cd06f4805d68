/*
 * Binds the Stations property of DLMComponent to the EditorDescriptorStations editor in the shared
 * editors provider.
 */
using Sydefen.Editors;
using Sydefen.Editors.DLM;

namespace Sydefen.ComponentProvider.Descriptions.DLM
{
    public class DLMPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            //Stations
            EditorsProvider.Singleton.RegisterEditorDescriptor("DLMComponent.Stations", typeof(EditorDescriptorStations), null);
        }
    }
}
