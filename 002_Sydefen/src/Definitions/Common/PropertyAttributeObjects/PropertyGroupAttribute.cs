using System;

namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// The group (e.g. "95. Commands") a property or command is listed under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyGroupAttribute : Attribute
    {
        public PropertyGroupAttribute(string name, bool expanded)
        {
            Name = name;
            Expanded = expanded;
        }

        public string Name { get; private set; }

        public bool Expanded { get; private set; }
    }
}
