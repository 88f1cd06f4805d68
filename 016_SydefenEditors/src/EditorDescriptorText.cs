/*
 * Gives string values a plain text editor or, when data is an object array, a drop-down list of
 * those items with the text box hidden, so only listed values can be picked. Values are not posted
 * on each change, because ImmediateChange is false.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
    public class EditorDescriptorText: EditorDescriptor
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
                this.Editor = new RepositoryItemTextEdit();
            }
        }
    }
}
