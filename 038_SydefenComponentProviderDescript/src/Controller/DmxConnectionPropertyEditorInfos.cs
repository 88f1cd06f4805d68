/*
 * Registers three editor descriptors for DMX connection properties (DriverType, Channels and
 * Universe) with the shared EditorsProvider singleton. Each is keyed
 * "DmxConnectionComponent.<Property>" and given no extra data.
 */
using Sydefen.Editors;
using Sydefen.Editors.Dmx;
using Sydefen.Editors.DMX;

namespace Sydefen.ComponentProvider.Descriptions.Controller
{
    public class DmxConnectionPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("DmxConnectionComponent.DriverType", typeof(EditorDescriptorDmxConnectionDirection), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("DmxConnectionComponent.Channels", typeof(DmxChannelsEditorDescriptor), null);

            EditorsProvider.Singleton.RegisterEditorDescriptor("DmxConnectionComponent.Universe", typeof(EditorDescriptorUniverse), null);
        }

    }
}
