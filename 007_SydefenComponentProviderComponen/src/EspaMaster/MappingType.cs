using System.Xml.Serialization;

namespace Sydefen.ComponentProvider.Components.EspaMaster
{
    /// <summary>
    /// How a received call finds its receiver channel: by the channel number as call address
    /// (Number), by the channel name as display text (Message), by group and sensor number in the
    /// last word of the display text (GGMMM: two digits group, three sensor; GGGMMM4), or by the
    /// text codings of the MemTrust and T800 systems. The master writes GGMMM as Ggmmm. (In the
    /// master's namespace, which the slave imports: the master also imports System.Data.)
    /// </summary>
    public enum MappingType
    {
        Number = 0,
        Message = 1,
        GGMMM = 2,
        GGGMMM4 = 3,
        MemTrustText = 4,
        T800_NSL1 = 5,
        [XmlIgnore] Ggmmm = GGMMM
    }
}
