using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an IND.P-EVENT message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessParticipantChangedEventIndication : CommonRoot
    {
        [XmlElement("IND.P-EVENT")]
        public ProcessParticipantChangedEventIndicationChild ProcessParticipantChangedEventIndicationChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessParticipantChangedEventIndicationChild; }
        }
    }
}
