using System.Windows;
using System.Windows.Media;

namespace ColorPickerDef
{
    /// <summary>
    /// The colour picker's colour-changed event: the colour the user chose.
    /// </summary>
    public class CustomColorPickerColorChangedEventArgs : RoutedEventArgs
    {
        public CustomColorPickerColorChangedEventArgs(RoutedEvent routedEvent, Color color)
            : base(routedEvent)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }
}
