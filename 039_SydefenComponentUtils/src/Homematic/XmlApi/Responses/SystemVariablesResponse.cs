using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.SystemVariablesResponse
{
    /// <summary>
    /// Answer of sysvarlist.cgi: the system variables with their values.
    /// </summary>
    [XmlRoot(ElementName = "systemVariables")]
    public class SystemVariables
    {
        [XmlElement(ElementName = "systemVariable")]
        public List<SystemVariable> SystemVariable { get; set; }
    }

    public class SystemVariable
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }

        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }

        [XmlAttribute(AttributeName = "unit")]
        public string Unit { get; set; }

        [XmlAttribute(AttributeName = "type")]
        public string Type { get; set; }
    }
}
