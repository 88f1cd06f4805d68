/*
 * Declares the property set of "HoneywellMbSecureComponent" and registers editors for five of its
 * properties. InitPropertyDescriptions adds twenty-two entries on top of the base descriptions,
 * each with display texts from "HoneywellMbSecure."-prefixed resource keys. It then calls
 * SortProperties to place nine settings in the settings category after the basic properties.
 * InitPropertyEditorInfos is static and writes only to EditorsProvider.Singleton, with keys built
 * as "HoneywellMbSecureComponent.<property>" that match the names used for the descriptions.
 */
using Sydefen.Editors;
using Sydefen.Editors.HoneywellMbSecure;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.HoneywellMbSecure
{
    public class HoneywellMbSecureComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels is the only entry here with a non-zero fifth argument (1032), and no entry
            // passes a dependent-property list.
            AddPropertyDescription("HoneywellMbSecureComponent", "Channels", PDRes.GetPropertyName("HoneywellMbSecure.Channels"), PDRes.GetPropertyDescription("HoneywellMbSecure.Channels"), 1032, null, null);
            // Ip and User are described and sorted, but no editor type is registered for them in
            // InitPropertyEditorInfos.
            AddPropertyDescription("HoneywellMbSecureComponent", "Ip", PDRes.GetPropertyName("HoneywellMbSecure.Ip"), PDRes.GetPropertyDescription("HoneywellMbSecure.Ip"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "Port", PDRes.GetPropertyName("HoneywellMbSecure.Port"), PDRes.GetPropertyDescription("HoneywellMbSecure.Port"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "User", PDRes.GetPropertyName("HoneywellMbSecure.User"), PDRes.GetPropertyDescription("HoneywellMbSecure.User"), 0, null, null);
            // Password is paired with EditorDescriptorPasswordString in InitPropertyEditorInfos.
            AddPropertyDescription("HoneywellMbSecureComponent", "Password", PDRes.GetPropertyName("HoneywellMbSecure.Password"), PDRes.GetPropertyDescription("HoneywellMbSecure.Password"), 0, null, null);
            // The property name is spelled "Intervall" in the description, in the sort order and
            // in the editor key. All three must keep the same spelling to refer to one property.
            AddPropertyDescription("HoneywellMbSecureComponent", "ConnectionCheckAndKeepAliveIntervall", PDRes.GetPropertyName("HoneywellMbSecure.ConnectionCheckAndKeepAliveIntervall"), PDRes.GetPropertyDescription("HoneywellMbSecure.ConnectionCheckAndKeepAliveIntervall"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "CyclicStateRequests", PDRes.GetPropertyName("HoneywellMbSecure.CyclicStateRequests"), PDRes.GetPropertyDescription("HoneywellMbSecure.CyclicStateRequests"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "StateRequestInterval", PDRes.GetPropertyName("HoneywellMbSecure.StateRequestInterval"), PDRes.GetPropertyDescription("HoneywellMbSecure.StateRequestInterval"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "DriverOnOff", PDRes.GetPropertyName("HoneywellMbSecure.DriverOnOff"), PDRes.GetPropertyDescription("HoneywellMbSecure.DriverOnOff"), 0, null, null);
            // Sp_CyclicStateRequests reuses the "HoneywellMbSecure.CyclicStateRequests" resource
            // keys, and Sp_DriverOnOff further down reuses those of DriverOnOff. Each Sp_ entry
            // therefore shows the same texts as its counterpart.
            AddPropertyDescription("HoneywellMbSecureComponent", "Sp_CyclicStateRequests", PDRes.GetPropertyName("HoneywellMbSecure.CyclicStateRequests"), PDRes.GetPropertyDescription("HoneywellMbSecure.CyclicStateRequests"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "Debug", PDRes.GetPropertyName("HoneywellMbSecure.Debug"), PDRes.GetPropertyDescription("HoneywellMbSecure.Debug"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "DebugVerbose", PDRes.GetPropertyName("HoneywellMbSecure.DebugVerbose"), PDRes.GetPropertyDescription("HoneywellMbSecure.DebugVerbose"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "DebugEvents", PDRes.GetPropertyName("HoneywellMbSecure.DebugEvents"), PDRes.GetPropertyDescription("HoneywellMbSecure.DebugEvents"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("HoneywellMbSecure.DriverOnOff"), PDRes.GetPropertyDescription("HoneywellMbSecure.DriverOnOff"), 0, null, null);
            // DriverState, the RequestAllStates entries and the System_ entries are never passed
            // to AddToSortOrder. The same holds for Debug, DebugVerbose, DebugEvents and both Sp_
            // entries.
            AddPropertyDescription("HoneywellMbSecureComponent", "DriverState", PDRes.GetPropertyName("HoneywellMbSecure.DriverState"), PDRes.GetPropertyDescription("HoneywellMbSecure.DriverState"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "RequestAllStates", PDRes.GetPropertyName("HoneywellMbSecure.RequestAllStates"), PDRes.GetPropertyDescription("HoneywellMbSecure.RequestAllStates"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "RequestAllStatesRunning", PDRes.GetPropertyName("HoneywellMbSecure.RequestAllStatesRunning"), PDRes.GetPropertyDescription("HoneywellMbSecure.RequestAllStatesRunning"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "RequestAllStatesLastDuration", PDRes.GetPropertyName("HoneywellMbSecure.RequestAllStatesLastDuration"), PDRes.GetPropertyDescription("HoneywellMbSecure.RequestAllStatesLastDuration"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "System_Description", PDRes.GetPropertyName("HoneywellMbSecure.System_Description"), PDRes.GetPropertyDescription("HoneywellMbSecure.System_Description"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "System_Serial", PDRes.GetPropertyName("HoneywellMbSecure.System_Serial"), PDRes.GetPropertyDescription("HoneywellMbSecure.System_Serial"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "System_VersionBootloader", PDRes.GetPropertyName("HoneywellMbSecure.System_VersionBootloader"), PDRes.GetPropertyDescription("HoneywellMbSecure.System_VersionBootloader"), 0, null, null);
            AddPropertyDescription("HoneywellMbSecureComponent", "System_VersionExecutable", PDRes.GetPropertyName("HoneywellMbSecure.System_VersionExecutable"), PDRes.GetPropertyDescription("HoneywellMbSecure.System_VersionExecutable"), 0, null, null);
            // Runs only after all twenty-two descriptions have been added.
            SortProperties();
        }

        /// <summary>
        /// Puts Ip, Port, User, Password and ConnectionCheckAndKeepAliveIntervall first, then
        /// Channels, then CyclicStateRequests and StateRequestInterval, with DriverOnOff last. This
        /// differs from the description order, in which Channels comes first.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Ip");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Port");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "User");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Password");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectionCheckAndKeepAliveIntervall");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicStateRequests");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StateRequestInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }

    public class HoneywellMbSecurePropertyEditorInfos
    {
        /// <summary>
        /// Registers editors for five of the twenty-two properties; the rest get no editor type
        /// from this class.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("HoneywellMbSecureComponent.Channels", typeof(HoneywellMbSecureChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("HoneywellMbSecureComponent.Password", typeof(EditorDescriptorPasswordString));
            // Port, ConnectionCheckAndKeepAliveIntervall and StateRequestInterval each get their
            // own UIntRange descriptor type rather than a shared one.
            EditorsProvider.Singleton.RegisterEditorDescriptor("HoneywellMbSecureComponent.Port", typeof(EditorDescriptorUIntRangePort));
            EditorsProvider.Singleton.RegisterEditorDescriptor("HoneywellMbSecureComponent.ConnectionCheckAndKeepAliveIntervall", typeof(EditorDescriptorUIntRangeConnectionCheckInterval));
            // The key uses the property name "StateRequestInterval" with one l, as in the
            // description, although the descriptor type name ends in "Intervall".
            EditorsProvider.Singleton.RegisterEditorDescriptor("HoneywellMbSecureComponent.StateRequestInterval", typeof(EditorDescriptorUIntRangeStateRequestIntervall));
        }
    }
}
