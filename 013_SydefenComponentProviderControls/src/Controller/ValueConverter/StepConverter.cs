/*
 * A converter that rounds a double down to a multiple of the step given as the converter
 * parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.ValueConverter
{
    // param c0: Current value
    // param c1: Step

    class StepConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            double dVal = (double)value;
            // Parsed with the current thread culture, not the culture argument.
            double dStep = Double.Parse(parameter.ToString());
            // Example: 7.3 with step 2 gives 6. Floor rounds negative values away from zero, so -1
            // gives -2.
            return Math.Floor(dVal/dStep)*dStep;
        }
        public object ConvertBack(object value, System.Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Convert back not supported.");
        }
    }
}
