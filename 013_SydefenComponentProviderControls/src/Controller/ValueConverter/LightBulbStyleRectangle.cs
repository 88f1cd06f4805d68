using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.ValueConverter
{
    // three controls are layered. the lowest one is grey, the highest one is red. depending on its value, the middle control is visible to a certain amount
    // param cO: current value (double)
    // param c1: light on/off (boolean)
    // returns Rect   
    internal class LightBulbStyleRectangle : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two bound values are required. A missing or unset value keeps the current
            // target through Binding.DoNothing.
            if (null == values || (values.Count() != 2) || values.Any(value => value == null || value == DependencyProperty.UnsetValue) == true)
            {
                return Binding.DoNothing;
            }

            double dValue = (double)values[0];
            bool bLightOn = (bool)values[1];

            // With the light off the band always starts at 51 and is 50 high, whatever the value.
            if (bLightOn == false) { return new Rect(0.0, 51.0, 1000.0, 50.0); }

            // The band grows upward from a bottom edge at 101. With value 30 it is Rect(0, 71,
            // 1000, 30). Values above 101 pin the top at 0, and negative values give zero height.
            return new Rect(0.0, Math.Max(101.0 - dValue, 0.0), 1000.0, Math.Max(dValue, 0.0));
        }
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Convert back not supported.");
        }
    }
}
