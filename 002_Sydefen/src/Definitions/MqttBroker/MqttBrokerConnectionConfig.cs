using System;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// The settings of the MQTT broker: its own client ID (under which it publishes), the
    /// unencrypted and the TLS endpoint (address to bind, port), the administrator's login, whether
    /// a connecting client must be known (by client ID or user) and whether the access rules are
    /// checked, sessions and retained messages, the pending messages a client may have and the
    /// communication timeout in seconds.
    /// </summary>
    [Serializable]
    public class MqttBrokerConnectionConfig
    {
        public string ClientId { get; set; } = "SydefenMqttBroker";

        public bool UnencryptedEndpointEnabled { get; set; } = true;

        public string UnencryptedEndpointIp { get; set; } = "0.0.0.0";

        public int UnencryptedEndpointPort { get; set; } = 1883;

        public bool EncryptedEndpointEnabled { get; set; }

        public string EncryptedEndpointIp { get; set; } = "0.0.0.0";

        public int EncryptedEndpointPort { get; set; } = 8883;

        public string AdminUser { get; set; } = string.Empty;

        public string AdminPassword { get; set; } = string.Empty;

        /// <summary>
        /// Only known clients and users may connect.
        /// </summary>
        public bool RestrictAuthenticationOnConnect { get; set; }

        /// <summary>
        /// The access rules decide who publishes and subscribes on a topic.
        /// </summary>
        public bool CheckAuthoriztation { get; set; }

        public bool AllowPersistantSessions { get; set; }

        /// <summary>
        /// Retained messages are kept in a file and survive a restart.
        /// </summary>
        public bool RetainMessageSupport { get; set; }

        public bool ClearRetainStorageOnStartup { get; set; }

        public int MaximumPendingMessagesPerClient { get; set; } = 250;

        /// <summary>
        /// Seconds.
        /// </summary>
        public int CommunicationTimeout { get; set; } = 15;
    }
}
