using System;

namespace Sydefen.ComponentProvider.Attributes
{
    /// <summary>
    /// Marks a component class whose properties carry SerializablePropertyAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SerializableClassAttribute : Attribute
    {
    }
}
