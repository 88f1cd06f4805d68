using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.StateListResponse
{
    /// <summary>
    /// Answer of statelist.cgi: per device its reachability and per channel its datapoints with
    /// their current values.
    /// </summary>
    [XmlRoot(ElementName = "stateList")]
    public class StateList
    {
        [XmlElement(ElementName = "device")]
        public List<Device> Device { get; set; } = new List<Device>();
    }

    public class Device
    {
        [XmlElement(ElementName = "channel")]
        public List<Channel> Channel { get; set; } = new List<Channel>();

        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }

        [XmlAttribute(AttributeName = "unreach")]
        public string Unreach { get; set; }
    }

    public class Channel
    {
        [XmlElement(ElementName = "datapoint")]
        public List<Datapoint> Datapoint { get; set; } = new List<Datapoint>();

        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }
    }

    public class Datapoint
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "type")]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }

        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }

        [XmlAttribute(AttributeName = "valuetype")]
        public string Valuetype { get; set; }

        [XmlAttribute(AttributeName = "valueunit")]
        public string Valueunit { get; set; }

        [XmlAttribute(AttributeName = "timestamp")]
        public string Timestamp { get; set; }

        [XmlAttribute(AttributeName = "operations")]
        public string Operations { get; set; }
    }
}
