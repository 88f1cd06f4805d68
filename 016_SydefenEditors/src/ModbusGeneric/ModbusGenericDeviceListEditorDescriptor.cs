using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Sydefen.Definitions;
using Sydefen.Definitions.ModbusGeneric;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.ModbusGeneric
{
    /// <summary>
    /// Grid-row editor for a ModbusGenericDeviceList, edited only through a modal dialog opened
    /// from the cell's button.
    /// </summary>
    public class ModbusGenericDeviceListEditorDescriptor : EditorDescriptor
    {
        public ModbusGenericDeviceListEditorDescriptor() : base()
        { }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With ImmediateChange set, EditValueChanged posts each change to the grid at once
            // instead of waiting for the cell to lose focus.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            // Create a repository item.
            RepositoryItemButtonEdit LRepository = new RepositoryItemButtonEdit();

            // Create a button to open a custom form.
            EditorButton LButton = new EditorButton(ButtonPredefines.Glyph);

            // Hide the text editor, so that the value can only be changed through the form.
            // Clicking the button invokes the form.
            LRepository.TextEditStyle = TextEditStyles.HideTextEditor;
            LRepository.Buttons.Clear();
            LRepository.Buttons.Add(LButton);
            LRepository.ButtonClick += ButtonPressed;

            // Assign the repository item to the grid's row editor.
            this.Editor = LRepository;
            // The handler is attached through Editor, and Dispose detaches it through the same
            // repository item.
            this.Editor.EditValueChanged += EditValueChanged;
        }  

        private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
        {   
            // Get the button's current editor value.
            ModbusGenericDeviceList EditValue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as ModbusGenericDeviceList;
            ModbusGenericDeviceListEditorForm LForm = new ModbusGenericDeviceListEditorForm();
            // The saved position is applied before ShowDialog, so the dialog opens where it was
            // last closed.
            ReadUcPosition(LForm);

            LForm.EditValue = EditValue;
         
            // If the editor was opened as a modal form and the result is "OK" change the button's editor value.
            if (LForm.ShowDialog() == DialogResult.OK)
            { 
                SetEditValue((DevExpress.XtraEditors.BaseEdit)sender, LForm.EditValue);
            }

            // The position is saved on both OK and Cancel.
            WriteUcPosition(LForm);

            LForm.Dispose();
            // Forces a full collection after each dialog closes, so the released form is reclaimed
            // right away.
            GC.Collect(GC.MaxGeneration);
        }


        void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {               
                VGridControl LContainer = EditorContainer as VGridControl;

                // While an in-place editor is active, writing to it lets EditValueChanged post the
                // value; without one, the value goes straight into the focused cell.
                if (LContainer.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    // determine the edited cell's row and position
                    BaseRow LRow = LContainer.FocusedRow;
                    // Records whose index is taken from the focus at write time, so focus must not
                    // move while the dialog is open.
                    int LRecordIndex = LContainer.FocusedRecord;
                    // Specify the edited cell's value.
                    LContainer.SetCellValue(LRow, LRecordIndex, value);
                }
            }
            catch (Exception ex) { SimpleTrace.Error(ex.ToString()); }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from posting are only logged as warnings, so a failed post leaves the
                // grid unchanged without an error shown.
                if ((EditorContainer != null) && (ImmediateChange)) EditorContainer.PostEditor();
            }
            catch (Exception ex) { SimpleTrace.Warning(ex.ToString()); }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            ModbusGenericDeviceList EditValue = PropertyValue as ModbusGenericDeviceList;
            ModbusGenericDeviceListEditorForm LForm = new ModbusGenericDeviceListEditorForm();

            LForm.EditValue = EditValue;
            // If the editor was opened as a modal form and the result is "OK" change the button's editor value.
            if (LForm.ShowDialog() == DialogResult.OK)
            {
                // Unlike ButtonPressed, this path passes no editor and does not restore or save
                // the dialog position.
                SetEditValue(LForm.EditValue);
            }

            LForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            if (Editor as RepositoryItemButtonEdit != null)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
