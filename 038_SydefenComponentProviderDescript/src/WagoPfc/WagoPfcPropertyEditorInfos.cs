/*
 * Registers WagoPfc editor descriptors with EditorsProvider.Singleton, each under a key made of
 * the component type name, a dot and a property name. Every registration passes null editor data.
 */
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.WagoPfc;
namespace Sydefen.ComponentProvider.Descriptions.WagoPfc
{
    public class WagoPfcPropertyEditorInfos     
    {
        /// <summary>
        /// Makes nine registrations. An editor only lines up with a description if its key uses the
        /// same property name as WagoPfcComponentPropertyDescription.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorData editordata = null;
            EditorsProvider.Singleton.RegisterEditorDescriptor(WagoPfcComponent.COMPONENT_TYPE_NAME + "." + PropertyNames.PropertyChannels, typeof(WagoPfcChannelListEditorDescriptor), editordata);

            EditorsProvider.Singleton.RegisterEditorDescriptor(WagoPfcComponent.COMPONENT_TYPE_NAME + "." + PropertyNames.PropertyMode, typeof(EditorDescriptorModbusTcpMode), editordata);

            // Uses WagoPfcComponent.PROPERTY_CONTROLLER_TYPE, the same constant as the description
            // and the sort list.
            EditorsProvider.Singleton.RegisterEditorDescriptor(WagoPfcComponent.COMPONENT_TYPE_NAME + "." + WagoPfcComponent.PROPERTY_CONTROLLER_TYPE, typeof(EditorDescriptorControllerType), editordata);

            EditorsProvider.Singleton.RegisterEditorDescriptor(WagoPfcComponent.COMPONENT_TYPE_NAME + "." + PropertyNames.PropertyPingCheckIntervall, typeof(EditorDescriptorUIntRangePingCheckInterval), editordata);

            EditorsProvider.Singleton.RegisterEditorDescriptor(WagoPfcComponent.COMPONENT_TYPE_NAME + "." + PropertyNames.PropertyTimeOut, typeof(EditorDescriptorUIntRangeTimeout), editordata);

            EditorsProvider.Singleton.RegisterEditorDescriptor(WagoPfcComponent.COMPONENT_TYPE_NAME + "." + PropertyNames.PropertyAutoUpdateDelay, typeof(EditorDescriptorUIntRangeDelay), editordata);

            // The send delay reuses EditorDescriptorUIntRangeDelay, the same descriptor type as
            // the update delay.
            EditorsProvider.Singleton.RegisterEditorDescriptor(WagoPfcComponent.COMPONENT_TYPE_NAME + "." + PropertyNames.PropertyAutoSendDelay, typeof(EditorDescriptorUIntRangeDelay), editordata);
            EditorsProvider.Singleton.RegisterEditorDescriptor(WagoPfcComponent.COMPONENT_TYPE_NAME + "." + PropertyNames.DeviceId, typeof(EditorDescriptorUIntDeviceId), editordata);
            EditorsProvider.Singleton.RegisterEditorDescriptor(WagoPfcComponent.COMPONENT_TYPE_NAME + "." + PropertyNames.PropertyPort, typeof(EditorDescriptorUIntRangePort), editordata);

        }
        
    }
}
