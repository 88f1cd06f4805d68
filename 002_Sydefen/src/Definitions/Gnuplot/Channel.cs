using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Sydefen.Definitions.GnuplotCommon;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Gnuplot
{
    /// <summary>
    /// A channel of the plotter: how it is drawn (colour, line, plot type, axis, digital steps), how
    /// its received values are scaled and sampled, or the formula it draws, and the points it holds.
    /// New points wait in the unprocessed list until ProcessData sorts them into Data (dropping those
    /// older than the kept range); received ones also wait in the unsaved list until the plotter
    /// writes them to its database. A sampled channel gathers the values of each sampling interval
    /// and keeps one point (or the minimum and maximum) of them.
    /// </summary>
    [Serializable]
    public class Channel : ISharedPropertyCandidate
    {
        private readonly object _Lock = new object();
        [NonSerialized]
        private List<Data> _Data = new List<Data>();
        [NonSerialized]
        private List<Data> _UnprocessedData = new List<Data>();
        [NonSerialized]
        private SortedDictionary<DateTime, float> _UnsavedData = new SortedDictionary<DateTime, float>();
        [NonSerialized]
        private List<Data> _SampleData = new List<Data>();
        [NonSerialized]
        private List<Data> _AverageData = new List<Data>();
        [NonSerialized]
        private bool _LastIsRepeated;
        private bool _InUse;
        private string _Function = string.Empty;

        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        public SharedPropertyID SPID { get; set; }

        public System.Windows.Media.Color OutputColor { get; set; }

        public ushort LineWidth { get; set; } = 1;

        public PlotTypes PlotType { get; set; }

        /// <summary>
        /// Received values are multiplied by it.
        /// </summary>
        public double Factor { get; set; } = 1;

        public double MinChangeFactor { get; set; }

        /// <summary>
        /// Drawn as steps: each change is kept until the next.
        /// </summary>
        public bool Digital { get; set; }

        public bool SecondaryAxis { get; set; }

        public bool LastDayValues { get; set; }

        public bool Hide { get; set; }

        /// <summary>
        /// Whether the moving average of the last AverageWindow minutes is drawn instead of the
        /// points.
        /// </summary>
        public bool ShowAverage { get; set; }

        public int AverageWindow { get; set; } = 10;

        public DownsamplingMethod SamplingMethod { get; set; }

        /// <summary>
        /// Seconds of one sampling interval.
        /// </summary>
        public int SamplingInterval { get; set; } = 60;

        /// <summary>
        /// A formula in x (seconds from its start) with parameters "{name}"; the channel draws it
        /// for FunctionPlotRangeMin minutes instead of received values.
        /// </summary>
        public string Function
        {
            get { return _Function; }
            set
            {
                _Function = value ?? string.Empty;
                Dictionary<string, double?> parameters = new Dictionary<string, double?>();
                foreach (Match match in Regex.Matches(_Function, @"\{([^{}]+)\}"))
                {
                    string name = match.Groups[1].Value;
                    double? known = null;
                    if (Parameter != null && Parameter.ContainsKey(name))
                    {
                        known = Parameter[name];
                    }
                    parameters[name] = known;
                }
                Parameter = parameters;
            }
        }

        public int FunctionPlotRangeMin { get; set; } = 60;

        /// <summary>
        /// The formula's parameters by name (no value until one is received).
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, double?> Parameter { get; set; } = new Dictionary<string, double?>();

        [XmlIgnore]
        public DateTime FunctionStart { get; set; } = DateTime.MinValue;

        [XmlIgnore]
        public DateTime? LastValueTimestamp { get; set; }

        [XmlIgnore]
        public DateTime LastSamplingTimeStamp { get; set; } = DateTime.MinValue;

        /// <summary>
        /// The processed points in time order.
        /// </summary>
        [XmlIgnore]
        public List<Data> Data
        {
            get { lock (_Lock) { return new List<Data>(Points); } }
        }

        [XmlIgnore]
        public List<Data> UnprocessedData
        {
            get { lock (_Lock) { return new List<Data>(Unprocessed); } }
        }

        [XmlIgnore]
        public SortedDictionary<DateTime, float> UnsavedData
        {
            get { lock (_Lock) { return Unsaved; } }
        }

        // The lists of a channel made by a deserializer start empty.
        private List<Data> Points => _Data ?? (_Data = new List<Data>());
        private List<Data> Unprocessed => _UnprocessedData ?? (_UnprocessedData = new List<Data>());
        private SortedDictionary<DateTime, float> Unsaved => _UnsavedData ?? (_UnsavedData = new SortedDictionary<DateTime, float>());
        private List<Data> Samples => _SampleData ?? (_SampleData = new List<Data>());
        private List<Data> Averages => _AverageData ?? (_AverageData = new List<Data>());

        /// <summary>
        /// True when every parameter of the formula has a value.
        /// </summary>
        public bool AllParameterSet()
        {
            return Parameter.Values.All(v => v.HasValue);
        }

        /// <summary>
        /// Adds a point: to be saved to the database when unsaved, straight into the processed
        /// points when processed (a formula's), else to the points ProcessData sorts in.
        /// </summary>
        public void AddData(DateTime timestamp, float value, bool unsaved, bool processed)
        {
            lock (_Lock)
            {
                Data point = new Data(timestamp, value);
                if (processed)
                {
                    Insert(point);
                }
                else
                {
                    Unprocessed.Add(point);
                }
                if (unsaved)
                {
                    Unsaved[timestamp] = value;
                }
            }
        }

        /// <summary>
        /// A copy of the given points, taken under the channel's lock.
        /// </summary>
        public SortedDictionary<DateTime, float> CopyData(SortedDictionary<DateTime, float> data)
        {
            lock (_Lock)
            {
                return new SortedDictionary<DateTime, float>(data);
            }
        }

        public void ClearUnsavedData()
        {
            lock (_Lock)
            {
                Unsaved.Clear();
            }
        }

        public void ClearData()
        {
            lock (_Lock)
            {
                Points.Clear();
                Unprocessed.Clear();
                Samples.Clear();
                Averages.Clear();
                _LastIsRepeated = false;
            }
        }

        /// <summary>
        /// Sorts the new points in, drops those older than the kept minutes (0 keeps all) and, when
        /// averages are supported, recalculates the average. Returns the number of points.
        /// </summary>
        public int ProcessData(int keepMinutes, bool supportAverage)
        {
            lock (_Lock)
            {
                if (Unprocessed.Count > 0 && _LastIsRepeated && Points.Count > 0)
                {
                    // The repeated last point only stood for "no change until now": real points replace it.
                    Points.RemoveAt(Points.Count - 1);
                    _LastIsRepeated = false;
                }
                foreach (Data point in Unprocessed.OrderBy(p => p.Timestamp))
                {
                    Insert(point);
                }
                Unprocessed.Clear();
                if (keepMinutes > 0)
                {
                    DateTime oldest = DateTime.Now.AddMinutes(-keepMinutes);
                    Points.RemoveAll(p => p.Timestamp < oldest);
                }
                if (supportAverage)
                {
                    RecalculateAverage();
                }
                return Points.Count;
            }
        }

        /// <summary>
        /// The moving average: for each point the mean of the points of the AverageWindow minutes
        /// up to it.
        /// </summary>
        public void RecalculateAverage()
        {
            lock (_Lock)
            {
                Averages.Clear();
                TimeSpan window = TimeSpan.FromMinutes(Math.Max(0, AverageWindow));
                int first = 0;
                double sum = 0;
                for (int i = 0; i < Points.Count; i++)
                {
                    sum += Points[i].Value;
                    while (Points[first].Timestamp < Points[i].Timestamp - window)
                    {
                        sum -= Points[first].Value;
                        first++;
                    }
                    Averages.Add(new Data(Points[i].Timestamp, (float)(sum / (i - first + 1))));
                }
            }
        }

        /// <summary>
        /// Repeats the last value at the given time, so a line without new values reaches it. A
        /// repeated point is moved on by the next repeat and replaced by the next real point.
        /// </summary>
        public void RepeatLastDatapoint(DateTime now)
        {
            lock (_Lock)
            {
                if (Points.Count == 0 || Points[Points.Count - 1].Timestamp >= now)
                {
                    return;
                }
                if (_LastIsRepeated)
                {
                    Points[Points.Count - 1].Timestamp = now;
                }
                else
                {
                    Points.Add(new Data(now, Points[Points.Count - 1].Value));
                    _LastIsRepeated = true;
                }
            }
        }

        /// <summary>
        /// Gathers a received value of a sampled channel until its interval ends.
        /// </summary>
        public void AddSampleIntervallData(DateTime timestamp, float value)
        {
            lock (_Lock)
            {
                Samples.Add(new Data(timestamp, value));
            }
        }

        /// <summary>
        /// Ends a sampling interval: its values become one point (the last, the mean or the median)
        /// or two (minimum and maximum) at the interval's end. False when none were received.
        /// </summary>
        public bool SampleData()
        {
            lock (_Lock)
            {
                if (Samples.Count == 0)
                {
                    return false;
                }
                DateTime time = Samples[Samples.Count - 1].Timestamp;
                foreach (Data point in Reduce(Samples, SamplingMethod))
                {
                    AddData(point.Timestamp == DateTime.MinValue ? time : point.Timestamp, point.Value, true, false);
                }
                Samples.Clear();
                return true;
            }
        }

        /// <summary>
        /// The points (or their average) from..to, thinned to at most the given number of windows
        /// by the method (the minimum and maximum give two points a window).
        /// </summary>
        public List<KeyValuePair<DateTime, float>> GetFilteredData(bool average, DateTime from, DateTime to, DownsamplingMethod method, int windows)
        {
            List<Data> points;
            lock (_Lock)
            {
                List<Data> source = average && ShowAverage ? Averages : Points;
                points = source.Where(p => p.Timestamp >= from && p.Timestamp <= to).Select(p => new Data(p.Timestamp, p.Value)).ToList();
            }
            List<KeyValuePair<DateTime, float>> result = new List<KeyValuePair<DateTime, float>>();
            if (method == DownsamplingMethod.None || windows <= 0 || points.Count <= windows)
            {
                result.AddRange(points.Select(p => new KeyValuePair<DateTime, float>(p.Timestamp, p.Value)));
                return result;
            }
            long width = Math.Max(1, (to - from).Ticks / windows);
            foreach (IGrouping<long, Data> window in points.GroupBy(p => (p.Timestamp - from).Ticks / width))
            {
                List<Data> inWindow = window.ToList();
                foreach (Data point in Reduce(inWindow, method))
                {
                    result.Add(new KeyValuePair<DateTime, float>(point.Timestamp, point.Value));
                }
            }
            return result;
        }

        private static IEnumerable<Data> Reduce(List<Data> points, DownsamplingMethod method)
        {
            Data last = points[points.Count - 1];
            switch (method)
            {
                case DownsamplingMethod.WindowMean:
                    return new[] { new Data(last.Timestamp, points.Average(p => p.Value)) };
                case DownsamplingMethod.WindowMedian:
                    List<float> sorted = points.Select(p => p.Value).OrderBy(v => v).ToList();
                    float median = sorted.Count % 2 == 1 ? sorted[sorted.Count / 2] : (sorted[sorted.Count / 2 - 1] + sorted[sorted.Count / 2]) / 2;
                    return new[] { new Data(last.Timestamp, median) };
                case DownsamplingMethod.WindowMinMax:
                    Data min = points.OrderBy(p => p.Value).First();
                    Data max = points.OrderBy(p => p.Value).Last();
                    return min == max ? new[] { min } : new[] { min, max }.OrderBy(p => p.Timestamp).ToArray();
                default:
                    return new[] { last };
            }
        }

        private void Insert(Data point)
        {
            int index = Points.Count;
            while (index > 0 && Points[index - 1].Timestamp > point.Timestamp)
            {
                index--;
            }
            Points.Insert(index, point);
        }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID;
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel other = (Channel)isc;
            Name = other.Name;
            OutputColor = other.OutputColor;
            LineWidth = other.LineWidth;
            PlotType = other.PlotType;
            Factor = other.Factor;
            MinChangeFactor = other.MinChangeFactor;
            Digital = other.Digital;
            SecondaryAxis = other.SecondaryAxis;
            LastDayValues = other.LastDayValues;
            ShowAverage = other.ShowAverage;
            AverageWindow = other.AverageWindow;
            SamplingMethod = other.SamplingMethod;
            SamplingInterval = other.SamplingInterval;
            Function = other.Function;
            FunctionPlotRangeMin = other.FunctionPlotRangeMin;
        }

        /// <summary>
        /// The channel's shared property receives the values it plots (the trimmer adds its value
        /// input under the channel's name and suffix).
        /// </summary>
        public Type GetTypeSending()
        {
            return null;
        }

        public Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(double) };
        }

        #endregion
    }
}
