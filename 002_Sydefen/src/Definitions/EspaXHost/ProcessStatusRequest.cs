using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an REQ.P-STATUS message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessStatusRequest : CommonRoot
    {
        [XmlElement("REQ.P-STATUS")]
        public ProcessStatusRequestChild ProcessStatusRequestChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessStatusRequestChild; }
        }
    }
}
