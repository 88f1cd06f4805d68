using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors
{
    /// <summary>
    /// What the plain grid list dialogs share: a grid of the columns given (name and header of
    /// each), OK and Cancel at the bottom. OK takes the rows (TakeRows); a dialog that refuses a
    /// row says so and stays open.
    /// </summary>
    public abstract class GridListEditorForm : XtraForm
    {
        protected readonly DataGridView grid = new DataGridView();

        protected GridListEditorForm(string title, int width, params string[] columns)
        {
            Text = title;
            Width = width;
            Height = 360;
            grid.Dock = DockStyle.Fill;
            for (int i = 0; i + 1 < columns.Length; i += 2)
            {
                grid.Columns.Add(columns[i], columns[i + 1]);
            }
            SimpleButton ok = new SimpleButton { Text = "OK", Dock = DockStyle.Right, Width = 90 };
            SimpleButton cancel = new SimpleButton { Text = "Cancel", Dock = DockStyle.Right, Width = 90, DialogResult = DialogResult.Cancel };
            ok.Click += btnOK_Click;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        /// <summary>
        /// Reads the rows back into the dialog's value; false where a row is refused.
        /// </summary>
        protected abstract bool TakeRows();

        /// <summary>
        /// Tells the user which entry is refused.
        /// </summary>
        protected void Refuse(string entry)
        {
            XtraMessageBox.Show(this, entry, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (TakeRows())
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
