/*
 * Attaches editor descriptor types to four HCLComponent settings properties through the
 * EditorsProvider singleton. The keys join the type and property names used in
 * HCLComponentPropertyDescriptions. Sp counterparts such as SpType get no entry here.
 */
using Sydefen.Editors;
using Sydefen.Editors.HCL;

namespace Sydefen.ComponentProvider.Descriptions.HCL
{
    public class HCLPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("HCLComponent.Type", typeof(EditorDescriptorType));
            EditorsProvider.Singleton.RegisterEditorDescriptor("HCLComponent.PauseMode", typeof(EditorDescriptorPauseMode));
            EditorsProvider.Singleton.RegisterEditorDescriptor("HCLComponent.LuxCorrection", typeof(EditorDescriptorRangeCorrectionFactor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("HCLComponent.ModeConfig", typeof(EditorDescriptorMode));
        }
    }
}
