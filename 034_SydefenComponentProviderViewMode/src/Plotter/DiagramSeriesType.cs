/*
 * Lists the 2D series kinds a plotter diagram can draw: line, point, bar and area.
 */
namespace Sydefen.ComponentProvider.ViewModelVisible.Plotter
{
    public enum DiagramSeriesType
    {
        Line2D,
        Point2D,
        Bar2D,
        Area2D
    }
}
