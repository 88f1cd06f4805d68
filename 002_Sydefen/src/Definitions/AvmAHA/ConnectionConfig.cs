using System;

namespace Sydefen.Definitions.AvmAHA
{
    /// <summary>
    /// How the home automation interface of the router is reached: its host name or address,
    /// the login, the session the login gave, the timeout of a request and the polling interval.
    /// </summary>
    [Serializable]
    public class ConnectionConfig
    {
        public string Server { get; set; } = "fritz.box";

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// The session ID of the last login; empty while not logged in.
        /// </summary>
        public string SessionId { get; set; } = string.Empty;

        /// <summary>
        /// Timeout of a request in milliseconds.
        /// </summary>
        public int Timeout { get; set; } = 5000;

        /// <summary>
        /// Time between two polls of the devices in seconds.
        /// </summary>
        public int UpdateInerval { get; set; } = 10;
    }
}
