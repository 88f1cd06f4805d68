using System;
using System.Globalization;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    /// <summary>
    /// The height of a wrapper's drag area (an int) from the wrapper's height (a double). The parameter
    /// tells whether the reflection is shown; the reflection is drawn below the control, outside its
    /// height, so the drag area is the whole height either way.
    /// </summary>
    public class DragAreaHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double && !double.IsNaN((double)value))
            {
                return (int)(double)value;
            }
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value);
        }
    }
}
