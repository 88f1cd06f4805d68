using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.MasterValueListResponse
{
    /// <summary>
    /// Answer of mastervalue.cgi (its root renamed to mastervalues by the caller): per device its
    /// master (configuration) values.
    /// </summary>
    [XmlRoot(ElementName = "mastervalues")]
    public class MasterValues
    {
        [XmlElement(ElementName = "device")]
        public List<Device> Device { get; set; }
    }

    public class Device
    {
        [XmlElement(ElementName = "mastervalue")]
        public List<MasterValue> Mastervalue { get; set; } = new List<MasterValue>();

        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }
    }

    public class MasterValue
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
    }
}
