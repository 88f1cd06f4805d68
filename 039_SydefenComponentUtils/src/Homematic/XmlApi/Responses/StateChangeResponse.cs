using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.StateChangeResponse
{
    /// <summary>
    /// Answer of statechange.cgi: the datapoint changed and its new value.
    /// </summary>
    [XmlRoot(ElementName = "result")]
    public class StateChangeResponse
    {
        [XmlElement(ElementName = "changed")]
        public Changed Changed { get; set; }
    }

    public class Changed
    {
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }

        [XmlAttribute(AttributeName = "new_value")]
        public string New_value { get; set; }
    }
}
