/*
 * Wraps a bound double in a DevExpress RangeValue so that it can feed a gauge property of that
 * type. Conversion works in one direction only.
 */
using System;
using System.Globalization;
using DevExpress.Xpf.Gauges;
using System.Windows;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.LinearGauge
{
    /// <summary>
    /// Converter to convert a double into a DevExpress RangeValue
    /// </summary>
    /// <see href="https://supportcenter.devexpress.com/ticket/details/t868653/unable-to-bind-value-on-gauge-indicator"/>
    public class DoubleToRangeValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs a boxed double. A null, int or string input throws
            // InvalidCastException or NullReferenceException here.
            return new RangeValue((double)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any TwoWay or OneWayToSource binding that uses this converter throws here.
            throw new NotSupportedException();
        }
    }
}
