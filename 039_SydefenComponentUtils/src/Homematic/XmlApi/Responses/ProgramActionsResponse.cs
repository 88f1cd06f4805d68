using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.ProgramActionsResponse
{
    /// <summary>
    /// Answer of programactions.cgi: the program's new active and visible state.
    /// </summary>
    [XmlRoot(ElementName = "result")]
    public class Result
    {
        [XmlElement(ElementName = "program")]
        public Actions Actions { get; set; }
    }

    public class Actions
    {
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }

        [XmlAttribute(AttributeName = "active")]
        public string Active { get; set; }

        [XmlAttribute(AttributeName = "visible")]
        public string Visible { get; set; }
    }
}
