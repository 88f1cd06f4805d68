using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// REQ.P-STOP: Stops a process given by its reference or TAN; the mask says what to stop.
    /// </summary>
    public class ProcessStopRequestChild : CommonChild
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
