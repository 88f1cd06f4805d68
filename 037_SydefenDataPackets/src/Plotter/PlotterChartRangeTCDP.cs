/*
 * Defines a serializable plotter data packet with two range strings. Both start empty rather than
 * null, and the ID goes to the base constructor.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class PlotterChartRangeTCDP : SydefenDataPacket
    {
        [DataMemberAttribute()]
        public string VisibleRange { get; set; } = string.Empty;

        [DataMemberAttribute()]
        public string DataRange { get; set; } = string.Empty;

        public PlotterChartRangeTCDP(PPCID ID) : base(ID) { }
    }
}
