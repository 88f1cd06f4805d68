using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors
{
    /// <summary>
    /// Base of the list dialogs whose rows are plain settings: a grid bound to the rows with the
    /// columns the dialog adds; Add appends a new row, Delete removes the selected rows, OK and
    /// Cancel close the dialog. Each dialog gives its new row and how its rows are read in and out.
    /// </summary>
    public abstract class RowGridEditorForm<TRow> : XtraForm
    {
        private readonly BindingList<TRow> _Rows = new BindingList<TRow>();
        protected readonly DataGridView gridChannels;

        protected RowGridEditorForm(string title)
        {
            gridChannels = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                DataSource = _Rows,
            };

            SimpleButton btnAdd = new SimpleButton { Name = "btnAdd", Text = "Add", Dock = DockStyle.Left };
            btnAdd.Click += BtnAdd_Click;
            SimpleButton btnDelete = new SimpleButton { Name = "btnDelete", Text = "Delete", Dock = DockStyle.Left };
            btnDelete.Click += BtnDelete_Click;
            SimpleButton btnOk = new SimpleButton { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnDelete);
            buttons.Controls.Add(btnAdd);

            Text = title;
            ClientSize = new System.Drawing.Size(700, 400);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(gridChannels);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Adds a column that edits the row's property of that name.
        /// </summary>
        protected void AddColumn(DataGridViewColumn column, string property, string header)
        {
            column.DataPropertyName = property;
            column.Name = property;
            column.HeaderText = header;
            gridChannels.Columns.Add(column);
        }

        /// <summary>
        /// The rows as they stand in the dialog.
        /// </summary>
        protected BindingList<TRow> Rows
        {
            get { return _Rows; }
        }

        /// <summary>
        /// The row Add appends.
        /// </summary>
        protected abstract TRow CreateRow();

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            _Rows.Add(CreateRow());
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in gridChannels.SelectedRows.Cast<DataGridViewRow>().ToList())
            {
                _Rows.Remove((TRow)row.DataBoundItem);
            }
        }
    }
}
