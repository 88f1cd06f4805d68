using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an RSP.P-STATUS message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessStatusResponse : CommonRoot
    {
        [XmlElement("RSP.P-STATUS")]
        public ProcessStatusResponseChild ProcessStatusResponseChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessStatusResponseChild; }
        }
    }
}
