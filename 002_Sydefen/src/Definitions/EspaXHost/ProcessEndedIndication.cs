using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an IND.P-ENDED message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessEndedIndication : CommonRoot
    {
        [XmlElement("IND.P-ENDED")]
        public ProcessEndedIndicationChild ProcessEndedIndicationChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessEndedIndicationChild; }
        }
    }
}
