/*
 * Attaches a file-dialog editor to StartProgramComponent.Application. The dialog has a caption and
 * a filter that offers either executables or all files, so the program to launch can be chosen by
 * browsing.
 */
using Sydefen.ComponentProvider.Descriptions.PropertyDescriptions;
using Sydefen.Editors;
using Sydefen.Editors.Data;

namespace Sydefen.ComponentProvider.Descriptions.StartProgram
{
    public class StartProgramPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorDescriptorFileDialogData EDFDD = new EditorDescriptorFileDialogData("Executable (*.exe)|*.exe| All Files (*.*)|*.*", "Select application", false, false);

            EditorsProvider.Singleton.RegisterEditorDescriptor("StartProgramComponent.Application", typeof(Sydefen.Editors.EditorDescriptorFileDialog), EDFDD);
        }
    }
}
