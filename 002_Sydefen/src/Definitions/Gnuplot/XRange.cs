using System;

namespace Sydefen.Definitions.Gnuplot
{
    /// <summary>
    /// The plotter's time range, in minutes: how far back it plots, how long its values are kept
    /// (or all of them), how far ahead it plots, and whether it plots the current day instead.
    /// </summary>
    [Serializable]
    public class XRange
    {
        public bool XRange_Dayplot { get; set; }

        public bool XRange_StoreAll { get; set; }

        public int XRange_Store { get; set; } = 1440;

        public int XRange_Plot { get; set; } = 60;

        public int XRange_Forecast { get; set; }
    }
}
