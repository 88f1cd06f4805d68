/*
 * Maps three M4M component properties to editor descriptor types through the shared
 * EditorsProvider singleton. Each key joins a type name and a property name from
 * M4MComponentPropertyDescription, such as M4MComponent.Channels.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Modbus;
using Sydefen.Editors.M4M;

namespace Sydefen.ComponentProvider.Descriptions.M4M
{
    /// <summary>
    /// Überschreibt die PropertyEditorInfos des M4M
    /// </summary>
    public class M4MPropertyEditorInfos
    {
        /// <summary>
        /// Editor Descriptoren der Properties des Components registrieren.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("M4MComponent.Channels", typeof(M4MChannelListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("M4MComponent.Connection", typeof(EditorDescriptorConnection));
            // ReadDelay shares the UpdateInterval label but gets no editor here.
            EditorsProvider.Singleton.RegisterEditorDescriptor("M4MComponent.UpdateInterval", typeof(EditorDescriptorUIntRangeMaxValueUpdateInterval));
        }
    }
}
