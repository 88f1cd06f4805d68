/*
 * Supplies a vertical-grid editor for a SerializableIntStringListKeyValuePairList value that
 * cannot be typed into. Initialize builds a button edit with a single ellipsis button. Clicking it
 * opens a modal BacNetMultiStateValueForm seeded with the current value, and an OK result is
 * written back through SetEditValue. While ImmediateChange is set, every value change is posted to
 * the container at once, and Dispose unhooks both handlers.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.BacNetCommon
{
    public class BacNetMultiStateValueEditorDescriptor : EditorDescriptor
    {
        public BacNetMultiStateValueEditorDescriptor() : base() { ; }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit aButtonEdit = new RepositoryItemButtonEdit();

            EditorButton aButton = new EditorButton(ButtonPredefines.Ellipsis);

            aButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing the default buttons first leaves the ellipsis as the only button. With the
            // text editor disabled, the dialog is the only way to change the value.
            aButtonEdit.Buttons.Clear();
            aButtonEdit.Buttons.Add(aButton);           
            aButtonEdit.ButtonClick += ButtonPressed;

            Editor = aButtonEdit;
            Editor.EditValueChanged += EditValueChanged;
        }


        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as cast yields null when the value is of another type, so the dialog then starts
            // from null.
            var lst = ((BaseEdit)sender).EditValue as SerializableIntStringListKeyValuePairList;

            BacNetMultiStateValueForm dia = new BacNetMultiStateValueForm();

            dia.EditValue = lst;

            // Cancel, or any result other than OK, leaves the value untouched.
            if (dia.ShowDialog() == DialogResult.OK)
            {
                SetEditValue((BaseEdit)sender, dia.EditValue);
            }

            dia.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void SetEditValue(BaseEdit sender, Object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl aGrd = this.EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;

                // When an in-place editor is open, the value goes through it, which raises
                // EditValueChanged and posts it. Otherwise the cell at the focused row and record
                // is set directly.
                if (aGrd.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    aGrd.SetCellValue(aGrd.FocusedRow, aGrd.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged as errors and are not rethrown to the click handler.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.EditorContainer != null && ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // The handlers attached in Initialize are removed only when Editor is still a
            // RepositoryItemButtonEdit, and this happens before base disposal.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                ((RepositoryItemButtonEdit)this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                ((RepositoryItemButtonEdit)this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }
    }
}
