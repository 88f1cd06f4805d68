using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using System;
using Sydefen.Definitions.MqttBroker;
using System.Windows.Forms;

namespace Sydefen.Editors.MqttBroker
{
    /// <summary>
    ///  Stellt den Editor für die per MQTT-Broker veröffentlichten Kanäle (MqttBrokerChannelList) dar.
    ///  Die Liste wird in einem eigenen Dialog (MqttBrokerChannelsEditorForm) bearbeitet.
    /// </summary>
    public class MqttBrokerChannelsEditorDescriptor : EditorDescriptor
    {
        /// <summary>
        /// Konstructor ohne Parameter.
        /// </summary>
        public MqttBrokerChannelsEditorDescriptor()
        {
        }

        /// <summary>
        /// Initialisiert den Editor mit einem ButtonEdit, dessen Schaltfläche den Dialog öffnet.
        /// </summary>
        /// <param name="AType">Der Type des Wertes des EditorDescriptors aus der zugehörigen Eigenschaft.</param>
        /// <param name="value">Der aktuelle Wert der Eigenschaft, die nun im Editor bearbeitet werden soll.</param>
        /// <param name="AData">Zusätzliche Daten für den Editor.</param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit ed = new RepositoryItemButtonEdit();
            EditorButton btn = new EditorButton(ButtonPredefines.Ellipsis);
            // Typing is disabled, so the value changes only through the dialog.
            ed.TextEditStyle = TextEditStyles.DisableTextEditor;
            ed.Buttons.Clear();
            ed.Buttons.Add(btn);
            // Dispose unsubscribes these same two handlers, so both must stay attached to this
            // repository item.
            ed.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = ed;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // Any value that is not a channel list reaches the dialog as null.
            MqttBrokerChannelList channels = (sender as BaseEdit).EditValue as MqttBrokerChannelList;
            var dlg = new MqttBrokerChannelsEditorForm();
            // The dialog position is restored before showing and saved afterwards, whether or not
            // the dialog was confirmed.
            base.ReadUcPosition(dlg);
            dlg.EditValue = channels as MqttBrokerChannelList;
            // Only OK writes back. Cancelling leaves the cell value untouched.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                GetEditValue(sender as BaseEdit, dlg.EditValue);
            }
            base.WriteUcPosition(dlg);
            dlg.Dispose();
            GC.Collect();
        }

        /// <summary>
        /// Öffnet den Dialog und überträgt den bearbeiteten Wert ins Datenmodell.
        /// </summary>
        /// <param name="PropertyValue">Wert der Eigenschaft, die im Editor bearbeitet werden soll. </param>
        public override void InvokeEditorForm(object PropertyValue)
        {
            // This path does not restore or save the dialog position, and it writes through
            // SetEditValue instead of the grid.
            MqttBrokerChannelList channels = PropertyValue as MqttBrokerChannelList;
            var dlg = new MqttBrokerChannelsEditorForm();
            dlg.EditValue = channels as MqttBrokerChannelList;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(dlg.EditValue);
            }
            dlg.Dispose();
            GC.Collect();
        }

        /// <summary>
        /// If a cell editor is open, the value goes into that editor and so reaches the grid
        /// through EditValueChanged. Otherwise it is written directly into the focused cell.
        /// </summary>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a vertical grid, vgc is null. The resulting exception is
                // caught below and logged as an error, and the value is not written.
                VGridControl vgc = EditorContainer as VGridControl;

                if (vgc.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vgc.SetCellValue(vgc.FocusedRow, vgc.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// DevExpress-Eventhandling-Methode für den EditorDescriptor. Der geänderte Wert wird über den Editor-Container ins Datenmodell übertragen.
        /// </summary>
        /// <param name="sender">Die DevExpress-Grafikkomponente.</param>
        /// <param name="e">Eventargument</param>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting pushes the editor value into the bound property immediately. Errors are
                // only logged.
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Meldet die Eventhandler des Editors ab.
        /// </summary>
        public override void Dispose()
        {
            // The handlers are removed only when the editor is still the button edit created in
            // Initialize.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }

    }
}
