using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.DeviceListResponse
{
    /// <summary>
    /// Answer of devicelist.cgi: the devices of the central unit with their channels.
    /// </summary>
    [XmlRoot(ElementName = "deviceList")]
    public class DeviceList
    {
        [XmlElement(ElementName = "device")]
        public List<Device> Device { get; set; }
    }

    public class Device
    {
        [XmlElement(ElementName = "channel")]
        public List<Channel> Channel { get; set; } = new List<Channel>();

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "address")]
        public string Address { get; set; }

        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }

        [XmlAttribute(AttributeName = "interface")]
        public string Interface { get; set; }

        [XmlAttribute(AttributeName = "device_type")]
        public string Device_type { get; set; }
    }

    public class Channel
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "type")]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "address")]
        public string Address { get; set; }

        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }

        [XmlAttribute(AttributeName = "direction")]
        public string Direction { get; set; }

        [XmlAttribute(AttributeName = "index")]
        public string Index { get; set; }

        [XmlAttribute(AttributeName = "visible")]
        public string Visible { get; set; }

        [XmlAttribute(AttributeName = "operate")]
        public string Operate { get; set; }
    }
}
