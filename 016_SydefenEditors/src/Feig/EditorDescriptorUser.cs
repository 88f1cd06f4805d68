/*
 * Supplies a property-grid editor for UserList values. The cell shows only an ellipsis button, and
 * the value changes solely through a modal UserEditorForm. Initialize builds the repository item
 * and wires its events. The button handler writes the accepted result to the active editor or the
 * focused grid cell. Dispose unhooks both handlers before the base cleanup.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.Feig;
using System;
using System.Windows;
using Sydefen.Definitions;
using Sydefen.Editors.Feig;

namespace Sydefen.Editors.Feig
{
  public class EditorDescriptorUser : EditorDescriptor
    {
        public EditorDescriptorUser()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // ImmediateChange gates the PostEditor call in EditValueChanged, so each new value is
            // committed to the grid at once.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit aRightButton = new RepositoryItemButtonEdit();
            EditorButton ButtonRight = new EditorButton(ButtonPredefines.Ellipsis);
            // With the text box disabled, the button is the only way to edit the cell.
            aRightButton.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing first leaves exactly one ellipsis button on the item.
            aRightButton.Buttons.Clear();
            aRightButton.Buttons.Add(ButtonRight);
            aRightButton.ButtonClick += ButtonPressed;
            Editor = aRightButton;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            var AValue = (sender as BaseEdit).EditValue as UserList;

            using (var form = new UserEditorForm())
            {
                // The saved form position is restored before showing and stored again after
                // closing, whether or not the dialog was accepted.
                ReadUcPosition(form);

                form.EditValue = AValue;

                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    GetEditValue((BaseEdit)sender, form.EditValue);
                }

                WriteUcPosition(form);
            }

            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            var AValue = PropertyValue as UserList;
            using (var form = new UserEditorForm())
            {
                form.EditValue = AValue;
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                   // Unlike ButtonPressed, this path does not restore the form position and hands
                   // the result to SetEditValue.
                   SetEditValue(form.EditValue);
                }
            }
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                var vg = EditorContainer as VGridControl;
                // With an in-place editor open, setting sender.EditValue raises EditValueChanged,
                // which posts it. Otherwise the value goes straight into the focused row and
                // record. A container that is not a VGridControl ends in the catch below.
                if (vg.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                    vg.SetCellValue(vg.FocusedRow, vg.FocusedRecord, value);

            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if ((EditorContainer != null)&&(ImmediateChange))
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
            // The type check guards the casts when unhooking the handlers.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            } 
            base.Dispose();
        }
    }
}
