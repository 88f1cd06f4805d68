/*
 * Provides a property editor for file paths. When its data is EditorDescriptorFileDialogData, the
 * editor is a button edit whose ellipsis button opens a save or open dialog; otherwise it is a
 * plain text box. Initialize builds the repository item and wires its events, ButtonPressed reads
 * Title, Filter and IsFileSave from the Data object to pick and configure the dialog, and SetVal
 * pushes the chosen path through the container's active editor. Dispose detaches the value-changed
 * handler before the base class runs its own disposal.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Editors.Data;
using System.Resources;
using Sydefen.Resources;

namespace Sydefen.Editors
{
	public class EditorDescriptorFileDialog : EditorDescriptor
	{
        private static string ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden;
        private static string ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben;

        /// <summary>
        /// Assigns the German default messages before InitStaticStrings, so each field holds text
        /// when the resource helper receives it by ref.
        /// </summary>
        static EditorDescriptorFileDialog()
        {
            ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden = "Sie haben einen absoluten Pfad angegeben, soll die Datei ins Projektverzeichnis kopiert werden?";
            ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben = "Es wurde ein absoluter Pfad angegeben";
            InitStaticStrings();
        }

        private static void InitStaticStrings()
        {
            ResourceManager lResourceManager = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());

            ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden", ref ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden);
            ResXHelper.GetString(lResourceManager, "ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben", ref ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben);
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // The base runs first, so the settings and editor assigned below are the ones left in
            // place.
            base.Initialize(AType, value, data);

            ImmediateChange = false;
            CreateMultipleTimes = true;
            if (data is EditorDescriptorFileDialogData)
            {
                RepositoryItemButtonEdit lFolder = new RepositoryItemButtonEdit();
                EditorButton editorButton = new EditorButton(ButtonPredefines.Ellipsis);
                // Removing the default buttons leaves the ellipsis as the only button, so every
                // click reaching ButtonPressed comes from it.
                lFolder.Buttons.Clear();
                lFolder.Buttons.Add(editorButton);
                lFolder.ButtonClick += ButtonPressed;
                this.Editor = lFolder;
            }
            else
            {
                this.Editor = new RepositoryItemTextEdit();
            }

            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
        }

        private void SetVal(BaseEdit editor, string fileName)
        {
            // Without a container there is no active editor to write into, so the chosen path is
            // dropped.
            if (EditorContainer != null)
            {
                // ShowEditor must come first so that ActiveEditor exists; PostEditor then commits
                // the value just written, for example the file name returned by the dialog.
                EditorContainer.ShowEditor();
                EditorContainer.ActiveEditor.EditValue = fileName;
                EditorContainer.PostEditor();
            }
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The handler acts only for the file dialog data type; with any other Data a click has
            // no effect.
            if (Data is EditorDescriptorFileDialogData)
            {
                EditorDescriptorFileDialogData lData = (EditorDescriptorFileDialogData)Data;
                if (lData.IsFileSave)
                {
                    SaveFileDialog lFDialog = new SaveFileDialog();

                    lFDialog.Title = lData.Title;
                    lFDialog.Filter = lData.Filter;

                    // Only an OK result writes the path; cancelling leaves the current value
                    // unchanged.
                    if (lFDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        SetVal((BaseEdit)sender, lFDialog.FileName);
                    }

                    lFDialog.Dispose();
                    System.GC.Collect(System.GC.MaxGeneration);
                }
                else
                {
                    OpenFileDialog lFDialog = new OpenFileDialog();

                    lFDialog.Title = lData.Title;
                    lFDialog.Filter = lData.Filter;

                    if (lFDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        SetVal((BaseEdit)sender, lFDialog.FileName);
                    }

                    lFDialog.Dispose();
                    System.GC.Collect(System.GC.MaxGeneration);
                }
            }
        }
        
        #region Dispose

        /// <summary>
        /// Gibt alle verwendeten Ressourcen frei.
        /// </summary>
        public override void Dispose()
        {
            // Editor can be null if Initialize never ran, so the unsubscribe is guarded.
            if (Editor != null)
            {
                Editor.EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
        #endregion
    }
}
