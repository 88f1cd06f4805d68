using System;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// IND.ERROR: An error the client reports (or the server): the server named, the code, its text and more information.
    /// </summary>
    public class ErrorIndicationChild : CommonChild
    {
        [XmlElement("CP-SERVER")]
        public string Server { get; set; }

        [XmlElement("CP-ERRCODE")]
        public ushort Code { get; set; }

        [XmlElement("CP-ERRREASON")]
        public string Reason { get; set; }

        [XmlElement("CP-ERRINFO")]
        public string Info { get; set; }
    }
}
