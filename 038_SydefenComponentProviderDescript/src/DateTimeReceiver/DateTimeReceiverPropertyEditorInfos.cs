using Sydefen.Editors;
using Sydefen.Editors.ComponentEditor;
using Sydefen.Editors.DateTimeReceiver;

namespace Sydefen.ComponentProvider.Descriptions.DateTimeReceiver
{    
    /// <summary>
    /// Registeres property editors of DateTimeReceiver properties at editors provider.
    /// </summary>
    public class DateTimeReceiverPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // A double click on the property matching this key opens the given editor descriptor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("DateTimeReceiverComponent.DateTimeReceiver_Property_Type", typeof(EditorDescriptorDateTimeType));
        }
    }
}
