using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an IND.S-STATE message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class SystemStateIndication : CommonRoot
    {
        [XmlElement("IND.S-STATE")]
        public SystemStateIndicationChild SystemStateIndicationChild { get; set; }

        protected override CommonChild Message
        {
            get { return SystemStateIndicationChild; }
        }
    }
}
