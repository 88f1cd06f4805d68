/*
 * Keeps a registry of component type descriptions in memory, usually reached through the lazily
 * created static Singleton. Each registered IComponentTypeInfo goes into an ordered list and into
 * a hashtable keyed by its bare view model class name. Most lookups scan the list in registration
 * order and return the first match on component or view model namespace and name. The lookup by
 * view model type goes through the hashtable instead. Property description bags per type name and
 * GraphicInfo resources per numeric ID sit in two more hashtables. Dispose disposes the stored
 * bags and type infos and empties every collection.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Collections;
using System.Linq;
using System.Drawing;
using Sydefen.Utils;
using System.Reflection;
using Sydefen.Definitions.Graphic;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region IItemsProvider
    /// <summary>
    /// Beinhaltet den Itemsprovider zur Registrierung von Komponenten
    /// </summary>
    public class ItemsProvider : IItemsProvider
    {
        #region Attributes
        /// <summary>
        /// Shared by every caller of Singleton; instances made with the public constructor are
        /// separate registries that do not see its entries.
        /// </summary>
        private static IItemsProvider _Provider = null;
        /// <summary>
        /// Next Order value handed out by the public RegisterComponentType; the first registration
        /// gets 0, the third gets 2. The private overload does not advance it.
        /// </summary>
        private int _OrderCounter = 0;

        /// <summary>
        /// Holds entries in registration order, which decides which entry wins when several match a
        /// list-based lookup.
        /// </summary>
        private readonly ComponentTypeInfoList _ComponentTypes = new ComponentTypeInfoList();
        /// <summary>
        /// Keys are type name strings exactly as passed to RegisterTypePropertyDescriptions; values
        /// are IPropertyDescriptionBag instances that Dispose later disposes.
        /// </summary>
        private readonly Hashtable _TypePropertyDescriptions = new Hashtable();
        /// <summary>
        /// Keys are boxed long IDs and values GraphicInfo objects; each ID can be stored only once.
        /// </summary>
        private readonly Hashtable _DefaultResources = new Hashtable();
        /// <summary>
        /// Keyed by ViewModelTypeName without namespace, so two types with the same view model
        /// class name in different namespaces cannot both be registered, because Hashtable.Add
        /// throws on a duplicate key.
        /// </summary>
        private readonly Hashtable _ViewModelTypeToComponentTypeInfo = new Hashtable();
        #endregion Attributes

        #region Constructors
        /// <summary>
        /// Parameterloser Konstruktor
        /// </summary>
        public ItemsProvider() { }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// ItemsProvider Eigenschaft
        /// </summary>
        public static IItemsProvider Singleton
        {
            get
            {
                // The instance is created on first access and then reused by every later call.
                if (_Provider == null)
                {
                    _Provider = new ItemsProvider();
                }
                return _Provider;
            }
        }
        #endregion Properties

        #region Methods
        #region RegisterComponentType
        /// <summary>
        /// Registriert einen Component
        /// </summary>
        /// <param name="ctp">Empfängt wie Information ComponentInfo</param>
        public void RegisterComponentType(IComponentTypeInfo ctp)
        {
            // The check runs before any state changes, so a rejected entry leaves the counter and
            // the collections untouched.
            if (string.IsNullOrEmpty(ctp.ComponentTypeVisibleName))
            {
                throw new ArgumentException("ComponentTypeVisibleName");
            }
            // Order is overwritten here, so any value the caller set beforehand is lost.
            ctp.Order = this._OrderCounter;
            this._OrderCounter++;
            this._ComponentTypes.Add(ctp);
            // The list add and the counter step have already happened, so if this add throws for a
            // duplicate or null view model name, the entry remains in the list but is missing from
            // the view model map.
            this._ViewModelTypeToComponentTypeInfo.Add(ctp.ViewModelTypeName, ctp);
        }

        /// <summary>
        /// Builds a plain ComponentTypeInfo from its parts and registers it; unlike the public
        /// overload it neither checks the visible name nor sets Order.
        /// </summary>
        private IComponentTypeInfo RegisterComponentType(byte nGroupID, String sComponentTypeVisibleName, String sComponentTypeName, String sComponentTypeNamespace, String sComponentAssemblyFileName, String sViewModelTypeName, String sViewModelTypeNamespace, string sViewModelTypeAssemblyFileName, String sControlTypeName, String sControlTypeNamespace, string sControlTypeAssemblyFileName, Size sizeDefault)
        {
            IComponentTypeInfo ctp = null;
            ctp = new ComponentTypeInfo { GroupID = nGroupID, ComponentTypeVisibleName = sComponentTypeVisibleName, 
                ComponentTypeName = sComponentTypeName, ComponentTypeNamespace = sComponentTypeNamespace, 
                ComponentTypeAssemblyFile = sComponentAssemblyFileName, 
                ViewModelTypeName = sViewModelTypeName, ViewModelTypeNamespace = sViewModelTypeNamespace, 
                ViewModelTypeAssemblyFile = sViewModelTypeAssemblyFileName, 
                ControlTypeName = sControlTypeName, ControlTypeNamespace = sControlTypeNamespace, 
                ControlTypeAssemblyFile = sControlTypeAssemblyFileName, 
                DefaultSize = sizeDefault };

            this._ComponentTypes.Add(ctp);
            this._ViewModelTypeToComponentTypeInfo.Add(ctp.ViewModelTypeName, ctp);
            return ctp;
        }

        public void RegisterTypePropertyDescriptions(string sComponentTypeName, IPropertyDescriptionBag pdbag)
        {
            // The name is stored as given, without cleaning; a second registration under the same
            // name throws from Hashtable.Add.
            this._TypePropertyDescriptions.Add(sComponentTypeName, pdbag);
        }

        public IPropertyDescriptionBag GetTypePropertyDescriptions(string sComponentTypeName)
        {
            // The lookup key is normalised through GetCleanSydefenType. Names registered above
            // must therefore match the cleaned form to be found.
            string sTypeName = SydefenType.GetCleanSydefenType(sComponentTypeName);
            if (this._TypePropertyDescriptions.ContainsKey(sTypeName))
            {
                return this._TypePropertyDescriptions[sTypeName] as IPropertyDescriptionBag;
            }
            else
            {
                // Callers get null, not an exception, for an unknown type name.
                return null;
            }
        }
        #endregion RegisterComponentType

        /// <summary>
        /// Gibt den anzuzeigenden Assembly-Namen zurück.
        /// </summary>
        /// <param name="sNamespaceType">Namespace mit Typ</param>
        /// <returns>liefert anzuzeigenden Assemblynamen</returns>
        public string GetAssemblyByNamespaceType(string sNamespaceType)
        {
            // Stays empty when no registered entry matches, so an empty string signals an unknown
            // type.
            string sResult = string.Empty;
            string sNamespace = string.Empty;
            string sType = string.Empty;

            // Input without a dot leaves both parts empty, so only an entry with empty name and
            // namespace could match.
            this.GetNamespaceAndType(sNamespaceType, ref sNamespace, ref sType);

            foreach (IComponentTypeInfo cti in this._ComponentTypes)
            {
                // Per entry the component type is checked before the view model type; the first
                // entry in registration order that matches either one decides the result.
                if (cti.ComponentTypeName == sType && cti.ComponentTypeNamespace == sNamespace)
                {
                    sResult = cti.ComponentTypeAssemblyFile;
                    break;
                }
                else if (cti.ViewModelTypeName == sType && cti.ViewModelTypeNamespace == sNamespace)
                {
                    sResult = cti.ViewModelTypeAssemblyFile;
                    break;
                }
            }
            return sResult;
        }

        /// <summary>
        /// Prüft, ob der gewünschte Typ dem System bekannt ist.
        /// </summary>
        /// <param name="sType">Typname</param>
        /// <param name="sNamespace">zugehöriger Namespace</param>
        /// <returns>liefert true wenn der Typ bekannt ist</returns>
        public bool IsComponentAllowed(String sType, String sNamespace)
        {
            // Takes namespace and name separately, so no splitting is done; matching follows the
            // same rules as the single-string overload.
            bool bResult = false;
            foreach (IComponentTypeInfo cti in this._ComponentTypes)
            {
                if (cti.ComponentTypeName == sType && cti.ComponentTypeNamespace == sNamespace)
                {
                    bResult = true;
                    break;
                }
                else if (cti.ViewModelTypeName == sType && cti.ViewModelTypeNamespace == sNamespace)
                {
                    bResult = true;
                    break;
                }
            }
            return bResult;
        }
        
        /// <summary>
        /// Prüft, ob der gewünschte Typ dem System bekannt ist.
        /// </summary>
        /// <param name="sNamespaceType">Vollqualifizierter Typname</param>
        /// <returns>liefert true wenn der Typ bekannt ist</returns>
        public bool IsComponentAllowed(String sNamespaceType)
        {
            bool bResult = false;
            String sNamespace = string.Empty, sType = string.Empty;
            // For example "A.B.C" is split into namespace "A.B" and type "C" before the scan.
            this.GetNamespaceAndType(sNamespaceType, ref sNamespace, ref sType);
            foreach (IComponentTypeInfo cti in this._ComponentTypes)
            {
                if (cti.ComponentTypeName == sType && cti.ComponentTypeNamespace == sNamespace)
                {
                    bResult = true;
                    break;
                }
                else if (cti.ViewModelTypeName == sType && cti.ViewModelTypeNamespace == sNamespace)
                {
                    bResult = true;
                    break;
                }
            }
            return bResult;
        }
        
        private void GetNamespaceAndType(string sNamespaceType, ref string sNamespace, ref string sType)
        {
            // Worked example: for "Ns.Type" the last dot is at index 2, so sType is Substring(3, 7
            // - 2 - 1 = 4) = "Type" and sNamespace is Substring(0, 2) = "Ns". A trailing dot gives
            // an empty type name; without a dot the ref values keep what the caller passed in.
            int nLastPoint = sNamespaceType.LastIndexOf('.');
            if (nLastPoint != (-1)) //gefunden
            {
                sType = sNamespaceType.Substring(nLastPoint + 1, sNamespaceType.Length - nLastPoint - 1);
                sNamespace = sNamespaceType.Substring(0, nLastPoint);
            }
        }

        /// <summary>
        /// Gibt die ComponentTypeInfo-Liste zurück
        /// </summary>
        /// <returns>ComponentTypeInfo-Liste</returns>
        public ComponentTypeInfoList GetComponentTypeInfoList()
        {
            // Returns the live internal list, so changes made by the caller change the registry
            // itself.
            return this._ComponentTypes;
        }

        /// <summary>
        /// Gibt die ComponentTypeInfo-Liste zurück
        /// </summary>
        /// <returns>ComponentTypeInfo-Liste</returns>
        public IEnumerator GetComponentTypeList()
        {
            // Enumerates the live list; registering a type while this enumerator is in use makes
            // its next MoveNext throw InvalidOperationException.
            return this._ComponentTypes.GetEnumerator();
        }

        /// <summary>
        /// Gibt die gewünschte ComponentTypeInfo-Liste zurück
        /// </summary>
        /// <returns>ComponentTypeInfo-Liste</returns>
        /// <param name="sType">Namespace.Klasse</param>
        public IComponentTypeInfo GetComponentTypeInfo(string sType)
        {
            // Compares against component namespace plus name only, never the view model; List.Find
            // returns null when nothing matches.
            return this._ComponentTypes.Find(delegate(IComponentTypeInfo typ) { return (typ.ComponentTypeNamespace + "." + typ.ComponentTypeName) == sType; });
        }

        /// <summary>
        /// Gibt die gewünschte ComponentTypeInfo-Liste zurück
        /// </summary>
        /// <returns>ComponentTypeInfo-Liste</returns>
        /// <param name="sType">Klasse</param>
        public IComponentTypeInfo GetComponentTypeInfoByComponentTypeName(string sType)
        {
            // Matches on the class name alone, so with equal names in different namespaces the
            // earliest registered entry is returned.
            return this._ComponentTypes.Find(delegate(IComponentTypeInfo typ) { return typ.ComponentTypeName == sType; });
        }

        /// <summary>
        /// Gibt die ViewModelTypeInfo für den angegebenen Typ zurück
        /// </summary>
        /// <returns>ComponentTypeInfo-Liste</returns>
        /// <param name="sType">Namespace.Klasse</param>
        public IComponentTypeInfo GetViewModelTypeInfo(string sType)
        {
            // Scans the list by full view model name without cleaning the input and returns null
            // when nothing matches, unlike GetComponentInfoByModelViewType, which uses the
            // hashtable and throws.
            return this._ComponentTypes.Find(delegate(IComponentTypeInfo typ) { return (typ.ViewModelTypeNamespace + "." + typ.ViewModelTypeName) == sType; });
        }

        /// <summary>
        /// Gibt eine zufällige ComponentTypeInfo zurück
        /// </summary>
        /// <returns>ComponentTypeInfo</returns>
        public IComponentTypeInfo GetRandomComponentTypeInfo()
        {
            Random rand = new Random();
            // Random.Next(n) yields 0 to n - 1; with an empty list Next(0) returns 0 and the
            // indexer throws ArgumentOutOfRangeException.
            return this._ComponentTypes[rand.Next(this._ComponentTypes.Count())];
        }

        /// <summary>
        /// Gibt die Anzahl der Komponenten zurück
        /// </summary>
        /// <returns>Anzahl der Komponenten</returns>
        public int GetComponentTypeInfoCount()
        {
            return this._ComponentTypes.Count;
        }

        /// <summary>
        /// Gibt die gewünschte ComponentTypeInfo-Liste zurück
        /// </summary>
        /// <returns>ComponentTypeInfo-Liste</returns>
        /// <param name="nIndex">Index der Komponente</param>
        public IComponentTypeInfo GetComponentTypeInfoByIndex(int nIndex)
        {
            // An index out of range gives null instead of an exception.
            if (nIndex >= 0 && nIndex < this._ComponentTypes.Count)
            {
                return this._ComponentTypes[nIndex];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gibt die gewünschte ComponentTypeInfo an Hand des entsprechenden Models zurück
        /// </summary>
        /// <param name="sViewModelType">Namespace.Klasse ViewModel des gesuchten Components</param>
        /// <returns>ComponentTypeInfo </returns>
        public IComponentTypeInfo GetComponentInfoByModelViewType(string sViewModelType)
        {
            IComponentTypeInfo ret = null;
            // Cleans the input first, then looks it up by bare view model name; an unknown name
            // throws instead of returning null.
            string sGivenTypeName = SydefenType.GetCleanSydefenType(sViewModelType);
            if (this._ViewModelTypeToComponentTypeInfo.ContainsKey(sGivenTypeName))
            {
                ret = this._ViewModelTypeToComponentTypeInfo[sGivenTypeName] as IComponentTypeInfo;
            }
            else
            {
                throw new Exception("ViewModelType not found: " + sGivenTypeName);
            }

            return ret;
        }

        /// <summary>
        /// Disposes the stored property description bags and type infos, then empties every
        /// collection. _OrderCounter is not reset, so later registrations continue the old
        /// numbering.
        /// </summary>
        public void Dispose()
        {
            //eigene Liste
            if (_ViewModelTypeToComponentTypeInfo != null)
            {
                this._ViewModelTypeToComponentTypeInfo.Clear();
            }

            if (_DefaultResources != null)
            {
                _DefaultResources.Clear();
            }
            //Übergebene Einstellungen freigeben
            if (this._TypePropertyDescriptions != null)
            {
                foreach (IPropertyDescriptionBag item in this._TypePropertyDescriptions.Values)
                {
                    item.Dispose();
                }
                this._TypePropertyDescriptions.Clear();
            }
            //Übergebene ComponentTypeInfos freigeben
            if (_ComponentTypes != null)
            {
                foreach (IComponentTypeInfo item in this._ComponentTypes)
                {
                    item.Dispose();
                }
                this._ComponentTypes.Clear();
            }
        }

        public void RegisterDefaultResource(long ID, GraphicInfo Value)
        {
            // Only the first value stored for an ID is kept; a second registration under the same
            // ID throws.
            if (!this._DefaultResources.ContainsKey(ID))
            {
                this._DefaultResources[ID] = Value;
            }
            else
            {
                throw new ArgumentException("ID already exists: " + ID.ToString());
            }
        }

        public GraphicInfo GetDefaultResource(long ID)
        {
            // An unknown ID throws instead of returning null; callers can test it with
            // IsDefaultResource first.
            if (this._DefaultResources.ContainsKey(ID))
            {
                return this._DefaultResources[ID] as GraphicInfo;
            }
            else
            {
                throw new ArgumentException("ID doesnt exist: " + ID.ToString());
            }
        }

        public bool IsDefaultResource(long ID)
        {
            if (this._DefaultResources.ContainsKey(ID))
            {
                return true;
            }
            return false;
        }
        #endregion Methods
    }
    #endregion IItemsProvider
}
