/*
 * Returns the value unchanged in both directions, so a binding can name a converter without
 * changing the data.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Resources.ValueConverter
{
    public class DoNothingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Returning the same object keeps a two-way binding symmetric with Convert.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
