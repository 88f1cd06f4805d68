using System;
using System.ComponentModel;
using System.Reflection;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Texts attached to enum values.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// The text of the value's first attribute (a Description); the value's name when it has
        /// none.
        /// </summary>
        public static string GetFirstAttributeString(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field != null)
            {
                object[] attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length > 0)
                    return ((DescriptionAttribute)attributes[0]).Description;
            }
            return value.ToString();
        }
    }
}
