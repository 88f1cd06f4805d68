using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Property;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The properties of components, view models and pages as the editor's property commands and
    /// property window read and set them. A property may be held by the component, by its view
    /// model or by both; a page's properties are its page view model's. The property grid shows
    /// the properties the type's property descriptions (registered under the component type name,
    /// a page's under "SydefenPageViewModel") name, in their groups and order.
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
            Type type;
            ushort flags;
            object value = GetHeldValue(ID, sInternalPropertyName, out type, out flags);
            Flags = flags;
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

        #region Property grid
        private const string PAGE_DESCRIPTIONS = "SydefenPageViewModel";

        /// <summary>
        /// The rows of the property grid for a component: each described property the component
        /// or its view model holds, with its type and a copy of its value.
        /// </summary>
        public UIPropertyRowsBag GetComponentUIProperties(PPCID ComponentID)
        {
            UIPropertyRowsBag bag = new UIPropertyRowsBag(ComponentID);
            FillRows(bag, ComponentID, GetPropertyDescriptions(ComponentID), null);
            return bag;
        }

        /// <summary>
        /// The rows of the property grid for a page.
        /// </summary>
        public UIPropertyRowsBag GetPageUIProperties(PPCID PageID)
        {
            UIPropertyRowsBag bag = new UIPropertyRowsBag(PageID);
            FillRows(bag, PageID, GetPropertyDescriptions(PageID), null);
            return bag;
        }

        /// <summary>
        /// The rows of the property grid for several components: the properties of the first that
        /// every other one describes and holds too, with the first one's values.
        /// </summary>
        public UIPropertyRowsBag GetComponentsUIMergedProperties(PPCIDList ComponentIDs)
        {
            if (ComponentIDs == null || ComponentIDs.Count == 0)
            {
                return new UIPropertyRowsBag(new PPCID());
            }
            PPCID first = ComponentIDs[0];
            UIPropertyRowsBag bag = new UIPropertyRowsBag(first);
            FillRows(bag, first, GetPropertyDescriptions(first), sName => ComponentIDs.All(id =>
            {
                IPropertyDescriptionBag descriptions = GetPropertyDescriptions(id);
                Type type;
                ushort flags;
                if (descriptions == null || descriptions.GetPropertyDescription(sName) == null)
                {
                    return false;
                }
                GetHeldValue(id, sName, out type, out flags);
                return type != null;
            }));
            return bag;
        }

        /// <summary>
        /// A property's value and flags (those of its description, else those it was registered
        /// with); null if the property is unknown.
        /// </summary>
        public object GetPropertyValueAndFlags(PPCID ID, string sInternalPropertyName, ref ushort Flags)
        {
            Type type;
            ushort storedFlags;
            object value = GetHeldValue(ID, sInternalPropertyName, out type, out storedFlags);
            IPropertyDescriptionBag descriptions = GetPropertyDescriptions(ID);
            PropertyDescription pd = descriptions != null ? descriptions.GetPropertyDescription(sInternalPropertyName) : null;
            Flags = pd != null ? pd.Flags : storedFlags;
            return value;
        }

        /// <summary>
        /// The value to set: the one given if the description's rule accepts it, else the
        /// property's current value.
        /// </summary>
        public object ValidatePropertyValue(PPCID ID, string sInternalPropertyName, object Value)
        {
            IPropertyDescriptionBag descriptions = GetPropertyDescriptions(ID);
            PropertyDescription pd = descriptions != null ? descriptions.GetPropertyDescription(sInternalPropertyName) : null;
            if (pd == null || pd.Checker == null || pd.Checker.Validate(Value, CultureInfo.CurrentCulture).IsValid)
            {
                return Value;
            }
            Type type;
            ushort flags;
            return GetHeldValue(ID, sInternalPropertyName, out type, out flags);
        }

        /// <summary>
        /// What the editors of the property grid need of the project of the ID: its media, its
        /// pages, the size of the component.
        /// </summary>
        public IEditorDescriptorHelper GetEditorDescriptorHelper(PPCID ID, Type PropertyType)
        {
            SydefenProject project = GetActiveProjectObject(ID);
            SydefenComponentViewModel vm = ID.IsComponent() ? GetViewModel(ID) : null;
            bool bSized = vm != null && vm.GetStoredPropertyType("Width") != null;
            return new ProjectEditorDescriptorHelper(this)
            {
                ProjectMediaManager = project != null ? project.ProjectMediaManager : null,
                Width = bSized ? vm.Width : 0,
                Heigth = bSized ? vm.Height : 0,
                ProjectID = ID.ToProjID()
            };
        }

        private IPropertyDescriptionBag GetPropertyDescriptions(PPCID ID)
        {
            if (ID.IsPage())
            {
                return ItemsProvider.Singleton.GetTypePropertyDescriptions(PAGE_DESCRIPTIONS);
            }
            ComponentInfo ci = GetComponentInfo(ID);
            return ci != null ? ItemsProvider.Singleton.GetTypePropertyDescriptions(ci.Type) : null;
        }

        /// <summary>
        /// Adds a row for each described, not hidden property the ID holds (and the filter keeps).
        /// </summary>
        private void FillRows(UIPropertyRowsBag bag, PPCID ID, IPropertyDescriptionBag descriptions, Predicate<string> filter)
        {
            if (descriptions == null)
            {
                return;
            }
            OrderedHashtable<PropertyDescriptionSortInfo> sortInfo = descriptions.GetSortInfo();
            foreach (string sGroup in sortInfo.GetKeyOrder())
            {
                foreach (PropertyDescriptionSortInfo psi in sortInfo.GetList(sGroup))
                {
                    PropertyDescription pd = descriptions.GetPropertyDescription(psi.InternalName);
                    if (pd == null || (pd.Flags & PropertyFlags.Hidden) != 0 || (filter != null && !filter(psi.InternalName)))
                    {
                        continue;
                    }
                    Type type;
                    ushort flags;
                    object value = GetHeldValue(ID, psi.InternalName, out type, out flags);
                    if (type == null)
                    {
                        continue;
                    }
                    bag.Add(sGroup, new PropertyDescription
                    {
                        CleanComponentTypeName = pd.CleanComponentTypeName,
                        InternalName = pd.InternalName,
                        DisplayName = pd.DisplayName,
                        Description = pd.Description,
                        Flags = pd.Flags,
                        Checker = pd.Checker,
                        DependentPropertiesList = pd.DependentPropertiesList,
                        PropertyType = type,
                        Value = Copy(pd.InternalName, type, value)
                    });
                }
            }
        }

        /// <summary>
        /// The value of a property the component, else its view model (a page: its page view
        /// model) holds, with its registered type and flags; type null if none holds it.
        /// </summary>
        private object GetHeldValue(PPCID ID, string sInternalPropertyName, out Type type, out ushort flags)
        {
            SydefenComponent component = ID.IsComponent() ? GetComponent(ID) : null;
            if (component != null && (type = component.GetStoredPropertyType(sInternalPropertyName)) != null)
            {
                flags = component.GetStoredPropertyFlags(sInternalPropertyName);
                return component.GetValue(sInternalPropertyName);
            }
            SydefenComponentViewModel vm = GetPropertyHolderViewModel(ID);
            if (vm != null && (type = vm.GetStoredPropertyType(sInternalPropertyName)) != null)
            {
                flags = vm.GetStoredPropertyFlags(sInternalPropertyName);
                return vm.GetValue(sInternalPropertyName);
            }
            type = null;
            flags = 0;
            return null;
        }
        #endregion Property grid
    }
}
