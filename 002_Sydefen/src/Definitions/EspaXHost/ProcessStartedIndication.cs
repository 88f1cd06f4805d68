using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an IND.P-STARTED message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessStartedIndication : CommonRoot
    {
        [XmlElement("IND.P-STARTED")]
        public ProcessStartedIndicationChild ProcessStartedIndicationChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessStartedIndicationChild; }
        }
    }
}
