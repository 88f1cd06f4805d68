using Sydefen.Editors;
using Sydefen.Editors.CYTEZA;
using Sydefen.CYTEZA.Configuration;

namespace Sydefen.ComponentProvider.Descriptions.CYTEZA
{
    public class CYTEZAComponentPropertyEditorInfos
    {
        /// <summary>
        /// Registers the CYTEZA editors. EIBBackend gets an editor here even though no description for
        /// it appears in this component's list.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("CYTEZAComponent.EIBBackend", typeof(EditorDescriptorAvailableBackendsEnum));
			EditorsProvider.Singleton.RegisterEditorDescriptor("CYTEZAComponent.ConfigurationData", typeof(CYTEZAConfigurationDataEditorDescriptor));
			EditorsProvider.Singleton.RegisterEditorDescriptor("CYTEZAComponent.DeviceList", typeof(CYTEZADeviceListEditorDescriptor));
			EditorsProvider.Singleton.RegisterEditorDescriptor("CYTEZAComponent.LogInterval", typeof(LogIntervalIntRangeEditorDescriptor));
        }
    }
}
