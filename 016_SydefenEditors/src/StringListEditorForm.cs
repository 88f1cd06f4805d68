using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors
{
    /// <summary>
    /// Dialog of a list of texts (names, addresses), one a line; empty lines and repeats are dropped.
    /// EditValue gives a new list, so the value is only taken on OK. The editor gives the title.
    /// </summary>
    public class StringListEditorForm<TList> : XtraForm
        where TList : List<string>, new()
    {
        private readonly TextBox memoLines = new TextBox { Name = "memoLines", Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical };

        public StringListEditorForm()
        {
            SimpleButton btnOk = new SimpleButton { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { btnOk, btnCancel });
            ClientSize = new System.Drawing.Size(360, 260);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(memoLines);
            Controls.Add(buttons);
            CancelButton = btnCancel;
        }

        public TList EditValue
        {
            get
            {
                TList list = new TList();
                list.AddRange(memoLines.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).Distinct());
                return list;
            }
            set
            {
                memoLines.Lines = value != null ? value.ToArray() : new string[0];
            }
        }
    }
}
