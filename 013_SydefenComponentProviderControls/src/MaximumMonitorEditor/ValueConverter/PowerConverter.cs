/*
 * A one-way multi-value converter that turns a power flag (values[0]) and a power value in kW
 * (values[1]) into display text. An absent flag gives "-.- kW", and values of 1000 or more are
 * shown in MW.
 */
using System;
using System.Windows.Data;

using Sydefen.Definitions;
using System.Globalization;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MaximumMonitorEditor.ValueConverter
{
    public class PowerConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null array returns Binding.DoNothing, so the target keeps its current text.
            if (values == null || DependencyProperty.UnsetValue == values)
            {
                return Binding.DoNothing;
            }

            bool power = false;
            double powerValue = 0;

            try
            {
                // If either input is still unset, power stays false and the placeholder is shown.
                if (values[0] != DependencyProperty.UnsetValue
                    && values[1] != DependencyProperty.UnsetValue)
                {
                    power = System.Convert.ToBoolean(values[0]);
                    powerValue = System.Convert.ToDouble(values[1]);
                }
            }
            catch (Exception ex)
            {
                // If values[0] converts but values[1] fails, power is already true and powerValue
                // is still 0, giving "0.0 kW".
                SimpleTrace.Warning(ex.ToString());
            }
            //Factor unit
            string unit = "";

            string val;
            if (!power)
            {
                val = "-.- kW";
            }
            else
            {
                // For example, 850 gives "850.0 kW" and 2500 becomes 2.5, giving "2.5 MW";
                // negative values fall under kW, and NaN matches neither branch, so it gets no
                // unit.
                if (powerValue < 1000d)
                {
                    unit = " kW";
                }
                else if (powerValue >= 1000.0d)
                {
                    unit = " MW";
                    powerValue /= 1000;
                }
                try
                {
                    // ToString with a format uses the current thread culture, not the culture
                    // argument, so the decimal separator follows the thread.
                    val = powerValue.ToString("0.0");
                }
                catch (FormatException)
                {
                    val = powerValue.ToString();
                }
                val += unit;
            }

            return val;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("no two way binding allowed!");
        }
    }
}
