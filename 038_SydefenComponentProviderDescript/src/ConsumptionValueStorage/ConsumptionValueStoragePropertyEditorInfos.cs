/*
 * Registers the custom editors for two consumption value storage properties with the shared
 * EditorsProvider singleton, each keyed as "<owner>.<Property>".
 */
using Sydefen.Editors;
using Sydefen.Editors.ConsumptionValue;
using Sydefen.Editors.Data;

namespace Sydefen.ComponentProvider.Descriptions.ConsumptionValueStorage
{
    public class ConsumptionValueStoragePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("ConsumptionValueStorageComponent.InputList", typeof(ConsuptionValueInputListEditorDescriptor), null);

            // The filter uses the file dialog's label|pattern pair format and offers CSV files and
            // all files. It is passed together with the text "Csv Export Path" and two flags.
            EditorDescriptorFileDialogData fileDialogData = new EditorDescriptorFileDialogData("Csv files (*.csv)|*.csv| All Files (*.*)|*.*", "Csv Export Path", true, false);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ConsumptionValueStorageComponent.ExportPath", typeof(EditorDescriptorFileDialog), fileDialogData);
        }
    }
}
