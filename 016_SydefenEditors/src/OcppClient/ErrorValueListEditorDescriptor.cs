/*
 * Supplies a property-grid editor for ErrorValueList values: a button-only edit whose ellipsis
 * opens ErrorValueListEditorForm as a modal dialog. An accepted value is written either into the
 * open in-place editor or straight into the focused vertical-grid cell. Edit changes are posted to
 * the container at once, so the grid commits them without waiting for focus to leave. Dispose
 * detaches the handlers that Initialize attached.
 */
namespace Sydefen.Editors.OcppClient
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraVerticalGrid;
    using Sydefen.Definitions;
    using Sydefen.Definitions.OcppClient;
    using System;
    using System.Windows.Forms;

    public class ErrorValueListEditorDescriptor : EditorDescriptor
    {
        public ErrorValueListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With ImmediateChange set, EditValueChanged posts each change to the container right
            // away.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            RepositoryItemButtonEdit result = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // Hiding the text box leaves only the ellipsis button, so the value can be changed
            // only through the dialog.
            result.TextEditStyle = TextEditStyles.HideTextEditor;
            result.Buttons.Clear();
            result.Buttons.Add(button);
            result.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
            this.Editor = result;
            this.Editor.EditValueChanged += new EventHandler(this.EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            var value = (sender as BaseEdit).EditValue as ErrorValueList;
            var form = new ErrorValueListEditorForm();
            // The form position is read before showing and written back after closing, whatever
            // the dialog result.
            ReadUcPosition(form);
            form.EditValue = value;
            // Only OK applies form.EditValue; any other result leaves the cell value unchanged.
            if (form.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, form.EditValue);
            }
            WriteUcPosition(form);
            form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        /// <summary>
        /// Unlike ButtonPressed, this path hands the result to SetEditValue and neither reads nor
        /// writes the form position.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            var value = PropertyValue as ErrorValueList;
            var form = new ErrorValueListEditorForm();
            form.EditValue = value;
            if (form.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(form.EditValue);
            }
            form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                var vgrVg = EditorContainer as VGridControl;
                // When an in-place editor is open, the value goes into it and EditValueChanged
                // then posts it; otherwise the focused row and record cell is set directly.
                if (vgrVg.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vgrVg.SetCellValue(vgrVg.FocusedRow, vgrVg.FocusedRecord, value);
                }
            }
            catch (Exception err)
            {
                SimpleTrace.Error(err.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting is skipped when no container is attached, and failures are only traced
                // as warnings.
                if (EditorContainer != null && this.ImmediateChange == true) EditorContainer.PostEditor();
            }
            catch (Exception err)
            {
                SimpleTrace.Warning(err.ToString());
            }
        }


        public override void Dispose()
        {
            // The handlers are removed only if Editor is still a button edit.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(this.ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(this.EditValueChanged);
            }
            base.Dispose();
        }
    }
}
