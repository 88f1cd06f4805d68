using System;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Lutron;

namespace Sydefen.Editors.Lutron
{
    /// <summary>
    /// Property-grid editor that edits a ConnectionConfig in a drop-down panel hosting a
    /// ConnectionUserControl, created lazily and reused for each popup.
    /// </summary>
    public class EditorDescriptorConnection : EditorDescriptor
    {
        #region Components
        private DevExpress.XtraEditors.PopupContainerControl popupControl;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;
        private ConnectionUserControl WinFormsControl;
        #endregion

        #region EditorDescriptor Members
        /// <summary>
        /// Descriptors must override this method to init data.
        /// </summary>
        /// <param name="AType">Type of element.</param>
        /// <param name="value">Value of element.</param>
        /// <param name="AData">Additional data of element.</param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData); // Call base class initializer.

            // Immediate change of one property will cause change events for all other properties.
            ImmediateChange = true;
            
            // Popup events are hooked before the editor is handed to the grid, so the first open
            // already goes through ne_QueryPopUp.
            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;

            popupControl = new DevExpress.XtraEditors.PopupContainerControl();
            // Closing on lost focus or an outside click still raises QueryResultValue, so the
            // panel's value is kept rather than thrown away.
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        /// <summary>
        /// Nothing in this class subscribes this handler; if wired, it writes the value through
        /// popupControl.OwnerEdit, which is only set while the panel is attached to an edit.
        /// </summary>
        private void valueEditorControl_OnDataChanged(ConnectionConfig data)
        {
            try
            {
                (popupControl.OwnerEdit as DevExpress.XtraEditors.PopupContainerEdit).EditValue = data;
                (popupControl.OwnerEdit as DevExpress.XtraEditors.PopupContainerEdit).IsModified = true;

                // If we have a container, data is pushed to it at once
                if (EditorContainer != null && ImmediateChange)
                    PostEditor();
            }
            catch (Exception e)
            {
                SimpleTrace.Warning(e.ToString());
            }
        }

        /// <summary>
        /// Raised when the popup closes; the panel's value becomes the edit's value and is
        /// committed at once when a grid container exists.
        /// </summary>
        void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // WinFormsControl is created in ne_QueryPopUp, so this assumes the popup has opened at
            // least once.
            object value = WinFormsControl.EditValue;
            e.Value = value;
            (sender as DevExpress.XtraEditors.PopupContainerEdit).EditValue = value;
            (sender as DevExpress.XtraEditors.PopupContainerEdit).IsModified = true;
            // A failing post is only traced, so closing the popup never throws into the grid.
            try
            {
                // If we have a container, data is pushed to it at once
                if (EditorContainer != null && ImmediateChange)
                    PostEditor();
            }
            catch (Exception ee)
            {
                SimpleTrace.Warning(ee.ToString());
            }
        }

        /// <summary>
        /// This event method is called before the pop up window opened.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The control is built once; later opens only refresh its owner and value.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUserControl();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                // The panel is sized from the control's own size plus configured margins, e.g. a
                // 300 x 200 control with margins 10 and 20 gives a 310 x 220 panel.
                popupControl.Width = WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            WinFormsControl.OwnerEdit = (sender as DevExpress.XtraEditors.PopupContainerEdit);
            // The direct cast throws if the cell holds something other than a ConnectionConfig;
            // null passes through.
            WinFormsControl.EditValue = (ConnectionConfig)(sender as DevExpress.XtraEditors.PopupContainerEdit).EditValue;

            // The popup is always allowed to open.
            e.Cancel = false;
        }

        /// <summary>
        /// The hosted control is disposed here because it outlives each popup.
        /// </summary>
        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
        #endregion

    }
}
