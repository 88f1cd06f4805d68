/*
 * Supplies a property-grid editor for an MQTT client access control channel list: a button edit
 * whose ellipsis opens a modal form. Initialize builds the repository item and wires its click and
 * value-change handlers. On OK, the edited list is written back, either into the open in-place
 * editor or straight into the focused grid cell. Each value change is posted to the container at
 * once, and Dispose detaches the handlers that Initialize attached.
 */
using DevExpress.XtraEditors.Repository;
using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.MqttBroker;

namespace Sydefen.Editors.MqttBroker
{
    public class MqttClientAccessControlListEditorDescriptor : EditorDescriptor
    {
        #region Constructor
        public MqttClientAccessControlListEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // EditValueChanged reads this flag, so setting it to false would leave edits
            // uncommitted until the grid posts them itself.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit redit = new RepositoryItemButtonEdit();
            EditorButton b = new DevExpress.XtraEditors.Controls.EditorButton(ButtonPredefines.Ellipsis);
            // With the text box hidden, only the ellipsis button is shown, so the list can be
            // changed only through the form.
            redit.TextEditStyle = TextEditStyles.HideTextEditor;
            redit.Buttons.Clear();
            redit.Buttons.Add(b);
            redit.ButtonClick += ButtonPressed;

            Editor = redit;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // If the editor's value is not a channel list, the form receives null.
            MqttClientAccessControlChannelList control = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as MqttClientAccessControlChannelList;
            MqttClientAccessControlListEditorForm form = new MqttClientAccessControlListEditorForm();
            // The stored position is applied before showing and saved after closing, so the form
            // reopens where the user last left it.
            this.ReadUcPosition(form);
            form.EditValue = control;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, form.EditValue);
            }
            this.WriteUcPosition(form);
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Follows the same flow without an in-place editor, returning the result through
        /// SetEditValue and skipping the position restore.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            MqttClientAccessControlChannelList control = PropertyValue as MqttClientAccessControlChannelList;
            MqttClientAccessControlListEditorForm form = new MqttClientAccessControlListEditorForm();
            form.EditValue = control;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(form.EditValue);
            }
            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl vGrid = EditorContainer as VGridControl;
                // Assigning to the open editor raises EditValueChanged, which posts the value;
                // without one, the value goes directly into the focused row and record. Exceptions
                // are only logged, leaving the old value in place.
                if (vGrid.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    vGrid.SetCellValue(vGrid.FocusedRow, vGrid.FocusedRecord, value);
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
                if (EditorContainer != null && ImmediateChange) PostEditor(EditorContainer);
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // Removes both handlers added in Initialize before base disposal.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit as DevExpress.XtraEditors.Repository.RepositoryItem).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
        #endregion Constructor
    }
}
