/*
 * Edits a FrogBlueMessageList in a property grid through an ellipsis button that opens a modal
 * editor form. Typing in the cell is disabled, so the form is the only way to change the value. On
 * OK, the result goes into the active in-place editor, or straight into the focused grid cell when
 * no editor is active. Each change of the edit value is then posted to the editor container.
 * InvokeEditorForm opens the same form without a cell click and stores the result through
 * SetEditValue.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.FrogBlue;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.FrogBlue
{
    public class FrogBlueMessageListEditorDescriptor : EditorDescriptor
    {
        public FrogBlueMessageListEditorDescriptor()
            : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;

            // Clearing the default buttons leaves the single ellipsis button as the only button.
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit editor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton buttonEditor = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);

            editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(buttonEditor);
            editor.ButtonClick += new ButtonPressedEventHandler(this.ButtonPressed);
            this.Editor = editor;
            this.Editor.EditValueChanged += EditValueChanged;
        }
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the edit holds something other than a FrogBlueMessageList, the form receives
            // null.
            FrogBlueMessageList value = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as FrogBlueMessageList;
            FrogBlueMessageListEditorForm form = new FrogBlueMessageListEditorForm();
            // Restores the form's saved position before it is shown. WriteUcPosition stores the
            // position again after the dialog closes, on both OK and cancel.
            ReadUcPosition(form);
            form.EditValue = value;

            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, form.EditValue);
            }

            WriteUcPosition(form);
            form.Dispose();
            // Forces a full collection of all generations after the form is disposed.
            GC.Collect(GC.MaxGeneration);
        }
        /// <summary>
        /// Any exception is traced as an error and not rethrown. This includes the case where
        /// EditorContainer is not a VGridControl and gridControl is null.
        /// </summary>
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl gridControl = EditorContainer as VGridControl;
                // With an editor open, setting the sender's EditValue raises EditValueChanged,
                // which posts it. Without one, SetCellValue writes to the focused row and record
                // directly.
                if (gridControl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    gridControl.SetCellValue(gridControl.FocusedRow, gridControl.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }
        /// <summary>
        /// Commits each value change to the container only when one is attached and immediate
        /// change is on. Failures are traced as warnings.
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange == true)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        /// <summary>
        /// Unlike ButtonPressed, this path does not restore or save the form position. It passes
        /// the result to SetEditValue instead of the grid cell.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            FrogBlueMessageList value = PropertyValue as FrogBlueMessageList;
            FrogBlueMessageListEditorForm form = new FrogBlueMessageListEditorForm();
            form.EditValue = value;

            DialogResult result = form.ShowDialog();
            if (result == DialogResult.OK)
            {
                SetEditValue(form.EditValue);
            }
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }
        public override void Dispose()
        {
            // Removing a newly created delegate still detaches the handler, because delegates
            // compare equal by target and method.
            if (this.Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(this.ButtonPressed);
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }

    }
}
