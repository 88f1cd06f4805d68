using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// The answer part of a response: its code (200 for success, Codes), the reason and further
    /// information.
    /// </summary>
    public abstract class CommonResponseChild : CommonChild
    {
        [XmlElement("CP-RESPCODE")]
        public ushort Code { get; set; }

        [XmlElement("CP-RESPREASON")]
        public string Reason { get; set; }

        [XmlElement("CP-RESPINFO")]
        public string Info { get; set; }
    }
}
