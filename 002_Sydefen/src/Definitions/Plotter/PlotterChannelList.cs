using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Plotter
{
    /// <summary>
    /// The curves of a plotter by their ChannelID.
    /// </summary>
    [Serializable]
    public class PlotterChannelList : Dictionary<Guid, PlotterChannel>
    {
        /// <summary>
        /// The curves themselves.
        /// </summary>
        public ICollection<PlotterChannel> GetPlotterChannelCollection()
        {
            return Values;
        }
    }
}
