using Sydefen.Editors;
using Sydefen.Editors.Netatmo;

namespace Sydefen.ComponentProvider.Descriptions.Netatmo
{
    /// <summary>
    /// Provides the property editor infos of the driver according to the capability
    /// </summary>
    public class NetatmoPropertyEditorInfos
    {
        /// <summary>
        /// Init the required property editors 
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Edit Devices
            EditorsProvider.Singleton.RegisterEditorDescriptor("NetatmoComponent.Devices", typeof(EditorDescriptorDevices), null);
            // Password
            EditorsProvider.Singleton.RegisterEditorDescriptor("NetatmoComponent.Password", typeof(EditorDescriptorPasswordString), null);
            // Update Interval
            EditorsProvider.Singleton.RegisterEditorDescriptor("NetatmoComponent.UpdateInterval", typeof(EditorDescriptorUIntRangeUpdateInterval), null);
        }
    }
}
