/*
 * Builds SciChart series view models from a series type, attaching a generated random-walk data
 * series when the caller passes none. New compares the requested type with the supported view
 * model types and picks the matching style key. GetRanromWalk, GetXValues and GetXyDataSeries
 * chain together to turn one shifted walk of fixed length into x,y points with indices as x
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions;
using SciChart.Charting.Model.ChartData;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;

namespace Sydefen.ComponentProvider.ViewModelVisible.Plotter.SciChartUtils
{
    public class ViewModelsFactory
    {

        /// <summary>
        /// Every generated default series has this many points.
        /// </summary>
        private const int Count = 50;
        /// <summary>
        /// The fixed seed makes the generated walks repeat from run to run, and the single shared
        /// instance means each call continues the same sequence.
        /// </summary>
        private static readonly Random Random = new Random(251916);


        /// <summary>
        /// An unsupported type throws NotImplementedException; the default random data is only
        /// built when dataSeries is null, and it is built before the type is checked.
        /// </summary>
        public static IRenderableSeriesViewModel New(Type type, double valueShift, IDataSeries dataSeries = null, bool IsDigitalLine = false)
        {
            // default data series
            var ds = dataSeries ?? GetXyDataSeries(ViewModelsFactory.GetRanromWalk(valueShift));

            if (type == typeof(ColumnRenderableSeriesViewModel))
            {
                return new ColumnRenderableSeriesViewModel
                {
                    DataSeries = ds,
                    StyleKey = "ColumnStyle",
                };
            }
            if (type == typeof(ImpulseRenderableSeriesViewModel))
            {
                return new ImpulseRenderableSeriesViewModel
                {
                    DataSeries = ds,
                    StyleKey = "ImpulseStyle"
                };
            }
            if (type == typeof(LineRenderableSeriesViewModel))
            {
                return new LineRenderableSeriesViewModel
                {
                    DataSeries = ds,
                    StyleKey = "LineStyle",
                    IsDigitalLine = IsDigitalLine
                };
            }
            if (type == typeof(MountainRenderableSeriesViewModel))
            {
                return new MountainRenderableSeriesViewModel
                {
                    DataSeries = ds,
                    StyleKey = "MountainStyle"
                };
            }
            // XyScatter
            if (type == typeof(XyScatterRenderableSeriesViewModel))
            {
                return new XyScatterRenderableSeriesViewModel
                {
                    DataSeries = ds,
                    StyleKey = "ScatterStyle"
                };
            }
            // BoxPlot
            if (type == typeof(BoxPlotRenderableSeriesViewModel))
            {
                // This branch uses the argument directly rather than the default, so when no
                // series is passed its DataSeries stays null.
                return new BoxPlotRenderableSeriesViewModel
                {
                    DataSeries = dataSeries,
                };
            }
            throw new NotImplementedException("Unsupported Series Type");
        }


        /// <summary>
        /// Each step adds NextDouble() minus 0.498, which lies in [-0.498, 0.502), so the walk
        /// drifts up slightly; for example, from 1.0 a draw of 0.7 gives 1.202, stored as 11.202
        /// when valueShift is 10.
        /// </summary>
        private static double[] GetRanromWalk(double valueShift)
        {
            var res = 1.0;
            var result = new double[Count];
            for (int i = 0; i < Count; ++i)
            {
                res += Random.NextDouble() - 0.498;

                result[i] = res + valueShift;
            }
            return result;
        }
        private static IEnumerable<double> GetXValues(double[] data)
        {
            // X values are the indices 0 to length minus one, so 50 samples are plotted at x =
            // 0..49.
            return Enumerable.Range(0, data.Length).Select(x => (double)x);
        }




        private static IXyDataSeries<double, double> GetXyDataSeries(double[] data)
        {
            var ds = new XyDataSeries<double, double>();
            // X and y sequences are appended together in one call, so the two must have the same
            // length, which holds because both come from the same array.
            ds.Append(GetXValues(data), data);
            return ds;
        }
    }
}
