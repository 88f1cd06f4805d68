/*
 * A multi-value converter that returns the smaller or the larger of two bound doubles, chosen by
 * the converter parameter. Example: values 3.0 and 7.5 with parameter "Maximum" give 7.5.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.ValueConverter
{
    // returns D(ouble)
    public class MinimumMaximumConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Both values must already be boxed doubles; a boxed int fails the type test and
            // yields DoNothing, so the target keeps its value.
            if (null == values 
                || (values.Count() != 2) 
                || values.Any(value => value == null || value == DependencyProperty.UnsetValue) == true
                || (!(values[0] is double)) || !(values[1] is double))
            {
                return Binding.DoNothing;
            }
            
            if (parameter.ToString() == "Minimum") { return Math.Min((double)values[0],(double)values[1]); }
            if (parameter.ToString() == "Maximum") { return Math.Max((double)values[0], (double)values[1]); }
            // Any parameter text other than "Minimum" or "Maximum" leaves the target unchanged.
            return Binding.DoNothing;
        }
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("two way binding not allowed");
        }
    }
}
