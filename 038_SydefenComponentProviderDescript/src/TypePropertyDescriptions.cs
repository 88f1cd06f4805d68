/*
 * Holds one property-description bag per instance and offers typed entry points to it. Subclasses
 * override InitPropertyDescriptions to fill the bag through AddPropertyDescription and
 * AddToSortOrder. Consumers read it back with GetPropertyDescription or GetPropertyDescriptionBag.
 * Every AddPropertyDescription overload ends in the ushort-flag form, which calls the bag's
 * AddDescription. Both UpdatePropertyDescription overloads end in the bag's
 * UpdatePropertyDescription.
 */
using System;
using System.Collections.Generic;

using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Definitions.Property;

namespace Sydefen.ComponentProvider.Descriptions
{
    public class TypePropertyDescriptions
    {
        /// <summary>
        /// Empty here, so a derived class's base.InitPropertyDescriptions call at this level adds
        /// nothing.
        /// </summary>
        public virtual void InitPropertyDescriptions()
        {
        }

        /// <summary>
        /// Reads back from the bag by internal name only, with no type key.
        /// </summary>
        public PropertyDescription GetPropertyDescription(string sInternalPropertyName)
        {
            return _PropDesc.GetPropertyDescription(sInternalPropertyName);
        }

        /// <summary>
        /// Forwards to the bag. The flags (0 when not given), the rule and dependent-properties list are optional and may stay
        /// null.
        /// </summary>
        public void AddPropertyDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyName, string sPropertyDescription, ushort Flags = 0, System.Windows.Controls.ValidationRule pValidationRule = null, List<string> pDependencyList = null)
        {
            _PropDesc.AddDescription(sCleanComponentTypeName, sInternalPropertyName, sPropertyName, sPropertyDescription, Flags, pValidationRule, pDependencyList);
        }

        /// <summary>
        /// Forwards to the bag's update method with the same arguments; the rule and the dependent
        /// list default to null.
        /// </summary>
        public void UpdatePropertyDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyDisplayName, string sPropertyDescription, ushort Flags, System.Windows.Controls.ValidationRule rule = null, List<string> DependentProperties = null)
        {
            _PropDesc.UpdatePropertyDescription(sCleanComponentTypeName, sInternalPropertyName, sPropertyDisplayName, sPropertyDescription, Flags, rule, DependentProperties);
        }

        /// <summary>
        /// The forms for flags given as one of the descriptions' flag enums (their values are those of
        /// Sydefen.Definitions.PropertyFlags).
        /// </summary>
        public void AddPropertyDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyName, string sPropertyDescription, Enum Flags, System.Windows.Controls.ValidationRule rule = null, List<string> DependentProperties = null)
        {
            // Convert.ToUInt16 takes the enum's numeric value, so a member worth 32 becomes flags
            // 32. A value above 65535 or below 0 throws OverflowException.
            AddPropertyDescription(sCleanComponentTypeName, sInternalPropertyName, sPropertyName, sPropertyDescription, Convert.ToUInt16(Flags), rule, DependentProperties);
        }

        /// <summary>
        /// The forms the BACnet client's descriptions call by the names validationRule and dependendProperties.
        /// </summary>
        public void AddPropertyDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyName, string sPropertyDescription, System.Windows.Controls.ValidationRule validationRule, List<string> dependendProperties = null)
        {
            // Flags become 0; the (ushort) cast makes the call bind to the ushort-flag overload.
            AddPropertyDescription(sCleanComponentTypeName, sInternalPropertyName, sPropertyName, sPropertyDescription, (ushort)0, validationRule, dependendProperties);
        }

        public void AddPropertyDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyName, string sPropertyDescription, ushort Flags, List<string> dependendProperties)
        {
            // Passes a null rule, so a dependency list can be given with flags but without a rule.
            AddPropertyDescription(sCleanComponentTypeName, sInternalPropertyName, sPropertyName, sPropertyDescription, Flags, null, dependendProperties);
        }

        /// <summary>
        /// The form with a rule and no flags.
        /// </summary>
        public void AddPropertyDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyName, string sPropertyDescription, System.Windows.Controls.ValidationRule rule)
        {
            AddPropertyDescription(sCleanComponentTypeName, sInternalPropertyName, sPropertyName, sPropertyDescription, (ushort)0, rule);
        }

        public void UpdatePropertyDescription(string sCleanComponentTypeName, string sInternalPropertyName, string sPropertyDisplayName, string sPropertyDescription, Enum Flags, System.Windows.Controls.ValidationRule rule = null, List<string> DependentProperties = null)
        {
            UpdatePropertyDescription(sCleanComponentTypeName, sInternalPropertyName, sPropertyDisplayName, sPropertyDescription, Convert.ToUInt16(Flags), rule, DependentProperties);
        }

        /// <summary>
        /// Created with each instance, so a subclass's base call fills the same bag that the
        /// subclass then extends.
        /// </summary>
        private IPropertyDescriptionBag _PropDesc = new PropertyDescriptionBagImplementation();

        /// <summary>
        /// Returns the field itself, so changes made through it show in later lookups on this
        /// instance.
        /// </summary>
        public IPropertyDescriptionBag GetPropertyDescriptionBag()
        {   
            return _PropDesc;
        }

        /// <summary>
        /// Forwards the group name and the internal name to the bag; the subclasses take their
        /// group names from PropertyGroupRes.
        /// </summary>
        public void AddToSortOrder(string sGroupName, string sInternalPropertyName)
        {
            _PropDesc.AddToSortOrder(sGroupName, sInternalPropertyName);
        }
    }
}
