/*
 * Registers an editor descriptor type with EditorsProvider.Singleton for each of five PowerShade
 * component properties. Each key is "PowerShadeComponent." followed by the property name.
 */
using Sydefen.Editors;
using Sydefen.Editors.PowerShade;

namespace Sydefen.ComponentProvider.Descriptions.PowerShade
{
    /// <summary>
    /// Represents the PropertyEditorInfos class.
    /// </summary>
    public class PowerShadePropertyEditorInfos
    {
        /// <summary>
        /// Initialize property editor infos.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("PowerShadeComponent.Channels", typeof(EditorDescriptorChannels));
            EditorsProvider.Singleton.RegisterEditorDescriptor("PowerShadeComponent.Groups", typeof(GroupEditorDescriptor));
            // RemotePort, CyclicStatusRequestInterval and CommandDealy each get their own UInt
            // range descriptor type rather than a shared one.
            EditorsProvider.Singleton.RegisterEditorDescriptor("PowerShadeComponent.RemotePort", typeof(EditorDescriptorUIntRangePort));
            EditorsProvider.Singleton.RegisterEditorDescriptor("PowerShadeComponent.CyclicStatusRequestInterval", typeof(EditorDescriptorUIntRangeUpdateInterval));
            EditorsProvider.Singleton.RegisterEditorDescriptor("PowerShadeComponent.CommandDealy", typeof(EditorDescriptorUIntRangeCommandDelay));
        }
    }
}
