using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors
{
    /// <summary>
    /// What the OCPP client's error and state number dialogs share: one row an entry, its name fixed
    /// (in the column headed as given), with the number beside it; rows are neither added nor
    /// removed. The dialog gives its entries and takes them back as copies.
    /// </summary>
    public abstract class NamedValueListEditorForm<TValue> : XtraForm
    {
        private readonly BindingList<TValue> _Values = new BindingList<TValue>();
        private readonly DataGridView gridValues;

        protected NamedValueListEditorForm(string title, string nameHeader)
        {
            gridValues = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, DataSource = _Values };
            gridValues.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", Name = "Name", HeaderText = nameHeader, ReadOnly = true });
            gridValues.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Value", Name = "Value", HeaderText = "Value" });
            SimpleButton btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            SimpleButton btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            Text = title;
            ClientSize = new System.Drawing.Size(400, 350);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(gridValues);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The rows as edited (the entries themselves: the dialog copies them on the way out).
        /// </summary>
        protected List<TValue> Rows
        {
            get
            {
                gridValues.EndEdit();
                return new List<TValue>(_Values);
            }
        }

        /// <summary>
        /// Shows these entries (a copy the dialog may change); none where null.
        /// </summary>
        protected void SetRows(IEnumerable<TValue> values)
        {
            _Values.Clear();
            if (values != null)
            {
                foreach (TValue v in values)
                {
                    _Values.Add(v);
                }
            }
        }
    }
}
