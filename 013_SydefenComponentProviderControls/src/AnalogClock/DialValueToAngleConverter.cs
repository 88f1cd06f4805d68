using System;
using System.Globalization;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.AnalogClock
{
    /// <summary>
    /// The view model gives each needle on one 0 to 12 dial scale; a full turn is 12, so one unit
    /// is 30 degrees clockwise from twelve o'clock (3.5 gives 105).
    /// </summary>
    public class DialValueToAngleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double ? (double)value * 30.0 : 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
