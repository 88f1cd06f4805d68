/*
 * Where a chart's data comes from: none, realtime, or database.
 */
namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Plotter
{
    public enum ChartDataType
    {
        None,
        Realtime,
        Database
    }
}
