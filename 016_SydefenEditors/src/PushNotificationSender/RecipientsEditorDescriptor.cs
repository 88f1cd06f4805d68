/*
 * Lets a grid property holding a RecipientList be edited through a modal RecipientsForm instead of
 * typed text. Initialize builds a button edit whose only button opens the dialog. When the dialog
 * is accepted, the chosen value is written back either through the open in-place editor or
 * directly into the focused cell of the VGridControl container. Each edit value change is posted
 * to the container at once while ImmediateChange is set, and Dispose detaches both handlers from
 * the repository item.
 */
using System;

using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.PushNotificationSender;
using Sydefen.Definitions;

namespace Sydefen.Editors.PushNotificationSender
{
    public class RecipientsEditorDescriptor : EditorDescriptor
    {
        public RecipientsEditorDescriptor()
            : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            // Text entry is disabled and the default buttons are cleared, so the ellipsis button
            // is the only way to change the value.
            RepositoryItemButtonEdit repository = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            repository.TextEditStyle = TextEditStyles.DisableTextEditor;
            repository.Buttons.Clear();
            repository.Buttons.Add(button);
            
            repository.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

            Editor = repository;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // If the current value is not a RecipientList, list is null and the dialog opens with
            // a null value.
            RecipientList list = (sender as DevExpress.XtraEditors.BaseEdit).EditValue  as RecipientList;
            RecipientsForm dialog = new RecipientsForm();
            ReadUcPosition(dialog);

            dialog.EditValue = list;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(sender as DevExpress.XtraEditors.BaseEdit, dialog.EditValue);
            }

            // Runs whether the dialog was accepted or cancelled, and before Dispose, while the
            // form still exists.
            WriteUcPosition(dialog); 
            dialog.Dispose();
            
            GC.Collect(GC.MaxGeneration);
        }

       private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl grid = this.EditorContainer as VGridControl;
                // An open in-place editor takes the value itself. Without one, the value goes
                // straight into the focused row and record. If the container is not a
                // VGridControl, grid is null and the resulting exception is only traced.
                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
                }
            }
            catch (Exception Exc)
            {
                SimpleTrace.Error(Exc.ToString());
            }
        }
        
        
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if ((this.EditorContainer != null) && (ImmediateChange))
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (Exception Exc)
            {
                SimpleTrace.Warning(Exc.ToString());
            }
        }

        public override void Dispose()
        {
            // Delegates built from the same instance method compare equal, so these removals
            // detach the handlers added in Initialize.
            if (Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();
        }
    }
}
