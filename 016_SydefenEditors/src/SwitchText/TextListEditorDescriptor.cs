using Sydefen.Definitions.SwitchText;

namespace Sydefen.Editors.SwitchText
{
    /// <summary>
    /// Property-grid editor of the switch text's preset texts (SwitchTextComponent.TextList).
    /// </summary>
    public class TextListEditorDescriptor : FormEditorDescriptor<TextListEditorForm, TextChannelList>
    {
        protected override void SetFormValue(TextListEditorForm form, TextChannelList value)
        {
            form.EditValue = value;
        }

        protected override TextChannelList GetFormValue(TextListEditorForm form)
        {
            return form.EditValue;
        }
    }
}
