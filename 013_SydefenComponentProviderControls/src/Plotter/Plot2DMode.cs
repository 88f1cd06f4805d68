namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Plotter
{
    /// <summary>
    /// How a chart axis may be dragged with the mouse: freely, or only vertically.
    /// </summary>
    public enum Plot2DMode
    {
        MouseDraggable,
        VerticalDraggable
    }
}
