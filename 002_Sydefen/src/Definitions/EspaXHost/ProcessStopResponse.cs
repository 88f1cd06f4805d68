using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an RSP.P-STOP message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessStopResponse : CommonRoot
    {
        [XmlElement("RSP.P-STOP")]
        public ProcessStopResponseChild ProcessStopResponseChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessStopResponseChild; }
        }
    }
}
