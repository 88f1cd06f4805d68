/*
 * One-way WPF converter that pads an integer to at least two digits, so 7 becomes "07" and 12
 * stays "12". Non-numeric input throws, and ConvertBack is unsupported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ViewModelVisible.AlarmClockEditor
{
    public class SingleToDoubleDigitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return int.Parse(value.ToString()).ToString("00", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
