using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// The Row elements of a reply.
    /// </summary>
    public class RowsContainer
    {
        [XmlElement("Row")]
        public List<RowElement> RowElements { get; set; } = new List<RowElement>();
    }
}
