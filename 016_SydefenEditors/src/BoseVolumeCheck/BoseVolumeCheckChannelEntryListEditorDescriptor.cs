/*
 * Provides a property-grid editor for a BoseVolumeCheckChannelList value: a button edit whose text
 * cannot be typed into, with one ellipsis button that opens a modal list editor form. When that
 * dialog closes with OK, the edited list is written back through the open in-place editor, or else
 * straight into the focused cell of the vertical grid. Each value change is posted to the grid
 * container at once, and Dispose removes both event handlers before disposing the base.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.BoseVolumeCheck;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.BoseVolumeCheck
{
    public class BoseVolumeCheckChannelEntryListEditorDescriptor : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit buttonEdit = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            buttonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // Clearing the default buttons leaves the ellipsis button as the only one.
            buttonEdit.Buttons.Clear();
            buttonEdit.Buttons.Add(button);
            buttonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            this.Editor = buttonEdit;

            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // If EditValue is not a channel list, the cast yields null and the form receives null.
            BoseVolumeCheckChannelList list = (sender as BaseEdit).EditValue as BoseVolumeCheckChannelList;
            BoseVolumeCheckChannelListEditorForm dlg = new BoseVolumeCheckChannelListEditorForm();
            // ReadUcPosition runs before the dialog is shown and WriteUcPosition runs after it
            // closes.
            ReadUcPosition(dlg);
            dlg.EditValue = list;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Only OK commits the value; any other result leaves the cell as it was.
                GetEditValue(sender as BaseEdit, dlg.EditValue);
            }
            WriteUcPosition(dlg);
            dlg.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl grid = EditorContainer as VGridControl;
                // When an in-place editor is open, the value goes through that editor; otherwise
                // it is written into the focused row and record directly.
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
                // Failures are logged rather than rethrown; this includes a container that is not
                // a VGridControl, which leaves grid null.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Nothing is posted while no container is attached.
                if ((EditorContainer != null) && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // Handlers are removed only while Editor is still a button edit.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();
        }
    }

}
