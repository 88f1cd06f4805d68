/*
 * A Thumb used as a resize handle, kept out of keyboard tab order.
 */
namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class ResizeControl : System.Windows.Controls.Primitives.Thumb
    {
        public ResizeControl()
        {
            this.IsTabStop = false;
        }
    }
}
