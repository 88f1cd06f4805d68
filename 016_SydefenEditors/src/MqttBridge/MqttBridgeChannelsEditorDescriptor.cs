/*
 * Provides a property-grid editor for an MqttBridgeChannelList. The editor is a read-only button
 * edit, and its single combo button opens a modal MqttBridgeChannelsEditorForm that starts with
 * the current list. When the dialog returns OK, the edited list goes into the active in-place
 * editor or straight into the focused grid cell. InvokeEditorForm opens the same dialog outside
 * the grid and stores the result through SetEditValue. Dispose detaches the two handlers that
 * Initialize attaches.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttBridge;

namespace Sydefen.Editors.MqttBridge
{
    public class MqttBridgeChannelsEditorDescriptor : EditorDescriptor
    {
        public MqttBridgeChannelsEditorDescriptor() { }

        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            // ImmediateChange is checked in EditValueChanged, so each new value is posted to the
            // container as soon as it changes.
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit ne = new RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton b = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo);
            // Text entry is disabled and the default buttons are replaced, so the list can only
            // change through the dialog behind the combo button.
            ne.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ne.Buttons.Clear();
            ne.Buttons.Add(b);
            ne.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            Editor = ne;
            Editor.EditValueChanged += new System.EventHandler(EditValueChanged);

        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Because this is an as-cast, a value of any other type reaches the form as null.
            MqttBridgeChannelList mqttBridgeChannelList = ((BaseEdit)sender).EditValue as MqttBridgeChannelList;

            MqttBridgeChannelsEditorForm MqttBridgeChannelsEditorForm = new MqttBridgeChannelsEditorForm();
            // ReadUcPosition runs before the dialog opens and WriteUcPosition runs after it
            // closes, whatever the dialog result.
            ReadUcPosition(MqttBridgeChannelsEditorForm);
            MqttBridgeChannelsEditorForm.EditValue = mqttBridgeChannelList;
            if (MqttBridgeChannelsEditorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Any result other than OK leaves the edit value untouched.
                GetEditValue((BaseEdit)sender, MqttBridgeChannelsEditorForm.EditValue);
            }
            WriteUcPosition(MqttBridgeChannelsEditorForm);
            MqttBridgeChannelsEditorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            MqttBridgeChannelList mqttBridgeChannelList = PropertyValue as MqttBridgeChannelList;
            MqttBridgeChannelsEditorForm MqttBridgeChannelsEditorForm = new MqttBridgeChannelsEditorForm();
            MqttBridgeChannelsEditorForm.EditValue = mqttBridgeChannelList;
            if (MqttBridgeChannelsEditorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(MqttBridgeChannelsEditorForm.EditValue);
            }
            MqttBridgeChannelsEditorForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // While an in-place editor is open, the value goes to that editor; otherwise it is
                // written directly into the focused row and record. If EditorContainer is not a
                // VGridControl, vGrid is null, the exception is only logged and the value is
                // dropped.
                VGridControl vGrid = EditorContainer as VGridControl;
                if (vGrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else vGrid.SetCellValue(vGrid.FocusedRow, vGrid.FocusedRecord, value);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange) EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // Fresh delegates still unsubscribe, because delegate equality compares target and
            // method. They are removed only while Editor is a RepositoryItemButtonEdit.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                Editor.EditValueChanged -= new System.EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
