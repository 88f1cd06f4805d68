using System;

namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// A component method offered as a command: its name, whether it is shown and whether it takes no value, and its description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class MethodAttribute : Attribute
    {
        public MethodAttribute(string name, bool visible, bool readOnly, string description)
        {
            Name = name;
            Visible = visible;
            ReadOnly = readOnly;
            Description = description;
        }

        public string Name { get; private set; }

        public bool Visible { get; private set; }

        public bool ReadOnly { get; private set; }

        public string Description { get; private set; }
    }
}
