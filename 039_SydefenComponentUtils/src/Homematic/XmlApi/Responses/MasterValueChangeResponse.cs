using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.MasterValueChangeResponse
{
    /// <summary>
    /// Answer of mastervaluechange.cgi (its root renamed to mastervalues by the caller): the
    /// device with the master value as it is now set.
    /// </summary>
    [XmlRoot(ElementName = "mastervalues")]
    public class Mastervalues
    {
        [XmlElement(ElementName = "device")]
        public Device Device { get; set; }
    }

    public class Device
    {
        [XmlElement(ElementName = "mastervalue")]
        public Mastervalue Mastervalue { get; set; }

        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }
    }

    public class Mastervalue
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
    }
}
