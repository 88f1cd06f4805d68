using System;

using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.NestedList
{
    /// <summary>
    /// What the repository items of the camera and RTR popups share: the popup control (TPopup)
    /// sits in a fixed-size container that closes only through its OK or Cancel; it gets the
    /// editor's value when it opens, and the editor takes its value on OK.
    /// </summary>
    public abstract class NestedListPopupRepositoryItem<TPopup, TSettings> : RepositoryItemPopupContainerEdit
        where TPopup : UserControl, INestedListEditPopup<TSettings>, new()
    {

        #region Properties

        private PopupContainerControl popupContainerControl = new PopupContainerControl();
        private TPopup _internalControl;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Init

        protected NestedListPopupRepositoryItem()
        {
            // Only the drop-down button shows; the value is edited solely through the popup.
            this.TextEditStyle = TextEditStyles.HideTextEditor;
            _internalControl = new TPopup();
            _internalControl.Dock = DockStyle.Fill;
            _internalControl.ButtonClicked += new CloseUpEventHandler(_internalControl_ButtonClicked);
            this.QueryResultValue += new QueryResultValueEventHandler(NestedListPopupRepositoryItem_QueryResultValue);
            // The popup container is sized to the inner control plus margins from the editor
            // settings, so the control fits without clipping.
            popupContainerControl.Width = _internalControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
            popupContainerControl.Height = _internalControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
            popupContainerControl.Controls.Add(_internalControl);
            PopupControl = popupContainerControl;
            // Outside clicks, lost focus and the close button are disabled so the popup closes
            // only through OK or Cancel.
            this.PopupControl.PopupContainerProperties.PopupSizeable = false;
            this.PopupControl.PopupContainerProperties.CloseOnOuterMouseClick = false;
            this.PopupControl.PopupContainerProperties.CloseOnLostFocus = false;
            this.PopupControl.PopupContainerProperties.ShowPopupCloseButton = false;
            // Refreshes the inner control from the owning editor each time the popup opens.
            this.Popup += new EventHandler(Editor_Popup);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region EventHandling


        private void _internalControl_ButtonClicked(object sender, CloseUpEventArgs cuea)
        {
            if (cuea.AcceptValue)
            {
                // Puts the edited copy into the event arguments before closing the popup.
                cuea.Value = this._internalControl.EditValue;
                // OwnerEdit is null when the container is not attached to an open editor; nothing
                // is closed then.
                if (popupContainerControl.OwnerEdit != null)
                {
                    popupContainerControl.OwnerEdit.ClosePopup();
                }
            }
            else
            {
                if (popupContainerControl.OwnerEdit != null)
                {
                    popupContainerControl.OwnerEdit.CancelPopup();
                }
            }
        }

        private void NestedListPopupRepositoryItem_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The editor's result value after closing is read from the inner control, so it is
            // always a fresh copy.
            e.Value = _internalControl.EditValue;
        }

        private void Editor_Popup(object sender, EventArgs e)
        {
            PopupContainerEdit editor = sender as PopupContainerEdit;
            // A null editor value leaves the values from the last opening in the fields.
            if ((editor != null) && (editor.EditValue != null) )
            {
                // Throws InvalidCastException if the editor holds a value of another type.
                _internalControl.EditValue = (TSettings)editor.EditValue;
            }
        }
        #endregion
    }
}
