using System;

namespace Sydefen.Definitions.Common.PropertyAttributeObjects
{
    /// <summary>
    /// What happens when the value of a property or data point changes: the method of the component (by name) to call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyValueChangeHandlingAttribute : Attribute
    {
        public PropertyValueChangeHandlingAttribute(object target, string methodName, ePropertyValueChangeHandling handling)
        {
            Target = target;
            MethodName = methodName;
            Handling = handling;
        }

        public object Target { get; private set; }

        public string MethodName { get; private set; }

        public ePropertyValueChangeHandling Handling { get; private set; }
    }
}
