using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Runtime base of every component. It holds the component's properties (registered with
    /// AddProperty, read and written with GetValue/SetValue, set from outside through
    /// TriggerValue), its shared properties and its runtime values, and it defines the life cycle
    /// the runtime drives: InitStaticProperties, InitDynamicProperties, AfterLoad, TurnOn,
    /// SendValuesAfterAllComponentsAreTurnedOn, ..., TurnOff, Dispose.
    /// </summary>
    public abstract class SydefenComponent : IDisposable
    {
        #region Nested types
        /// <summary>
        /// Flags of AddProperty (property description side).
        /// </summary>
        public static class PdPropertyFlags
        {
            public const ushort NULL = 0;
            public const ushort IS_CHANNELLIST = 1;
        }

        /// <summary>
        /// Flags of AddProperty (editor side).
        /// </summary>
        public static class Flags
        {
            public const ushort None = 0;
            public const ushort SetList = 1;
            public const ushort Advanced = 2;
        }

        /// <summary>
        /// Flags of AddProperty (the calendar editor's names). Every property is saved with the
        /// component, so SavePersistent adds no flag.
        /// </summary>
        public static class ECPPropertyModifiers
        {
            public const ushort SavePersistent = 0;
        }

        /// <summary>
        /// Kind of a property given to AddProperty.
        /// </summary>
        public static class PropertyType
        {
            public const ushort StandardType = 0;
            public const ushort DefinitionTableType = 1;
            /// <summary>
            /// A setting of the component (no other meaning than a standard property).
            /// </summary>
            public const ushort Config = 0;
            /// <summary>
            /// A list whose entries become shared properties (the flag the HTTP components give
            /// their channel lists).
            /// </summary>
            public const ushort Addressable = 8;
            /// <summary>
            /// The ESPA slave's names: its channel lists (pFix, as the master flags the same
            /// lists 1 &lt;&lt; 3) and its settings (pUserEditable).
            /// </summary>
            public const ushort pFix = Addressable;
            public const ushort pUserEditable = Config;
            /// <summary>
            /// The WAGO PFC component's names: its settings (Normal) and its channel list, edited at
            /// design time (DesignMode, as Addressable; NoDatasaving adds nothing here).
            /// </summary>
            public const ushort Normal = Config;
            public const ushort DesignMode = Addressable;
            public const ushort NoDatasaving = StandardType;
        }

        /// <summary>
        /// Flags of a property given to AddProperty (the lookup editor's names).
        /// </summary>
        public static class ComponentStaticProperty
        {
            /// <summary>
            /// The property is listed with the component in the list of components in use.
            /// </summary>
            public const ushort IsVisibleInUseComponentsList = 0x400;
        }

        /// <summary>
        /// Editor attributes of a property given to AddProperty (the gauges' names).
        /// </summary>
        public static class Constants
        {
            public enum ConfigAttributes : ushort
            {
                None = 0,
                /// <summary>
                /// Shown among the advanced settings (Flags.Advanced).
                /// </summary>
                Advanced = 2,
                /// <summary>
                /// Not shown in the editor.
                /// </summary>
                Hidden = 32
            }
        }

        /// <summary>
        /// Flags of a property given to AddProperty as the Rapix component names them: eExclusive
        /// marks a list the component alone owns (its channels).
        /// </summary>
        public enum CompPropAttribute : ushort
        {
            None = 0,
            eExclusive = 0x1000
        }

        /// <summary>
        /// Kind of a property given to AddProperty (the macro panel's names).
        /// </summary>
        public enum PROPERTY_TYPE : ushort
        {
            NORMAL = 0,
            /// <summary>
            /// Data the component keeps for its views (not a setting of the editor).
            /// </summary>
            DATA_CONFIG = 16
        }

        /// <summary>
        /// Kind of a property given to AddProperty (the names of the start program and door phone
        /// components).
        /// </summary>
        public static class PROPERTY_ATTRIBUTES
        {
            /// <summary>
            /// A setting of the component, as PropertyType.Config.
            /// </summary>
            public const ushort CONFIGURATION_PROPERTY_ATTRIBUTE = PropertyType.Config;

            /// <summary>
            /// A property of the standard kind (the door phone's e-mail account).
            /// </summary>
            public const ushort STATIC_PROPERTY_ATTRIBUTE = PropertyType.StandardType;
        }

        /// <summary>
        /// Flags of AddProperty (the CIM component's names): a plain setting.
        /// </summary>
        public static class ComponentPropertyType
        {
            public const ushort None = PropertyFlags.None;
        }

        /// <summary>
        /// Access of a property given to AddProperty (the MQTT bridge's names).
        /// </summary>
        public enum PropertyAccess : ushort
        {
            /// <summary>
            /// A setting the editor reads and writes, as PropertyType.Config.
            /// </summary>
            readwrite = PropertyType.Config
        }

        /// <summary>
        /// Flags of AddProperty.
        /// </summary>
        public static class PropertyFlags
        {
            public const ushort NoFlags = 0;
            public const ushort None = NoFlags;

            /// <summary>
            /// The property may be changed while the component runs.
            /// </summary>
            public const ushort RTActive = 0x40;

            /// <summary>
            /// A plain setting (the CAN component names it so).
            /// </summary>
            public const ushort Normal = NoFlags;

            /// <summary>
            /// The CAN component marks its channel list with it; nothing of the tree reads the flag.
            /// </summary>
            public const ushort HealWrongConfig = 0x80;

            /// <summary>
            /// A setting of the component (the CMS component's name), as PropertyType.Config.
            /// </summary>
            public const ushort ConfigProperty = PropertyType.Config;

            /// <summary>
            /// The FrogBlue component's names: a property that is saved (as every property is) and
            /// one kept from the property grid (as Constants.ConfigAttributes.Hidden).
            /// </summary>
            public const ushort Save = PropertyType.Config;
            public const ushort NotBrowsable = (ushort)Constants.ConfigAttributes.Hidden;

            /// <summary>
            /// A setting that can be read (the Falcon bus component's name), as PropertyType.Config.
            /// </summary>
            public const ushort ePF_ReadAllowed = PropertyType.Config;
        }

        /// <summary>
        /// Categories of the properties a component describes with SydefenPropertyAttribute.
        /// </summary>
        protected const string SydefenPropertyCategory_Configuration = "Configuration";
        protected const string SydefenPropertyCategory_Behavior = "Behavior";
        protected const string SydefenPropertyCategory_Status = "Status";

        /// <summary>
        /// Flags of AddProperty (the Profibus component's names): a plain setting, or a list whose
        /// entries become shared properties (as PropertyType.Addressable).
        /// </summary>
        public static class SetPropertyParam
        {
            public const ushort None = PropertyType.Config;
            public const ushort ChangesSharedProperties = PropertyType.Addressable;
        }

        /// <summary>
        /// Flags of AddProperty (the Zigbee Light Link component's names): a setting of the master
        /// data, or a list of the user's own whose entries become shared properties.
        /// </summary>
        protected enum ePropertyAreasKind : ushort
        {
            Stammdaten = PropertyType.Config,
            MeineEinstellungen = PropertyType.Addressable
        }

        /// <summary>
        /// Flags of AddProperty (the Modbus UDP component's names): shown in the property grid, or
        /// kept from it (as Constants.ConfigAttributes.Hidden; edited through another editor).
        /// </summary>
        public static class PropertyBrowsable
        {
            public const ushort browsable = PropertyType.Config;
            public const ushort hidden = (ushort)Constants.ConfigAttributes.Hidden;
        }

        /// <summary>
        /// Flags of AddProperty (the push notification sender's names): a saved setting, a list
        /// whose entries become shared properties (as PropertyType.Addressable), an on/off switch.
        /// </summary>
        [Flags]
        public enum ChannelPropertyTypes : ushort
        {
            CPT_None = PropertyType.Config,
            CPT_Serializable = PropertyType.Config,
            CPT_OnOffSwitch = PropertyType.Config,
            CPT_CYTEZACollection = PropertyType.Addressable
        }

        /// <summary>
        /// Flags of AddProperty (the Veldaza component's name): a single setting.
        /// </summary>
        public static class ePropertyTypes
        {
            public const ushort One = PropertyType.Config;
        }

        /// <summary>
        /// Hints for the editor given to AddProperty (as its flags), as the ESPA-X host names them:
        /// the list opened by its button, a list kept in its own order.
        /// </summary>
        public static class GUIHints
        {
            public const ushort NONE = PropertyFlags.NoFlags;
            public const ushort BROWSE_BUTTON = 0x100;
            public const ushort NO_ORDER = 0x200;
        }

        /// <summary>
        /// How the editor shows a property given to AddProperty (as its flags), as the FEIG access
        /// component names it: normally, or not by default (its lists, edited in their own forms).
        /// </summary>
        public enum DisplayOptions : short
        {
            Normal = 0,
            NoShowDefault = 0x400
        }

        /// <summary>
        /// Property group of a property given to AddProperty (as its flags).
        /// </summary>
        public enum PropertyGroup : ushort
        {
            PropertyGroupAppearance = 2,
            PropertyGroupConfiguration = 3
        }

        /// <summary>
        /// Flags of AddProperty as the SNMP trap receiver names them: a plain setting, or its channel
        /// list (edited in its form, refreshing the properties).
        /// </summary>
        public static class PropertyGUIFlags
        {
            public const ushort None = Sydefen.Definitions.PropertyFlags.None;
            public const ushort NoNewline = Sydefen.Definitions.PropertyFlags.RefreshProperties;
            public const ushort UserInputComponent = Sydefen.Definitions.PropertyFlags.DefaultEditor;
        }

        /// <summary>
        /// Group of a property given to AddProperty (as its flags) under the SNMP trap agent's
        /// names: a connection setting, or the channel list (edited in its form).
        /// </summary>
        public enum DescriptionGroup : ushort
        {
            Connection = Sydefen.Definitions.PropertyFlags.None,
            Unitmapping = Sydefen.Definitions.PropertyFlags.RefreshProperties | Sydefen.Definitions.PropertyFlags.DefaultEditor
        }

        /// <summary>
        /// How a property given to AddProperty may vary (as its flags); None: a plain setting.
        /// </summary>
        public enum VariableCharacteristic : ushort
        {
            None = 0
        }

        /// <summary>
        /// What a property given to AddProperty holds: a plain value.
        /// </summary>
        public static class ValueFunc
        {
            public const ushort Value = 0;
        }

        /// <summary>
        /// Access of a property given to AddProperty (the maximum monitor's names): a plain setting,
        /// or a list whose entries become shared properties (as PropertyType.Addressable).
        /// </summary>
        public static class AccessMask
        {
            public const ushort Default = PropertyType.Config;
            public const ushort Declaration = PropertyType.Addressable;
        }

        /// <summary>
        /// Kind of a property given to AddProperty (the lookup editor's names): a setting of how the
        /// component is used, as PropertyType.Config.
        /// </summary>
        public static class eSydefenPropertyType
        {
            public const ushort Usage = PropertyType.Config;
        }

        /// <summary>
        /// Kinds of a property given to AddProperty.
        /// </summary>
        public static class PropertyKindFlags
        {
            /// <summary>
            /// The property can't be bound to a shared property in the editor.
            /// </summary>
            public const ushort DenyBinding = 8;
        }

        /// <summary>
        /// Flags of AddProperty (the nested list's names): how the editor and the running project
        /// may change the property. Kept with the property, not read by the runtime.
        /// </summary>
        public static class SydefenComponentPropertyFlags
        {
            public const ushort NONE_FLAG = 0;

            /// <summary>
            /// Only its own editor changes the property in the editor (not the property grid).
            /// </summary>
            public const ushort READONLY_IN_EDITMODE_FLAG = 0x10;

            /// <summary>
            /// The running project shows the property but does not change it from outside.
            /// </summary>
            public const ushort READONLY_OPERATIONAL = 0x20;
        }

        /// <summary>
        /// Flags of AddProperty under the names of the serial component: a list that makes the
        /// component's dynamic shared properties, or none.
        /// </summary>
        public static class ComponentPropertyFlags
        {
            public const ushort None = 0;
            public const ushort IsDynamicComponent = 8;
            public const ushort Unset = 0;

            /// <summary>
            /// The list is edited in the data configuration center too (the BACnet server's channels).
            /// </summary>
            public const ushort V2DataConfigurationCenterSupported = 0x40;
        }

        /// <summary>
        /// Flags of AddProperty (kind of the property and how its value is kept and shown; the names of the
        /// calendar, the gauges and the JSON/XML nodes component).
        /// </summary>
        public static class PropertyAttributes
        {
            public const ushort General = 0;
            public const ushort RT = 1;
            public const ushort _UsePersistentStore = 2;
            public const ushort _NotifyAfterValueIsApplied = 4;

            /// <summary>
            /// How a numeric value is shown: as the data point's value or formatted.
            /// </summary>
            public static class DataMode
            {
                public const ushort SydefenM_Datapoint = 0;
                public const ushort SydefenM_Formatted = 8;
            }
        }

        /// <summary>
        /// Flags of AddProperty (the M2M meter component's names): the property holds the
        /// component's own objects (its meters).
        /// </summary>
        public enum PropertyAttribute : ushort
        {
            OWNEROBJECT = 0
        }

        /// <summary>
        /// Flags of AddProperty (the alarm indicator's names).
        /// </summary>
        public enum PropertyAttributeTable : ushort
        {
            ATTRIBUTE_NONE = 0,
            /// <summary>
            /// The property may be changed while the project runs.
            /// </summary>
            ATTRIBUTE_CATEGORY_OPERANDUMDYNAMISCH = 1
        }

        #endregion Nested types

        #region Constants
        /// <summary>
        /// Flags value for properties of the default group.
        /// </summary>
        protected const ushort PropertyGroupNrDefault = 0;

        /// <summary>
        /// Flags value for properties that a client may change and that are then saved.
        /// </summary>
        protected const ushort PropertyGroupNrSaveOnRemote = 1;

        /// <summary>
        /// Flags value for the main properties of a component.
        /// </summary>
        protected const ushort CATEGORY_PROPERTIES_MAIN = 0;
        #endregion Constants

        #region Attributes
        private readonly PropertyStore _Properties = new PropertyStore();
        protected readonly SharedPropertyBag _SharedProperties = new SharedPropertyBag();
        #endregion Attributes

        #region Constructors
        protected SydefenComponent()
        {
            Name = string.Empty;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Project/page/component ID, given by the runtime when it loads the component.
        /// </summary>
        public PPCID ID { get; set; }

        /// <summary>
        /// Name of the component in its project.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A text the component gives the runtime about itself (for example "LoadViewModelAtStartup"
        /// for components whose view model is created when the client starts).
        /// </summary>
        public string AdditionalComponentInfo { get; set; }

        /// <summary>
        /// Texts of the components' properties and shared properties (Sydefen.Resources.PDRes), as
        /// the components look up the names and suffixes of their shared properties.
        /// </summary>
        protected static System.Resources.ResourceManager PDRes
        {
            get { return Sydefen.Resources.PDRes.Singleton; }
        }

        /// <summary>
        /// Number of the component in the project's databases; its runtime values are kept under it.
        /// </summary>
        public uint AutoIncrementID { get; set; }

        /// <summary>
        /// The component's shared properties.
        /// </summary>
        public ISharedPropertyBag SharedProperties
        {
            get { return _SharedProperties; }
        }

        /// <summary>
        /// The shared properties the component had when it was saved; empty unless handed over.
        /// </summary>
        public SharedPropertyBagXmlSerializableSurrogate SharedPropertySurrogates { get; set; } = new SharedPropertyBagXmlSerializableSurrogate();

        /// <summary>
        /// The communication framework the shared properties send to; handed over by the runtime.
        /// </summary>
        public IComponentCommunicationFacade CommunicationFacade
        {
            get { return _SharedProperties.CommunicationFacade; }
            set { _SharedProperties.CommunicationFacade = value; }
        }

        /// <summary>
        /// Where the runtime values are kept; handed over by the runtime. Without a store
        /// GetRTValue returns null and SetRTValue keeps nothing.
        /// </summary>
        public IRTValueStore RTValueStore { get; set; }

        /// <summary>
        /// When set, components trace what they do in detail.
        /// </summary>
        public bool DebugFlag { get; set; }

        /// <summary>
        /// Folder of the solution the component belongs to; handed over by the runtime.
        /// </summary>
        public string SolutionPath { get; set; }
        #endregion Properties

        #region Identity
        /// <summary>
        /// Returns the component's ID; handed to the shared property bag as GetComponentIDDelegate.
        /// </summary>
        public PPCID GetID()
        {
            return ID;
        }

        /// <summary>
        /// Folder of the component's solution (SolutionPath).
        /// </summary>
        public string GetSolutionPath()
        {
            return SolutionPath;
        }

        /// <summary>
        /// The component's shared property with this internal name, or null.
        /// </summary>
        public SharedProperty GetSharedPropertyByInternalName(string name)
        {
            return _SharedProperties.GetSharedPropertyByInternalName(name);
        }

        /// <summary>
        /// Enumerates the component's shared properties.
        /// </summary>
        public IEnumerator GetSharedProperties()
        {
            return _SharedProperties.GetEnumerator();
        }

        #endregion Identity

        #region Property store
        /// <summary>
        /// Registers a property with its type, flags (eedd) and default value. Registering a name again
        /// replaces type and flags and resets the value to the new default.
        /// </summary>
        public void AddProperty(string name, Type type, ushort eedd, object defaultValue)
        {
            _Properties.Add(name, type, eedd, defaultValue);
        }

        /// <summary>
        /// AddProperty of a setting shown in the property grid (the Bose SoundTouch component's form).
        /// </summary>
        public void AddProperty(string name, Type type, object defaultValue)
        {
            AddProperty(name, type, PropertyBrowsable.browsable, defaultValue);
        }

        /// <summary>
        /// GetValue and SetValue typed (the Bose SoundTouch component's form).
        /// </summary>
        public T GetValue<T>(string sInternalPropertyName)
        {
            return (T)GetValue(sInternalPropertyName);
        }

        public void SetValue<T>(string sInternalPropertyName, T value)
        {
            SetValue(sInternalPropertyName, (object)value);
        }

        /// <summary>
        /// AddProperty with the flags as the FEIG access component gives them (DisplayOptions).
        /// </summary>
        public void AddProperty(string name, Type type, short flags, object defaultValue)
        {
            AddProperty(name, type, unchecked((ushort)flags), defaultValue);
        }

        /// <summary>
        /// The device manager of the host the component runs in, whose communication part is told
        /// when the component changes its shared properties while it runs; null where the host keeps
        /// none (the server console keeps none: its communication sees new shared properties itself).
        /// </summary>
        public IDeviceManager DMIManager { get; set; }

        /// <summary>
        /// The current value of a property; null for a name that was never registered.
        /// </summary>
        public object GetValue(string sInternalPropertyName)
        {
            return _Properties.GetValue(sInternalPropertyName, this);
        }

        /// <summary>
        /// Sets the value of a registered property; a name that was never registered is refused
        /// and traced.
        /// </summary>
        public void SetValue(string sInternalPropertyName, object value)
        {
            _Properties.SetValue(sInternalPropertyName, value, this);
        }

        /// <summary>
        /// Sets a property from outside (editor, loaded project, client). Each component handles
        /// its own property names after the base; the result tells whether the name was handled
        /// and the value taken, errorMessage says why not. The base handles no name.
        /// </summary>
        public virtual bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            return false;
        }
        /// <summary>
        /// Names of the registered properties; the runtime saves and loads their values.
        /// </summary>
        public List<string> GetStoredPropertyNames()
        {
            return _Properties.GetNames();
        }

        /// <summary>
        /// The type a property was registered with; null for a name that was never registered.
        /// </summary>
        public Type GetStoredPropertyType(string sInternalPropertyName)
        {
            return _Properties.GetPropertyType(sInternalPropertyName);
        }

        /// <summary>
        /// The flags a property was registered with; 0 for a name that was never registered.
        /// </summary>
        public ushort GetStoredPropertyFlags(string sInternalPropertyName)
        {
            return _Properties.GetFlags(sInternalPropertyName);
        }
        #endregion Property store

        #region Runtime values
        /// <summary>
        /// The stored runtime value of this component, or null.
        /// </summary>
        public object GetRTValue(string sName)
        {
            IRTValueStore store = RTValueStore;
            return store != null ? store.GetValue(AutoIncrementID, sName) : null;
        }

        public void SetRTValue(string sName, object value)
        {
            IRTValueStore store = RTValueStore;
            if (store != null)
            {
                store.SetValue(AutoIncrementID, sName, value);
            }
        }

        public void SetRTValueList(RTValuesList valueList)
        {
            IRTValueStore store = RTValueStore;
            if (store != null)
            {
                store.SetRTValueList(AutoIncrementID, valueList);
            }
        }

        public void DeleteRTValue(string sName)
        {
            IRTValueStore store = RTValueStore;
            if (store != null)
            {
                store.DeleteValue(AutoIncrementID, sName);
            }
        }
        #endregion Runtime values

        #region Life cycle
        /// <summary>
        /// Registers the fixed properties and shared properties; subclasses call the base first.
        /// </summary>
        public virtual void InitStaticProperties()
        {
        }

        /// <summary>
        /// Creates the shared properties that depend on property values (channel lists), after the
        /// properties are loaded.
        /// </summary>
        public virtual void InitDynamicProperties()
        {
        }

        /// <summary>
        /// Called when the project is loaded and all properties are set.
        /// </summary>
        public virtual void AfterLoad()
        {
        }

        /// <summary>
        /// Starts the component.
        /// </summary>
        public virtual void TurnOn()
        {
        }

        /// <summary>
        /// Called once every component is turned on; components send their start values here.
        /// </summary>
        public virtual void SendValuesAfterAllComponentsAreTurnedOn()
        {
        }

        /// <summary>
        /// Called once every component is turned on, to send configuration to views.
        /// </summary>
        public virtual void SendConfigurationAfterAllComponentsAreTurnedOn()
        {
        }

        /// <summary>
        /// Opens the connection of a connection component.
        /// </summary>
        public virtual void StartConnection()
        {
        }

        /// <summary>
        /// Stops the component.
        /// </summary>
        public virtual void TurnOff()
        {
        }

        /// <summary>
        /// Called when the simulation ends.
        /// </summary>
        public virtual void SimulationOff()
        {
        }

        /// <summary>
        /// Called when the project is saved, before the component's properties are written.
        /// </summary>
        public virtual void OnSave()
        {
        }

        public virtual void Dispose()
        {
        }
        #endregion Life cycle

        #region Information
        /// <summary>
        /// true if the component's data points are listed in the data point list window.
        /// </summary>
        public virtual bool ShowInDataPointListWindow()
        {
            return false;
        }

        /// <summary>
        /// Data sent by a view (the runtime delivers it to the component of the packet's ID);
        /// a component that takes none ignores it.
        /// </summary>
        public virtual void DataReceivedFromViewModel(Sydefen.DataPackets.SydefenDataPacket value)
        {
        }

        /// <summary>
        /// true for components that connect to outside systems (buses, devices, services).
        /// </summary>
        public virtual bool IsConnection()
        {
            return false;
        }

        /// <summary>
        /// The data points of a connection component; null if it has none.
        /// </summary>
        public virtual ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return null;
        }

        /// <summary>
        /// Lets a component add its own details to the info of one of its shared properties.
        /// </summary>
        public virtual void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
        }

        /// <summary>
        /// The two additional texts of a shared property (the bus components: its group address
        /// and the address's name); nothing by default.
        /// </summary>
        public virtual void GetAdditionalInfo(string spName, ref string s1, ref string s2)
        {
        }

        /// <summary>
        /// Number of channels the component has (a component with a channel list overrides it).
        /// </summary>
        public virtual int GetChannelCount()
        {
            return 0;
        }

        /// <summary>
        /// License points the component takes; 0 for components without a license value.
        /// </summary>
        public virtual int GetComponentLicenseValue()
        {
            return 0;
        }
        #endregion Information
    }
}
