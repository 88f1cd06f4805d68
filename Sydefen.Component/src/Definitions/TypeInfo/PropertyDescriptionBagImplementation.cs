using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Sydefen.Definitions.Property;

namespace Sydefen.Component.Definitions.TypeInfo
{
    /// <summary>
    /// The property descriptions of one component type as the descriptions of part 038 fill them: each
    /// property once, under its internal name, and the sort order of the property grid (groups and
    /// their properties in the order they were added).
    /// </summary>
    public class PropertyDescriptionBagImplementation : IPropertyDescriptionBag
    {
        private readonly Dictionary<string, PropertyDescription> _DescriptionsByName = new Dictionary<string, PropertyDescription>();
        private readonly OrderedHashtable<PropertyDescriptionSortInfo> _SortInfo = new OrderedHashtable<PropertyDescriptionSortInfo>();

        /// <summary>
        /// A property described a second time throws: a subclass changes a description of its base
        /// with UpdatePropertyDescription.
        /// </summary>
        public void AddDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyName, string sPropertyDescription, ushort Flags, ValidationRule rule, List<string> DependentProperties)
        {
            if (_DescriptionsByName.ContainsKey(sInternalPropertyName))
                throw new Exception("Key already in list, a property shouldnt be described twice. Property: " + sInternalPropertyName);

            PropertyDescription pd = CreateDescription(sCleanComponentTypeName, sInternalPropertyName, sPropertyName, sPropertyDescription, Flags, rule, DependentProperties);
            _DescriptionsByName.Add(sInternalPropertyName, pd);
        }

        /// <summary>
        /// The new description replaces the old one; a property not described yet is added.
        /// </summary>
        public void UpdatePropertyDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyDisplayName, string sPropertyDescription, ushort Flags, ValidationRule rule, List<string> DependentProperties)
        {
            PropertyDescription old;
            if (_DescriptionsByName.TryGetValue(sInternalPropertyName, out old))
            {
                old.Dispose();
            }
            _DescriptionsByName[sInternalPropertyName] = CreateDescription(sCleanComponentTypeName, sInternalPropertyName, sPropertyDisplayName, sPropertyDescription, Flags, rule, DependentProperties);
        }

        public void AddToSortOrder(string sGroupName, string sInternalPropertyName)
        {
            _SortInfo.Add(sGroupName, new PropertyDescriptionSortInfo(sGroupName, sInternalPropertyName));
        }

        public PropertyDescription GetPropertyDescription(string sInternalPropertyName)
        {
            PropertyDescription pd;
            return _DescriptionsByName.TryGetValue(sInternalPropertyName, out pd) ? pd : null;
        }

        public OrderedHashtable<PropertyDescriptionSortInfo> GetSortInfo()
        {
            return _SortInfo;
        }

        public void Dispose()
        {
            foreach (PropertyDescription pd in _DescriptionsByName.Values)
            {
                pd.Dispose();
            }
            _DescriptionsByName.Clear();
            _SortInfo.Clear();
        }

        private static PropertyDescription CreateDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyName, string sPropertyDescription, ushort Flags, ValidationRule rule, List<string> DependentProperties)
        {
            return new PropertyDescription
            {
                CleanComponentTypeName = sCleanComponentTypeName,
                InternalName = sInternalPropertyName,
                DisplayName = sPropertyName,
                Description = sPropertyDescription,
                Flags = Flags,
                Checker = rule,
                DependentPropertiesList = DependentProperties
            };
        }
    }
}
