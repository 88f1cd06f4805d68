using Sydefen.Definitions.Multiconverter;

namespace Sydefen.Editors.Multiconverter
{
    /// <summary>
    /// Property-grid editor of the multiconverter's outputs (MulticonverterComponent.MulticonverterOutputEntryList).
    /// </summary>
    public class MulticonverterOutputEntryListEditorDescriptor : FormEditorDescriptor<MulticonverterOutputEntryListEditorForm, MulticonverterOutputEntryList>
    {
        protected override void SetFormValue(MulticonverterOutputEntryListEditorForm form, MulticonverterOutputEntryList value)
        {
            form.EditValue = value;
        }

        protected override MulticonverterOutputEntryList GetFormValue(MulticonverterOutputEntryListEditorForm form)
        {
            return form.EditValue;
        }
    }
}
