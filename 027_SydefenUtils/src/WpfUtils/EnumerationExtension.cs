/*
 * Markup extension that turns an enum type, or a nullable enum type, into an array of value and
 * description pairs for XAML item sources. Each description comes from the member's
 * DescriptionAttribute, falling back to the member's name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;

namespace Sydefen.Utils.WpfUtils
{
    public class EnumerationExtension : MarkupExtension
    {
        private Type _enumType;

        public EnumerationExtension(Type enumType)
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            EnumType = enumType;
        }
        public Type EnumType
        {
            get { return _enumType; }
            // Stores the type as given, nullable wrapper included; only its underlying type has to
            // be an enum, otherwise ArgumentException is thrown.
            private set
            {
                if (_enumType == value)
                    return;

                var enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (enumType.IsEnum == false)
                    throw new ArgumentException("Type must be an Enum");

                _enumType = value;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Enum.GetValues throws for a Nullable type, so the underlying enum type is used here.
            var enumValues = Enum.GetValues(Nullable.GetUnderlyingType(EnumType) ?? EnumType);

            return (from object enumValue in enumValues
                    select new EnumerationMember
                    {
                        Value = enumValue,
                        Description = GetDescription(enumValue)
                    }).ToArray();
        }

        /// <summary>
        /// Example: a member marked [Description("High priority")] yields that text, while an
        /// unmarked member yields its own name. The field is found by the value's name, which works
        /// for values produced by Enum.GetValues.
        /// </summary>
        private string GetDescription(object enumValue)
        {
            var descriptionAttribute = (Nullable.GetUnderlyingType(EnumType) ?? EnumType)
                .GetField(enumValue.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false)
                .FirstOrDefault() as DescriptionAttribute;

            return descriptionAttribute != null
                ? descriptionAttribute.Description
                : enumValue.ToString();
        }

        public class EnumerationMember
        {
            /// <summary>
            /// Description is the display text; Value holds the boxed enum value itself.
            /// </summary>
            public string Description { get; set; }
            public object Value { get; set; }
        }
    }
}
