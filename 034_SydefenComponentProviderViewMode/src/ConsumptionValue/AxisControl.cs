/*
 * Holds the display settings for one chart axis: switches for major bands, grid lines, ticks and
 * labels, a SciChart auto-range mode and alignment, a label format string, a title and an id. It
 * has no behaviour of its own.
 */
using System;
using SciChart.Charting.Visuals.Axes;
using System.Xml.Serialization;
using System.Windows.Markup;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    [Serializable]
    public class AxisControl
    {
        public bool DrawMajorBands { get; set; }
        public bool DrawMajorGridLines { get; set; }
        public bool DrawMinorGridLines { get; set; }
        public bool DrawMajorTicks { get; set; }
        public bool DrawMinorTicks { get; set; }
        public bool DrawLabels { get; set; }
        public AutoRange AxisAutoRange { get; set; }
        public string TextFormatting { get; set; }
        public AxisAlignment Alignment { get; set; }
        public string AxisTitle { get; set; }
        public string AxisId { get; set; }
    }
}
