using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an IND.P-STATUS message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessStatusIndication : CommonRoot
    {
        [XmlElement("IND.P-STATUS")]
        public ProcessStatusIndicationChild ProcessStatusIndicationChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessStatusIndicationChild; }
        }
    }
}
