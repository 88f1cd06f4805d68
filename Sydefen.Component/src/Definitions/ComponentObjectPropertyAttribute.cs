using System;
using Sydefen.Definitions;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// The property groups of a component's properties, as flags of AddProperty (the Tesla
    /// component's names): a setting shown in the property grid, or a list of the user's own whose
    /// entries become shared properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ComponentObjectPropertyAttribute : Attribute
    {
        public const ushort PropertyGroup_Default = SydefenComponent.PropertyType.Config;
        public const ushort PropertyGroup_Configuration = SydefenComponent.PropertyType.Addressable;
    }
}
