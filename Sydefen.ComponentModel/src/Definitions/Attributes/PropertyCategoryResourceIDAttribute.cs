using System;

namespace Sydefen.ComponentModel.Definitions.Attributes
{
    /// <summary>
    /// The category of a component property in the property grid, by resource number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PropertyCategoryResourceIDAttribute : Attribute
    {
        #region Constructors
        public PropertyCategoryResourceIDAttribute(int resourceID)
        {
            ResourceID = resourceID;
        }
        #endregion Constructors

        #region Properties
        public int ResourceID { get; private set; }
        #endregion Properties
    }
}
