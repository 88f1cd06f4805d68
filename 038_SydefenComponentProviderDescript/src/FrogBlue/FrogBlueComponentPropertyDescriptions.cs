/*
 * Describes the properties of the "FrogBlueComponent" type, with display texts from PDRes under
 * "FrogBlue." keys. It then orders the base properties and four settings in the settings category,
 * and registers dedicated editor descriptors for three of those settings.
 */
using System.Windows;
using Sydefen.Editors;
using Sydefen.Editors.FrogBlue;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using PGRes = Sydefen.Resources.PropertyGroup.PropertyGroupRes;

namespace Sydefen.ComponentProvider.Descriptions.FrogBlue
{
    /// <summary>
    /// Follows the same sequence as the other component description classes: base setup, one
    /// AddPropertyDescription per property, then SortProperties.
    /// </summary>
    public class FrogBlueComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Messages carries both NoEdit and Once, while Devices below carries only NoEdit. Both
            // get list editors in InitPropertyEditorInfos, as does Connection, which is described
            // with default flags.
            AddPropertyDescription("FrogBlueComponent", "Messages", PDRes.GetPropertyName("FrogBlue.Messages"),
                                   PDRes.GetPropertyDescription("FrogBlue.Messages"), FromServerProperyAttributes.NoEdit | FromServerProperyAttributes.Once);

            AddPropertyDescription("FrogBlueComponent", "Devices", PDRes.GetPropertyName("FrogBlue.Devices"),
                                   PDRes.GetPropertyDescription("FrogBlue.Devices"), FromServerProperyAttributes.NoEdit);

            AddPropertyDescription("FrogBlueComponent", "Connection", PDRes.GetPropertyName("FrogBlue.Connection"),
                                   PDRes.GetPropertyDescription("FrogBlue.Connection"));

            // PropertyDriverOnOff and SpDriverOnOff share the FrogBlue.DriverOnOff name and
            // description, so both show the same label. Only PropertyDriverOnOff gets a sort
            // position.
            AddPropertyDescription("FrogBlueComponent", "PropertyDriverOnOff", PDRes.GetPropertyName("FrogBlue.DriverOnOff"),
                                   PDRes.GetPropertyDescription("FrogBlue.DriverOnOff"));

            AddPropertyDescription("FrogBlueComponent", "SpDriverOnOff", PDRes.GetPropertyName("FrogBlue.DriverOnOff"),
                                   PDRes.GetPropertyDescription("FrogBlue.DriverOnOff"));

            AddPropertyDescription("FrogBlueComponent", "UpdateAll", PDRes.GetPropertyName("FrogBlue.UpdateAll"),
                                   PDRes.GetPropertyDescription("FrogBlue.UpdateAll"));

            // Named SpConnectionState, but its texts are looked up under FrogBlue.ConnectionState.
            AddPropertyDescription("FrogBlueComponent", "SpConnectionState", PDRes.GetPropertyName("FrogBlue.ConnectionState"),
                                   PDRes.GetPropertyDescription("FrogBlue.ConnectionState"));

            AddPropertyDescription("FrogBlueComponent", "SpDebug", PDRes.GetPropertyName("FrogBlue.Debug"),
                                   PDRes.GetPropertyDescription("FrogBlue.Debug"));

            AddPropertyDescription("FrogBlueComponent", "SpVerbose", PDRes.GetPropertyName("FrogBlue.Verbose"),
                                   PDRes.GetPropertyDescription("FrogBlue.Verbose"));


            SortProperties();
        }

        /// <summary>
        /// Places Connection first among the settings, ahead of Messages and Devices, even though
        /// it is described after them. The Sp* entries, UpdateAll and the debug switches get no
        /// position here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Messages");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Devices");            
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "PropertyDriverOnOff");            
        }
    }

    public class FrogBluePropertyEditorInfos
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
            // Each key is "FrogBlueComponent." plus a property name described above. Messages and
            // Devices get FrogBlue-specific list editors, Connection uses
            // EditorDescriptorConnection, and none of them passes initialization data.
            EditorsProvider.Singleton.RegisterEditorDescriptor("FrogBlueComponent.Messages", typeof(FrogBlueMessageListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FrogBlueComponent.Devices", typeof(FrogBlueDeviceListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FrogBlueComponent.Connection", typeof(EditorDescriptorConnection), null);
        
        }
    }
}
