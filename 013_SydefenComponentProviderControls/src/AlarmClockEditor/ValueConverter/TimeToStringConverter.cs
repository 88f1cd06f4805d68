/*
 * Formats a time for display from a multi-binding whose first value is the DateTime and whose
 * second is a bool that selects 12-hour output; conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Sydefen.Components.Resources;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmClockEditor.ValueConverter
{
    /// <summary>
    /// Converts DateTime to string
    /// </summary>
    public class TimeToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
                              object parameter, CultureInfo culture)
        {
            if (values == null || DependencyProperty.UnsetValue == values)
            {
                return Binding.DoNothing;
            }

            string converted = null;
            try
            {
                // A first value that is not a DateTime, or an exception such as a non-bool second
                // value or a missing element, leaves the result null.
                if (values[0] is DateTime)
                {
                    var time = System.Convert.ToDateTime(values[0]);

                    if ((bool)values[1])
                    {
                        // 12-hour output takes its AM/PM designator from the culture named by
                        // TranslatorDictionary.CurrentCultureCode, while 24-hour output uses the
                        // current thread culture.
                        converted = time.ToString("hh:mm tt", CultureInfo.GetCultureInfo(TranslatorDictionary.CurrentCultureCode));
                    }
                    else
                    {
                        converted = time.ToString("HH:mm");
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return converted;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Throwing here means no binding that uses this converter can write a value back to
            // its sources.
            throw new NotSupportedException("no two way binding allowed!");
        }
    }
}
