using System;

namespace Sydefen.ComponentUtils.Clage
{
    /// <summary>
    /// The consumption logs of the heaters: the totals (total) or the last usage, with the answer's text.
    /// </summary>
    public class ConsumptionEventArgs : EventArgs
    {
        public LogsResponse.LogsResponse log;
        public bool total;
        public string response;
    }
}
