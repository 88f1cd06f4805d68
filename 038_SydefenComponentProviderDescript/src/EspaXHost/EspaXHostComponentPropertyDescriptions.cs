/*
 * Registers, for the component type named "EspaXHostComponent", the metadata of its properties: a
 * property name, a display name and description looked up from PDRes under an "EspaXHost." key,
 * and optionally attribute flags and a validation rule. InitPropertyDescriptions first lets the
 * base class run its own setup. It then adds every description and finishes with SortProperties,
 * which places the base properties and then eight connection and startup settings in the settings
 * category. A separate static class binds one of these properties, Channels, to a dedicated editor
 * descriptor in the shared EditorsProvider, using a key built from the same type and property name
 * strings.
 */
using System.Windows;
using Sydefen.Editors;
using Sydefen.Editors.EspaXHost;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using PGRes = Sydefen.Resources.PropertyGroup.PropertyGroupRes;

namespace Sydefen.ComponentProvider.Descriptions.EspaXHost
{
    /// <summary>
    /// Adds only an override of InitPropertyDescriptions and a private sort helper.
    /// AddPropertyDescription, AddBasicProperties and AddToSortOrder are inherited, so the
    /// descriptions are kept by members of ComponentTypePropertyDescriptions.
    /// </summary>
    public class EspaXHostComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Each call takes the component type name first and the property name second.
        /// SortProperties and the editor key refer to properties by these same strings, so a rename
        /// has to be made in every place.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Runs the base setup before any EspaXHost entry is added, so whatever the base
            // prepares already exists when these calls and AddBasicProperties run.
            base.InitPropertyDescriptions();

            // Channels is the only entry here with flags other than None. NoEdit and Once are
            // combined with a bitwise OR, so the parameter takes a flags value. This property also
            // gets its own editor in InitPropertyEditorInfos.
            AddPropertyDescription("EspaXHostComponent", "Channels", PDRes.GetPropertyName("EspaXHost.Channels"), PDRes.GetPropertyDescription("EspaXHost.Channels"),
                                   FromServerProperyAttributes.NoEdit | FromServerProperyAttributes.Once);
            AddPropertyDescription("EspaXHostComponent", "ServerAddress", PDRes.GetPropertyName("EspaXHost.ServerAddress"),
                                   PDRes.GetPropertyDescription("EspaXHost.ServerAddress"));
            AddPropertyDescription("EspaXHostComponent", "ServerPort", PDRes.GetPropertyName("EspaXHost.ServerPort"),
                                   PDRes.GetPropertyDescription("EspaXHost.ServerPort"));
            AddPropertyDescription("EspaXHostComponent", "User", PDRes.GetPropertyName("EspaXHost.User"),
                                   PDRes.GetPropertyDescription("EspaXHost.User"));
            AddPropertyDescription("EspaXHostComponent", "Password", PDRes.GetPropertyName("EspaXHost.Password"),
                                   PDRes.GetPropertyDescription("EspaXHost.Password"));
            AddPropertyDescription("EspaXHostComponent", "ClientName", PDRes.GetPropertyName("EspaXHost.ClientName"),
                                   PDRes.GetPropertyDescription("EspaXHost.ClientName"));
            // This is the only entry with a validation rule: an IntegerRangeValidationRule with
            // bounds 10 and 600, so a value such as 5 or 1000 lies outside it. The rule follows
            // the flags argument positionally, hence the explicit None.
            AddPropertyDescription("EspaXHostComponent", "HeartbeatIntervall", PDRes.GetPropertyName("EspaXHost.HeartbeatIntervall"),
                                   PDRes.GetPropertyDescription("EspaXHost.HeartbeatIntervall"),
                                   FromServerProperyAttributes.None, new IntegerRangeValidationRule(10, 600));
            // The property is named Autostart, but its display name and description come from the
            // EspaXHost.DriverOnOff keys, so changing those resource texts changes this label.
            AddPropertyDescription("EspaXHostComponent", "Autostart", PDRes.GetPropertyName("EspaXHost.DriverOnOff"),
                                   PDRes.GetPropertyDescription("EspaXHost.DriverOnOff"));



            AddPropertyDescription("EspaXHostComponent", "DebugInfo", PDRes.GetPropertyName("EspaXHost.DebugInfo"),
                        PDRes.GetPropertyDescription("EspaXHost.DebugInfo"));
            AddPropertyDescription("EspaXHostComponent", "DebugError", PDRes.GetPropertyName("EspaXHost.DebugError"),
                        PDRes.GetPropertyDescription("EspaXHost.DebugError"));
            // The property name is DebugMessageLog, but the resource key is
            // DebugMessageReceivedLog. Look up the text by the key, not by the property name.
            AddPropertyDescription("EspaXHostComponent", "DebugMessageLog", PDRes.GetPropertyName("EspaXHost.DebugMessageReceivedLog"),
                                   PDRes.GetPropertyDescription("EspaXHost.DebugMessageReceivedLog"));
            AddPropertyDescription("EspaXHostComponent", "DebugMessageSentLog", PDRes.GetPropertyName("EspaXHost.DebugMessageSentLog"),
                                   PDRes.GetPropertyDescription("EspaXHost.DebugMessageSentLog"));
            // From here on the entries describe state and error reporting, and SortProperties
            // gives none of them a position of its own.
            AddPropertyDescription("EspaXHostComponent", "Active", PDRes.GetPropertyName("EspaXHost.Active"),
                                   PDRes.GetPropertyDescription("EspaXHost.Active"));
            AddPropertyDescription("EspaXHostComponent", "DriverState", PDRes.GetPropertyName("EspaXHost.DriverState"),
                                   PDRes.GetPropertyDescription("EspaXHost.DriverState"));
            AddPropertyDescription("EspaXHostComponent", "RequestErrorTrigger", PDRes.GetPropertyName("EspaXHost.RequestErrorTrigger"),
                                   PDRes.GetPropertyDescription("EspaXHost.RequestErrorTrigger"));
            AddPropertyDescription("EspaXHostComponent", "ErrorIndicationTrigger", PDRes.GetPropertyName("EspaXHost.ErrorIndicationTrigger"),
                                   PDRes.GetPropertyDescription("EspaXHost.ErrorIndicationTrigger"));
            AddPropertyDescription("EspaXHostComponent", "ErrorIndicationCode", PDRes.GetPropertyName("EspaXHost.ErrorIndicationCode"),
                                   PDRes.GetPropertyDescription("EspaXHost.ErrorIndicationCode"));
            AddPropertyDescription("EspaXHostComponent", "ErrorIndicationCodeDescription", PDRes.GetPropertyName("EspaXHost.ErrorIndicationCodeDescription"),
                                   PDRes.GetPropertyDescription("EspaXHost.ErrorIndicationCodeDescription"));
            AddPropertyDescription("EspaXHostComponent", "ErrorIndicationReason", PDRes.GetPropertyName("EspaXHost.ErrorIndicationReason"),
                                   PDRes.GetPropertyDescription("EspaXHost.ErrorIndicationReason"));
            AddPropertyDescription("EspaXHostComponent", "ErrorIndicationInfo", PDRes.GetPropertyName("EspaXHost.ErrorIndicationInfo"),
                                   PDRes.GetPropertyDescription("EspaXHost.ErrorIndicationInfo"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateHotStandby", PDRes.GetPropertyName("EspaXHost.SystemStateHotStandby"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateHotStandby"));
            // SystemStateHealth passes None explicitly where neighbouring calls omit the flags
            // argument. The four SystemStateHealth* entries after it are described as separate
            // properties.
            AddPropertyDescription("EspaXHostComponent", "SystemStateHealth", PDRes.GetPropertyName("EspaXHost.SystemStateHealth"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateHealth"),
                                   FromServerProperyAttributes.None);
            AddPropertyDescription("EspaXHostComponent", "SystemStateHealthNoData", PDRes.GetPropertyName("EspaXHost.SystemStateHealthNoData"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateHealthNoData"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateHealthOk", PDRes.GetPropertyName("EspaXHost.SystemStateHealthOk"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateHealthOk"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateHealthOutOfService", PDRes.GetPropertyName("EspaXHost.SystemStateHealthOutOfService"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateHealthOutOfService"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateHealthProblem", PDRes.GetPropertyName("EspaXHost.SystemStateHealthProblem"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateHealthProblem"));
            // Follows the SystemStateHealth pattern: an explicit None, then one entry per load
            // level, listed alphabetically from Full to Unknown.
            AddPropertyDescription("EspaXHostComponent", "SystemStateLoad", PDRes.GetPropertyName("EspaXHost.SystemStateLoad"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateLoad"),
                                   FromServerProperyAttributes.None);
            AddPropertyDescription("EspaXHostComponent", "SystemStateLoadFull", PDRes.GetPropertyName("EspaXHost.SystemStateLoadFull"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateLoadFull"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateLoadHeavy", PDRes.GetPropertyName("EspaXHost.SystemStateLoadHeavy"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateLoadHeavy"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateLoadLow", PDRes.GetPropertyName("EspaXHost.SystemStateLoadLow"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateLoadLow"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateLoadMedium", PDRes.GetPropertyName("EspaXHost.SystemStateLoadMedium"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateLoadMedium"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateLoadNo", PDRes.GetPropertyName("EspaXHost.SystemStateLoadNo"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateLoadNo"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateLoadNormal", PDRes.GetPropertyName("EspaXHost.SystemStateLoadNormal"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateLoadNormal"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateLoadOverload", PDRes.GetPropertyName("EspaXHost.SystemStateLoadOverload"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateLoadOverload"));
            AddPropertyDescription("EspaXHostComponent", "SystemStateLoadUnknown", PDRes.GetPropertyName("EspaXHost.SystemStateLoadUnknown"),
                                   PDRes.GetPropertyDescription("EspaXHost.SystemStateLoadUnknown"));



            // Runs only after the last AddPropertyDescription call, so the sort order is built
            // once the full set is registered.
            SortProperties();
        }

        /// <summary>
        /// AddBasicProperties runs first, then each AddToSortOrder call names one property for the
        /// category PGRes.SETTINGS_CATEGORY_NAME, in the order Channels, ServerAddress, ServerPort,
        /// User, Password, ClientName, HeartbeatIntervall, Autostart.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "ServerAddress");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "ServerPort");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "User");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Password");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "ClientName");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "HeartbeatIntervall");
            // Autostart is the last settings entry. The debug, error indication and system state
            // properties described above get no entry in this method.
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Autostart");
        }
    }

    /// <summary>
    /// Holds one static registration method and no state. Neither this class nor the description
    /// class above calls the other.
    /// </summary>
    public class EspaXHostPropertyEditorInfos
    {
        /// <summary>
        /// Register a defined PropertyEditorDescriptor:
        /// - type: the type of the component
        /// - name: The name of the property
        /// - type: the type of the PropertyEditorDescriptor
        /// - data: Optional parameter to initialize the instance e.g. with directories or an initial value (@EditorData for DoubleEditor). 
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // The key joins the component type and property name used in AddPropertyDescription
            // with a dot. The null third argument is the optional initialization data, left unset
            // here.
            EditorsProvider.Singleton.RegisterEditorDescriptor("EspaXHostComponent.Channels", typeof(EditorDescriptorChannels), null);
        }
    }
}
