/*
 * Shows an enum value as its DescriptionAttribute text, or as its member name when the attribute
 * is missing. The text can optionally be translated through a ResourceWrapper passed as the
 * converter parameter.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Markup;
using Sydefen.Definitions.Localization;

namespace Sydefen.Utils.WpfUtils.ValueConverters
{
    public class EnumDescriptionConverter : IValueConverter
    {
        private string GetEnumDescription(Enum enumerator, ResourceWrapper resourceWrapper)
        {
            // The field is found by the value's name, so the value must be a single named member.
            // A combined flags value or an undefined number has no such field, and GetField
            // returns null.
            FieldInfo fieldInfo = enumerator.GetType().GetField(enumerator.ToString());

            DescriptionAttribute attribute = fieldInfo.GetCustomAttributes(false).Cast<Attribute>().OfType<DescriptionAttribute>().FirstOrDefault();


            string description = attribute != null ? attribute.Description : enumerator.ToString();

            if (resourceWrapper == null)
            {
                return description;
            }
            // The description text itself is the key into the ResourceWrapper indexer.
            return resourceWrapper[description];
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values that are not enums pass through unchanged. A parameter of any other type
            // means no translation.
            return value is Enum ? GetEnumDescription((Enum)value, parameter as ResourceWrapper) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
