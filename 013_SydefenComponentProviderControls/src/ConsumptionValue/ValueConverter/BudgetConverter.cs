/*
 * Multi-value converter that turns one of a node's budget values into text, chosen by a boolean.
 * The node view model comes first and the flag second. Any other input gives Binding.DoNothing,
 * and converting back is not supported.
 */
using System;
using System.Windows.Data;
using Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ConsumptionValue.ValueConverter
{
    public class BudgetConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || System.Windows.DependencyProperty.UnsetValue == values)
            {
                return Binding.DoNothing;
            }
            if (values.Length == 2)
            {
                if (values[0] is BaseNodeViewModel && values[1] is System.Boolean)
                {
                    BaseNodeViewModel node = (BaseNodeViewModel)values[0];
                    // True picks the amount budget and false the costs budget; for example, a node
                    // with AmountBudgetValue 500 and true yields the string "500".
                    return string.Format("{0}", (System.Boolean) values[1] ? node.AmountBudgetValue : node.CostsBudgetValue);
                }
            } 
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {          
            throw new NotSupportedException();
        }
    }
}
