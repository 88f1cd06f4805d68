using System;

namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// Whether the value of a property is kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyPersistenceAttribute : Attribute
    {
        public PropertyPersistenceAttribute(ePropertyPersistence persistence)
        {
            Persistence = persistence;
        }

        public ePropertyPersistence Persistence { get; private set; }
    }
}
