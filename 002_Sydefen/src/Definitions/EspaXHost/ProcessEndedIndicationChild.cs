using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// IND.P-ENDED: A process has ended: its reference, TAN, name, creation time, the call's group and number, the result and why it ended.
    /// </summary>
    public class ProcessEndedIndicationChild : CommonChild
    {
        [XmlElement("P-REF")]
        public string ProcessReference { get; set; }

        [XmlIgnore]
        public ulong? ProcessTan { get; set; }

        /// <summary>
        /// ProcessTan as the datagram holds it (left out when there is none).
        /// </summary>
        [XmlElement("P-TAN")]
        public string ProcessTanText
        {
            get { return ProcessTan.HasValue ? ProcessTan.Value.ToString() : null; }
            set { ulong v; ProcessTan = ulong.TryParse(value, out v) ? v : (ulong?)null; }
        }

        [XmlElement("P-NAME")]
        public string ProcessName { get; set; }

        [XmlElement("P-CREATED")]
        public string Created { get; set; }

        [XmlElement("P-GROUPID")]
        public string GroupId { get; set; }

        [XmlElement("P-PHONENO")]
        public string PhoneNumber { get; set; }

        [XmlElement("P-RESULT")]
        public string Result { get; set; }

        [XmlElement("P-ENDREASON")]
        public string EndReason { get; set; }

        [XmlElement("P-ENDINFO")]
        public string EndInfo { get; set; }
    }
}
