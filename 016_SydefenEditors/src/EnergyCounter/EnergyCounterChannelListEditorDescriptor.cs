/*
 * Supplies a grid cell editor for an energy counter channel list as a button edit whose ellipsis
 * opens a channel list dialog. Initialize builds the editor and hooks ButtonPressed and
 * EditValueChanged, and Dispose unhooks them. On OK the dialog result goes through SetEditValue,
 * into either the active editor or the focused grid cell, and EditValueChanged posts it at once.
 */
using System;
using Sydefen.Definitions;
using System.Windows.Forms;
using Sydefen.Definitions.EnergyCounter;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.EnergyCounter
{
    public class EnergyCounterChannelListEditorDescriptor : EditorDescriptor
    {

        public EnergyCounterChannelListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit edit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            base.Initialize(AType, value, AData);
            // ImmediateChange being true is what lets EditValueChanged post each change to the
            // grid immediately.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            DevExpress.XtraEditors.Controls.EditorButton button = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // With the text box disabled the user cannot type a value, so the ellipsis dialog is
            // the way to change it.
            edit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            edit.Buttons.Clear();
            edit.Buttons.Add(button);

            edit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            // Editor must be assigned before the next line, which subscribes through it.
            Editor = edit;
            this.Editor.EditValueChanged += new System.EventHandler(EditValueChanged);
        }

        /// <summary>
        /// The position is read before the dialog shows and written after it closes, whether it
        /// ends with OK or not.
        /// </summary>
        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Unlike the main power editor, a null list leaves the dialog unopened.
            EnergyCounterChannelList list = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as EnergyCounterChannelList;
            if (list == null)
                return;
            ChannelListEditorForm form = new ChannelListEditorForm();
            ReadUcPosition(form);

            // The cast throws if Clone returns anything other than a MainPowerChannelList.
            form.MainPowerLineChannelList = (MainPowerChannelList)list._MainPowerChannelList.Clone();
            form.EditValue = list;
            if (form.ShowDialog() == DialogResult.OK)
            {
                form.MainPowerLineChannelList = form.MainPowerLineChannelList;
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
                // With an in-place editor active, the value goes to the edit control so its own
                // change handling posts it; otherwise it is written straight into the focused row
                // and record.
                if (editorContainer.ActiveEditor != null)
                    sender.EditValue = value;
                else
                {
                    editorContainer.SetCellValue(editorContainer.FocusedRow, editorContainer.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including EditorContainer not being a VGridControl, is logged as
                // an error and the value is not stored.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Runs the same dialog for a value passed in directly, without the button or position
        /// handling, and stores the result through the one-argument SetEditValue on OK.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            EnergyCounterChannelList list = PropertyValue as EnergyCounterChannelList;
            ChannelListEditorForm form = new ChannelListEditorForm();
            form.MainPowerLineChannelList = (MainPowerChannelList)list._MainPowerChannelList.Clone();
            form.EditValue = list;
            if (form.ShowDialog() == DialogResult.OK)
                SetEditValue(form.EditValue);

            form.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Removing newly created delegates works because removal matches by target and method,
            // so this detaches the handlers added in Initialize.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                Editor.EditValueChanged -= new System.EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
