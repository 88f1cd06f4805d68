using System;

namespace Sydefen.ComponentModel.Definitions.Attributes.PropertyTypes
{
    /// <summary>
    /// The property is a parameter text edited by the parameter requester.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PropertyTypeParameterRequesterAttribute : Attribute
    {
    }
}
