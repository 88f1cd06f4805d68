/*
 * A multi-value converter that returns the first value minus the second, kept between 0 and the
 * first value. The result is 0.0 whenever the third value, a bool, is false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.ValueConverter
{
    // returns Double
    public class SubstractConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (null == values || (values.Count() != 3) || values.Any(value => value == null || value == DependencyProperty.UnsetValue) == true)
            {
                return Binding.DoNothing;
            }

            bool bVisible = (bool)values[2];
            if(bVisible==false) { return 0.0; }
            

            double dBar = (double)values[0];
            double dslider = (double)values[1];

            // Example: bar 80 and slider 30 give 50. Slider 100 clamps up to 0, and slider -10
            // gives 90, which is then limited to 80.
            dBar -= dslider;
            dBar = Math.Max(0, dBar);
            dBar = Math.Min((double)values[0], dBar);

            return dBar;
        }
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Convert back not supported.");
        }
    }
}
