/*
 * Supplies a popup editor for a HusqvarnaConnectionConfig value. Initialize builds a
 * popup-container repository item. Its popup hosts one HusqvarnaConnectionUC, which is created on
 * the first popup request and reused after that. On opening, the control receives the owning edit
 * and the current value. On closing, the control's value is written back to the edit and, when
 * ImmediateChange is set and a container exists, posted to it. Dispose releases the hosted control
 * before the base cleanup.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.Husqvarna;
using Sydefen.Utils.Settings;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.Husqvarna
{
    /// <summary>
    /// Editor zur Bearbeitung einer Husqvarna-Connection.
    /// </summary>
    public class ConnectionEditorDescriptor : EditorDescriptor
    {
        #region Properties

        /// <summary>
        /// Popup host assigned to the repository item; it receives the user control as its child on
        /// the first popup.
        /// </summary>
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        /// <summary>
        /// Stays null until the first popup, so the control is built and sized only once per
        /// descriptor.
        /// </summary>
        private HusqvarnaConnectionUC WinFormsControl = null;

        #endregion

        #region Init

        /// <summary>
        /// Speziel angepasst. Hier wird der Editor erstellt -> Singleton überschrieben.
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="value"></param>
        /// <param name="AData"></param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            //Editor Typ
            ImmediateChange = true;

            /* 
            * 
            * ACHTUNG: diese Werte müssen ggf. bereits vor dem Aufruf von EditorContainer.ShowEditor() gesetzt werden. 
            * 
            */

            ne = new RepositoryItemPopupContainerEdit();
            // QueryPopUp loads the value into the control before showing it; QueryResultValue
            // reads the value back when the popup closes.
            ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);

            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            this.Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(HusqvarnaConnectionConfig data)
        {
            try
            {
                ((BaseEdit)popupControl.OwnerEdit).EditValue = data;
                ((BaseEdit)popupControl.OwnerEdit).IsModified = true;

                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Wird nach der Ändernder des Edit-Values aufgerufen.
        /// Hier kann das Ergebnis weiter bearbeitet werden.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The control's value becomes the result and the edit's value, so the user's changes
            // in the popup are taken over.
            object val = WinFormsControl.EditValue;
            e.Value = val;
            ((BaseEdit)sender).EditValue = val;
            ((BaseEdit)sender).IsModified = true;

            try
            {
                // Posting is skipped when no container is attached; any failure while posting is
                // only traced as a warning, not rethrown.
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (WinFormsControl == null)
            {
                WinFormsControl = new HusqvarnaConnectionUC();
                WinFormsControl.Dock = DockStyle.Fill;

                // Popup size is the control's size plus the configured margins, e.g. a 400x300
                // control with right margin 10 and bottom margin 20 gives a 410x320 popup.
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            //rückreferenz für Aufruf PostEditor()
            WinFormsControl.OwnerEdit = (sender as PopupContainerEdit);

            // The cast throws if the edit holds a value of another type; a null value passes
            // through unchanged.
            WinFormsControl.EditValue = (HusqvarnaConnectionConfig)((BaseEdit)sender).EditValue;

            // Explicitly allows the popup to open.
            e.Cancel = false;
        }

        #region IDisposable

        public override void Dispose()
        {
            // The control exists only if a popup was ever requested, hence the null check.
            if(WinFormsControl != null) 
            { 
                WinFormsControl.Dispose();
                // Clearing the field lets a later popup request build a fresh control.
                WinFormsControl = null;
            }
            base.Dispose();
        }

        #endregion
    }
}
