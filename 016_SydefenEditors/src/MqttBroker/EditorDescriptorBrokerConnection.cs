using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttBroker;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.MqttBroker
{
    /// <summary>
    /// Stellt den Editor für die Verbindung zu einem MQTT-Broker dar. Komponente ist in einem EditorDescriptor gekapselt.
    /// In der EditorDescriptor-Klasse werden zwei Member-Variablen für den Zugriff auf die Grafikkomponente mit den Daten abgelegt:
    /// Das DevExpress-Control popupControl zur Anzeige des Formulars und der WinForms-Editor BrokerConnectionUserControl.
    /// </summary>
    public class EditorDescriptorBrokerConnection : EditorDescriptor
    {
        /// <summary>
        /// The popup container is created once per Initialize. The user control inside it is
        /// created lazily on the first drop-down and then reused for every later popup.
        /// </summary>
        private PopupContainerControl popupControl;

        private RepositoryItemPopupContainerEdit ne;
        private BrokerConnectionUserControl WinFormsControl;

        /// <summary>
        /// Initialisiert den Editor mit einem PopupContainerEdit, das beim Aufklappen das WinForms-Control anzeigt.
        /// </summary>
        /// <param name="AType">Der Type des Wertes des EditorDescriptors aus der zugehörigen Eigenschaft.</param>
        /// <param name="value">Der aktuelle Wert der Eigenschaft, die nun im Editor bearbeitet werden soll.</param>
        /// <param name="AData">Zusätzliche Daten für den Editor.</param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With ImmediateChange set, the result handler posts the edited value to the grid as
            // soon as the popup returns it, not when the cell loses focus.
            ImmediateChange = true;
            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;
            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(MqttBrokerConnectionConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// DevExpress-Eventhandling-Methode für den EditorDescriptor. Beim ersten Aufruf wird das WinForms-Control erzeugt und ins PopupControl eingefügt.
        /// Danach wird es für das gegebene OwnerEdit angezeigt, indem dessen Wert übergeben wird.
        /// Breite und Höhe des PopupContainerControl werden um die konfigurierten Ränder (rechts und unten) erweitert.
        /// </summary>
        /// <param name="sender">Die DevExpress-Grafikkomponente.</param>
        /// <param name="e">Abbruchflag</param>
        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Only the first popup builds the control. Later popups skip this block and only
            // rebind the owner and the value.
            if (WinFormsControl == null)
            {
                WinFormsControl = new BrokerConnectionUserControl();
                WinFormsControl.Dock = DockStyle.Fill;
                // The size comes from the control's designed size before it is docked, plus the
                // configured margins. For example, a control 400 wide with a right margin of 10
                // gives a popup 410 wide.
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            // The owner and value are rebound on every popup because the single control can serve
            // whichever cell opened it.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // The cast throws if the cell holds another type. A null value passes through
            // unchanged.
            WinFormsControl.EditValue = (MqttBrokerConnectionConfig)((sender as BaseEdit).EditValue);
            e.Cancel = false;
        }

        /// <summary>
        /// Gibt das WinForms-Control frei.
        /// </summary>
        public override void Dispose()
        {
            // The reference is cleared after disposing, so a later popup would build a fresh
            // control instead of touching a disposed one.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }

        /// <summary>
        /// DevExpress-Event-Methode. Wird aufgerufen, wenn der Ergebniswert des Popups abgefragt wird. Der Wert des WinForms-Controls wird in die Grafikkomponente übernommen und an den Editor-Container übergeben.
        /// </summary>
        /// <param name="sender">Die DevExpress-Grafikkomponente.</param>
        /// <param name="e">Eventargument</param>
        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The value is written into the event result and into the edit itself. IsModified is
            // set so the container treats it as a change to post.
            object value = WinFormsControl.EditValue;
            e.Value = value;
            (sender as BaseEdit).EditValue = value;
            (sender as BaseEdit).IsModified = true;
            // Failures while posting are only logged as warnings, and the popup still closes with
            // the value already set.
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
    }
}
