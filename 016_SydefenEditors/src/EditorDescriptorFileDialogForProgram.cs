/*
 * Builds a file-path editor for an editor container. With file-dialog settings as data, it becomes
 * a button edit whose glyph button opens an open or save dialog; with any other data, it becomes a
 * plain text box. Initialize wires all handlers, and a chosen file name is written back by opening
 * the container's active editor, setting its value and posting it. In the button edit, typed text
 * is refused if it holds characters such as * or |, and leaving the editor or pressing Enter posts
 * the current text. Dispose detaches the change handler added in Initialize.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using Sydefen.Definitions;

using Sydefen.Editors.Data;

namespace Sydefen.Editors
{
    public class EditorDescriptorFileDialogForProgram : EditorDescriptor
    {
        static string ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden = "Sie haben einen absoluten Pfad angegeben, soll die Datei ins Projektverzeichnis kopiert werden?";
        static string ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben = "Es wurde ein absoluter Pfad angegeben";

        private static void InitStaticStrings()
        {
            System.Resources.ResourceManager resource = new System.Resources.ResourceManager(
                "Sydefen.Resources.Sydefen.Shared.Editors", Sydefen.Resources.ResUtil.GetAssembly());

            ResXHelper.GetString(resource, "ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden", ref ELT_EditorDescriptors_EditorDescriptorFileDialog_557_0_sie_haben_einen_absoluten_pfad_angegeben_soll_die_datei_ins_projektverzeichnis_kopiert_werden);
            ResXHelper.GetString(resource, "ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben", ref ELT_EditorDescriptors_EditorDescriptorFileDialog_557_1_es_wurde_ein_absoluter_pfad_angegeben);
        }

        static EditorDescriptorFileDialogForProgram()
        {
            InitStaticStrings();
        }

        protected override void Initialize(Type AType, Object value, Object data)
        {
            base.Initialize(AType, value, data);
            ImmediateChange = false;
            CreateMultipleTimes = true;

            // Only dialog data gets the button; any other data, including null, yields a plain
            // text editor with no dialog and no character filtering.
            if (data is EditorDescriptorFileDialogData) {
                RepositoryItemButtonEdit lButtonEdit = new RepositoryItemButtonEdit();
                EditorButton lEditorButton = new EditorButton(ButtonPredefines.Glyph);
                // Clearing first leaves the glyph as the only button, removing any default button
                // a new button edit carries.
                lButtonEdit.Buttons.Clear();
                lButtonEdit.Buttons.Add(lEditorButton);
                lButtonEdit.ButtonClick += ButtonPressed;
                lButtonEdit.Leave += ne_Leave;
                lButtonEdit.KeyDown += ne_KeyDown;
                lButtonEdit.EditValueChanging += ne_EditValueChanging;
                Editor = lButtonEdit;
            } else {
                Editor = new RepositoryItemTextEdit();
            }

            // This handler is hooked for both editor kinds, and Dispose removes it again.
            Editor.EditValueChanged += EditValueChanged;
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            if (EditorContainer != null) {
            }
        }

        private void SetVal(BaseEdit editor, string fileName)
        {
            // Without a container the chosen name is dropped. ShowEditor comes first so
            // ActiveEditor refers to the open editor, and PostEditor then commits the value.
            if (EditorContainer != null) {
                EditorContainer.ShowEditor();
                EditorContainer.ActiveEditor.EditValue = fileName;
                EditorContainer.PostEditor();
            }
        }

        private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
        {
            if (Data is EditorDescriptorFileDialogData) {
                EditorDescriptorFileDialogData lData = (EditorDescriptorFileDialogData)Data;

                // IsFileSave picks a save dialog, otherwise an open dialog; both take their title
                // and filter from the same data object.
                if (lData.IsFileSave) {
                    using (System.Windows.Forms.SaveFileDialog fileExplorer = new System.Windows.Forms.SaveFileDialog()) {
                        fileExplorer.Title = lData.Title;
                        fileExplorer.Filter = lData.Filter;

                        // Cancelling the dialog leaves the current value unchanged; the using
                        // block disposes the dialog either way.
                        if (fileExplorer.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                            SetVal((DevExpress.XtraEditors.BaseEdit)sender, fileExplorer.FileName);
                        }
                    }
                } else {
                    using (System.Windows.Forms.OpenFileDialog fileExplorer = new System.Windows.Forms.OpenFileDialog()) {
                        fileExplorer.Title = lData.Title;
                        fileExplorer.Filter = lData.Filter;

                        if (fileExplorer.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                            SetVal((DevExpress.XtraEditors.BaseEdit)sender, fileExplorer.FileName);
                        }
                    }
                }
            }
        }

        private void ne_Leave(Object sender, EventArgs e)
        {
            try {
                if (EditorContainer != null) {
                    EditorContainer.PostEditor();
                }
            } catch (Exception ex) {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyData includes modifier keys, so Shift+Enter or Ctrl+Enter does not match and does
            // not post.
            if ((e.KeyData == System.Windows.Forms.Keys.Enter) || (e.KeyData == System.Windows.Forms.Keys.Return)) {
                try {
                    if (EditorContainer != null) {
                        EditorContainer.PostEditor();
                    }
                } catch (Exception ex) {
                    SimpleTrace.Warning(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns true only for * ? " &lt; &gt; |; colon and backslash are allowed, so a path such
        /// as C:\data\a.txt passes.
        /// </summary>
        private bool IsSpecialCharacterForPath(char c)
        {
            bool result = false;

            switch (c) {
                case '*':
                case '?':
                case '"':
                case '<':
                case '>':
                case '|':
                    result = true;
                    break;
                default:
                    break;
            }

            return result;
        }

        private void ne_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // A null new value is accepted without any check.
            if (e.NewValue == null) {
                return;
            }
            string s = e.NewValue.ToString();
            char c;

            for (int i = 0; i < s.Length; i++) {
                c = s[i];

                // A single special character cancels the whole change, and the editor keeps its
                // previous value; for example, typing C:\a*.txt is rejected at the *.
                if (IsSpecialCharacterForPath(c)) {
                    e.Cancel = true;
                }
            }
        }

        public override void Dispose()
        {
            // Editor is assigned in Initialize, so it is checked for null before unsubscribing.
            if (Editor != null) {
                Editor.EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }

    }
}
