/*
 * Lets a user edit an OpcDaXmlClientNodeList in a modal OpcDaXmlClientChannelListEditorForm,
 * opened either from a plus button in a grid cell or directly through InvokeEditorForm. Initialize
 * builds the button editor and attaches its click and value-changed handlers, and Dispose detaches
 * them again. After OK, the button path writes the result into the grid through GetEditValue,
 * while InvokeEditorForm passes it to SetEditValue. While ImmediateChange is set, each value
 * change is posted to the container at once.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.OpcDaXmlClient;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.OpcDaXmlClient
{
    public class OpcDaXmlClientChannelListEditorDescriptor : EditorDescriptor
    {
        public OpcDaXmlClientChannelListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit RepositoryItem = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus);
            // With the text editor disabled, the plus button is the only way to change the cell's
            // value.
            RepositoryItem.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            RepositoryItem.Buttons.Clear();
            RepositoryItem.Buttons.Add(button);
            RepositoryItem.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            Editor = RepositoryItem;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // If the clicked editor's EditValue is not an OpcDaXmlClientNodeList, this is null,
            // and the form receives that null.
            OpcDaXmlClientNodeList OpcNodeList = ((BaseEdit)sender).EditValue as OpcDaXmlClientNodeList;
            OpcDaXmlClientChannelListEditorForm OpcDaXmlClientObjectListEditorForm = new OpcDaXmlClientChannelListEditorForm();
            ReadUcPosition(OpcDaXmlClientObjectListEditorForm);

            OpcDaXmlClientObjectListEditorForm.EditValue = OpcNodeList;

            // Cancelling leaves the cell untouched; only OK writes the form's EditValue back.
            if (OpcDaXmlClientObjectListEditorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue((BaseEdit)sender, OpcDaXmlClientObjectListEditorForm.EditValue);
            }

            // This runs whether or not the dialog was confirmed, before the form is disposed.
            WriteUcPosition(OpcDaXmlClientObjectListEditorForm);
            OpcDaXmlClientObjectListEditorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            OpcDaXmlClientNodeList OpcNodeList = PropertyValue as OpcDaXmlClientNodeList;
            OpcDaXmlClientChannelListEditorForm OpcDaXmlClientObjectListEditorForm = new OpcDaXmlClientChannelListEditorForm();

            OpcDaXmlClientObjectListEditorForm.EditValue = OpcNodeList;

            if (OpcDaXmlClientObjectListEditorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(OpcDaXmlClientObjectListEditorForm.EditValue);
            }

            OpcDaXmlClientObjectListEditorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl control = EditorContainer as VGridControl;
                // If an in-place editor is active, the value goes into that editor; otherwise it
                // is written straight into the grid's focused row and focused record.
                if (control.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    control.SetCellValue(control.FocusedRow, control.FocusedRecord, value);
                }
            }
            catch (Exception x)
            {
                // Errors here are traced rather than passed back to the click handler, including
                // one raised when the container is not a VGridControl.
                SimpleTrace.Error(x.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception x)
            {
                // Failures while posting the editor are logged as warnings instead of propagating
                // to the value-change event.
                SimpleTrace.Warning(x.ToString());
            }
        }

        public override void Dispose()
        {
            // Both handlers that Initialize attached are detached, but only while Editor is still
            // a RepositoryItemButtonEdit.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();
        }
    }
}
