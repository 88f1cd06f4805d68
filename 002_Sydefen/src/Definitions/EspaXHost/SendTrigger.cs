using System.ComponentModel;
using System.Xml.Serialization;

namespace Sydefen.Definitions.EspaXHost
{
    /// <summary>
    /// Which value on a channel's trigger input starts its call: any, true or false.
    /// </summary>
    public enum SendTrigger
    {
        Any,
        On,
        Off,

        // other names of the same values (the component's); left out of XML
        [XmlIgnore] Alway = Any,
        [XmlIgnore] IfTrue = On,
        [XmlIgnore] IfFalse = Off,
    }
}
