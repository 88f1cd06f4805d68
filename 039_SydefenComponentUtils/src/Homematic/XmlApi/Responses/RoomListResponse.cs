using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.RoomListResponse
{
    /// <summary>
    /// Answer of roomlist.cgi: the rooms with the channels they hold.
    /// </summary>
    [XmlRoot(ElementName = "roomList")]
    public class RoomList
    {
        [XmlElement(ElementName = "room")]
        public List<Room> Room { get; set; } = new List<Room>();
    }

    public class Room
    {
        [XmlElement(ElementName = "channel")]
        public List<Channel> Channel { get; set; } = new List<Channel>();

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
    }

    public class Channel
    {
        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }
    }
}
