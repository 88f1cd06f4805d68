using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.OCPP;

namespace Sydefen.Editors.OCPP
{
    /// <summary>
    /// Dialog of the OCPP component's external backends: one row a backend (name, url,
    /// credentials, certificates and how its settings are taken). EditValue gives copies keyed by
    /// the backend's ID, so the list edited is only taken on OK; Add numbers a backend after the
    /// highest ID.
    /// </summary>
    public class ProxyConfigListEditorForm : XtraForm
    {
        private readonly BindingList<OCPPProxyConfig> _Backends = new BindingList<OCPPProxyConfig>();
        private readonly DataGridView gridBackends;

        public ProxyConfigListEditorForm()
        {
            gridBackends = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, DataSource = _Backends };
            AddColumn(new DataGridViewTextBoxColumn(), "ID", "ID");
            AddColumn(new DataGridViewTextBoxColumn(), "Name", "Name");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "Url", "Url");
            AddColumn(new DataGridViewTextBoxColumn(), "User", "User");
            AddColumn(new DataGridViewTextBoxColumn(), "Password", "Password");
            AddColumn(new DataGridViewCheckBoxColumn(), "UseIdAsUser", "Station ID as user");
            AddColumn(new DataGridViewTextBoxColumn(), "BackendCertificateFile", "Backend certificate");
            AddColumn(new DataGridViewTextBoxColumn(), "ClientCertificateFile", "Client certificate");
            AddColumn(new DataGridViewCheckBoxColumn(), "BackendRequired", "Backend required");
            AddColumn(new DataGridViewTextBoxColumn(), "MeterUpdateInterval", "Meter interval (s)");
            AddColumn(new DataGridViewCheckBoxColumn(), "UseBackendDefinedHeartbeat", "Backend's heartbeat");

            SimpleButton btnAdd = new SimpleButton { Text = "Add", Dock = DockStyle.Left };
            btnAdd.Click += (s, e) => _Backends.Add(new OCPPProxyConfig { ID = _Backends.Select(b => b.ID).DefaultIfEmpty(0).Max() + 1, Name = "Backend " + (_Backends.Count + 1) });
            SimpleButton btnDelete = new SimpleButton { Text = "Delete", Dock = DockStyle.Left };
            btnDelete.Click += (s, e) =>
            {
                foreach (DataGridViewRow row in gridBackends.SelectedRows.Cast<DataGridViewRow>().ToList())
                {
                    _Backends.Remove((OCPPProxyConfig)row.DataBoundItem);
                }
            };
            SimpleButton btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            SimpleButton btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnDelete);
            buttons.Controls.Add(btnAdd);

            Text = "OCPP backends";
            ClientSize = new System.Drawing.Size(900, 400);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(gridBackends);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void AddColumn(DataGridViewColumn column, string property, string header)
        {
            column.DataPropertyName = property;
            column.Name = property;
            column.HeaderText = header;
            gridBackends.Columns.Add(column);
        }

        public OCPPProxyConfigList EditValue
        {
            get
            {
                gridBackends.EndEdit();
                OCPPProxyConfigList list = new OCPPProxyConfigList();
                foreach (OCPPProxyConfig backend in _Backends)
                {
                    list[backend.ID.ToString()] = (OCPPProxyConfig)backend.Clone();
                }
                return list;
            }
            set
            {
                _Backends.Clear();
                if (value != null)
                {
                    foreach (OCPPProxyConfig backend in value.Values)
                    {
                        _Backends.Add((OCPPProxyConfig)backend.Clone());
                    }
                }
            }
        }
    }
}
