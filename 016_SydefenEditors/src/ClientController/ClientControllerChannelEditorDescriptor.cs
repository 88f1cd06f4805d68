/*
 * Provides a property-grid editor for a client controller channel list: an ellipsis button over a
 * read-only text box that opens a modal ClientControllerChannelEditorForm. Initialize builds the
 * repository item and wires its handlers. ButtonPressed seeds the form from the current value,
 * restores and saves the form's position and size, and on OK writes the result back through
 * GetEditValue. InvokeEditorForm shows the same dialog without the in-place editor and stores the
 * result with SetEditValue. Dispose detaches both handlers.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using ClientControllerDefs = Sydefen.Definitions.ClientController;
using Defs = Sydefen.Definitions;

namespace Sydefen.Editors.ClientController
{
    public class ClientControllerChannelEditorDescriptor : Defs.EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // EditValueChanged reads this flag; while it is true, each new value is posted to the
            // container at once.
            ImmediateChange = true;

            CreateMultipleTimes = true;

            // ButtonEdit
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            EditorButton editorButton = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is blocked, so the value can change only through the dialog.
            buttonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            buttonEdit.Buttons.Clear();
            buttonEdit.Buttons.Add(editorButton);
            buttonEdit.ButtonClick += ButtonPressed;
            Editor = buttonEdit;

            Editor.EditValueChanged += EditValueChanged;
        }
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // Expects the cell value to be a ClientControllerChannelList, because its
            // MachineNameList is read to build the form.
            var editValue = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as ClientControllerDefs.ClientControllerChannelList;
            var uiProperty = new ClientControllerChannelEditorForm(editValue.MachineNameList);

            //  Usercontrol Position und Größe setzen 
            ReadUcPosition(uiProperty);
            uiProperty.EditValue = editValue;

            // On Cancel the dialog result is dropped, but the form's position and size are still
            // saved below.
            if (uiProperty.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, uiProperty.EditValue);
            }

            // Save position and size
            WriteUcPositon(uiProperty.Name, uiProperty.Location.X, uiProperty.Location.Y, uiProperty.Size.Width, uiProperty.Size.Height);

            //  force dispose
            uiProperty.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            ClientControllerDefs.ClientControllerChannelList editValue = PropertyValue as ClientControllerDefs.ClientControllerChannelList;
            var uiProperty = new ClientControllerChannelEditorForm(editValue.MachineNameList);
            uiProperty.EditValue = editValue;
            if (uiProperty.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(uiProperty.EditValue);
            }
            uiProperty.Dispose();
            GC.Collect(GC.MaxGeneration);
        }
        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // If EditorContainer is not a VGridControl, vg is null, and the resulting
                // exception is only traced.
                VGridControl vg = EditorContainer as VGridControl;
                // With an open in-place editor, the value goes to that editor, whose change event
                // then posts it. Otherwise the value is written straight into the focused row and
                // record.
                if (vg.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    //http://wiki.devexpress.com/Visual_Studio_IDE/How_to_Dynamically_Switch_between_the_Inplace_and_Outplace_Editing_Modes
                    vg.SetCellValue(vg.FocusedRow,
                        //http://wiki.devexpress.com/MainPage.aspx/17718
                        vg.FocusedRecord,
                        value);
            }
            catch (System.Exception ex)
            {
                Defs.SimpleTrace.Error(ex.ToString());
            }
        }
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    //http://wiki.devexpress.com/Visual_Studio_IDE/How_to_Dynamically_Switch_between_the_Inplace_and_Outplace_Editing_Modes
                    EditorContainer.PostEditor();
            }
            catch(System.Exception ex)
            {
                Defs.SimpleTrace.Warning(ex.ToString());
            }
        }
        public override void Dispose()
        {
            // The handlers were attached to this same repository item in Initialize. Removing them
            // stops it from calling back into a disposed descriptor.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
