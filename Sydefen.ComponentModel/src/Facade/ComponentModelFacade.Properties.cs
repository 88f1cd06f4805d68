using System;
using System.Xml.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The properties of components, view models and pages as the editor's property commands and
    /// property window read and set them. A property may be held by the component, by its view
    /// model or by both; a page's properties are its page view model's.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Delegates
        private delegate bool TriggerValueDelegate(string sInternalPropertyName, object Value, ref string ErrorMessage);
        #endregion Delegates

        #region Setting
        /// <summary>
        /// Sets a property of a component (its component and view model, whichever holds it) or of
        /// a page through their TriggerValue; a registered property their TriggerValue does not
        /// handle is set as given. false with the reason if the value is refused or the property
        /// unknown. A taken value marks the page modified.
        /// </summary>
        public bool TriggerPropertyValue(PPCID ID, string sInternalPropertyName, object Value, out string sReason)
        {
            sReason = string.Empty;
            bool bKnown = false;
            bool bTaken = false;
            SydefenComponent component = ID.IsComponent() ? GetComponent(ID) : null;
            if (component != null && component.GetStoredPropertyType(sInternalPropertyName) != null)
            {
                bKnown = true;
                bTaken |= Trigger(component.TriggerValue, component.SetValue, sInternalPropertyName, Value, ref sReason);
            }
            SydefenComponentViewModel vm = GetPropertyHolderViewModel(ID);
            if (vm != null && vm.GetStoredPropertyType(sInternalPropertyName) != null)
            {
                bKnown = true;
                bTaken |= Trigger(vm.TriggerValue, vm.SetValue, sInternalPropertyName, Value, ref sReason);
            }
            if (!bKnown)
            {
                sReason = string.Format("{0} has no property {1}.", ID, sInternalPropertyName);
            }
            if (bTaken)
            {
                SetPageModified(ID, true);
            }
            return bTaken;
        }

        private static bool Trigger(TriggerValueDelegate trigger, Action<string, object> setValue, string sInternalPropertyName, object Value, ref string sReason)
        {
            string sError = string.Empty;
            if (trigger(sInternalPropertyName, Value, ref sError))
            {
                return true;
            }
            if (!string.IsNullOrEmpty(sError))
            {
                sReason = sError;
                return false;
            }
            setValue(sInternalPropertyName, Value);
            return true;
        }
        #endregion Setting

        #region Reading
        /// <summary>
        /// A copy of a property's value (the component's, else the view model's or the page's) that
        /// later changes of the value don't reach, with the flags it was registered with; null if
        /// the property is unknown.
        /// </summary>
        public object GetPropertyValueCopy(PPCID ID, string sInternalPropertyName, out uint Flags)
        {
            Flags = 0;
            object value = null;
            SydefenComponent component = ID.IsComponent() ? GetComponent(ID) : null;
            SydefenComponentViewModel vm = GetPropertyHolderViewModel(ID);
            Type type = null;
            if (component != null && component.GetStoredPropertyType(sInternalPropertyName) != null)
            {
                value = component.GetValue(sInternalPropertyName);
                Flags = component.GetStoredPropertyFlags(sInternalPropertyName);
                type = component.GetStoredPropertyType(sInternalPropertyName);
            }
            else if (vm != null && vm.GetStoredPropertyType(sInternalPropertyName) != null)
            {
                value = vm.GetValue(sInternalPropertyName);
                Flags = vm.GetStoredPropertyFlags(sInternalPropertyName);
                type = vm.GetStoredPropertyType(sInternalPropertyName);
            }
            return Copy(sInternalPropertyName, type, value);
        }

        /// <summary>
        /// A copy of a value: a clone where the value clones itself, else what the XmlSerializer
        /// writes and reads back; values and texts as they are.
        /// </summary>
        private static object Copy(string sName, Type type, object value)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            ICloneable cloneable = value as ICloneable;
            if (cloneable != null)
            {
                return cloneable.Clone();
            }
            XElement ep = SolutionFiles.WriteProperty(sName, type, value);
            object copy;
            return ep != null && SolutionFiles.ReadProperty(ep, value.GetType(), out copy) ? copy : value;
        }

        /// <summary>
        /// The view model that holds the properties of the ID: a page's page view model, else the
        /// component's view model.
        /// </summary>
        private SydefenComponentViewModel GetPropertyHolderViewModel(PPCID ID)
        {
            return ID.IsComponent() ? GetViewModel(ID) : ID.IsPage() ? GetExistingPageViewModel(ID) : null;
        }
        #endregion Reading
    }
}
