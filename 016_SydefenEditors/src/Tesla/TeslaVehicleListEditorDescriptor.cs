/*
 * Edits a TeslaVehicleList through a modal TeslaVehicleListEditorForm. The grid cell shows only an
 * ellipsis button, and clicking it opens the form on the cell's current list. An OK result writes
 * the form's value back, either through the active cell editor or straight into the focused grid
 * cell. A value change on the editor posts it to the container when immediate change is on.
 * InvokeEditorForm opens the same dialog outside the cell and stores the result with SetEditValue.
 */
using System;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.Tesla;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Tesla
{
    public class TeslaVehicleListEditorDescriptor : EditorDescriptor
    {
        public TeslaVehicleListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;

            var btnEdit = new RepositoryItemButtonEdit();

            var but = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text editor hidden the value cannot be typed; it changes only through the
            // button's dialog.
            btnEdit.TextEditStyle = TextEditStyles.HideTextEditor;
            btnEdit.Buttons.Clear();
            btnEdit.Buttons.Add(but);
            btnEdit.ButtonClick += ButtonPressed;
            this.Editor = btnEdit;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            var liste = ((DevExpress.XtraEditors.BaseEdit) sender).EditValue as TeslaVehicleList;
            var form = new TeslaVehicleListEditorForm();
            // The form's stored position is restored before showing and saved after it closes,
            // whatever the dialog result.
            ReadUcPosition(form);
            form.EditValue = liste;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit) sender, form.EditValue);
            }

            WriteUcPosition(form);
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                var vg = EditorContainer as VGridControl;
                // With an active in-place editor the value goes onto that editor, which raises
                // EditValueChanged and so posts it. Without one, the value is written directly
                // into the grid's focused row and record.
                if (vg.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    vg.SetCellValue(vg.FocusedRow, vg.FocusedRecord, value);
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
                if ((EditorContainer != null) && ImmediateChange)
                {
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
            var liste = PropertyValue as TeslaVehicleList;
            var form = new TeslaVehicleListEditorForm();
            // Unlike ButtonPressed, this path neither restores nor saves the form position.
            form.EditValue = liste;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.SetEditValue(form.EditValue);
            }

            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // The handlers are removed from the repository item before base disposal, so it no
            // longer calls back into this descriptor.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }
    }
}
