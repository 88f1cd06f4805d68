using System;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MqttCommon
{
    /// <summary>
    /// A further broker an MQTT client connects to besides its primary one (to take over as
    /// master when the primary fails): whether it is used, the broker's address and port, the
    /// transport and the login.
    /// </summary>
    [Serializable]
    public class MqttConnectionChannel : RuntimeValueChannelEntry
    {
        #region Properties
        public int ID { get; set; }

        public bool Enable { get; set; } = true;

        public string Server { get; set; } = string.Empty;

        public int Port { get; set; }

        public bool UseTls { get; set; }

        public bool UseWebsocket { get; set; }

        public bool AcceptAnyCerificate { get; set; }

        public string ServerCertificate { get; set; } = string.Empty;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;
        #endregion Properties

        #region Methods
        /// <summary>
        /// The settings of the connection, with the client ID and timeout of the primary one.
        /// </summary>
        public MqttClientConnectionConfig GetConnection(string clientId, int responseTimeout)
        {
            return new MqttClientConnectionConfig
            {
                Server = Server,
                Port = Port,
                UseTls = UseTls,
                UseWebsocket = UseWebsocket,
                AcceptAnyCerificate = AcceptAnyCerificate,
                ServerCertificate = ServerCertificate,
                ClientId = clientId,
                User = User,
                Password = Password,
                ResponseTimeout = responseTimeout,
                EnableClient = Enable
            };
        }
        #endregion Methods

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MqttConnectionChannel other = (MqttConnectionChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Enable = other.Enable;
            Server = other.Server;
            Port = other.Port;
            UseTls = other.UseTls;
            UseWebsocket = other.UseWebsocket;
            AcceptAnyCerificate = other.AcceptAnyCerificate;
            ServerCertificate = other.ServerCertificate;
            User = other.User;
            Password = other.Password;
        }

        /// <summary>
        /// A connection has data points of its own (enable, state, counts), not one of its name.
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[0];
        }
        #endregion ISharedPropertyCandidate
    }
}
