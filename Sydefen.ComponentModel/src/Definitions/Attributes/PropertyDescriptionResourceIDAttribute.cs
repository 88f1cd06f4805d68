using System;

namespace Sydefen.ComponentModel.Definitions.Attributes
{
    /// <summary>
    /// The description of a component property in the property grid, by resource number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PropertyDescriptionResourceIDAttribute : Attribute
    {
        #region Constructors
        public PropertyDescriptionResourceIDAttribute(int resourceID)
        {
            ResourceID = resourceID;
        }
        #endregion Constructors

        #region Properties
        public int ResourceID { get; private set; }
        #endregion Properties
    }
}
