using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.CodeLock;

namespace Sydefen.Editors.CodeLock
{
    /// <summary>
    /// Dialog of the code lock's outputs: name, code and auto-lock delay (seconds) of each; Add appends an
    /// output, Delete removes the selected ones. EditValue gives copies, so the list is only taken on OK.
    /// </summary>
    public class CodeLockOutputEntryListEditorForm : XtraForm
    {
        private readonly BindingList<CodeLockOutput> _Outputs = new BindingList<CodeLockOutput>();
        private readonly DataGridView gridOutputs;

        public CodeLockOutputEntryListEditorForm()
        {
            gridOutputs = new DataGridView { Name = "gridOutputs", Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, DataSource = _Outputs };
            foreach (string[] column in new[] { new[] { "Name", "Name" }, new[] { "Code", "Code" }, new[] { "AutoLockDelay", "Auto-lock delay (s)" } })
            {
                gridOutputs.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = column[0], Name = column[0], HeaderText = column[1], AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            }

            SimpleButton btnAdd = new SimpleButton { Name = "btnAdd", Text = "Add", Dock = DockStyle.Left };
            btnAdd.Click += (s, e) => _Outputs.Add(new CodeLockOutput { Name = "Output " + (_Outputs.Count + 1) });
            SimpleButton btnDelete = new SimpleButton { Name = "btnDelete", Text = "Delete", Dock = DockStyle.Left };
            btnDelete.Click += (s, e) =>
            {
                foreach (DataGridViewRow row in new System.Collections.ArrayList(gridOutputs.SelectedRows))
                    _Outputs.Remove((CodeLockOutput)row.DataBoundItem);
            };
            SimpleButton btnOk = new SimpleButton { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { btnOk, btnCancel, btnDelete, btnAdd });

            Text = "Code lock outputs";
            ClientSize = new System.Drawing.Size(500, 300);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(gridOutputs);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public CodeLockOutputList EditValue
        {
            get
            {
                gridOutputs.EndEdit();
                CodeLockOutputList list = new CodeLockOutputList();
                foreach (CodeLockOutput output in _Outputs)
                    list.Add(Copy(output));
                return list;
            }
            set
            {
                _Outputs.Clear();
                if (value != null)
                    foreach (CodeLockOutput output in value)
                        _Outputs.Add(Copy(output));
            }
        }

        private static CodeLockOutput Copy(CodeLockOutput o)
        {
            return new CodeLockOutput { Name = o.Name, Code = o.Code, LockedValue = o.LockedValue, UnlockedValue = o.UnlockedValue, AutoLockDelay = o.AutoLockDelay };
        }
    }
}
