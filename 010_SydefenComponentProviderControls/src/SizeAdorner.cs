/*
 * Keyed to its own default style, so its look comes from a themed template; kept out of tab order.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class SizeAdorner : Control
    {
        static SizeAdorner()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SizeAdorner), new FrameworkPropertyMetadata(typeof(SizeAdorner)));
        }

        public SizeAdorner()
        {
            IsTabStop = false;
        }
    }
}
