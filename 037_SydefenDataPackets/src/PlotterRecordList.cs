/*
 * A plain list of plotter record packets that carries no serialization attributes.
 */
using System.Collections.Generic;

namespace Sydefen.DataPackets
{
    public class PlotterRecordList : List<PlotterRecordPacket>
    {
    }
}
