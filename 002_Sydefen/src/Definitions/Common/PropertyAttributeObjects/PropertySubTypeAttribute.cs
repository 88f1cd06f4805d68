using System;

namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// The sub type of a property's value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class PropertySubTypeAttribute : Attribute
    {
        public PropertySubTypeAttribute(ePropertySubType subType)
        {
            SubType = subType;
        }

        public ePropertySubType SubType { get; private set; }
    }
}
