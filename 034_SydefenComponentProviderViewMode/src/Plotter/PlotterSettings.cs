/*
 * A plain data holder for plotter settings, using auto-properties named like many of the view
 * model's properties but without change notification, range checks or non-type defaults, and
 * marked serializable for runtime serialization.
 */
#region Using
using System;
using System.Windows.Media;
using Sydefen.Definitions.Plotter;
using SciChart.Charting.Visuals.Axes;
#endregion

namespace Sydefen.ComponentProvider.ViewModelVisible.Plotter
{
    /// <summary>
    /// Every property is an auto-property, so any value is kept: a GridThickness of -1 or a
    /// FeedUpdateTime of 5000 stays as set. A new instance starts with zeros, false, null strings
    /// and a default Color, not the view model's defaults.
    /// </summary>
    [Serializable]
    public class PlotterSettings
    {
        public int GridThickness { get; set; }
        public Color ScaleColor { get; set; }
        public int ScaleThickness { get; set; }
        public SciChartThemes ChartThemeEnum { get; set; }
        public SciChartThemes DbChartThemeEnum { get; set; }
        public int CurveThickness { get; set; }
        public string XAxisTitle { get; set; }
        public string XAxisDateFormat { get; set; }
        public bool AutoScale { get; set; }
        public bool DbAutoScale { get; set; }
        public double YRangeMax { get; set; }
        public double YRangeMin { get; set; }

        /// <summary>
        /// AxisAlignment resolves through the SciChart axes using directive; it is the same enum
        /// the view model names in full.
        /// </summary>
        public AxisAlignment YAxisAlignment { get; set; }
        public AxisAlignment YDbAxisAlignment { get; set; }
        public int XWindowSize { get; set; }
        public bool YScaleLogarithmic { get; set; }
        public string ChartTitle { get; set; }
        public string YAxisTitle { get; set; }
        public int FeedUpdateTime { get; set; }
        public bool ShowLegend { get; set; }
        public bool DiagrammTypeLineIsActive { get; set; }
        public bool DiagrammTypeAreaIsActive { get; set; }
        public bool DiagrammTypePointIsActive { get; set; }
        public bool DiagrammTypeStripesIsActive { get; set; }
        public bool DbDiagrammTypeLineIsActive { get; set; }
        public bool DbDiagrammTypeAreaIsActive { get; set; }
        public bool DbDiagrammTypePointIsActive { get; set; }
        public bool DbDiagrammTypeStripesIsActive { get; set; }
        public bool IsZoomMode { get; set; }
        public bool DbIsZoomMode { get; set; }
        public bool ShowDbChartCursor { get; set; }
        public bool ShowChartCursor { get; set; }
    }
}
