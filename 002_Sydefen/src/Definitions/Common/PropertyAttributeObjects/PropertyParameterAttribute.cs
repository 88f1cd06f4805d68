using System;

namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// A parameter of a command: its key, name and description, its type and editor, range, defaults and flags.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyParameterAttribute : Attribute
    {
        public PropertyParameterAttribute(string key, string name, string description, ePropertyParameterType parameterType, eCommandParamter editor, double minimum, double maximum, string defaultValue, string format, int decimals, int order, bool visible, bool mandatory, string unit)
        {
            Key = key;
            Name = name;
            Description = description;
            ParameterType = parameterType;
            Editor = editor;
            Minimum = minimum;
            Maximum = maximum;
            DefaultValue = defaultValue;
            Format = format;
            Decimals = decimals;
            Order = order;
            Visible = visible;
            Mandatory = mandatory;
            Unit = unit;
        }

        public string Key { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public ePropertyParameterType ParameterType { get; private set; }

        public eCommandParamter Editor { get; private set; }

        public double Minimum { get; private set; }

        public double Maximum { get; private set; }

        public string DefaultValue { get; private set; }

        public string Format { get; private set; }

        public int Decimals { get; private set; }

        public int Order { get; private set; }

        public bool Visible { get; private set; }

        public bool Mandatory { get; private set; }

        public string Unit { get; private set; }
    }
}
