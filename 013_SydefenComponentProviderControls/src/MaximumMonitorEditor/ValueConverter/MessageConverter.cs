/*
 * A one-way converter that passes a non-empty string through unchanged and turns null, empty or
 * non-string input into null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MaximumMonitorEditor.ValueConverter
{
    public class MessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string info = null;

            try
            {
                string strVal = value as string;
                if (!string.IsNullOrEmpty(strVal))
                {
                    info = strVal;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return info;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only target-ward conversion is supported; any write-back throws.
            throw new NotSupportedException("no two way binding allowed!");
        }
    }
}
