using System.Xml.Serialization;

namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// The reply of the room info interface to a query.
    /// </summary>
    [XmlRoot("GetResponse")]
    public class GetResponseObject
    {
        public ResponseElement Response { get; set; }
    }
}
