/*
 * Multi-value converter that looks up a ControlTemplate by key among the resources visible to a
 * given element, plus a markup extension that hands XAML the one shared converter instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace Sydefen.Utils.WpfUtils
{
    public class ControlTemplateConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var element = values[0] as FrameworkElement;
            var templateKey = values[1] as string;

            // Expects values[0] to be the element and values[1] the key; a non-element or
            // non-string value gives null.
            if (element == null || templateKey == null)
                return null;

            // TryFindResource returns null when nothing is found; a resource of another type makes
            // this cast throw.
            ControlTemplate value = (ControlTemplate)element.TryFindResource(templateKey);

            return value;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static ControlTemplateConverter Instance = new ControlTemplateConverter();
    }
    public class ControlTemplateConverterExtension : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ControlTemplateConverter.Instance;
        }
    }
}
