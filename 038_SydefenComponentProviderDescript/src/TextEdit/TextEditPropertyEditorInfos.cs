/*
 * Binds TextEditComponent.PropertySendTrigger to the TextEditSendTriggerEditorDescriptor editor
 * type through the shared EditorsProvider singleton, with no editor data.
 */
using Sydefen.Editors;
using Sydefen.Editors.SydefenTextEdit;
using Sydefen.Definitions;
using Sydefen.Editors.Data;

namespace Sydefen.ComponentProvider.Descriptions.TextEdit
{
    public class TextEditPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("TextEditComponent.PropertySendTrigger", typeof(TextEditSendTriggerEditorDescriptor), null);
        }


    }
}
