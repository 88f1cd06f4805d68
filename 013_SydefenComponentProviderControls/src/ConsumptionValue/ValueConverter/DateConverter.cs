/*
 * Multi-value converter that shows a start date, a finish date and a show-finish flag as
 * short-date text, either a single date or a range; converting back is not supported.
 */
using System;
using System.Windows.Data;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ConsumptionValue.ValueConverter
{
    public class DateConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,  object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || System.Windows.DependencyProperty.UnsetValue == values)
            {
                return Binding.DoNothing;
            }
            try
            {
                // Waits until all three bound values are set. Until then, and on conversion errors
                // or arrays with fewer than three items, Binding.DoNothing leaves the target
                // unchanged; thrown errors are also logged.
                if ( (values[0] != System.Windows.DependencyProperty.UnsetValue) && 
                     (values[1] != System.Windows.DependencyProperty.UnsetValue) &&                      
                     (values[2] != System.Windows.DependencyProperty.UnsetValue) )
                {
                    DateTime startDate = System.Convert.ToDateTime(values[0]);
                    DateTime finishDate = System.Convert.ToDateTime(values[1]);
                    Boolean  showFinishDate = System.Convert.ToBoolean(values[2]);
                    // ToShortDateString uses the current thread culture, not the culture
                    // parameter. With a start d1, a finish d2 and true, the result is "d1-d2";
                    // with false it is just "d1".
                    return showFinishDate ? String.Concat(startDate.ToShortDateString(), @"-", finishDate.ToShortDateString()) : startDate.ToShortDateString();                  
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {          
            throw new NotSupportedException();
        }        
    }
}
