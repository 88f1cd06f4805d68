/*
 * Declares the property set of "HomematicComponent" and registers editors for eight of its
 * properties. InitPropertyDescriptions builds on the base descriptions and adds twenty-one entries
 * whose texts come from "Homematic."-prefixed resource keys. It ends by calling SortProperties,
 * which puts eleven of them into the settings category after the basic properties.
 * InitPropertyEditorInfos is static and writes only to EditorsProvider.Singleton, using keys of
 * the form "HomematicComponent.<property>" that must match the names given to
 * AddPropertyDescription.
 */
using Sydefen.Editors;
using Sydefen.Editors.Homematic;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Homematic
{
    public class HomematicComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels passes 1032 as the fifth argument, Programs and SystemVariables pass 8, and
            // all the other entries pass 0. No entry in this class passes a dependent-property
            // list.
            AddPropertyDescription("HomematicComponent", "Channels", PDRes.GetPropertyName("Homematic.Channels"), PDRes.GetPropertyDescription("Homematic.Channels"), 1032, null, null);
            AddPropertyDescription("HomematicComponent", "Programs", PDRes.GetPropertyName("Homematic.Programs"), PDRes.GetPropertyDescription("Homematic.Programs"), 8, null, null);
            AddPropertyDescription("HomematicComponent", "SystemVariables", PDRes.GetPropertyName("Homematic.SystemVariables"), PDRes.GetPropertyDescription("Homematic.SystemVariables"), 8, null, null);
            AddPropertyDescription("HomematicComponent", "Connection", PDRes.GetPropertyName("Homematic.Connection"), PDRes.GetPropertyDescription("Homematic.Connection"), 0, null, null);
            // UpdateDelay, UpdateDelaySystemVariables, MinDelayForAdditionalValues and
            // MinDelayForMasterValues are all given the same editor type,
            // EditorDescriptorUIntRangeDelay, in InitPropertyEditorInfos.
            AddPropertyDescription("HomematicComponent", "UpdateDelay", PDRes.GetPropertyName("Homematic.UpdateDelay"), PDRes.GetPropertyDescription("Homematic.UpdateDelay"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "UpdateDelaySystemVariables", PDRes.GetPropertyName("Homematic.UpdateDelaySystemVariables"), PDRes.GetPropertyDescription("Homematic.UpdateDelaySystemVariables"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "MinDelayForAdditionalValues", PDRes.GetPropertyName("Homematic.MinDelayForAdditionalValues"), PDRes.GetPropertyDescription("Homematic.MinDelayForAdditionalValues"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "MinDelayForMasterValues", PDRes.GetPropertyName("Homematic.MinDelayForMasterValues"), PDRes.GetPropertyDescription("Homematic.MinDelayForMasterValues"), 0, null, null);
            // MasterValuesBulkRequest and ReadMasterValues get descriptions and sort positions,
            // but no editor registration in InitPropertyEditorInfos.
            AddPropertyDescription("HomematicComponent", "MasterValuesBulkRequest", PDRes.GetPropertyName("Homematic.MasterValuesBulkRequest"), PDRes.GetPropertyDescription("Homematic.MasterValuesBulkRequest"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "ReadMasterValues", PDRes.GetPropertyName("Homematic.ReadMasterValues"), PDRes.GetPropertyDescription("Homematic.ReadMasterValues"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "DriverOnOff", PDRes.GetPropertyName("Homematic.DriverOnOff"), PDRes.GetPropertyDescription("Homematic.DriverOnOff"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "Debug", PDRes.GetPropertyName("Homematic.Debug"), PDRes.GetPropertyDescription("Homematic.Debug"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "DebugVerbose", PDRes.GetPropertyName("Homematic.DebugVerbose"), PDRes.GetPropertyDescription("Homematic.DebugVerbose"), 0, null, null);
            // Sp_DriverOnOff reads the "Homematic.DriverOnOff" resource keys, so it shows the same
            // name and description as DriverOnOff.
            AddPropertyDescription("HomematicComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("Homematic.DriverOnOff"), PDRes.GetPropertyDescription("Homematic.DriverOnOff"), 0, null, null);
            // ConnectionState through SystemNotificationsClear, like Debug, DebugVerbose and
            // Sp_DriverOnOff, are never passed to AddToSortOrder, so SortProperties leaves them
            // out of its settings list.
            AddPropertyDescription("HomematicComponent", "ConnectionState", PDRes.GetPropertyName("Homematic.ConnectionState"), PDRes.GetPropertyDescription("Homematic.ConnectionState"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "UpdateInProgress", PDRes.GetPropertyName("Homematic.UpdateInProgress"), PDRes.GetPropertyDescription("Homematic.UpdateInProgress"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "LastUpdateDuration", PDRes.GetPropertyName("Homematic.LastUpdateDuration"), PDRes.GetPropertyDescription("Homematic.LastUpdateDuration"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "UpdateChannels", PDRes.GetPropertyName("Homematic.UpdateChannels"), PDRes.GetPropertyDescription("Homematic.UpdateChannels"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "SystemNotificationsLast", PDRes.GetPropertyName("Homematic.SystemNotificationsLast"), PDRes.GetPropertyDescription("Homematic.SystemNotificationsLast"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "SystemNotificationsAll", PDRes.GetPropertyName("Homematic.SystemNotificationsAll"), PDRes.GetPropertyDescription("Homematic.SystemNotificationsAll"), 0, null, null);
            AddPropertyDescription("HomematicComponent", "SystemNotificationsClear", PDRes.GetPropertyName("Homematic.SystemNotificationsClear"), PDRes.GetPropertyDescription("Homematic.SystemNotificationsClear"), 0, null, null);
            // Runs only after all twenty-one descriptions have been added.
            SortProperties();
        }

        /// <summary>
        /// The settings sequence differs from the description order. Connection comes before
        /// Channels, UpdateDelaySystemVariables comes before UpdateDelay, and ReadMasterValues sits
        /// ahead of MinDelayForMasterValues and MasterValuesBulkRequest.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Programs");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SystemVariables");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateDelaySystemVariables");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MinDelayForAdditionalValues");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReadMasterValues");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MinDelayForMasterValues");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MasterValuesBulkRequest");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }

    public class HomematicPropertyEditorInfos
    {
        /// <summary>
        /// Covers eight of the twenty-one properties; the rest get no editor type from this class.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Channels, Programs and SystemVariables each get their own Homematic-specific
            // descriptor type.
            EditorsProvider.Singleton.RegisterEditorDescriptor("HomematicComponent.Channels", typeof(HomematicDeviceChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("HomematicComponent.Programs", typeof(HomematicProgramsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("HomematicComponent.SystemVariables", typeof(HomematicSystemVariableEditorDescriptor));
            // Connection uses the same EditorDescriptorConnection type as the CimComponent
            // registration.
            EditorsProvider.Singleton.RegisterEditorDescriptor("HomematicComponent.Connection", typeof(EditorDescriptorConnection));
            // One descriptor type serves four properties here, so changing
            // EditorDescriptorUIntRangeDelay changes the editor of all four.
            EditorsProvider.Singleton.RegisterEditorDescriptor("HomematicComponent.UpdateDelaySystemVariables", typeof(EditorDescriptorUIntRangeDelay));
            EditorsProvider.Singleton.RegisterEditorDescriptor("HomematicComponent.UpdateDelay", typeof(EditorDescriptorUIntRangeDelay));
            EditorsProvider.Singleton.RegisterEditorDescriptor("HomematicComponent.MinDelayForAdditionalValues", typeof(EditorDescriptorUIntRangeDelay));
            EditorsProvider.Singleton.RegisterEditorDescriptor("HomematicComponent.MinDelayForMasterValues", typeof(EditorDescriptorUIntRangeDelay));
        }
    }
}
