using System;

namespace Sydefen.Definitions.MqttClient
{
    /// <summary>
    /// The broker an MQTT client connects to: address and port (0 for the protocol's default),
    /// TLS or WebSocket transport, the server certificate to trust (a file) or any, the client ID,
    /// the login and the response timeout in seconds.
    /// </summary>
    [Serializable]
    public class MqttClientConnectionConfig : ICloneable
    {
        public string Server { get; set; } = string.Empty;

        public int Port { get; set; }

        public bool UseTls { get; set; }

        public bool UseWebsocket { get; set; }

        public bool AcceptAnyCerificate { get; set; }

        /// <summary>
        /// Path of the certificate file of the server, empty for the system's trust.
        /// </summary>
        public string ServerCertificate { get; set; } = string.Empty;

        public string ClientId { get; set; } = string.Empty;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// Seconds to wait for the broker's answers.
        /// </summary>
        public int ResponseTimeout { get; set; } = 10;

        /// <summary>
        /// The connection is used (the MQTT broker's bridge to another broker is optional).
        /// </summary>
        public bool EnableClient { get; set; }

        /// <summary>
        /// A new client ID for the broker (32 hex digits of a fresh GUID).
        /// </summary>
        public static string GenerateUid()
        {
            return Guid.NewGuid().ToString("N");
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
