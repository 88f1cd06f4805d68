// Stand-in for SciChart.Data.Model and SciChart.Charting.Model.DataSeries, written from the project's calls: ranges
// and x/y data series held in lists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SciChart.Data.Model
{
    public interface IRange
    {
        IComparable Min { get; set; }
        IComparable Max { get; set; }
        double MinAsDouble { get; }
        double MaxAsDouble { get; }
    }

    public abstract class Range<T> : IRange where T : IComparable
    {
        protected Range() { }
        protected Range(T min, T max) { Min = min; Max = max; }
        public T Min { get; set; }
        public T Max { get; set; }
        IComparable IRange.Min { get { return Min; } set { Min = (T)value; } }
        IComparable IRange.Max { get { return Max; } set { Max = (T)value; } }
        public double MinAsDouble => RangeConvert.ToDouble(Min);
        public double MaxAsDouble => RangeConvert.ToDouble(Max);
        public override string ToString() => $"{Min} .. {Max}";
    }

    public class DoubleRange : Range<double>
    {
        public DoubleRange() { }
        public DoubleRange(double min, double max) : base(min, max) { }
    }

    public class DateRange : Range<DateTime>
    {
        public DateRange() { }
        public DateRange(DateTime min, DateTime max) : base(min, max) { }
    }

    public class IndexRange : Range<int>
    {
        public IndexRange() { }
        public IndexRange(int min, int max) : base(min, max) { }
    }

    internal static class RangeConvert
    {
        public static double ToDouble(object value) => value is DateTime d ? d.Ticks : value is TimeSpan t ? t.Ticks : value == null ? 0 : Convert.ToDouble(value);
        public static object FromDouble(double value, Type type) => type == typeof(DateTime) ? new DateTime((long)Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, value))) : type == typeof(TimeSpan) ? (object)new TimeSpan((long)value) : Convert.ChangeType(value, type);
    }
}

namespace SciChart.Charting.Model.DataSeries
{
    using SciChart.Data.Model;

    public interface IDataSeries
    {
        string SeriesName { get; set; }
        int Count { get; }
        IList<double> XValuesAsDouble { get; }
        IList<double> YValuesAsDouble { get; }
        IRange XRange { get; }
        IRange YRange { get; }
        object Tag { get; set; }
        void Clear();
        event EventHandler DataSeriesChanged;
    }

    public interface IXyDataSeries<TX, TY> : IDataSeries where TX : IComparable where TY : IComparable
    {
        IList<TX> XValues { get; }
        IList<TY> YValues { get; }
        void Append(TX x, TY y);
        void Append(IEnumerable<TX> x, IEnumerable<TY> y);
        void InsertRange(int index, IEnumerable<TX> x, IEnumerable<TY> y);
        void RemoveRange(int index, int count);
    }

    /// <summary>X/y values kept in x order unless AcceptsUnsortedData; every change raises DataSeriesChanged.</summary>
    public class XyDataSeries<TX, TY> : IXyDataSeries<TX, TY> where TX : IComparable where TY : IComparable
    {
        private readonly List<TX> _X = new List<TX>();
        private readonly List<TY> _Y = new List<TY>();

        public string SeriesName { get; set; }
        public bool AcceptsUnsortedData { get; set; }
        public int FifoCapacity { get; set; }
        public object Tag { get; set; }
        public int Count => _X.Count;
        public IList<TX> XValues => _X;
        public IList<TY> YValues => _Y;
        public IList<double> XValuesAsDouble => _X.Select(x => RangeConvert.ToDouble(x)).ToList();
        public IList<double> YValuesAsDouble => _Y.Select(y => RangeConvert.ToDouble(y)).ToList();
        public IRange XRange => Count == 0 ? null : MakeRange(_X.Min(), _X.Max());
        public IRange YRange => Count == 0 ? null : MakeRange(_Y.Min(), _Y.Max());
        public event EventHandler DataSeriesChanged;

        private static IRange MakeRange(object min, object max) => min is DateTime a ? (IRange)new DateRange(a, (DateTime)max) : new DoubleRange(RangeConvert.ToDouble(min), RangeConvert.ToDouble(max));

        public void Append(TX x, TY y)
        {
            int index = _X.Count;
            if (!AcceptsUnsortedData) while (index > 0 && _X[index - 1].CompareTo(x) > 0) index--;
            _X.Insert(index, x);
            _Y.Insert(index, y);
            if (FifoCapacity > 0 && _X.Count > FifoCapacity) { _X.RemoveAt(0); _Y.RemoveAt(0); }
            DataSeriesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Append(IEnumerable<TX> x, IEnumerable<TY> y)
        {
            foreach (var pair in x.Zip(y, (a, b) => new { a, b })) Append(pair.a, pair.b);
        }

        public void InsertRange(int index, IEnumerable<TX> x, IEnumerable<TY> y)
        {
            _X.InsertRange(index, x);
            _Y.InsertRange(index, y);
            DataSeriesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveRange(int index, int count)
        {
            _X.RemoveRange(index, count);
            _Y.RemoveRange(index, count);
            DataSeriesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveAt(int index) => RemoveRange(index, 1);

        public void Clear()
        {
            _X.Clear();
            _Y.Clear();
            DataSeriesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
