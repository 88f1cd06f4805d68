using System.Xml.Serialization;

namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// The answer to the query of the same Id, with its rows.
    /// </summary>
    public class ResponseElement
    {
        [XmlAttribute]
        public int Id { get; set; }

        public QueryResponseElement QueryResponse { get; set; }
    }
}
