using System.Linq;
using System.Windows.Forms;
using Sydefen.Definitions.OCPP;

namespace Sydefen.Editors.OCPP
{
    /// <summary>
    /// Dialog of the OCPP component's external backends: one row a backend (name, url,
    /// credentials, certificates and how its settings are taken). EditValue gives copies keyed by
    /// the backend's ID, so the list edited is only taken on OK; Add numbers a backend after the
    /// highest ID.
    /// </summary>
    public class ProxyConfigListEditorForm : ChannelGridEditorForm<OCPPProxyConfigList, OCPPProxyConfig>
    {
        public ProxyConfigListEditorForm() : base("OCPP backends")
        {
            gridChannels.Columns.Insert(0, new DataGridViewTextBoxColumn { DataPropertyName = "ID", Name = "ID", HeaderText = "ID" });
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "Url", "Url");
            AddColumn(new DataGridViewTextBoxColumn(), "User", "User");
            AddColumn(new DataGridViewTextBoxColumn(), "Password", "Password");
            AddColumn(new DataGridViewCheckBoxColumn(), "UseIdAsUser", "Station ID as user");
            AddColumn(new DataGridViewTextBoxColumn(), "BackendCertificateFile", "Backend certificate");
            AddColumn(new DataGridViewTextBoxColumn(), "ClientCertificateFile", "Client certificate");
            AddColumn(new DataGridViewCheckBoxColumn(), "BackendRequired", "Backend required");
            AddColumn(new DataGridViewTextBoxColumn(), "MeterUpdateInterval", "Meter interval (s)");
            AddColumn(new DataGridViewCheckBoxColumn(), "UseBackendDefinedHeartbeat", "Backend's heartbeat");
            ClientSize = new System.Drawing.Size(900, 400);
        }

        protected override OCPPProxyConfig Copy(OCPPProxyConfig backend)
        {
            return (OCPPProxyConfig)backend.Clone();
        }

        /// <summary>
        /// A backend under an ID already taken replaces the one before it.
        /// </summary>
        protected override void Put(OCPPProxyConfigList list, OCPPProxyConfig backend)
        {
            list[backend.ID.ToString()] = backend;
        }

        protected override OCPPProxyConfig CreateChannel()
        {
            return new OCPPProxyConfig { ID = Channels.Select(b => b.ID).DefaultIfEmpty(0).Max() + 1, Name = "Backend " + (Channels.Count + 1) };
        }
    }
}
