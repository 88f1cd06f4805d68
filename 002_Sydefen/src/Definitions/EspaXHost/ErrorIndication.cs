using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an IND.ERROR message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ErrorIndication : CommonRoot
    {
        [XmlElement("IND.ERROR")]
        public ErrorIndicationChild ErrorIndicationChild { get; set; }

        protected override CommonChild Message
        {
            get { return ErrorIndicationChild; }
        }
    }
}
