/*
 * Supplies a masked text editor for secret strings, or a fixed-choice list when data is an object
 * array. The list hides its text box so only listed items can be chosen, while the text edit shows
 * each typed character as an asterisk.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
    public class EditorDescriptorPasswordString : EditorDescriptor
    {
        //----------------------------------------------------------------------

        protected override void Initialize(System.Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            this.ImmediateChange = false;

            if (data is object[])
            {
                var edtCmb = new RepositoryItemComboBox() { TextEditStyle = TextEditStyles.HideTextEditor };
                edtCmb.Items.AddRange(data as object[]);
                this.Editor = edtCmb;
            }
            else
            {
                var edtTxt = new RepositoryItemTextEdit() { PasswordChar = '*' };
                this.Editor = edtTxt;
            }
        }
    }
}
