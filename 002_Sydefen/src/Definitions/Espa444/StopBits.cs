using System.Xml.Serialization;

namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// Stop bits of an ESPA 4.4.4 line, with the values of System.IO.Ports.StopBits. The master
    /// names them _none, _1, _1_5, _2, the slave and the editor as words.
    /// </summary>
    public enum StopBits
    {
        None = 0,
        One = 1,
        Two = 2,
        OnePointFive = 3,
        [XmlIgnore] _none = None,
        [XmlIgnore] _1 = One,
        [XmlIgnore] _2 = Two,
        [XmlIgnore] _1_5 = OnePointFive
    }
}
