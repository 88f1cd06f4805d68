/*
 * Provides a property editor for an MQTT client channel list that shows only an ellipsis button
 * instead of text. Pressing the button opens MqttClientChannelsEditorForm modally with the current
 * list. On OK, the edited list is written back into the active editor or straight into the focused
 * grid cell. InvokeEditorForm opens the same dialog from a given property value and stores the
 * result through SetEditValue, without the position calls. Every edit value change is posted to
 * the editor container at once, and Dispose detaches both event handlers.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttClient;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.MqttClient
{
    /// <summary>
    /// MqttClientChannelsEditorDescriptor erzeugt einen simplen Editor und einen Button, um die EditorForm aufzurufen.
    /// </summary>
    public class MqttClientChannelsEditorDescriptor : EditorDescriptor
    {
        public MqttClientChannelsEditorDescriptor() : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit ne = new RepositoryItemButtonEdit();

            EditorButton btn = new EditorButton(ButtonPredefines.Ellipsis);
            // Hiding the text editor leaves the button as the only way to change the value.
            ne.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

            // Clearing first makes the ellipsis the single button, replacing any the repository
            // item already holds.
            ne.Buttons.Clear();
            ne.Buttons.Add(btn);
            ne.ButtonClick += ButtonPressed;

            Editor = ne;
            Editor.EditValueChanged += EditValueChanged;
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // A value that is not a MqttClientChannelList gives null, so the form receives null as
            // its value.
            MqttClientChannelList list = (sender as ButtonEdit).EditValue as MqttClientChannelList;

            MqttClientChannelsEditorForm form = new MqttClientChannelsEditorForm();
            // ReadUcPosition runs before the dialog and WriteUcPosition after it, whatever the
            // dialog result.
            ReadUcPosition(form);

            form.EditValue = list;

            if (form.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, form.EditValue);
            }
            WriteUcPosition(form);
            form.Dispose();

            GC.Collect();
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            MqttClientChannelList list = PropertyValue as MqttClientChannelList;

            MqttClientChannelsEditorForm form = new MqttClientChannelsEditorForm();
            form.EditValue = list;

            if (form.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(form.EditValue);
            }
            form.Dispose();
            GC.Collect();
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, the cast yields null, and the resulting
                // exception is caught and traced as an error.
                VGridControl vGridControl = EditorContainer as VGridControl;

                // With an open in-place editor, the value goes into that editor; with none, the
                // cell of the focused row and record is set directly.
                if (vGridControl.ActiveEditor != null)
                    sender.EditValue = value;
                else
                    vGridControl.SetCellValue(vGridControl.FocusedRow, vGridControl.FocusedRecord, value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Because ImmediateChange is true, each value change is posted at once; exceptions from
        /// PostEditor are only traced as warnings.
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // The handlers were attached to this button edit in Initialize, so they are removed
            // only while Editor still has that type.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
