using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.SimplePieChart
{
    /// <summary>
    /// The segments of the pie chart, by name, in the order they are drawn.
    /// </summary>
    [Serializable]
    public class SimplePieChartChannelList : SharedPropertyCandidateDictionary<SimplePieChartChannel>
    {
    }
}
