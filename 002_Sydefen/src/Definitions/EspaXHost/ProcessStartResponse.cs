using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an RSP.P-START message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessStartResponse : CommonRoot
    {
        [XmlElement("RSP.P-START")]
        public ProcessStartResponseChild ProcessStartResponseChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessStartResponseChild; }
        }
    }
}
