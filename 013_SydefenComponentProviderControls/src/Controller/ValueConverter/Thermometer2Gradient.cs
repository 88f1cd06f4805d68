/*
 * A converter that turns a bar value, as a fraction of the maximum in the converter parameter,
 * into a vertical two-stop gradient. The bottom stop uses the same formula as Thermometer2Color.
 * The top stop is brighter, ranging from blue 155 at empty to red 220 at full.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.ValueConverter
{
    // param c0: bar chart height
    // param c1: Max

    class Thermometer2Gradient : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            double dHeight = (double)value;
            double dMaxValue = System.Convert.ToDouble(parameter);
            dHeight /= dMaxValue;

            // for no values or non double values
            dHeight = Math.Max(dHeight, 0.0);
            // The clamp keeps every channel inside 0..255, so Convert.ToByte does not overflow.
            dHeight = Math.Min(dHeight, 1.0);

            // StartPoint (0,1) to EndPoint (0,0) in relative coordinates runs bottom to top.
            // Example: fraction 0.5 gives a bottom of R 60, B 28 and a top of R 110, B 78.
            return new LinearGradientBrush() { StartPoint = new Point(0, 1), EndPoint = new Point(0, 0),
                GradientStops = new GradientStopCollection()
                {
                    new GradientStop() { Offset = 0.0, Color = new Color() { A= 255 , R = System.Convert.ToByte(dHeight*120.0), G = 0, B = System.Convert.ToByte(55.0-(dHeight*55.0)) }},
                    new GradientStop() { Offset = 1.0, Color = new Color() { A = 255, R = System.Convert.ToByte(dHeight * 220.0), G = 0, B = System.Convert.ToByte(155.0 - (dHeight * 155.0)) } }
                }
            };

        }
        public object ConvertBack(object value, System.Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Convert back not supported.");
        }
    }
}
