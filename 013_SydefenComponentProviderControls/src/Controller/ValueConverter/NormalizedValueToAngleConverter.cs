/*
 * A multi-value converter that maps a normalized value onto an angle between -75 and 75 degrees,
 * for use as a rotation. The second value is a flag; when it is false, the result is the end
 * angle.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.ValueConverter
{
    // returns D(ouble)
    public class NormalizedValueToAngleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (null == values || (values.Count() != 2) || values.Any(value => value == null || value == DependencyProperty.UnsetValue) == true)
            {
                return Binding.DoNothing;
            }

            // The first value must be a boxed double and the second a boxed bool, or the casts
            // throw.
            double currentValue = (double)values[0];

            // prevent NAN
            if (Double.IsNaN(currentValue) || Double.IsInfinity(currentValue)) { currentValue = 0.0; }

            double StartAngle = -75;
            double EndAngle = 75;
            bool bShowValue = (bool)values[1];

            // no controller value avaliable
            if(false == bShowValue) { return EndAngle; }

            // e.g., 75 = 0.0 + |-75|
            double offset = 0.0 + Math.Abs(StartAngle);

            // e.g. 150 = 75 + 75
            double range = EndAngle + offset;

            // Example: 0.0 gives -75, 0.5 gives 0 and 1.0 gives 75. There is no clamping, so 1.2
            // gives 105.
            double retVal = (currentValue * range) - offset;

            return retVal;

        }
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Two way Binding Not allowed");
        }
    }
}
