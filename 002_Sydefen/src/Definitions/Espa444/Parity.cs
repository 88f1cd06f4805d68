using System.Xml.Serialization;

namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// Parity of an ESPA 4.4.4 line, with the values of System.IO.Ports.Parity. The master names
    /// them _none, _odd, _even, the slave and the editor as words.
    /// </summary>
    public enum Parity
    {
        None = 0,
        Odd = 1,
        Even = 2,
        [XmlIgnore] _none = None,
        [XmlIgnore] _odd = Odd,
        [XmlIgnore] _even = Even
    }
}
