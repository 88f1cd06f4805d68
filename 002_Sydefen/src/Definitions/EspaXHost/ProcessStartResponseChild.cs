using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// RSP.P-START: The answer to a process start: the process's reference and TAN and the server's load.
    /// </summary>
    public class ProcessStartResponseChild : CommonResponseChild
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

        [XmlElement("S-LOAD")]
        public string Load { get; set; }
    }
}
