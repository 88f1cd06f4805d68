/*
 * Registers the custom editor descriptors for the two MaximumMonitorComponent properties that
 * carry special flags. The "Component.Property" keys must match the strings used in
 * MaximumMonitorComponentPropertyDescription.
 */
using Sydefen.Editors;
using Sydefen.Editors.MaximumMonitor;

namespace Sydefen.ComponentProvider.Descriptions.MaximumMonitor
{
    public class MaximumMonitorPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("MaximumMonitorComponent.OutputLineChannels", typeof(MaximumMonitorOutputLineListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("MaximumMonitorComponent.DevicesParameters", typeof(MaximumMonitorDevicesParametersEditorDescriptor));
        }
    }
}
