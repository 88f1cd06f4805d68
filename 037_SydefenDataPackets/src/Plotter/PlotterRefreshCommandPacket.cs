/*
 * Defines a serializable plotter command with no payload, identified only by the ID given to its
 * constructor.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.Plotter
{
    [DataContractAttribute()]
    public class PlotterRefreshCommandPacket : SydefenCommandPacket
    {
        public PlotterRefreshCommandPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }
}
