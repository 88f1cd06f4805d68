using System;

namespace Sydefen.Definitions.Gnuplot
{
    /// <summary>
    /// One value of a plotted channel at a time, as kept in the plotter's value table.
    /// </summary>
    [Serializable]
    public class GnuplotDBRecord
    {
        public GnuplotDBRecord()
        {
        }

        public GnuplotDBRecord(long ChannelId, DateTime Timestamp, double Value)
        {
            this.ChannelId = ChannelId;
            this.Timestamp = Timestamp;
            this.Value = Value;
        }

        public long ChannelId { get; set; }

        public DateTime? Timestamp { get; set; }

        public double Value { get; set; }
    }
}
