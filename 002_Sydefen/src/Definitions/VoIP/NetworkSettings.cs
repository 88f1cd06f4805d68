using System;
using System.Net;
using System.Xml.Serialization;

namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The network side of a door phone: local address, NAT detection, transport and SRTP.
    /// </summary>
    [Serializable]
    public class NetworkSettings
    {
        /// <summary>
        /// The XML serializer cannot write an IPAddress; LocalIPText carries it in XML.
        /// </summary>
        [XmlIgnore]
        public IPAddress LocalIP { get; set; }

        [XmlElement("LocalIP")]
        public string LocalIPText
        {
            get { return LocalIP?.ToString(); }
            set { LocalIP = string.IsNullOrEmpty(value) ? null : IPAddress.Parse(value); }
        }

        public bool AutoDetectNat { get; set; }

        public EibTransportType TransportType { get; set; }

        public EibSRTPMode SRTPMode { get; set; }
    }
}
