using System;

namespace Sydefen.Definitions.MaximumMonitor
{
    /// <summary>
    /// The powers of the last calculation: momentary, cumulated over the period, trend at the
    /// period's end and still available in the period (kW).
    /// </summary>
    [Serializable]
    public class MaximumMonitorCalculationValues
    {
        public double Mom_Leistung { get; set; }

        public double Kum_Leistung { get; set; }

        public double Trend_Leistung { get; set; }

        public double dVerfPeriode { get; set; }
    }
}
