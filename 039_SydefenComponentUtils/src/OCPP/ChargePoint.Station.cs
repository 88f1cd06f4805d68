using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Definitions.OCPP;

namespace Sydefen.ComponentUtils.OCPP
{
    /// <summary>
    /// What the component asks of a connected station itself: its serial number, a key of its
    /// configuration, its local authorization list and the start of a connector's transaction. The
    /// requests go through the local controller the station is connected to.
    /// </summary>
    public partial class ChargePoint
    {
        /// <summary>
        /// The local controller that holds this station's connection.
        /// </summary>
        public OCPPLocalControllerWrapper Controller;

        /// <summary>
        /// The serial number the station gave in its last boot notification; "" when none came.
        /// </summary>
        public string GetSerial()
        {
            try
            {
                string frame = channel?.BootNotification;
                if (string.IsNullOrEmpty(frame))
                    return "";
                // A call frame is [2, "id", "BootNotification", { payload }].
                JArray call = JArray.Parse(frame);
                return (string)call.Last?["chargePointSerialNumber"] ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Reads one key of the station's configuration (GetConfiguration); null when the station
        /// does not answer or does not know the key.
        /// </summary>
        public ConfigurationKeyValue GetConfiguration(string key)
        {
            GetConfigurationResponse response;
            string info;
            if (Controller == null || !Controller.GetConfiguration(this, new List<string> { key }, out response, out info) || response?.ConfigurationKey == null)
                return null;
            ConfigurationKey found = response.ConfigurationKey.FirstOrDefault(k => string.Equals(k.Key, key, StringComparison.OrdinalIgnoreCase));
            return found == null ? null : new ConfigurationKeyValue { Key = found.Key, Value = found.Value ?? "", ReadOnly = found.Readonly };
        }

        /// <summary>
        /// The station's local authorization list. OCPP 1.6 has no message that reads the list
        /// back from a station, so it is the list this controller last sent to it (all accepted);
        /// neither argument changes that (there is nothing to refresh or wait for).
        /// </summary>
        public Task<AuthorizationListEntry[]> GetLocalAuthorizationList(bool refresh, int waitSeconds)
        {
            List<string> ids = channel?.LocalIds;
            AuthorizationListEntry[] entries = ids == null ? null : ids
                .Where(id => !string.IsNullOrEmpty(id))
                .Select(id => new AuthorizationListEntry { idTag = id, idTagInfo = new AuthorizationListEntry.IdTagInfoEntry { status = AuthorizationStatus.Accepted } })
                .ToArray();
            return Task.FromResult(entries);
        }

        /// <summary>
        /// Asks the station to start the connector's transaction for its waiting id tag
        /// (RemoteStartTransaction); true when the station accepted.
        /// </summary>
        public bool StartTransaction(OCPPChannel.ConnectorState connector)
        {
            if (Controller == null || connector == null || string.IsNullOrEmpty(connector.CurrentIdTag))
                return false;
            RemoteStartTransactionResponse response;
            string info;
            bool accepted = Controller.RemoteStartTransaction(this, connector.ConnectorId, connector.CurrentIdTag, null, out response, out info)
                && (response == null || response.Status == RemoteStartTransactionResponseStatus.Accepted);
            connector.TransactionStarted = accepted;
            return accepted;
        }
    }
}
