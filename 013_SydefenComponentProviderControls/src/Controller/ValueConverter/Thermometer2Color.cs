/*
 * A converter that turns a bar value, as a fraction of the maximum given in the converter
 * parameter, into a solid color. Empty or negative values map to dark blue (R 0, B 55), and values
 * at or above the maximum map to red 120 with no blue.
 */
using System;
using System.Globalization;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.ValueConverter
{
    // param c0: bar chart height
    // param c1: Max

    class Thermometer2Color : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            double dHeight = (double)value;
            double dMaxValue = System.Convert.ToDouble(parameter);
            // Example: value 50 with parameter 100 gives 0.5, so R 60 and B 27.5; Convert.ToByte
            // rounds that to 28.
            dHeight /= dMaxValue;

            // for no values or non double values
            dHeight = Math.Max(dHeight, 0.0);
            dHeight = Math.Min(dHeight, 1.0);

            return new SolidColorBrush() { Color = new Color() { A= 255 , R = System.Convert.ToByte(dHeight*120.0), G = 0, B = System.Convert.ToByte(55.0-(dHeight*55.0)) } };

        }
        public object ConvertBack(object value, System.Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Convert back not supported.");
        }
    }
}
