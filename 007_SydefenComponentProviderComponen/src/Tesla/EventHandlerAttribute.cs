using System;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    /// <summary>
    /// Describes a data point handler of the Tesla component: what writing the data point does and
    /// the style of the control that suits it on a client page.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class EventHandlerAttribute : Attribute
    {
        public EventHandlerAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }

        public string StyleName { get; set; }
    }
}
