using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an CMD.SHUTDOWN message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ShutdownCommand : CommonRoot
    {
        [XmlElement("CMD.SHUTDOWN")]
        public ShutdownCommandChild ShutdownCommandChild { get; set; }

        protected override CommonChild Message
        {
            get { return ShutdownCommandChild; }
        }
    }
}
