/*
 * Supplies the vertical-grid editor for AlarmClockOutputList properties: a button edit whose
 * single ellipsis button opens a modal AlarmClockOutputListEditorForm, because typing into the
 * cell is disabled. Initialize builds the repository item and wires ButtonPressed and
 * EditValueChanged to it. ButtonPressed hands the current value to the form and, only on OK,
 * passes the result to SetEditValue. SetEditValue writes either through the open in-place editor
 * or straight into the focused grid cell. With ImmediateChange set, EditValueChanged posts every
 * change to the container at once, and Dispose unhooks both handlers before the base cleanup.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Definitions.EditorDescriptorHelper;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.AlarmClock
{
    public class AlarmClockOutputListEditorDescriptor : EditorDescriptor
    {
        /// <see cref="SimpleEditorDescriptor.Initialize" />
        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged reads this flag, so with true each new value is posted to the grid
            // without waiting for focus to leave the cell.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit buttonEdit = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text box disabled, the dialog behind the button is the only way to change
            // the value.
            buttonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The default buttons are removed first so the ellipsis button is the only one shown.
            buttonEdit.Buttons.Clear();
            buttonEdit.Buttons.Add(eb);
            buttonEdit.ButtonClick += ButtonPressed;
            Editor = buttonEdit;
            // Hooked after Editor is assigned, so the handler sits on the same repository item
            // that Dispose later unhooks.
            Editor.EditValueChanged += EditValueChanged;
        }

        /// <summary>
        /// Show Output List Editor
        /// </summary>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the cell holds something other than an AlarmClockOutputList, value is null and
            // the form opens with null.
            AlarmClockOutputList value = (sender as BaseEdit).EditValue as AlarmClockOutputList;
            AlarmClockOutputListEditorForm fEditor = new AlarmClockOutputListEditorForm(false);
            // Position handling brackets the dialog: it is read before showing and written after
            // closing, whether the user chose OK or not.
            ReadUcPosition(fEditor);
            fEditor.EditValue = value;
            if (fEditor.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(sender as BaseEdit, fEditor.EditValue);
            }
            WriteUcPosition(fEditor);
            // The form is disposed on every path, and a full collection of all generations
            // follows.
            fEditor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>Set Edit Value</summary>
        /// <param name="sender">Sender</param>
        /// <param name="value">Edit value</param>
        private void SetEditValue(BaseEdit sender, Object value)
        {
            try
            {
                VGridControl vgc = EditorContainer as VGridControl;
                // An open in-place editor takes the value through its own EditValue, which raises
                // EditValueChanged; without one, the value goes directly into the focused row and
                // record.
                if (vgc.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vgc.SetCellValue(vgc.FocusedRow, vgc.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced, so the cell keeps its old value.
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Change Value
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    PostEditor(EditorContainer);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <see cref="IDisposable" />
        public override void Dispose()
        {
            // The type check guards against Editor holding some other repository item by the time
            // Dispose runs.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
