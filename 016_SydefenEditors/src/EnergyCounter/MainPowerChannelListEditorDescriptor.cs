/*
 * Supplies a grid cell editor for a main power channel list as a button edit with its text box
 * disabled, whose ellipsis opens a main power list dialog. Initialize builds the editor and hooks
 * ButtonPressed and EditValueChanged; Dispose removes both. An OK result passes through
 * SetEditValue into the active editor or the focused cell, and EditValueChanged then posts it
 * because ImmediateChange is set.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.EnergyCounter;

namespace Sydefen.Editors.EnergyCounter
{
    public class MainPowerChannelListEditorDescriptor : EditorDescriptor
    {

        public MainPowerChannelListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit edit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            edit.Buttons.Clear();
            edit.Buttons.Add(button);

            edit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            // Editor must be set before the next line, which subscribes through it.
            Editor = edit;
            this.Editor.EditValueChanged += new System.EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // There is no null check here, so a null value is handed to the form as is, and the
            // list itself is passed rather than a clone.
            MainPowerChannelList list = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as MainPowerChannelList;
            MainPowerListEditorForm form = new MainPowerListEditorForm();
            // The position is read before showing and written after closing, on OK and cancel
            // alike.
            ReadUcPosition(form);
            form.EditValue = list;
            if (form.ShowDialog() == DialogResult.OK)
            {
                SetEditValue((sender as DevExpress.XtraEditors.BaseEdit), form.EditValue);
            }
            WriteUcPosition(form);
            form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl editorContainer = EditorContainer as VGridControl;
                // An active in-place editor receives the value so its change handling posts it;
                // otherwise the focused row and record are written directly.
                if (editorContainer.ActiveEditor != null)
                    sender.EditValue = value;
                else
                {
                    editorContainer.SetCellValue(editorContainer.FocusedRow, editorContainer.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as EditorContainer not being a VGridControl, is logged and
                // the value is left unset.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Post failures are traced as warnings and do not reach the caller.
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // Delegate removal matches by target and method, so these new delegates detach the
            // ones added in Initialize.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                Editor.EditValueChanged -= new System.EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
