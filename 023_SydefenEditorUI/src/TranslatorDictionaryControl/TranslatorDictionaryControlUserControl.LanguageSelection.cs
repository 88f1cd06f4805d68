using System;
using DevExpress.XtraEditors;

namespace Sydefen.Editor.UI.TranslatorDictionaryControl
{
    public partial class TranslatorDictionaryControlUserControl
    {
        /// <summary>
        /// The languages checked in the bar's combo box go to the bar item at once (the bar item
        /// takes an in-place editor's value only when it loses the focus), so its EditValueChanged
        /// shows the language columns.
        /// </summary>
        private void repositoryItemCheckedComboBoxEdit1_EditValueChanged(object sender, EventArgs e)
        {
            BaseEdit edit = sender as BaseEdit;
            if (edit != null)
            {
                beLanguages.EditValue = edit.EditValue;
            }
        }
    }
}
