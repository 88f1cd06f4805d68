/*
 * Edits a TTNv2ChannelList through a read-only cell with one ellipsis button. Pressing the button
 * opens a modal TTNv2ChannelsEditorForm on the current list. On OK, GetEditValue writes the result
 * either to the active in-place editor or straight into the focused grid cell. EditValueChanged
 * then posts the value to the container at once. InvokeEditorForm opens the same form for a value
 * passed in and stores the result through the base SetEditValue.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.TTNv2;

namespace Sydefen.Editors.TTNv2
{
    public class TTNv2ChannelsEditorDescriptor : EditorDescriptor
    {
        public TTNv2ChannelsEditorDescriptor() : base() { }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit repositoryItemButtonEdit1 = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is disabled, so the list can change only through the dialog.
            repositoryItemButtonEdit1.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The default buttons are removed so that the single ellipsis button is the only one.
            repositoryItemButtonEdit1.Buttons.Clear();
            repositoryItemButtonEdit1.Buttons.Add(button);
            repositoryItemButtonEdit1.ButtonClick += ButtonPressed;

            Editor = repositoryItemButtonEdit1;
            // Subscribed after Editor is assigned; Dispose removes this handler and ButtonClick
            // again.
            Editor.EditValueChanged += EditValueChanged;
        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A value that is not a TTNv2ChannelList becomes null, and the dialog opens with null.
            TTNv2ChannelList value = ((BaseEdit)sender).EditValue as TTNv2ChannelList;
            using (var dlg = new TTNv2ChannelsEditorForm())
            {
                // ReadUcPosition runs before the dialog is shown. WriteUcPosition runs after it
                // closes, whether it was accepted or cancelled.
                ReadUcPosition(dlg);
                dlg.EditValue = value;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    GetEditValue((BaseEdit)sender, dlg.EditValue);
                }
                WriteUcPosition(dlg);

            }
            // Forces a full collection of every generation once the dialog has been disposed.
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            TTNv2ChannelList value = PropertyValue as TTNv2ChannelList;
            using (var dlg = new TTNv2ChannelsEditorForm())
            {
                dlg.EditValue = value;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // No editor sender exists on this path, so the base SetEditValue stores the
                    // result. This path does not call ReadUcPosition or WriteUcPosition.
                    SetEditValue(dlg.EditValue);
                }
            }
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // Any exception here is logged as an error and the dialog result is dropped,
                // including one from a container that is not a VGridControl.
                DevExpress.XtraVerticalGrid.VGridControl grid = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                // With an in-place editor open, setting sender.EditValue raises EditValueChanged
                // and posts the value. Otherwise the value goes directly into the focused row and
                // record.
                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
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
                if (EditorContainer != null && ImmediateChange) EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        public override void Dispose()
        {
            // The type check guards the casts; both handlers are detached before base cleanup.
            if (Editor is RepositoryItemButtonEdit)
            {
                ((RepositoryItemButtonEdit)Editor).ButtonClick -= ButtonPressed;
                ((RepositoryItem)Editor).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }

    }
}
