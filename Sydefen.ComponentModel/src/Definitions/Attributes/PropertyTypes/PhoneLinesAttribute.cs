using System;

namespace Sydefen.ComponentModel.Definitions.Attributes.PropertyTypes
{
    /// <summary>
    /// The property holds the SIP phone lines of a door phone (edited by the phone line editor).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PhoneLinesAttribute : Attribute
    {
    }
}
