using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.DLM;

namespace Sydefen.Editors.DLM
{
    /// <summary>
    /// Dialog of the load management's stations (EditorDescriptorStations): one row a station with
    /// its name, limits and priority; Add appends a station with the next free ID, Delete removes
    /// the selected rows. EditValue gives copies, so the list edited is only taken on OK.
    /// </summary>
    public class DLMStationsEditorForm : XtraForm
    {
        private readonly BindingList<DLMStation> _Stations = new BindingList<DLMStation>();
        private readonly DataGridView gridStations;
        private readonly SimpleButton btnAdd;
        private readonly SimpleButton btnDelete;
        private readonly SimpleButton btnOk;
        private readonly SimpleButton btnCancel;

        public DLMStationsEditorForm()
        {
            gridStations = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                DataSource = _Stations,
            };
            AddColumn(new DataGridViewTextBoxColumn(), "Name", "Name");
            AddColumn(new DataGridViewTextBoxColumn { ReadOnly = true }, "ID", "ID");
            AddColumn(new DataGridViewCheckBoxColumn(), "UseInProject", "Use in project");
            AddColumn(new DataGridViewTextBoxColumn(), "MinCurrent", "Min. current (A)");
            AddColumn(new DataGridViewTextBoxColumn(), "MaxCurrent", "Max. current (A)");
            AddColumn(new DataGridViewTextBoxColumn(), "Priority", "Priority (0-3)");
            AddColumn(new DataGridViewCheckBoxColumn(), "CurrentPriority", "Served first");
            AddColumn(new DataGridViewCheckBoxColumn(), "IgnoreDlmPacketMeassurements", "Phase currents only from data points");

            btnAdd = new SimpleButton { Text = "Add", Dock = DockStyle.Left };
            btnAdd.Click += BtnAdd_Click;
            btnDelete = new SimpleButton { Text = "Delete", Dock = DockStyle.Left };
            btnDelete.Click += BtnDelete_Click;
            btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnDelete);
            buttons.Controls.Add(btnAdd);

            Text = "DLM";
            ClientSize = new System.Drawing.Size(800, 400);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(gridStations);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void AddColumn(DataGridViewColumn column, string property, string header)
        {
            column.DataPropertyName = property;
            column.Name = property;
            column.HeaderText = header;
            gridStations.Columns.Add(column);
        }

        public DLMStationList EditValue
        {
            get
            {
                gridStations.EndEdit();
                DLMStationList list = new DLMStationList();
                foreach (DLMStation station in _Stations)
                {
                    list.Add(Copy(station));
                }
                return list;
            }
            set
            {
                _Stations.Clear();
                if (value != null)
                {
                    foreach (DLMStation station in value.Values)
                    {
                        _Stations.Add(Copy(station));
                    }
                }
            }
        }

        private static DLMStation Copy(DLMStation station)
        {
            DLMStation copy = new DLMStation();
            copy.CopyFrom(station);
            copy.SPID = station.SPID;
            return copy;
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            int id = _Stations.Count == 0 ? 1 : _Stations.Max(s => s.ID) + 1;
            string name = "Station " + id;
            while (_Stations.Any(s => s.Name == name))
            {
                name += "_";
            }
            _Stations.Add(new DLMStation { ID = id, Name = name });
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in gridStations.SelectedRows.Cast<DataGridViewRow>().ToList())
            {
                _Stations.Remove((DLMStation)row.DataBoundItem);
            }
        }
    }
}
