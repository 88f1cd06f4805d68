using System;

namespace Sydefen.Definitions.Chirp
{
    /// <summary>
    /// The ChirpStack network server the Chirp component talks to: its address, the port of its
    /// REST API (with or without TLS) and of its MQTT event system, the login (user and password,
    /// or an API key as the token), the request timeout in seconds, and the local port the HTTP
    /// integration listens on.
    /// </summary>
    [Serializable]
    public class Connection : ICloneable
    {
        public string Server { get; set; } = string.Empty;

        public int Port { get; set; } = 8080;

        public bool SSL { get; set; }

        public int PortMqtt { get; set; } = 1883;

        public int LocalPort { get; set; } = 8090;

        /// <summary>
        /// The address of this machine the network server sends the HTTP integration's events to
        /// (set in the editor; the listener takes every address).
        /// </summary>
        public string LocalIp { get; set; } = string.Empty;

        public string User { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// The token is an API key given by the user, not one got by logging in.
        /// </summary>
        public bool UseApiKey { get; set; }

        /// <summary>
        /// The bearer token of the API (the login's answer or the API key).
        /// </summary>
        public string Token { get; set; } = string.Empty;

        /// <summary>
        /// The editor's name of the token when the user gives an API key.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ApiKey
        {
            get { return Token; }
            set { Token = value; }
        }

        /// <summary>
        /// Seconds.
        /// </summary>
        public int Timeout { get; set; } = 10;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
