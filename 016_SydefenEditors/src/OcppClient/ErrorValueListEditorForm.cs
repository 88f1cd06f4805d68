using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.OcppClient;

namespace Sydefen.Editors.OcppClient
{
    /// <summary>
    /// The OCPP client's error numbers: one row an OCPP error code (its name fixed) with the number
    /// the charger's error register gives for it. EditValue gives a copy, so the list is only taken on
    /// OK.
    /// </summary>
    public class ErrorValueListEditorForm : XtraForm
    {
        private readonly BindingList<ErrorValue> _Values = new BindingList<ErrorValue>();
        private readonly DataGridView gridValues;

        public ErrorValueListEditorForm()
        {
            gridValues = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, DataSource = _Values };
            gridValues.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", Name = "Name", HeaderText = "Error", ReadOnly = true });
            gridValues.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Value", Name = "Value", HeaderText = "Value" });
            SimpleButton btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            SimpleButton btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            Text = "Errors";
            ClientSize = new System.Drawing.Size(400, 350);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(gridValues);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public ErrorValueList EditValue
        {
            get
            {
                gridValues.EndEdit();
                ErrorValueList list = new ErrorValueList();
                foreach (ErrorValue v in _Values)
                {
                    list.Values.Add(new ErrorValue() { ID = v.ID, Name = v.Name, Value = v.Value });
                }
                return list;
            }
            set
            {
                _Values.Clear();
                if (value != null)
                {
                    foreach (ErrorValue v in ((ErrorValueList)value.Clone()).Values)
                    {
                        _Values.Add(v);
                    }
                }
            }
        }
    }
}
