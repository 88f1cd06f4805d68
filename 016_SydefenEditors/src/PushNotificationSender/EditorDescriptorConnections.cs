/*
 * Supplies a property-grid cell editor for a push-notification channel list, shown as a button
 * edit whose typing is disabled and whose ellipsis button opens a modal channel editor form. A
 * value accepted in the form is written either to the open in-place editor or straight into the
 * focused grid cell. Every edit-value change is posted to the container at once. InvokeEditorForm
 * offers the same dialog outside a cell and hands the result to SetEditValue. Dispose detaches the
 * handlers added in Initialize.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.PushNotificationSender;
using Sydefen.Editors.PushNotificationSender;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.PushNotificationSender
{
    public class EditorDescriptorConnections : EditorDescriptor
    {
        public EditorDescriptorConnections()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit ne = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // With text editing disabled, the dialog is the only way to change the list.
            ne.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clear removes the default buttons so the ellipsis is the only one.
            ne.Buttons.Clear();
            ne.Buttons.Add(button);
            ne.ButtonClick += ButtonPressed;
            Editor = ne;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as-cast gives null when the cell holds another type, and the form then starts
            // from null.
            PushNotificationSenderChannelList Value = (sender as BaseEdit).EditValue as PushNotificationSenderChannelList;
            PushNotificationSenderChannelEditorForm EditorForm = new PushNotificationSenderChannelEditorForm();

            ReadUcPosition(EditorForm);

            EditorForm.EditValue = Value;
            
            // Only OK commits a value; on cancel the cell keeps its value, but the form is still
            // disposed.
            if (EditorForm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, EditorForm.EditValue); 
            }

            WriteUcPosition(EditorForm);

            EditorForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, owner is null and the resulting
                // exception is caught and traced, leaving the cell unchanged.
                VGridControl owner = EditorContainer as VGridControl;
                // Setting an open editor's EditValue raises EditValueChanged, which posts it; with
                // no editor open, the value goes directly into the focused row and record.
                if (owner.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    owner.SetCellValue(owner.FocusedRow, owner.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // EditorContainer can be null before the descriptor is attached. Posting errors
                // are only logged as warnings.
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            PushNotificationSenderChannelList Value = PropertyValue as PushNotificationSenderChannelList;
            PushNotificationSenderChannelEditorForm EditorForm = new PushNotificationSenderChannelEditorForm();

            EditorForm.EditValue = Value;

            if (EditorForm.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(EditorForm.EditValue);
            }

            EditorForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // The type check keeps Dispose from failing if Editor holds something other than the
            // button edit.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
