using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// IND.P-STATUS: The status of a process, unasked or in answer of a status request: its reference, TAN, name, creation time, state, result, the call's group, number and call-back number.
    /// </summary>
    public class ProcessStatusIndicationChild : CommonChild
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

        [XmlElement("P-NAME")]
        public string ProcessName { get; set; }

        [XmlElement("P-CREATED")]
        public string Created { get; set; }

        [XmlElement("P-STATE")]
        public string ProcessState { get; set; }

        [XmlElement("P-RESULT")]
        public string Result { get; set; }

        [XmlElement("P-GROUPID")]
        public string GroupId { get; set; }

        [XmlElement("P-PHONENO")]
        public string PhoneNumber { get; set; }

        [XmlElement("P-CBNO")]
        public string CallbackNumber { get; set; }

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
