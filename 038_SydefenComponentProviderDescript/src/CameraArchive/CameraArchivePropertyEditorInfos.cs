/*
 * Registers editor descriptor types for three camera archive property keys in the EditorsProvider
 * singleton; only the configuration file editor gets extra dialog data.
 */
using Sydefen.Editors;
using Sydefen.Editors.CameraArchive;
using Sydefen.Editors.Data;

using Sydefen.Editors.Ftp;
using Sydefen.Editors.Interfaces;


namespace Sydefen.ComponentProvider.Descriptions.CameraArchive
{
    public class CameraArchivePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // File Dialog Editors
            // Properties where a File Dialog Editor is used
            EditorDescriptorFileDialogData EditorDescriptorData = new EditorDescriptorFileDialogData("Configuration Files (*.camconfig)|*.camconfig| All Files (*.*)|*.*", "Open Camera Configuration File", false, false);
            // The key keeps the space of the Configuration File property name. The data built
            // above sets a filter of two label-and-pattern pairs, *.camconfig files or all files,
            // and a dialog title.
            EditorsProvider.Singleton.RegisterEditorDescriptor("CameraArchiveComponent.Configuration File", typeof(EditorDescriptorFileDialog), EditorDescriptorData );
            EditorsProvider.Singleton.RegisterEditorDescriptor("CameraArchiveComponent.FilePath", typeof(FolderPickerDialog));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CameraArchiveComponent.UserDefinedConnection", typeof(FtpConnectionEndpointEditorDescriptor));
        }
    }
}
