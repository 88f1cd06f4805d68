using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// The Field elements of a row.
    /// </summary>
    public class FieldsContainer
    {
        [XmlElement("Field")]
        public List<Field> FieldElements { get; set; } = new List<Field>();
    }
}
