/*
 * Two editor descriptors that put button-style cell editors into a vertical property grid for
 * light-scene values. Each Initialize builds a button edit whose text can't be typed, with one
 * ellipsis button whose click opens a dialog, and posts the editor back to the container whenever
 * the value changes. The first descriptor stores a file path picked in an open-file dialog; the
 * second edits a LightSceneChannelList in an entry-list form. A confirmed result goes into the
 * open in-place editor if there is one, otherwise straight into the focused grid cell.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;
using DevExpress.Utils;
using System.ComponentModel;
using DevExpress.XtraTreeList.Columns;
using Sydefen.Definitions.LightScene;

namespace Sydefen.Editors.LightScene {
    public class LightSceneImportSydefen1ScenesEditorDescriptor : EditorDescriptor {
        public LightSceneImportSydefen1ScenesEditorDescriptor() : base() {
        }

        protected override void Initialize(Type AType, object value, object AData) {
            base.Initialize(AType, value, AData);

            // With ImmediateChange set, EditValueChanged posts every change to the container at
            // once instead of waiting for the cell to lose focus.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit Edit = new RepositoryItemButtonEdit();
            EditorButton button1 = new EditorButton(ButtonPredefines.Ellipsis);
            // The text box is disabled, so the value can only change through the ellipsis button.
            Edit.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing first drops the default button, leaving the ellipsis as the only one.
            Edit.Buttons.Clear();
            Edit.Buttons.Add(button1);
            Edit.ButtonClick += ButtonPressed;

            this.Editor = Edit;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e) {
            OpenFileDialog dialog = new OpenFileDialog();

            // Pre-fills the name box with a CSV pattern.
            dialog.FileName = "*.csv";

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                // Only an OK result stores the path; cancelling leaves the cell as it was.
                SetEditValue((BaseEdit)sender, dialog.FileName);
            }

            dialog.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        void SetEditValue(BaseEdit sender, object value) {
            try {
                VGridControl LEditorContainer = EditorContainer as VGridControl;
                // With an in-place editor open, the value goes through that editor; otherwise it
                // is written directly into the focused row and record. If the container is not a
                // VGridControl, the resulting exception is logged as an error by the outer
                // handler.
                if (LEditorContainer.ActiveEditor != null) {
                    // Clearing before assigning makes the assignment a change even when the same
                    // path is picked again.
                    sender.EditValue = null;
                    sender.EditValue = value;

                    try {
                        // Posting commits the new path to the grid; a failure here is only logged
                        // as a warning and the value stays in the editor.
                        if (EditorContainer != null && ImmediateChange) {
                            EditorContainer.PostEditor();

                        }
                    } catch (Exception ex) {
                        SimpleTrace.Warning(ex.ToString());
                    }
                } else {
                    LEditorContainer.SetCellValue(LEditorContainer.FocusedRow, LEditorContainer.FocusedRecord, value);
                }
            } catch (Exception unhandled_exception) {
                SimpleTrace.Error(unhandled_exception.ToString());
            }
        }

        void EditValueChanged(object sender, EventArgs e) {
            try {
                if (EditorContainer != null && ImmediateChange) {
                    EditorContainer.PostEditor();

                }
            } catch (Exception ex) {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose() {
            // The type check lets Dispose run safely if Editor was never set to a button edit.
            if (Editor is RepositoryItemButtonEdit) {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;

            }
            // Handlers are removed before the base disposal so the descriptor's methods no longer
            // run for this repository item.
            base.Dispose();
        }
    }






    public class LightSceneEntryListEditorDescriptor : EditorDescriptor {
        protected override void Initialize(Type AType, object value, object AData) {

            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit Edit = new RepositoryItemButtonEdit();
            EditorButton button1 = new EditorButton(ButtonPredefines.Ellipsis);
            Edit.TextEditStyle = TextEditStyles.DisableTextEditor;
            Edit.Buttons.Clear();
            Edit.Buttons.Add(button1);
            Edit.ButtonClick += ButtonPressed;

            this.Editor = Edit;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e) {
            // A value of any other type becomes null, and the form opens with nothing loaded.
            LightSceneChannelList value = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as LightSceneChannelList;

            LightSceneEntryListEditorForm EditorForm = new LightSceneEntryListEditorForm();
            // Called before the form is shown and paired with WriteUcPosition after it closes,
            // whatever the dialog result.
            ReadUcPosition(EditorForm);
            EditorForm.EditValue = value;

            if (EditorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                SetEditValue((BaseEdit)sender, EditorForm.EditValue);
            }
            WriteUcPosition(EditorForm);
            EditorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        void SetEditValue(BaseEdit sender, object value) {
            try {
                VGridControl LEditorContainer = EditorContainer as VGridControl;
                // Unlike the file descriptor, there is no null reset or explicit post here;
                // committing relies on the EditValueChanged handler.
                if (LEditorContainer.ActiveEditor != null) {
                    sender.EditValue = value;
                } else {
                    LEditorContainer.SetCellValue(LEditorContainer.FocusedRow, LEditorContainer.FocusedRecord, value);

                }
            } catch (Exception unhandled_exception) {
                SimpleTrace.Error(unhandled_exception.ToString());
            }
        }

        void EditValueChanged(object sender, EventArgs e) {
            try {
                if (EditorContainer != null && ImmediateChange) {
                    EditorContainer.PostEditor();

                }
            } catch (Exception ex) {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the same form without an in-place editor, writing a confirmed result back through
        /// the base SetEditValue; the form position is neither read nor written on this path.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue) {
            LightSceneChannelList value = PropertyValue as LightSceneChannelList;

            LightSceneEntryListEditorForm EditorForm = new LightSceneEntryListEditorForm();
            EditorForm.EditValue = value;

            if (EditorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                base.SetEditValue(EditorForm.EditValue);
            }
            EditorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose() {
            if (Editor is RepositoryItemButtonEdit) {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;

            }
            base.Dispose();
        }
    }
}
