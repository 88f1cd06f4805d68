using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.ProgramListResponse
{
    /// <summary>
    /// Answer of programlist.cgi: the programs of the central unit.
    /// </summary>
    [XmlRoot(ElementName = "programList")]
    public class ProgramList
    {
        [XmlElement(ElementName = "program")]
        public List<Program> Program { get; set; }
    }

    public class Program
    {
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }

        [XmlAttribute(AttributeName = "active")]
        public string Active { get; set; }

        [XmlAttribute(AttributeName = "timestamp")]
        public string Timestamp { get; set; }

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "description")]
        public string Description { get; set; }

        [XmlAttribute(AttributeName = "visible")]
        public string Visible { get; set; }

        [XmlAttribute(AttributeName = "operate")]
        public string Operate { get; set; }
    }
}
