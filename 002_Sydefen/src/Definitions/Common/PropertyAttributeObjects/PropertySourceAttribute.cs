using System;

namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// Where the value of a property or command comes from: a data point of its own (with its type name) and whether it receives and sends.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class PropertySourceAttribute : Attribute
    {
        public PropertySourceAttribute(bool isStatic, object source, object sourceName, string typeName, bool receiving, bool sending)
        {
            IsStatic = isStatic;
            Source = source;
            SourceName = sourceName;
            TypeName = typeName;
            Receiving = receiving;
            Sending = sending;
        }

        public bool IsStatic { get; private set; }

        public object Source { get; private set; }

        public object SourceName { get; private set; }

        public string TypeName { get; private set; }

        public bool Receiving { get; private set; }

        public bool Sending { get; private set; }
    }
}
