/*
 * Registers InfluxDbWriterEditorDescriptor with the shared EditorsProvider as the editor for the
 * Channels property of InfluxDbWriterComponent.
 */
using Sydefen.Editors.InfluxDbWriter;
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions.InfluxDbWriter
{
    public class InfluxDbWriterEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("InfluxDbWriterComponent.Channels", typeof(InfluxDbWriterEditorDescriptor), null);
        }
    }
}
