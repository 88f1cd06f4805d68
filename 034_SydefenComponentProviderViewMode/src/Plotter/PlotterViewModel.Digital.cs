using SciChart.Charting.Model.ChartSeries;

namespace Sydefen.ComponentProvider.ViewModelVisible.Plotter
{
    public partial class PlotterViewModel
    {
        /// <summary>
        /// A digital curve (an on/off channel, drawn as steps) can only be shown as a line or an
        /// area: it keeps its series when the chart type changes to bars or points.
        /// </summary>
        private bool IsDigitalLine(IRenderableSeriesViewModel series, string ChartType)
        {
            bool isDigital = (series as LineRenderableSeriesViewModel)?.IsDigitalLine == true
                || (series as MountainRenderableSeriesViewModel)?.IsDigitalLine == true;
            return isDigital && ChartType != "Line2D" && ChartType != "Area2D";
        }
    }
}
