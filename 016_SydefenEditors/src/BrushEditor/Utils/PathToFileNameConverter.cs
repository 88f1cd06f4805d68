/*
 * Binding converter that returns the text after the last forward slash, so "images/sky.png" gives
 * "sky.png"; backslashes are not separators, and back conversion is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sydefen.Editors.BrushEditor.Utils
{
    public class PathToFileNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string temp = "";
            temp = value.ToString().Substring(value.ToString().LastIndexOf('/') + 1);

            return temp;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
