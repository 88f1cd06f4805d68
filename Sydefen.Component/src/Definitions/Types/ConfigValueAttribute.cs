using System;

namespace Sydefen.Component.Definitions.Types
{
    /// <summary>
    /// Marks a property of a component as a configuration value, with its default value or the
    /// type converter of its value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigValueAttribute : Attribute
    {
        public ConfigValueAttribute()
        {
        }

        public ConfigValueAttribute(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public ConfigValueAttribute(Type converterType)
        {
            ConverterType = converterType;
        }

        public object DefaultValue { get; private set; }

        public Type ConverterType { get; private set; }
    }
}
