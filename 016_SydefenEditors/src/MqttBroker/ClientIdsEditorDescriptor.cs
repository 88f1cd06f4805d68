/*
 * Supplies a vertical-grid cell editor for an MqttBrokerClientList that shows only an ellipsis
 * button, so the value can change only through a modal ClientIdsForm. The form starts from the
 * cell's current list, and on OK the result is written back into the grid. Value changes are
 * posted to the container at once when one is attached. Dispose removes the two handlers that
 * Initialize attaches.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttBroker;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.MqttBroker
{
    public class ClientIdsEditorDescriptor : EditorDescriptor
    {
        public ClientIdsEditorDescriptor() : base() { }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit myEditor = new RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton button1 = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Hiding the text box leaves the button as the only way to edit the cell.
            myEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            myEditor.Buttons.Clear();
            myEditor.Buttons.Add(button1);
            myEditor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            Editor = myEditor;
            // Editor is the same repository item as myEditor, so both handlers sit on one object,
            // and Dispose detaches both.
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var edit = (sender as DevExpress.XtraEditors.BaseEdit);
            MqttBrokerClientList value = edit.EditValue as MqttBrokerClientList;
            ClientIdsForm frm = new ClientIdsForm();
            // The form's stored position is restored before it is shown and saved again after it
            // closes, whatever the dialog result.
            ReadUcPosition(frm);
            frm.EditValue = value;
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // On Cancel the cell keeps its old value.
                SetEditValue(edit, frm.EditValue);
            }
            WriteUcPosition(frm);
            frm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                var g = (EditorContainer as VGridControl);
                // With an in-place editor open, setting its EditValue raises EditValueChanged,
                // which posts the change. Otherwise the value is written straight into the focused
                // row and record.
                if(g.ActiveEditor != null)
                    sender.EditValue = value;
                else
                {
                    g.SetCellValue(g.FocusedRow, g.FocusedRecord, value);
                }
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
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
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

        public override void Dispose()
        {
            // The handlers are removed only while Editor is still the button edit that Initialize
            // created.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
