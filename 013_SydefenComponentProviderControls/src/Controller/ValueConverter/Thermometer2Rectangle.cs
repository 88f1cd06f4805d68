/*
 * A converter that turns a bar value into a rectangle anchored at the maximum Y given in the
 * converter parameter, so the bar fills upward from there.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.ValueConverter
{
    // param c0: bar chart height
    // param c1: Max

    class Thermometer2Rectangle : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            double dHeight = (double)value;
            double dMaxYValue = System.Convert.ToDouble(parameter);
            // Example: maximum 100 and value 30 give Rect(0, 70, 1000, 30). A value above the
            // maximum pins Y at 0, and a negative value gives zero height.
            return new Rect(0, Math.Max(dMaxYValue - dHeight,0.0), 1000, Math.Max(dHeight,0.0));

        }
        public object ConvertBack(object value, System.Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Convert back not supported.");
        }
    }
}
