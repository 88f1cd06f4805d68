using System.Collections.Generic;
using System.Windows.Controls;
using Sydefen.Definitions.Property;

namespace Sydefen.Component.Definitions.TypeInfo
{
    /// <summary>
    /// The property descriptions of one component type (display names, help texts, sort order),
    /// registered with the items provider under the component type name.
    /// </summary>
    public interface IPropertyDescriptionBag
    {
        /// <summary>
        /// Adds the description of a property; a property is described once.
        /// </summary>
        void AddDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyName, string sPropertyDescription, ushort Flags, ValidationRule rule, List<string> DependentProperties);

        /// <summary>
        /// Replaces the description of a property (a subclass changing what its base described).
        /// </summary>
        void UpdatePropertyDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyDisplayName, string sPropertyDescription, ushort Flags, ValidationRule rule, List<string> DependentProperties);

        /// <summary>
        /// Appends a property to its group; groups and properties are shown in the order they were added.
        /// </summary>
        void AddToSortOrder(string sGroupName, string sInternalPropertyName);

        /// <summary>
        /// The description of a property, null when it is not described.
        /// </summary>
        PropertyDescription GetPropertyDescription(string sInternalPropertyName);

        /// <summary>
        /// The sort order: per group (in the order the groups were first named) the properties in the order
        /// they were added.
        /// </summary>
        OrderedHashtable<PropertyDescriptionSortInfo> GetSortInfo();

        /// <summary>
        /// Releases the descriptions; the items provider calls it when it is disposed.
        /// </summary>
        void Dispose();
    }
}
