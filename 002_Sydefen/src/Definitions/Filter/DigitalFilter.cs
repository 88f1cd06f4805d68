using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.Definitions.Filter
{
    /// <summary>
    /// A digital filter over the last values of a curve (a window of WindowSize values; fewer while it
    /// fills): Next takes a received value and gives the filtered one. The linear weighting gives the
    /// newest value the weight n and the oldest 1; the custom weighting the binomial weights (1 4 6 4 1
    /// for five values); the moving average of medians averages the medians of each three neighbours.
    /// </summary>
    public class DigitalFilter
    {
        public const int WindowSize = 5;

        private readonly Queue<double> _Window = new Queue<double>();

        public DigitalFilter(FilterType type)
        {
            Type = type;
        }

        public FilterType Type { get; }

        public double Next(double value)
        {
            _Window.Enqueue(value);
            while (_Window.Count > WindowSize)
            {
                _Window.Dequeue();
            }
            double[] values = _Window.ToArray();
            switch (Type)
            {
                case FilterType.MovingAverage:
                    return values.Average();
                case FilterType.MovingAverage_LinearWeighted:
                    return Weighted(values, Enumerable.Range(1, values.Length).Select(i => (double)i).ToArray());
                case FilterType.MovingAverage_CustomWeighted:
                    return Weighted(values, Binomial(values.Length));
                case FilterType.MovingAverage_of_Medians:
                    if (values.Length < 3)
                    {
                        return Median(values);
                    }
                    return Enumerable.Range(0, values.Length - 2).Select(i => Median(new[] { values[i], values[i + 1], values[i + 2] })).Average();
                case FilterType.MovingMedian:
                    return Median(values);
                default:
                    return value;
            }
        }

        private static double Weighted(double[] values, double[] weights)
        {
            double sum = 0;
            for (int i = 0; i < values.Length; i++)
            {
                sum += values[i] * weights[i];
            }
            return sum / weights.Sum();
        }

        private static double[] Binomial(int n)
        {
            double[] weights = new double[n];
            weights[0] = 1;
            for (int k = 1; k < n; k++)
            {
                weights[k] = weights[k - 1] * (n - k) / k;
            }
            return weights;
        }

        private static double Median(double[] values)
        {
            double[] sorted = values.OrderBy(v => v).ToArray();
            int mid = sorted.Length / 2;
            return sorted.Length % 2 == 1 ? sorted[mid] : (sorted[mid - 1] + sorted[mid]) / 2;
        }
    }
}
