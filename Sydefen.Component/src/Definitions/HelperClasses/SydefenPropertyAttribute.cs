using System;

namespace Sydefen.Component.Definitions.HelperClasses
{
    /// <summary>
    /// How a component property is shown in a generated configuration view: its name, category,
    /// help text, default value and format; a switch may be shown in a radio group with the texts
    /// of its two states.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SydefenPropertyAttribute : Attribute
    {
        public string DisplayName { get; set; } = string.Empty;

        public string Category { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public object DefaultValue { get; set; }

        public SydefenPropertyFormat Format { get; set; }

        /// <summary>
        /// The radio group a switch belongs to; the switches of one group are shown together.
        /// </summary>
        public string RadioGroups { get; set; } = string.Empty;

        public string RadioCheckedText { get; set; } = string.Empty;

        public string RadioUncheckedText { get; set; } = string.Empty;
    }
}
