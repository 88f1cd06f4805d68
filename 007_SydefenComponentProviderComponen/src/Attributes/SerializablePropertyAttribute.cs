using System;

namespace Sydefen.ComponentProvider.Attributes
{
    /// <summary>
    /// Marks a component property that is stored with the component's configuration (the OCPP
    /// client marks its _Property_ accessors so).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SerializablePropertyAttribute : Attribute
    {
    }
}
