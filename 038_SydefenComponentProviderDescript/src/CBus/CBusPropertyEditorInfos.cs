/*
 * Registers property editors for CBusComponent with the shared EditorsProvider instance. Each key
 * joins the component type name, a dot and a property name, as in "CBusComponent.Channels", and
 * maps it to an editor descriptor type. InitPropertyEditorInfos is static and keeps no state of
 * its own.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.CBus;

namespace Sydefen.ComponentProvider.Descriptions.CBus
{
    public class CBusPropertyEditorInfos
    {
        /// <summary>
        /// Initializes the property editor infos.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("CBusComponent" + ".Channels", typeof(CBusEntryListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CBusComponent" + ".ConnectionSettings", typeof(ConnectionSettingsEditorDescriptor));
            // The five EditorDescriptorUIntRange types each serve exactly one property here,
            // rather than one range descriptor being shared.
            EditorsProvider.Singleton.RegisterEditorDescriptor("CBusComponent" + ".AngleFullOpenCloseSteps", typeof(EditorDescriptorUIntRangeFullOpenCloseSteps));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CBusComponent" + ".SingleStepWidtch", typeof(EditorDescriptorUIntRangeStepWidth));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CBusComponent" + ".UpdateIntervall", typeof(EditorDescriptorUIntRangeUpdateInterval));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CBusComponent" + ".CGateCommandPort", typeof(EditorDescriptorUIntRangePortCmd));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CBusComponent" + ".CGateEventPort", typeof(EditorDescriptorUIntRangePortEvent));
        }
    }
}
