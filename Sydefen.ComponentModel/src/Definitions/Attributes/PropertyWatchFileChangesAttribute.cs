using System;

namespace Sydefen.ComponentModel.Definitions.Attributes
{
    /// <summary>
    /// Whether a change of the component property changes the saved page (and asks to save it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PropertyWatchFileChangesAttribute : Attribute
    {
        #region Constructors
        public PropertyWatchFileChangesAttribute(bool watch)
        {
            Watch = watch;
        }
        #endregion Constructors

        #region Properties
        public bool Watch { get; private set; }
        #endregion Properties
    }
}
