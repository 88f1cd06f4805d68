using System.Collections.Generic;

namespace Sydefen.Editors
{
    /// <summary>
    /// Property-grid editor of a list of texts: the ellipsis button opens a StringListEditorForm with the
    /// title given, OK writes the list back.
    /// </summary>
    public class StringListEditorDescriptor<TList> : FormEditorDescriptor<StringListEditorForm<TList>, TList>
        where TList : List<string>, new()
    {
        private readonly string _Title;

        public StringListEditorDescriptor(string title)
        {
            _Title = title;
        }

        protected override void SetFormValue(StringListEditorForm<TList> form, TList value)
        {
            form.Text = _Title;
            form.EditValue = value;
        }

        protected override TList GetFormValue(StringListEditorForm<TList> form)
        {
            return form.EditValue;
        }
    }
}
