/*
 * Maps keys of the form "BacNetServerComponent.<property>" to editor descriptor types by
 * registering each pair with EditorsProvider.Singleton. The property part matches names registered
 * in BacNetServerComponentPropertyDescriptions, except PropertyObjectTypes, which has no
 * description there. The method is static and keeps no state of its own, so its only effect is
 * what the singleton records.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.BacNet;
using Sydefen.Editors.BacNetCommon;
using Sydefen.Editors.BacNetServer;

namespace Sydefen.ComponentProvider.Descriptions.BacNetServer
{
    public class BacNetServerPropertyEditorInfos {
        /// <summary>
        /// Registers twelve key/type pairs. Properties not listed, such as MaxPayload or Timeout,
        /// get no editor from this method.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.Channels", typeof (BacNetServerChannelListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.Properties", typeof (BacNetServerPropertyEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.CommunicationSettings", typeof(CommunicationSettingsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.SecureConfiguration", typeof(SecureConnectionEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.CommunicationType", typeof(EditorDescriptorCommunicationType));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.PropertyObjectTypes", typeof(BacNetObjectTypeEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.PropertyUnits", typeof(BacNetUnitEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.PropertyTextStrings", typeof(BacNetMultiStateValueEditorDescriptor));

            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.PropertyPort", typeof(EditorDescriptorUIntRangePort));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.MaxSegments", typeof(EditorDescriptorMaxSegments));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.DeviceInstanceId", typeof(EditorDescriptorUIntRangeDeviceInstanceId));
            EditorsProvider.Singleton.RegisterEditorDescriptor("BacNetServerComponent.PropertyPriority", typeof(BacNetEditorDescriptorUIntRangePriority));
        }
    }
}
