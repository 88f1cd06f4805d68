/*
 * Defines a serializable plotter command that carries a theme given only as an int, buildable with
 * or without an ID.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class SetChartThemeCommandPacket : SydefenCommandPacket
    {
        [DataMemberAttribute()]
        public int ThemeNumber { get; set; }

        public SetChartThemeCommandPacket() { }

        public SetChartThemeCommandPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }
}
