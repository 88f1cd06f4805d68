using System.Windows;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorPicker
{
    public partial class ColorPickerDef
    {
        /// <summary>
        /// The picker's colour-changed event: the chosen colour, as the view model's handler takes it
        /// (the view model's event arguments of the colour picker).
        /// </summary>
        public class CustomColorPickerColorChangedEventArgs : global::ColorPickerDef.CustomColorPickerColorChangedEventArgs
        {
            public CustomColorPickerColorChangedEventArgs(RoutedEvent routedEvent, Color color)
                : base(routedEvent, color)
            {
            }
        }
    }
}
