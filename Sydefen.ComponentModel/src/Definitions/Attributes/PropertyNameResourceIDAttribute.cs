using System;

namespace Sydefen.ComponentModel.Definitions.Attributes
{
    /// <summary>
    /// The display name of a component property in the property grid: a resource of the given
    /// assembly, found by number or key, with a default name where the resource has none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PropertyNameResourceIDAttribute : Attribute
    {
        #region Constructors
        public PropertyNameResourceIDAttribute(int resourceID, string assemblyName, bool hidden, string resourceKey, string defaultName)
        {
            ResourceID = resourceID;
            AssemblyName = assemblyName;
            Hidden = hidden;
            ResourceKey = resourceKey;
            DefaultName = defaultName;
        }
        #endregion Constructors

        #region Properties
        public int ResourceID { get; private set; }
        public string AssemblyName { get; private set; }
        public bool Hidden { get; private set; }
        public string ResourceKey { get; private set; }
        public string DefaultName { get; private set; }
        #endregion Properties
    }
}
