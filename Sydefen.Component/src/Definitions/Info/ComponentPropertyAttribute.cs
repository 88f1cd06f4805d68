using System;

namespace Sydefen.Component.Definitions.Info
{
    /// <summary>
    /// Marks a component property for a generated settings form: the kind of its value, the
    /// resource number of its caption and its group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ComponentPropertyAttribute : Attribute
    {
        public eConfigProperty ConfigType { get; }

        public int ResourceId { get; }

        public int Group { get; }

        public ComponentPropertyAttribute(eConfigProperty configType, int resourceId, int group)
        {
            ConfigType = configType;
            ResourceId = resourceId;
            Group = group;
        }

        public ComponentPropertyAttribute(int resourceId, int group)
            : this(eConfigProperty.NONE, resourceId, group)
        {
        }
    }
}
