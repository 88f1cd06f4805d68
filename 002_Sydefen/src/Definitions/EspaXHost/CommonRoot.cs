using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// An ESPA-X datagram: the root element ESPA-X (protocol version and the time it was made) around
    /// one message, whose element name gives its kind (REQ. request, RSP. response, IND. indication,
    /// CMD. command, as the wrapper reads them). The message carries the invoke ID that pairs a
    /// response with its request and, but for the login, the session ID.
    /// The element names of the messages and their parameters are not stated by any file here; they
    /// are written from the ESPA-X protocol's naming (message kind and name, CP- connection and P-
    /// process parameters), and the namespace is the protocol's.
    /// </summary>
    public abstract class CommonRoot
    {
        public const string EspaXNamespace = "http://ns.espa-x.org/espa-x";

        [XmlAttribute("version")]
        public string Version { get; set; } = "1.00";

        /// <summary>
        /// When the datagram was made (for a received one without a time: when it was read).
        /// </summary>
        [XmlIgnore]
        public DateTime TimeStamp { get; set; } = DateTime.Now;

        [XmlAttribute("timestamp")]
        public string TimeStampText
        {
            get { return TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz", CultureInfo.InvariantCulture); }
            set
            {
                DateTime time;
                if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                {
                    TimeStamp = time;
                }
            }
        }

        /// <summary>
        /// The message of this datagram (the one child element).
        /// </summary>
        protected abstract CommonChild Message { get; }

        public void SetInvokeId(uint invokeId)
        {
            if (Message != null)
            {
                Message.InvokeId = invokeId.ToString();
            }
        }

        public void SetSessionId(string sessionId)
        {
            if (Message != null && !(Message is LoginRequestChild))
            {
                Message.SessionId = string.IsNullOrEmpty(sessionId) ? null : sessionId;
            }
        }
    }
}
