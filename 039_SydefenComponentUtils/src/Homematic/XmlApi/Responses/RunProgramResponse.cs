using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.RunProgramResponse
{
    /// <summary>
    /// Answer of runprogram.cgi: the id of the program started.
    /// </summary>
    [XmlRoot(ElementName = "result")]
    public class Result
    {
        [XmlElement(ElementName = "started")]
        public Started Started { get; set; }
    }

    public class Started
    {
        [XmlAttribute(AttributeName = "program_id")]
        public string Program_id { get; set; }
    }
}
