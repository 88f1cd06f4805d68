/*
 * Provides a text or list editor for address-and-port values that accepts only digits, dots,
 * semicolons and control keys. When data is an object array, its items become a drop-down list
 * with the text box hidden; otherwise a plain text edit is used. Either way the same key filter is
 * attached.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
    public class EditorDescriptorIPAndPort: EditorDescriptor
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
            this.Editor.KeyPress += this.Editor_KeyPress;
        }

        //----------------------------------------------------------------------

        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled drops the character. Control characters such as backspace still
            // pass, so editing keys keep working, and char.IsDigit also admits non-ASCII Unicode
            // digits.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != ';')
                e.Handled = true;
        }
    }
}
