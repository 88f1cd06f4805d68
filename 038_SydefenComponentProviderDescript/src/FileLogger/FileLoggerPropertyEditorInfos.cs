/*
 * Registers the custom property editors for the FileLoggerComponent type with the shared
 * EditorsProvider singleton. Each registration uses a key made of the component type name and the
 * property name joined with a dot, an editor descriptor type, and null as the third argument.
 */
using Sydefen.Editors;
using Sydefen.Editors.CultureInfoEditor;
using Sydefen.Editors.FileLogger;

namespace Sydefen.ComponentProvider.Descriptions.FileLogger
{
    /// <summary>
    /// Hält die Liste der verfügbaren eigenen Editoren
    /// </summary>
    public class FileLoggerPropertyEditorInfos
    {
        /// <summary>
        /// Initialisiert die Eigenschaftseditoren des FileLogger-Komponententyps im EditorsProvider (registriert sie dort)
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            //Beschreibungen für alle Eigenschaften der Komponente speichern
            EditorsProvider.Singleton.RegisterEditorDescriptor("FileLoggerComponent.Channels", typeof(FileLoggerChannelListEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FileLoggerComponent.LogType", typeof(EditorDescriptorFileLoggerMode), null);
            // ValueCulture uses the general culture editor descriptor from
            // Sydefen.Editors.CultureInfoEditor, not one from the FileLogger editor namespace.
            EditorsProvider.Singleton.RegisterEditorDescriptor("FileLoggerComponent.ValueCulture", typeof(EditorDescriptorCultureInfo), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FileLoggerComponent.Separator", typeof(EditorDescriptorFileLoggerSeparator), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FileLoggerComponent.SaveTrigger", typeof(FileLoggerSaveTriggerEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FileLoggerComponent.FileName", typeof(FileLoggerFilenameEditorDescriptor), null);
            // FileName and BackupFileName are registered with the same descriptor type,
            // FileLoggerFilenameEditorDescriptor, so both properties get the same kind of editor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("FileLoggerComponent.BackupFileName", typeof(FileLoggerFilenameEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FileLoggerComponent.AutoBackup", typeof(FileLoggerAutoBackupEditorDescriptor), null);
        }
    }
}
