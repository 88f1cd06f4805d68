/*
 * Edits an SnmpTrapAgentChannelList property through a button editor whose ellipsis opens a modal
 * list dialog. Text typing is disabled, so the value changes only when the dialog closes with OK.
 * The new value goes either into the open in-place editor or straight into the focused grid cell.
 * Value changes are posted to the container at once, and Dispose unhooks both event handlers.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Snmp;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Snmp
{
    #region SnmpTrapAgentChannelListEditorDescriptor
    public class SnmpTrapAgentChannelListEditorDescriptor : EditorDescriptor
    {
        public SnmpTrapAgentChannelListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged checks this flag before posting the editor value to the container.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;
            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is blocked, so the dialog is the only way to change the value.
            editor.TextEditStyle = TextEditStyles.DisableTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(button);
            // This handler and the EditValueChanged one below are both removed again in Dispose.
            editor.ButtonClick += ButtonPressed;
            Editor = editor;
            Editor.EditValueChanged += new System.EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            SnmpTrapAgentChannelList values = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as SnmpTrapAgentChannelList;
            SnmpTrapAgentChannelListEditorForm Dialog = new SnmpTrapAgentChannelListEditorForm();
            // The dialog position is restored before it is shown and saved after it closes,
            // whatever the result.
            ReadUcPosition(Dialog);
            Dialog.EditValue = values;
            // On Cancel the list is left as it was.
            if (Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                SetEditValue((DevExpress.XtraEditors.BaseEdit)sender, Dialog.EditValue);
            WriteUcPosition(Dialog);
            Dialog.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl Grid = EditorContainer as VGridControl;
                // With an in-place editor open, setting its value raises EditValueChanged, which
                // posts it. Otherwise the focused row and record cell is written directly. If the
                // container is not a VGridControl, Grid is null, and the exception is logged
                // rather than rethrown.
                if (Grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    Grid.SetCellValue(Grid.FocusedRow, Grid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Through dynamic, PostEditor is bound at run time, so a container without it
                // throws and only a warning is logged.
                if ((dynamic)EditorContainer != null && ImmediateChange)
                    ((dynamic)EditorContainer).PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            SnmpTrapAgentChannelList values = PropertyValue as SnmpTrapAgentChannelList;
            SnmpTrapAgentChannelListEditorForm Dialog = new SnmpTrapAgentChannelListEditorForm();
            Dialog.EditValue = values;
            if (Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                SetEditValue(Dialog.EditValue);
            Dialog.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        public override void Dispose()
        {
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
    #endregion
}
