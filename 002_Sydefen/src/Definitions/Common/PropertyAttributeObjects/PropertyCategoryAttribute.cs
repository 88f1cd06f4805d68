using System;

namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// The category of a property (configuration or state).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyCategoryAttribute : Attribute
    {
        public PropertyCategoryAttribute(ePropertyCategory category)
        {
            Category = category;
        }

        public ePropertyCategory Category { get; private set; }
    }
}
