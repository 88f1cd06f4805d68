using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// IND.P-EVENT: A participant (subscriber) of a process changed: who (ID, number, the number called, its information), its status, the network it is connected to, the keys it pressed and the direction of the call.
    /// </summary>
    public class ProcessParticipantChangedEventIndicationChild : CommonChild
    {
        [XmlElement("P-REF")]
        public string ProcessReference { get; set; }

        [XmlIgnore]
        public ulong ProcessTan { get; set; }

        /// <summary>
        /// ProcessTan as the datagram holds it.
        /// </summary>
        [XmlElement("P-TAN")]
        public string ProcessTanText
        {
            get { return ProcessTan.ToString(); }
            set { ulong v; ProcessTan = ulong.TryParse(value, out v) ? v : 0; }
        }

        [XmlElement("SUB-ID")]
        public string SubscriberId { get; set; }

        [XmlElement("SUB-PHONENO")]
        public string AdministeredPhoneNumber { get; set; }

        [XmlElement("SUB-INFO")]
        public string AdministeredSubscriberInfo { get; set; }

        [XmlElement("SUB-CURRENTINFO")]
        public string CurrentSubscriberInfo { get; set; }

        [XmlElement("SUB-STATUS")]
        public string SubscriberStatus { get; set; }

        [XmlElement("SUB-KEYS")]
        public string SubscriberKeystrokeInfo { get; set; }

        [XmlElement("SUB-NETNAME")]
        public string ConnectedNetworkName { get; set; }

        [XmlElement("SUB-NETNO")]
        public string ConnectedNetworkNumber { get; set; }

        [XmlElement("SUB-DIRECTION")]
        public string CallDirection { get; set; }

        /// <summary>
        /// Whether the message answers a status request (true) or came unasked; null when the
        /// datagram does not say.
        /// </summary>
        [XmlIgnore]
        public bool? SentInResponseOfStatusRequest { get; set; }

        [XmlElement("P-SOLICITED")]
        public string SentInResponseOfStatusRequestText
        {
            get { return SentInResponseOfStatusRequest.HasValue ? (SentInResponseOfStatusRequest.Value ? "true" : "false") : null; }
            set { bool v; SentInResponseOfStatusRequest = bool.TryParse(value, out v) ? v : (bool?)null; }
        }
    }
}
