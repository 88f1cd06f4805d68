/*
 * Turns a `ColorEntry` into a solid brush of its base red, green and blue for one-way display
 * bindings. Null or non-`ColorEntry` values show black.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

using Sydefen.Definitions.ColorShow;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor.ValueConverter
{
    internal class ColorEntryToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ColorEntry ce = value as ColorEntry;
            if (ce == null)
                return Brushes.Black;

            // `System.Convert.ToByte` throws if a numeric component lies outside 0 to 255.
            byte red = System.Convert.ToByte(ce.BaseRed);
            byte green = System.Convert.ToByte(ce.BaseGreen);
            byte blue = System.Convert.ToByte(ce.BaseBlue);

            SolidColorBrush b = new SolidColorBrush { Color = Color.FromRgb(red, green, blue) };
            return b;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported, so converting back always throws.
            throw new NotSupportedException("no two way binding allowed!");
        }
    }
}
