using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.BacNetCommon
{
    /// <summary>
    /// What the BACnet list dialogs share: a grid bound to copies of the rows, OK and Cancel
    /// below it. Each dialog gives its size, whether the user adds rows, how a row is copied and
    /// how the rows make the list returned.
    /// </summary>
    public abstract class BacNetGridEditorForm<TRow> : Form
    {
        protected readonly BindingList<TRow> _Rows = new BindingList<TRow>();

        protected BacNetGridEditorForm(string title, int width, int height, bool addRows)
        {
            Text = title;
            Width = width;
            Height = height;
            if (addRows)
                _Rows.AllowNew = true;
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, DataSource = _Rows, AllowUserToAddRows = addRows };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(grid);
            Controls.Add(cancel);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// A copy of the row (the list handed in stays as it was until OK).
        /// </summary>
        protected abstract TRow Copy(TRow row);

        /// <summary>
        /// Shows copies of the rows given (none for null).
        /// </summary>
        protected void Fill(IEnumerable<TRow> rows)
        {
            _Rows.Clear();
            if (rows == null)
                return;
            foreach (TRow row in rows)
                _Rows.Add(Copy(row));
        }
    }
}
