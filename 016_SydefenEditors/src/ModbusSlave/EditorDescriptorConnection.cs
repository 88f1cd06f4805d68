/*
 * Provides a property-grid editor for a Connection value, shown as a ConnectionUserControl inside
 * a drop-down popup. Initialize builds the popup repository item with an empty container. The
 * first popup request creates the control, and every later popup reuses it. On opening, the cell
 * value is copied into the control. On closing, the control's value is copied back and, with
 * ImmediateChange set, posted to the container at once.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Modbus;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.ModbusSlave
{
    public class EditorDescriptorConnection : Sydefen.Definitions.EditorDescriptor
    {
        DevExpress.XtraEditors.PopupContainerControl popupControl;
        RepositoryItemPopupContainerEdit ne;
        /// <summary>
        /// Stays null until the first popup. It is then shared by every later popup until Dispose
        /// clears it.
        /// </summary>
        ConnectionUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // Makes the handlers below post each change to the container immediately.
            ImmediateChange = true;

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);

            popupControl = new PopupContainerControl();

            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl; 

            this.Editor = ne;
        }

        /// <summary>
        /// Pushes a Connection into the edit that owns the popup, marks it modified and posts it.
        /// Failures are traced as warnings, not thrown.
        /// </summary>
        private void valueEditorControl_OnDataChanged(Connection data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;

                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception exc)
            {
                SimpleTrace.Warning(exc.ToString());
            }

        }

        void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // Runs when the popup closes. The control's value becomes the result and is written to
            // the edit before posting.
            object value = WinFormsControl.EditValue;
            e.Value = value;
            (sender as PopupContainerEdit).EditValue = value;
            (sender as PopupContainerEdit).IsModified = true;
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception exc)
            {
                SimpleTrace.Warning(exc.ToString());
            }
        }


        void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUserControl();
                WinFormsControl.Dock = DockStyle.Fill;

                // The popup is sized once, from the control plus the configured margins. For
                // example, a 300x200 control with margins of 10 and 8 gives a 310x208 popup.
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();

                popupControl.Controls.Add(WinFormsControl);
            }

            // Rebound on every opening because one control may serve different edits.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            WinFormsControl.EditValue = (Connection)(sender as PopupContainerEdit).EditValue;

            e.Cancel = false;

        }

        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }

    }
}
