using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The datagram of an IND.P-SYNCED message.
    /// </summary>
    [XmlRoot("ESPA-X", Namespace = EspaXNamespace)]
    public class ProcessSyncedIndication : CommonRoot
    {
        [XmlElement("IND.P-SYNCED")]
        public ProcessSyncedIndicationChild ProcessSyncedIndicationChild { get; set; }

        protected override CommonChild Message
        {
            get { return ProcessSyncedIndicationChild; }
        }
    }
}
