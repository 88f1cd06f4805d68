using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an REQ.P-START message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessStartRequest : CommonRoot
    {
        [XmlElement("REQ.P-START")]
        public ProcessStartRequestChild ProcessStartRequestChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessStartRequestChild; }
        }
    }
}
