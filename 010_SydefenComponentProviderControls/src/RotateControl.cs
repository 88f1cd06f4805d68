/*
 * A Thumb used as a rotate handle, kept out of keyboard tab order.
 */
namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class RotateControl : System.Windows.Controls.Primitives.Thumb
    {
        public RotateControl()
        {
            this.IsTabStop = false;
        }
    }
}
