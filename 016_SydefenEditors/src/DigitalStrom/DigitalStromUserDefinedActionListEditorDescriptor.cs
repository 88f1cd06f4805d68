/*
 * Supplies a property-grid editor for DigitalStromUserDefinedActionList values through a read-only
 * button edit whose single button opens DigitalStromUserDefinedActionListEditorForm modally. A
 * confirmed dialog result reaches the grid either through the open in-place editor or through
 * SetCellValue on the focused vertical-grid cell. Each value change is then posted to the editor
 * container while ImmediateChange holds. InvokeEditorForm gives the same dialog without a cell,
 * and Dispose detaches the handlers Initialize attached.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions.DigitalStrom;
using Sydefen.UI.EditorControls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.DigitalStrom
{
    public class DigitalStromUserDefinedActionListEditorDescriptor : EditorDescriptor
    {
        public DigitalStromUserDefinedActionListEditorDescriptor() : base()
        {
        }


        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // Set here so EditValueChanged posts every change as soon as it happens.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit rep = new RepositoryItemButtonEdit();
            EditorButton Button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo);

            // With text editing disabled, the value can be replaced only through the dialog, not
            // typed.
            rep.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Removing the default buttons means ButtonPressed fires only for the combo button
            // added next.
            rep.Buttons.Clear();
            rep.Buttons.Add(Button);
            rep.ButtonClick += ButtonPressed;

            this.Editor = rep;
            this.Editor.EditValueChanged += EditValueChanged;
        }


        void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // A cell value of any other type becomes null through the as cast, and that null is
            // handed to the form.
            DigitalStromUserDefinedActionList value = ((BaseEdit)sender).EditValue as DigitalStromUserDefinedActionList;
            DigitalStromUserDefinedActionListEditorForm f = new DigitalStromUserDefinedActionListEditorForm();
            // Paired with WriteUcPosition after the dialog closes; both run whatever the dialog
            // result is.
            ReadUcPosition(f);

            f.EditValue = value;
            // A Cancel or any non-OK result skips the write, keeping the previous value.
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                GetEditValue((BaseEdit)sender, f.EditValue);
            WriteUcPosition(f);

            f.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // When the container is not a VGridControl this cast gives null, the ActiveEditor
                // access throws, and the exception is only logged as an error.
                var grid = this.EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // An open in-place editor receives the value itself, which triggers
                // EditValueChanged; without one, the focused cell is written directly.
                if (grid.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    // Pushes the in-place editor's value into the grid; exceptions here are logged
                    // as warnings and not rethrown.
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            // Here the result is stored with SetEditValue instead of through a grid editor, and no
            // form position is read or written.
            DigitalStromUserDefinedActionList value = PropertyValue as DigitalStromUserDefinedActionList;
            DigitalStromUserDefinedActionListEditorForm f = new DigitalStromUserDefinedActionListEditorForm();
            f.EditValue = value;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                SetEditValue(f.EditValue);
            f.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }


        public override void Dispose()
        {
            // The type check guards the casts; if Editor is another type, neither handler is
            // removed before base.Dispose.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
