/*
 * Lets a user edit a SerializableBacNetObjectTypeIntKeyValuePairList through a modal
 * BacNetObjectTypeForm, opened from an ellipsis button in a grid cell. The button handler shows
 * the dialog and keeps the result only on OK. SetEditValue writes that result either into the
 * active in-place editor or directly into the focused grid cell. EditValueChanged then posts the
 * change to the container. Dispose removes both event handlers.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Serializables.BacNet;
using Sydefen.Utils.Settings;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using System;
using System.Windows.Forms;
using Sydefen.Definitions.BacNetCommon;
using DevExpress.XtraEditors;
using static Sydefen.Editors.BacNetCommon.BacNetObjectTypeEditorDescriptor;
using Sydefen.Definitions.Editor;

namespace Sydefen.Editors.BacNetCommon
{
    public class BacNetObjectTypeEditorDescriptor : EditorDescriptor
    {

        public BacNetObjectTypeEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit button = new RepositoryItemButtonEdit();
            EditorButton EditorButton = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text area hidden, the cell shows only the ellipsis button, so the value can
            // change only through the dialog.
            button.TextEditStyle = TextEditStyles.HideTextEditor;          
            button.Buttons.Clear();
            button.Buttons.Add(EditorButton);
            button.ButtonClick += ButtonPressed;
            this.Editor = button;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A value that is not this list type becomes null here, and the form receives null.
            SerializableBacNetObjectTypeIntKeyValuePairList list = ((BaseEdit)sender).EditValue as SerializableBacNetObjectTypeIntKeyValuePairList;

            BacNetObjectTypeForm Form = new BacNetObjectTypeForm();
            // A saved position is applied before the dialog opens and stored after it closes,
            // whatever the dialog result.
            ReadUcPosition(Form);
            Form.EditValue = list;
            // Cancel or close leaves the cell value untouched.
            if (Form.ShowDialog() == DialogResult.OK)
            {
                SetEditValue((BaseEdit)sender, Form.EditValue);
            }

            WriteUcPosition(Form);
            Form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, vgrid is null. The next line then
                // throws, and the error is logged, so the value is not stored.
                VGridControl vgrid = this.EditorContainer as VGridControl;
                // With an in-place editor open, the value goes through the editor and its
                // EditValueChanged posts it. Otherwise it is written straight to the focused row
                // and record.
                if (vgrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vgrid.SetCellValue(vgrid.FocusedRow, vgrid.FocusedRecord, value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting is skipped when there is no container, for example before the editor is
                // attached to a grid.
                if (this.EditorContainer != null && ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Warning(exp.ToString());
            }
        }

        public override void Dispose()
        {
            // Both handlers are detached only while Editor is still the button item created in
            // Initialize.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }

    }
}
