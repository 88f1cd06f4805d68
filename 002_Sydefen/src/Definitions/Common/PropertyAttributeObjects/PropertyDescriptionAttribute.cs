using System;

namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// Name and description of a component property or command as the editor shows them, with its flags (e.g. "Readable") and category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyDescriptionAttribute : Attribute
    {
        public PropertyDescriptionAttribute(string name, string description, string[] flags = null, string category = null)
        {
            Name = name;
            Description = description;
            Flags = flags;
            Category = category;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string[] Flags { get; private set; }

        public string Category { get; private set; }
    }
}
