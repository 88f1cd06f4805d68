/*
 * Provides an editor for a file path. Initialize builds a button edit with an ellipsis button when
 * the descriptor data is EditorDescriptorFileDialogData, and a plain text edit otherwise. Clicking
 * the ellipsis opens a save or open dialog set up from that data's title and filter. A confirmed
 * file name is written into the container's active editor and posted. The constructor loads
 * message texts from a resource manager, and Dispose detaches the value-change handler that
 * Initialize attached.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Editors.Data;
using Sydefen.Resources;

namespace Sydefen.Editors
{
    public class EditorDescriptorFileDialogForMediaPlayer : EditorDescriptor
    {
        string ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden = "Sie haben einen absoluten Pfad angegeben, soll die Datei ins Projektverzeichnis kopiert werden?";

        string ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben = "Es wurde ein absoluter Pfad angegeben";

        string MSG_FILE_ALREADY_EXISTS_OVERWRITE = "Die Datei: '{0}' ist schon vorhanden soll sie überschrieben werden?";

        public EditorDescriptorFileDialogForMediaPlayer()
        {
            InitStrings();
        }

        void InitStrings()
        {
            // The resource set is looked up by its full manifest name in the assembly returned by
            // ResUtil.GetAssembly.
            System.Resources.ResourceManager resManSydefenShared = new System.Resources.ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());

            // Each field is passed by ref under a key equal to its own name, so the helper can
            // replace the built-in German text with the resource entry.
            ResXHelper.GetString(resManSydefenShared, "ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden", ref ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden);
            ResXHelper.GetString(resManSydefenShared, "ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben", ref ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben);

            ResXHelper.GetString(resManSydefenShared, "MSG_FILE_ALREADY_EXISTS_OVERWRITE", ref MSG_FILE_ALREADY_EXISTS_OVERWRITE);
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // The base call runs first because the settings and the Editor assigned below come
            // after whatever the base sets up.
            base.Initialize(AType, value, data);

            ImmediateChange = false;
            CreateMultipleTimes = true;

            // Only EditorDescriptorFileDialogData gets the ellipsis button. Any other data,
            // including null, gets a text edit where the path can only be typed.
            if (data is EditorDescriptorFileDialogData)
            {
                RepositoryItemButtonEdit reButton = new RepositoryItemButtonEdit();
                // The default buttons are cleared so that the single ellipsis button is the only
                // one that raises ButtonPressed.
                reButton.Buttons.Clear();
                EditorButton but = new EditorButton(ButtonPredefines.Ellipsis);
                reButton.Buttons.Add(but);
                reButton.ButtonClick += ButtonPressed;

                Editor = reButton;
            }
            else
            {
                RepositoryItemTextEdit reString = new RepositoryItemTextEdit();
                Editor = reString;
            }

            // This subscription is made for both editor kinds, and Dispose removes it.
            Editor.EditValueChanged += EditValueChanged;
        }

        void EditValueChanged(object sender, EventArgs e)
        {
        }

        void SetVal(BaseEdit editor, String fileName)
        {
            // With no EditorContainer, the chosen file name is discarded. Otherwise the editor is
            // shown, its value set, and PostEditor commits the value.
            if (EditorContainer != null)
            {
                EditorContainer.ShowEditor();
                EditorContainer.ActiveEditor.EditValue = fileName;
                EditorContainer.PostEditor();
            }
        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The check uses the Data property rather than the data passed to Initialize.
            if (Data is EditorDescriptorFileDialogData)
            {
                EditorDescriptorFileDialogData fd = (EditorDescriptorFileDialogData)Data;

                if (fd.IsFileSave == true)
                {
                    System.Windows.Forms.SaveFileDialog sd = new SaveFileDialog();
                    sd.Title = fd.Title;
                    sd.Filter = fd.Filter;
                    // Cancelling the dialog leaves the current value unchanged. The dialog is
                    // disposed in either case.
                    if (sd.ShowDialog() == DialogResult.OK)
                    {
                        SetVal((BaseEdit)sender, sd.FileName);
                    }
                    sd.Dispose();
                }
                else
                {
                    System.Windows.Forms.OpenFileDialog od = new OpenFileDialog();
                    od.Title = fd.Title;
                    od.Filter = fd.Filter;
                    if (od.ShowDialog() == DialogResult.OK)
                    {
                        SetVal((BaseEdit)sender, od.FileName);
                    }
                    od.Dispose();
                }
            }
        }

        public override void Dispose()
        {
            // Editor can still be null here if Initialize never ran.
            if (Editor != null)
            {
                Editor.EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }
    }
}
