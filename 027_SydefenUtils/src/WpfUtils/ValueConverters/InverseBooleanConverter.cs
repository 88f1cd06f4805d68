/*
 * Negates a boolean in both directions, so a two-way binding stays inverted when the user changes
 * the target.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sydefen.Utils.WpfUtils.ValueConverters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {        
            // Works on the text form. bool.TryParse accepts "True" or "false" in any letter case,
            // while "1", "yes" or any other non-boolean text throws InvalidOperationException. A
            // null value fails earlier, in ToString.
            if (bool.TryParse(value.ToString(), out bool result))
            {
                return !result;
            }
            throw new InvalidOperationException("The target must be a boolean");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (bool.TryParse(value.ToString(), out bool result))
            {
                return !result;
            }
            throw new InvalidOperationException("The target must be a boolean");
        }

        #endregion
    }
}
