namespace Sydefen.Definitions.Gnuplot
{
    /// <summary>
    /// One point of a plotter channel: its time and value.
    /// </summary>
    public class Data
    {
        public Data(System.DateTime timestamp, float value)
        {
            Timestamp = timestamp;
            Value = value;
        }

        public System.DateTime Timestamp { get; set; }

        public float Value { get; set; }
    }
}
