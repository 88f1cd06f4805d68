using System;

namespace Sydefen.ComponentModel.Definitions.Attributes.PropertyTypes
{
    /// <summary>
    /// The property is edited by a file-open dialog with the given title and filter; without
    /// restriction to the file system a name that is no file (a program on the path) is kept too.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PropertyTypeFileOpenAttribute : Attribute
    {
        #region Constructors
        public PropertyTypeFileOpenAttribute(string title, string filter, bool restrictToFileSystem = true)
        {
            Title = title;
            Filter = filter;
            RestrictToFileSystem = restrictToFileSystem;
        }
        #endregion Constructors

        #region Properties
        public string Title { get; private set; }
        public string Filter { get; private set; }
        public bool RestrictToFileSystem { get; private set; }
        #endregion Properties
    }
}
