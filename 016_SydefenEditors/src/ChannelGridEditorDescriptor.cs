using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Editors
{
    /// <summary>
    /// Property-grid editor of a channel list whose dialog is a ChannelGridEditorForm: an ellipsis
    /// button opens the dialog, OK writes the edited list back (as the per-technology channel
    /// list editors do). The cell shows only its button.
    /// </summary>
    public class ChannelGridEditorDescriptor<TList, TChannel, TForm> : FormEditorDescriptor<TForm, TList>
        where TList : class, ISharedPropertyCandidateList, new()
        where TChannel : class, ISharedPropertyCandidate, new()
        where TForm : ChannelGridEditorForm<TList, TChannel>, new()
    {
        protected override TextEditStyles TextEditStyle
        {
            get { return TextEditStyles.HideTextEditor; }
        }

        protected override void SetFormValue(TForm form, TList value)
        {
            form.EditValue = value;
        }

        protected override TList GetFormValue(TForm form)
        {
            return form.EditValue;
        }
    }
}
