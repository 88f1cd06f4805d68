/*
 * Supplies a vertical-grid property editor that shows only an ellipsis button. Pressing the button
 * opens a file-open dialog and writes the chosen path into the edited cell. Initialize builds the
 * button editor and hooks its click and value-change events. ButtonPressed sends the path through
 * SetEditValue, EditValueChanged posts each change to the grid at once, and Dispose unhooks both
 * handlers.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

using Sydefen.Definitions;


namespace Sydefen.Editors.MediaPlayerMediaSourceEditor
{
    public class MediaPlayerMediaSourceEditorDescriptor : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange     = true;
            CreateMultipleTimes = true;

            var tRepositoryItemButtonEdit   = new RepositoryItemButtonEdit();
            var tButton                     = new EditorButton(ButtonPredefines.Ellipsis);

            // With the text box hidden, the value can only come from the dialog, not from typing.
            tRepositoryItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // Removing the default buttons leaves the single ellipsis button as the only one.
            tRepositoryItemButtonEdit.Buttons.Clear();
            tRepositoryItemButtonEdit.Buttons.Add(tButton);
            tRepositoryItemButtonEdit.ButtonClick += ButtonPressed;

            Editor = tRepositoryItemButtonEdit;


            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            var tFileDialog = new OpenFileDialog();

            tFileDialog.FileName = string.Empty;

            // Cancelling the dialog leaves the cell value unchanged.
            if (tFileDialog.ShowDialog() == DialogResult.OK)
            {
                SetEditValue((BaseEdit)sender, tFileDialog.FileName);
            }

            tFileDialog.Dispose();

            GC.Collect(GC.MaxGeneration);
        }



        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                var tGrid = EditorContainer as VGridControl;
                // When an in-place editor is open, the value goes into that editor, which raises
                // EditValueChanged. Otherwise it is written straight to the focused row and
                // record.
                if (tGrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    tGrid.SetCellValue(tGrid.FocusedRow, tGrid.FocusedRecord, value);
                }
            }
            catch (Exception tErr)
            {
                // Any failure is only traced, including a container that is not a VGridControl.
                SimpleTrace.Error(tErr.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
                    // Posting commits the value to the grid without waiting for the editor to lose
                    // focus.
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
                }
            }
            catch (Exception tErr)
            {
                SimpleTrace.Warning(tErr.ToString());
            }
        }

        public override void Dispose()
        {
            // Handlers are removed only when Editor is still a button editor.
            if (Editor as RepositoryItemButtonEdit != null)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
