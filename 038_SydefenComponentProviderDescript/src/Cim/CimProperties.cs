/*
 * Declares the property set of the "CimComponent" type and registers editors for four of its
 * properties. InitPropertyDescriptions adds twelve entries on top of the base descriptions, each
 * with display texts looked up by a "Cim."-prefixed resource key, and then calls SortProperties.
 * InitPropertyEditorInfos is static and touches only EditorsProvider.Singleton, so it does not
 * depend on any description instance.
 */
using System.Collections.Generic;
using Sydefen.Editors;
using Sydefen.Editors.Cim;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Cim
{
    public class CimComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels and DeviceControlCommands both receive _DependentPropertiesChange, which
            // names exactly these two, so each of them lists itself and the other. They also pass
            // 1032 and 8 as the fifth argument, where every other entry here passes 0.
            AddPropertyDescription("CimComponent", "Channels", PDRes.GetPropertyName("Cim.Channels"), PDRes.GetPropertyDescription("Cim.Channels"),  1032, null, _DependentPropertiesChange);
            AddPropertyDescription("CimComponent", "DeviceControlCommands", PDRes.GetPropertyName("Cim.DeviceControlCommands"), PDRes.GetPropertyDescription("Cim.DeviceControlCommands"),  8, null, _DependentPropertiesChange);
            AddPropertyDescription("CimComponent", "Connection", PDRes.GetPropertyName("Cim.Connection"), PDRes.GetPropertyDescription("Cim.Connection"), 0, null, null);
            AddPropertyDescription("CimComponent", "MaxAcceleratedSubscriptionQueueSize", PDRes.GetPropertyName("Cim.MaxAcceleratedSubscriptionQueueSize"), PDRes.GetPropertyDescription("Cim.MaxAcceleratedSubscriptionQueueSize"), 0, null, null);
            AddPropertyDescription("CimComponent", "NameTypeAuthority", PDRes.GetPropertyName("Cim.NameTypeAuthority"), PDRes.GetPropertyDescription("Cim.NameTypeAuthority"), 0, null, null);
            AddPropertyDescription("CimComponent", "DriverOnOff", PDRes.GetPropertyName("Cim.DriverOnOff"), PDRes.GetPropertyDescription("Cim.DriverOnOff"), 0, null, null);
            AddPropertyDescription("CimComponent", "Debug", PDRes.GetPropertyName("Cim.Debug"), PDRes.GetPropertyDescription("Cim.Debug"), 0, null, null);
            AddPropertyDescription("CimComponent", "DebugVerbose", PDRes.GetPropertyName("Cim.DebugVerbose"), PDRes.GetPropertyDescription("Cim.DebugVerbose"), 0, null, null);
            // Sp_DriverOnOff is looked up with the same "Cim.DriverOnOff" keys as DriverOnOff, so
            // both show identical name and description text.
            AddPropertyDescription("CimComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Cim.DriverOnOff"), PDRes.GetPropertyDescription("Cim.DriverOnOff"), 0, null, null);
            // ListenerRunning, LastRequest and LastResponse, like Debug, DebugVerbose and
            // Sp_DriverOnOff, are described but are never passed to AddToSortOrder in
            // SortProperties.
            AddPropertyDescription("CimComponent", "ListenerRunning", PDRes.GetPropertyName("Cim.ListenerRunning"), PDRes.GetPropertyDescription("Cim.ListenerRunning"), 0, null, null);
            AddPropertyDescription("CimComponent", "LastRequest", PDRes.GetPropertyName("Cim.LastRequest"), PDRes.GetPropertyDescription("Cim.LastRequest"), 0, null, null);
            AddPropertyDescription("CimComponent", "LastResponse", PDRes.GetPropertyName("Cim.LastResponse"), PDRes.GetPropertyDescription("Cim.LastResponse"), 0, null, null);
            SortProperties();
        }

        /// <summary>
        /// Places six of the twelve properties in the settings category after whatever
        /// AddBasicProperties adds. The sequence here, with NameTypeAuthority first and DriverOnOff
        /// last, differs from the order in which the descriptions were added.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NameTypeAuthority");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceControlCommands");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxAcceleratedSubscriptionQueueSize");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

        /// <summary>
        /// A single static list, built once for the class and passed with both the Channels and the
        /// DeviceControlCommands descriptions.
        /// </summary>
        private static List<string> _DependentPropertiesChange = new List<string>
        {
            "Channels", "DeviceControlCommands"
        };
    }

    public class CimPropertyEditorInfos
    {
        /// <summary>
        /// Each key joins the component type and the property name used in
        /// InitPropertyDescriptions, so renaming a property means changing both places. Only four
        /// of the twelve properties get an editor type here.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("CimComponent.Channels", typeof(CimChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CimComponent.DeviceControlCommands", typeof(DeviceControlCommandsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CimComponent.Connection", typeof(EditorDescriptorConnection));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CimComponent.MaxAcceleratedSubscriptionQueueSize", typeof(EditorDescriptorSubscriptionQueueSize));
        }
    }
}
