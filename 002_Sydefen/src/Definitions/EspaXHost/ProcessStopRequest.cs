using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an REQ.P-STOP message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessStopRequest : CommonRoot
    {
        [XmlElement("REQ.P-STOP")]
        public ProcessStopRequestChild ProcessStopRequestChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessStopRequestChild; }
        }
    }
}
