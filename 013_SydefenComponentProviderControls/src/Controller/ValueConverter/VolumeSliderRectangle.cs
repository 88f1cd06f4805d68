/*
 * A multi-value converter that turns a level (double) and an on flag (bool) into a 50-pixel-high
 * rectangle whose width grows in 10-pixel steps. The width is 0 when the flag is false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.ValueConverter
{
    // param cO: current value (double)
    // param c1: light on/off (boolean)
    // returns Rect   
    internal class VolumeSliderRectangle : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (null == values || (values.Count() != 2) || values.Any(value => value == null || value == DependencyProperty.UnsetValue) == true)
            {
                return Binding.DoNothing;
            }

            double dValue = (double)values[0];
            bool bLightOn = (bool)values[1];

            // When on, each full 5 units adds 10 pixels. Example: 23 gives floor(4.6) = 4, so a
            // width of 40; negative values give 0.
            if (bLightOn == false) { return new Rect(0.0, 0.0, 0.0, 50.0); }

            // 5 decibel -> 10 pixel
            return new Rect(0.0, 0.0, Math.Floor(Math.Max(dValue,0)/5.0)*10.0, 50.0);
        }
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Convert back not supported.");
        }
    }
}
