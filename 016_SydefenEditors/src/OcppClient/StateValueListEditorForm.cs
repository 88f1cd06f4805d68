using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.OcppClient;

namespace Sydefen.Editors.OcppClient
{
    /// <summary>
    /// The OCPP client's state numbers: one row an OCPP state (its name fixed) with the number the
    /// charger's state register gives for it. EditValue gives a copy, so the list is only taken on
    /// OK.
    /// </summary>
    public class StateValueListEditorForm : XtraForm
    {
        private readonly BindingList<StateValue> _Values = new BindingList<StateValue>();
        private readonly DataGridView gridValues;

        public StateValueListEditorForm()
        {
            gridValues = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, DataSource = _Values };
            gridValues.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", Name = "Name", HeaderText = "State", ReadOnly = true });
            gridValues.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Value", Name = "Value", HeaderText = "Value" });
            SimpleButton btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            SimpleButton btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            Text = "States";
            ClientSize = new System.Drawing.Size(400, 350);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(gridValues);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public StateValueList EditValue
        {
            get
            {
                gridValues.EndEdit();
                StateValueList list = new StateValueList();
                foreach (StateValue v in _Values)
                {
                    list.Values.Add(new StateValue() { ID = v.ID, Name = v.Name, Value = v.Value });
                }
                return list;
            }
            set
            {
                _Values.Clear();
                if (value != null)
                {
                    foreach (StateValue v in ((StateValueList)value.Clone()).Values)
                    {
                        _Values.Add(v);
                    }
                }
            }
        }
    }
}
