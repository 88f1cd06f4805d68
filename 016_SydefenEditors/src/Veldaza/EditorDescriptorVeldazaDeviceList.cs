using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Veldaza;
using System;

namespace Sydefen.Editors.Veldaza
{
    public class EditorDescriptorVeldazaDeviceList : EditorDescriptor
    {
        public EditorDescriptorVeldazaDeviceList() : base()
        {

        }


        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            // Each call builds a new repository item and attaches new handlers; Dispose detaches
            // them again.
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit edit = new RepositoryItemButtonEdit();
            EditorButton Button = new EditorButton(ButtonPredefines.Ellipsis);

            // With the text box hidden, the ellipsis button and its dialog are the only way to
            // edit the list.
            edit.TextEditStyle = TextEditStyles.HideTextEditor;
            edit.Buttons.Clear();
            edit.Buttons.Add(Button);
            edit.ButtonClick += ButtonPressed;

            Editor = edit;

            Editor.EditValueChanged += EditValueChanged;
        }


        //
        // React to the button click in two ways:
        //   in normal scenarios look for an editor and fetch the altered Value
        //     error scenarios can occur, so the access is wrapped in a try/catch
        //   in VGrid the Editor is not available, but the VGrid can be updated with "SetCellValue..."
        //     Activating one XPO editor in a VGrid also allocates the repository editors of all other XPO editors, so
        //     we don't set the Editor-Value here, because it would also be applied to a different XPO editor
        //     The VGridControl has to be changed itself to be sure to change the right one.
        //     The new value is fetched by the Editor.EditValueChanged event. Editor.PostEditor seems to be needed
        //     to do this properly
        //
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the edit value is not a VeldazaDeviceList, the dialog opens with a null value.
            VeldazaDeviceList dev = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as VeldazaDeviceList;
            VeldazaDeviceListEditorForm EditorForm = new VeldazaDeviceListEditorForm();
            EditorForm.EditValue = dev;

            if (EditorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Cancelling the dialog leaves the property value untouched; only an OK result is
                // written back.
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, EditorForm.EditValue);
            }
            EditorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl tmpEditorContainer = EditorContainer as VGridControl;
                // With an active editor the value goes to the sender itself; without one the
                // focused grid cell is set, so the value reaches this row and not another editor
                // sharing the repository item.
                if (tmpEditorContainer.ActiveEditor != null)
                {
                    // Normale Editors haben eine Referenz auf ihren Container, d.h. wir bekommen hier den veränderten Wert.
                    sender.EditValue = value;
                }
                else
                {
                    // VGridControl hat keinen editor, dafür aber den Dialog aktiv, also muß hier eine Texteingabe getätigt werden
                    tmpEditorContainer.SetCellValue(tmpEditorContainer.FocusedRow, tmpEditorContainer.FocusedRecord, value);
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
                // PostEditor commits the new value to the grid at once, but only while
                // ImmediateChange is set.
                if(EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception e2)
            {
                SimpleTrace.Warning(e2.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            VeldazaDeviceList dev = null;
            dev = PropertyValue as VeldazaDeviceList;
            VeldazaDeviceListEditorForm EditorForm = new VeldazaDeviceListEditorForm();
            EditorForm.EditValue = dev;

            if (EditorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(EditorForm.EditValue);
            }
            EditorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Handlers are only detached when Editor is still the button edit created in
            // Initialize.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                Editor.EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
