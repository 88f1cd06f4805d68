/*
 * Maps seven WagoPfcNew property keys of the form "Component.Property" to editor descriptor types
 * on the shared EditorsProvider singleton. Only Channels gets a WagoPfcNew-specific editor; the
 * others reuse Modbus and ModbusSlave descriptors.
 */
using Sydefen.Editors.WagoPfc;
using Sydefen.Editors.WagoPfcNew;

namespace Sydefen.ComponentProvider.Descriptions.WagoPfcNew
{
	public class WagoPfcNewPropertyEditorInfos
	{
		public static void InitPropertyEditorInfos()
		{
			Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("WagoPfcNewComponent.Channels", typeof(WagoPfcNewChannelListEditorDescriptor));
			Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("WagoPfcNewComponent.DeviceId", typeof(Editors.ModbusSlave.EditorDescriptorUIntRangeDeviceId));
			// Both delay properties share one range descriptor type, while the Cyclic delay
			// properties get no editor here.
			Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("WagoPfcNewComponent.AutoUpdateDelay", typeof(Editors.Modbus.EditorDescriptorUIntRangeDelay));
			Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("WagoPfcNewComponent.AutoSendDelay", typeof(Editors.Modbus.EditorDescriptorUIntRangeDelay));
			Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("WagoPfcNewComponent.TimeOut", typeof(Editors.Modbus.EditorDescriptorUIntRangeTimeout));
			Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("WagoPfcNewComponent.MaxBlockSize", typeof(Editors.Modbus.EditorDescriptorUIntRangeMaxBlockSize));
			Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("WagoPfcNewComponent.Connection", typeof(Editors.Modbus.EditorDescriptorConnection));
		}
	}
}
