using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sydefen.ComponentUtils.Homematic.XmlApi.FunctionListResponse
{
    /// <summary>
    /// Answer of functionlist.cgi: the functions (trades) with the channels they hold.
    /// </summary>
    [XmlRoot(ElementName = "functionList")]
    public class FunctionList
    {
        [XmlElement(ElementName = "function")]
        public List<Function> Function { get; set; } = new List<Function>();
    }

    public class Function
    {
        [XmlElement(ElementName = "channel")]
        public List<Channel> Channel { get; set; } = new List<Channel>();

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
    }

    public class Channel
    {
        [XmlAttribute(AttributeName = "ise_id")]
        public string Ise_id { get; set; }
    }
}
