using System;
using System.Collections.Generic;

namespace Sydefen.DataPackets.Plotter
{
    /// <summary>
    /// The points of a chart's curves, one entry a curve (a plotter's live or archive data).
    /// </summary>
    [Serializable]
    public class ChartDataList : List<PlotterChannelPoints>
    {
    }
}
