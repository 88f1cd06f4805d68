/*
 * The three layouts a slider control area can take: horizontal, vertical or circular.
 */
namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.Control
{
    public enum SliderControlAreaOrientation
    {
        Horizontal,
        Vertical,
        Circular
    }
}
