using System;

namespace Sydefen.ComponentModel.Definitions.Attributes.PropertyTypes
{
    /// <summary>
    /// The property holds the e-mail account a component sends with (edited by the account editor).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class EMailAccountSettingsPropertyTypeAttribute : Attribute
    {
    }
}
