using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.DatapointStateStateResponse
{
    /// <summary>
    /// Answer of state.cgi for one datapoint: the state element holding the datapoint's value.
    /// </summary>
    [XmlRoot(ElementName = "state")]
    public class Datapoint
    {
        [XmlElement(ElementName = "datapoint")]
        public DatapointValue Entry { get; set; }

        [XmlIgnore]
        public string Value
        {
            get { return Entry == null ? null : Entry.Value; }
        }
    }

    public class DatapointValue
    {
        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }

        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
    }
}
