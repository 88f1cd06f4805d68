/*
 * States for how the zoom control handles mouse input.
 */
namespace Sydefen.Client.UI.ZoomControl
{
    public enum MouseHandlingMode
    {
        None,
        DraggingRectangles,
        Panning,
        Zooming,
        DragZooming,
    }

}
