/*
 * Provides a file-path editor: when the descriptor's data is EditorDescriptorFileDialogData, it
 * builds a button edit whose ellipsis button opens a save or open file dialog, chosen by
 * IsFileSave; otherwise it builds a plain text edit. A chosen file name is written back through
 * EditorContainer by showing its editor, setting the active editor's value and posting it. Leaving
 * the field or pressing Return also posts the current value. Edits are rejected while the text
 * contains any of * ? " < > |. Resource strings are loaded once, in the static constructor.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.Resources;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
    /// <summary>
    /// EditorDescriptorFileDialog 
    /// </summary>
    public class EditorDescriptorFileDialogForLogger : EditorDescriptor
    {
        /// <summary>
        /// The literal text is only the initial value; InitStaticStrings passes this field by ref
        /// to ResXHelper.GetString under a key equal to the field name.
        /// </summary>
        private static string ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden = "Sie haben einen absoluten Pfad angegeben, soll die Datei ins Projektverzeichnis kopiert werden?";

        private static string ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben = "Es wurde ein absoluter Pfad angegeben";
        /// <summary>
        /// Runs once, before the type is first used, so both message fields are resolved before any
        /// instance exists.
        /// </summary>
        static EditorDescriptorFileDialogForLogger()
        {
            InitStaticStrings();
        }

        private static void InitStaticStrings()
        {
            // Both lookups share this single ResourceManager, built from a base name in the
            // assembly returned by ResUtil.GetAssembly.
            ResourceManager rm = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors",Sydefen.Resources.ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden", ref ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden);
            ResXHelper.GetString(rm, "ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben", ref ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben);

        }

        /// <summary>
        /// Basis-Initialisierung
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="value"></param>
        /// <param name="data"></param>
        protected override void Initialize(Type AType, Object value, Object data)
        {
            // The base call comes first, so the two flags set below take effect over anything
            // base.Initialize assigns.
            base.Initialize(AType, value, data);
            this.ImmediateChange = false;
            this.CreateMultipleTimes = true;

            // The test is on the data argument; any other data, including null, gets the plain
            // text edit without dialog support.
            if (data is Data.EditorDescriptorFileDialogData)
            {
                RepositoryItemButtonEdit RepItem = new RepositoryItemButtonEdit();
                EditorButton Button = new EditorButton(ButtonPredefines.Ellipsis);
                // Clearing first leaves the ellipsis as the only button on the editor.
                RepItem.Buttons.Clear();
                RepItem.Buttons.Add(Button);
                RepItem.ButtonClick += ButtonPressed;
                RepItem.Leave += ne_Leave;
                RepItem.KeyDown += ne_KeyDown;
                RepItem.EditValueChanging += ne_EditValueChanging;
                this.Editor = RepItem;
            }
            else
            {
                this.Editor = new RepositoryItemTextEdit();
            }
            // Hooked for both editor kinds; Dispose detaches this handler again.
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        /// <summary>
        /// Aenderung der Eingabe
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Does nothing when EditorContainer is null. ShowEditor runs first so that ActiveEditor
        /// refers to an open editor when the value is assigned, and PostEditor then commits it.
        /// </summary>
        private void SetVal(BaseEdit editor, String fileName)
        {
            if (EditorContainer != null)
            {
                EditorContainer.ShowEditor();
                EditorContainer.ActiveEditor.EditValue = fileName;
                EditorContainer.PostEditor();
            }
        }

        /// <summary>
        /// Datei-Dialog anzeigen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // Checks the Data property again rather than the Initialize argument, so a non-dialog
            // Data makes the button do nothing.
            if (this.Data is Data.EditorDescriptorFileDialogData)
            {
              
                Data.EditorDescriptorFileDialogData data = (Data.EditorDescriptorFileDialogData)Data;

                // Both branches apply the same Title and Filter and differ only in the dialog
                // class.
                if (data.IsFileSave)
                { 
                    using (SaveFileDialog openDialog = new SaveFileDialog())
                    {
                        openDialog.Title = data.Title;
                        openDialog.Filter = data.Filter;
                        // Cancelling the dialog leaves the current value untouched.
                        if (openDialog.ShowDialog() == DialogResult.OK)
                        {
                            SetVal((BaseEdit)sender,openDialog.FileName);
                          }
                    }
                }
                else
                {
                    using (OpenFileDialog openDialog = new OpenFileDialog())
                    {
                        openDialog.Title = data.Title;
                        openDialog.Filter = data.Filter;
                        if (openDialog.ShowDialog() == DialogResult.OK)
                        {
                            SetVal((BaseEdit)sender,openDialog.FileName);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Focus veraendert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ne_Leave(object sender, EventArgs e)
        {
            // Posting errors are logged as warnings and swallowed, so losing focus never raises an
            // exception.
            try
            {
                if (EditorContainer != null)
                {
                    EditorContainer.PostEditor();
                  }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());

            }

        }

        /// <summary>
        /// Taste gedrueckt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ne_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return triggers a post; all other keys fall through unchanged.
            if (e.KeyData == Keys.Return || e.KeyData == Keys.Return)
            {
                try
                {
                    if (EditorContainer != null)
                    {
                        EditorContainer.PostEditor();
  
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Warning(ex.ToString());

                }
            }
        }

        /// <summary>
        /// Prueft, ob das Zeichen in einem Dateinamen unzulaessig ist
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private bool IsSpecialCharacterForPath(Char c)
        {
            // Exactly six characters count as invalid; slashes, backslashes and colons are
            // allowed, so a path such as C:\logs\a.txt passes.
            Boolean is_sc = false;

            switch (c)
            {
                case '*':
                case '?':
                case '"':
                case '<':
                case '>':
                case '|':
                    is_sc = true;
                    break;
                default:
                    break;
            }
            return is_sc;
        }

        /// <summary>
        /// Changing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ne_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // A null value is let through without any check.
            if (e.NewValue == null)
            {
                return;
            }
            String i_new_file_edit_text = e.NewValue.ToString();
            // Example: for "a*b.txt", the '*' at index 1 sets Cancel and the old text stays. The
            // loop runs to the end, but a later valid character never resets Cancel.
            for (int i = 0; i < i_new_file_edit_text.Length; i++)
            {
                Char character = i_new_file_edit_text[i];
                if (this.IsSpecialCharacterForPath(character))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Freigabe
        /// </summary>
        public override void Dispose()
        {
            // Only the EditValueChanged handler is detached here; base.Dispose runs afterwards.
            if(this.Editor!=null)
            {
                this.Editor.EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }



    }


}
