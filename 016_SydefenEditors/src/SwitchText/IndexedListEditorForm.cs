using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using Sydefen.Definitions.NestedList;

namespace Sydefen.Editors.SwitchText
{
    /// <summary>
    /// Dialog that edits the indexed texts of a switch text control: one row a value (index) and
    /// the text shown for it. OK gives the rows back through EditValue.
    /// </summary>
    public partial class IndexedListEditorForm : XtraForm
    {
        private readonly DataGridView gridTexts = new DataGridView();

        public IndexedListEditorForm()
        {
            this.Text = "Indexed texts";
            this.Size = new Size(360, 320);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            gridTexts.Location = new Point(8, 8);
            gridTexts.Size = new Size(328, 230);
            gridTexts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridTexts.AllowUserToAddRows = true;
            gridTexts.AllowUserToDeleteRows = true;
            gridTexts.Columns.Add(new DataGridViewTextBoxColumn { Name = "Index", HeaderText = "Index", ValueType = typeof(int), Width = 60 });
            gridTexts.Columns.Add(new DataGridViewTextBoxColumn { Name = "Text", HeaderText = "Text", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            SimpleButton btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(180, 248), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            SimpleButton btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(261, 248), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            this.Controls.Add(gridTexts);
            this.Controls.Add(btnOk);
            this.Controls.Add(btnCancel);
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// Setting fills the rows from a copy of the list; reading builds a new list from the rows,
        /// leaving out rows whose index is empty or not a number.
        /// </summary>
        public IndexedTextList EditValue
        {
            get
            {
                gridTexts.EndEdit();
                IndexedTextList list = new IndexedTextList();
                foreach (DataGridViewRow row in gridTexts.Rows)
                {
                    if (row.IsNewRow) continue;
                    int index;
                    if (row.Cells[0].Value == null || !int.TryParse(Convert.ToString(row.Cells[0].Value), out index)) continue;
                    list.Add(new IndexedText { Index = index, Text = Convert.ToString(row.Cells[1].Value) ?? string.Empty });
                }
                return list;
            }
            set
            {
                gridTexts.Rows.Clear();
                if (value == null) return;
                foreach (IndexedText text in value.Clone())
                {
                    gridTexts.Rows.Add(text.Index, text.Text);
                }
            }
        }
    }
}
