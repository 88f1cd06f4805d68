using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// REQ.P-STATUS: Asks for the status of the processes (one by its reference or TAN, else all); the server answers with status indications.
    /// </summary>
    public class ProcessStatusRequestChild : CommonChild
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

        [XmlElement("P-MASK")]
        public string ProcessMask { get; set; }
    }
}
