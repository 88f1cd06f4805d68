/*
 * Provides a property-grid editor for Connection values that shows only a glyph button. Pressing
 * it opens a server editor dialog seeded with the current value. If the dialog is accepted, the
 * result goes back either through the open in-place editor or straight into the focused grid cell.
 * Because ImmediateChange is set, each value change is posted to the container at once. Dispose
 * detaches both handlers before the base cleanup.
 */
using DevExpress.XtraBars.Navigation;
using Sydefen.Definitions;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions.RemoteTerminal;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.RemoteTerminal
{
    public class ConnectionEditorDescriptor : EditorDescriptor
    {

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            RepositoryItemButtonEdit item = new RepositoryItemButtonEdit();
            item = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Glyph);
            // With the text area hidden, the glyph button is the only way to change the value.
            item.TextEditStyle = TextEditStyles.HideTextEditor;
            item.Buttons.Clear();
            item.Buttons.Add(button);
            item.ButtonClick += ButtonPressed;
            Editor = item;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            Connection value = ((sender as BaseEdit).EditValue as Connection);
            ServerEditorDialogForm form = new ServerEditorDialogForm();
            // The dialog's position is restored before showing and saved after closing, whatever
            // the result.
            ReadUcPosition(form);
            form.EditValue = value;
            // Cancelling leaves the edit value untouched.
            if (form.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(sender as BaseEdit, form.EditValue);
            }
            WriteUcPosition(form);
            form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If EditorContainer is not a VGridControl, grid is null and the access throws;
                // the catch logs it as an error.
                VGridControl grid = EditorContainer as VGridControl;
                // Setting an open editor's EditValue raises EditValueChanged, which posts it;
                // without one, the value is written directly to the focused row and record.
                if(grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Failures here are logged as warnings rather than rethrown.
                if (EditorContainer != null && this.ImmediateChange == true)
                {
                    EditorContainer.PostEditor();
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
