/*
 * Turns a boolean into the opposite visibility for WPF bindings: true gives Visibility.Hidden and
 * false gives Visibility.Visible. The markup extension returns the single static Instance, so
 * every XAML use shares one converter that holds no state.
 */
using Sydefen.Definitions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Sydefen.Utils.WpfUtils
{
    public class BooleanInvertToVisibilityConverterExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return BooleanInvertToVisibilityConverter.Instance;
        }
    }

    public class BooleanInvertToVisibilityConverter : IValueConverter
    {
        public static BooleanInvertToVisibilityConverter Instance = new BooleanInvertToVisibilityConverter();
            
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other target type gets null.
            if (targetType == typeof(Visibility))
            {
                bool returnvalue = true;
                // Evauluate value - default to non visible

                try
                {
                    // Convert.ToBoolean maps null to false (so null shows the element), nonzero
                    // numbers to true, and "True"/"False" strings by their text. Anything else
                    // throws and is logged, and the initial true keeps the element hidden.
                    returnvalue = System.Convert.ToBoolean(value);
                }
                catch (Exception e)
                {
                    SimpleTrace.DebugError(e.ToString());
                }
                if (returnvalue)
                {
                    // Hidden rather than Collapsed, so the element still takes up its layout
                    // space.
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

    }
}
