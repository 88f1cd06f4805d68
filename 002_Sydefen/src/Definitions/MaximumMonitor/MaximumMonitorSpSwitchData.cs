using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.MaximumMonitor
{
    /// <summary>
    /// An output switched (or blocked) by the maximum monitor or by hand: its shared property and
    /// the value.
    /// </summary>
    [Serializable]
    public class MaximumMonitorSpSwitchData
    {
        public SharedPropertyID SPID { get; set; }

        public string SpName { get; set; }

        public object value { get; set; }
    }
}
