using System;

namespace Sydefen.Component.Definitions.HelperClasses
{
    /// <summary>
    /// The name and type under which a component property is kept in the component's stored
    /// values (the name given to GetValue, SetValue and AddProperty).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class XmlInnerValueAttribute : Attribute
    {
        public XmlInnerValueAttribute(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public Type Type { get; }
    }
}
