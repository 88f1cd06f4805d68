/*
 * Edits a ChannelList in a property grid through ChannelListEditorForm, with the grid cell reduced
 * to a single button. Initialize sets up that button edit and subscribes ButtonPressed and
 * EditValueChanged. ButtonPressed opens the dialog on the cell's current list and, on OK, hands
 * the result to GetEditValue, which targets the active in-place editor or the focused cell.
 * EditValueChanged posts each editor change to the container at once while ImmediateChange is
 * true. InvokeEditorForm runs the dialog without a cell and reports the result through
 * SetEditValue.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Debugger;
using System;
using System.ComponentModel;

namespace Sydefen.Editors.Debugger
{
    public class ChannelsEditorDescriptor : EditorDescriptor
    {
        public ChannelsEditorDescriptor()
        {            
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit lEditor = new RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton lButton;
            lButton = new EditorButton(ButtonPredefines.Close);
            lEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            lEditor.Buttons.Clear();
            lEditor.Buttons.Add(lButton);
            lEditor.ButtonClick += ButtonPressed;
            // Editor is assigned before EditValueChanged is subscribed through it, so the handler
            // lands on this button edit, which is where Dispose later removes it.
            this.Editor = lEditor;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            ChannelList lMatrix = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as ChannelList;

            ChannelListEditorForm lForm = new ChannelListEditorForm();
            ReadUcPosition(lForm);
            lForm.EditValue = lMatrix;
            if (lForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, lForm.EditValue);
            }
            WriteUcPosition(lForm);
            lForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            // Unlike ButtonPressed, this path neither reads nor writes the stored form position.
            ChannelList lMatrix = PropertyValue as ChannelList;

            ChannelListEditorForm lForm = new ChannelListEditorForm();
            lForm.EditValue = lMatrix;
            if (lForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(lForm.EditValue);
            }
            lForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // The cast gives null for any other container type, and the exception that follows
                // is only logged.
                VGridControl lEditorContainer = EditorContainer as VGridControl;
                if (lEditorContainer.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    lEditorContainer.SetCellValue(lEditorContainer.FocusedRow, lEditorContainer.FocusedRecord, value);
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
                // PostEditor is bound at runtime; if the container lacks that method or the call
                // fails, the exception is logged as a warning rather than rethrown.
                dynamic lInstance = EditorContainer;
                if (lInstance != null)
                {
                    if (ImmediateChange)
                        lInstance.PostEditor();
                }
            }
            catch (Exception e2)
            {
                SimpleTrace.Warning(e2.ToString());
            }

        }

        public override void Dispose()
        {
            // The type check skips unsubscribing if Editor has been replaced by something other
            // than a button edit.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
