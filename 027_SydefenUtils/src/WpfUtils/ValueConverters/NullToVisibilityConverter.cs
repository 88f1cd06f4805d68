/*
 * Shows an element only while the bound value is null, and collapses it, freeing its layout space,
 * for any non-null value. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace Sydefen.Utils.WpfUtils.ValueConverters
{
    public class NullToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
