using System;

namespace Sydefen.Definitions.QRCode
{
    /// <summary>
    /// The server account a QR code hands to a client app: the server's name, address, REST and
    /// WebSocket ports with their TLS use, the refresh interval, the user, the portal access and
    /// until when the code is valid.
    /// </summary>
    [Serializable]
    public class QRServerAccountSetting : ICloneable
    {
        public string ServerName { get; set; } = string.Empty;

        public string ServerUrl { get; set; } = string.Empty;

        public int ServerRestPort { get; set; } = 8003;

        public bool ServerRestPortTls { get; set; }

        public int ServerWebsocketPort { get; set; } = 8004;

        public bool ClientUseTls { get; set; } = true;

        /// <summary>
        /// Seconds between two updates of the client.
        /// </summary>
        public int Interval { get; set; }

        public string ServerUser { get; set; } = string.Empty;

        public string ServerPassword { get; set; } = string.Empty;

        public UseSydefenPortal UsePortal { get; set; } = UseSydefenPortal.auto;

        public string PortalUserName { get; set; } = string.Empty;

        public string PortalUserPassword { get; set; } = string.Empty;

        /// <summary>
        /// Until when the code is valid (empty: no end).
        /// </summary>
        public string ExpirationTime { get; set; } = string.Empty;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
