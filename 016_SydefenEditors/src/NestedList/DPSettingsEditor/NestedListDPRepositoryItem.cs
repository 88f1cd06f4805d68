/*
 * Edits a NestedListDPSettings value through a DevExpress popup-container editor whose popup hosts
 * a single NestedListDPEditPopup control. When the popup opens, Editor_Popup loads the owner
 * editor's value into the inner control. The inner control's ButtonClicked event then closes the
 * popup, accepting the value, or cancels it. On close, QueryResultValue reads the inner control's
 * EditValue back as the editor's result. The inner control and popup container belong to this
 * repository item, so every editor built from it uses the same instances.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.NestedList.DPSettingsEditor
{
    /// <summary>
    /// The attribute names RegisterCustomEdit, the static method that adds this editor to the
    /// DevExpress editor registry.
    /// </summary>
    [UserRepositoryItem("RegisterCustomEdit")]
    public class NestedListDPRepositoryItem : RepositoryItemPopupContainerEdit 
    {
        #region Register

        /// <summary>
        /// Key under which the editor is registered; it pairs NestedListDPEditor with this
        /// repository item.
        /// </summary>
        public const string CustomPopupEditName = "NestedListDPRepositoryItem";
        static NestedListDPRepositoryItem()
        {
            // A static constructor runs once, before the type's first use, so registration happens
            // even if nothing else calls RegisterCustomEdit.
            RegisterCustomEdit();
        }

        #endregion
        
        #region Fields

        private NestedListDPEditPopup _internalControl;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl = new PopupContainerControl();

        #endregion

        public NestedListDPRepositoryItem()
        {
            // The text area is hidden, so the value can be changed only through the popup.
            TextEditStyle = TextEditStyles.HideTextEditor;
            _internalControl = new NestedListDPEditPopup();
            _internalControl.Dock = DockStyle.Fill;
            _internalControl.ButtonClicked += new NestedListDPEditPopup.EventDelegate(_internalControl_ButtonClicked);
            this.QueryResultValue += new QueryResultValueEventHandler(NestedListControlRepositoryItem_QueryResultValue);

            #region Set up the popup editor

            // The popup is the inner control plus configured margins, e.g. a 300-pixel control
            // with a 10-pixel right margin gives a 310-pixel-wide popup.
            popupContainerControl.Width = _internalControl.Width
                + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();

            popupContainerControl.Height = _internalControl.Height
                + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
            
            popupContainerControl.Controls.Add(_internalControl);
            this.PopupControl = popupContainerControl;

            // With resizing, outside-click, focus-loss and close-button closing all turned off,
            // only the inner control's buttons can end the popup.
            this.PopupControl.PopupContainerProperties.PopupSizeable = false;
            this.PopupControl.PopupContainerProperties.CloseOnOuterMouseClick = false;
            this.PopupControl.PopupContainerProperties.CloseOnLostFocus = false;
            this.PopupControl.PopupContainerProperties.ShowPopupCloseButton = false;

            #endregion

            base.Popup += new EventHandler(Editor_Popup);
        }
        #region Registration

        public static void RegisterCustomEdit()
        {                                
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomPopupEditName,
                typeof(NestedListDPEditor), typeof(NestedListDPRepositoryItem), typeof(PopupContainerEditViewInfo),
                new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true));
        }

        #endregion

        #region Eventhandler

        private void _internalControl_ButtonClicked(object sender, CloseUpEventArgs cuea)
        {
            // ClosePopup keeps the new value; CancelPopup keeps the editor's previous value.
            // OwnerEdit is null when no editor is showing the popup, so nothing is closed then.
            if (cuea.AcceptValue)
            {
                cuea.Value = _internalControl.EditValue;

                if (popupContainerControl.OwnerEdit != null)
                    popupContainerControl.OwnerEdit.ClosePopup();
            }
            else
            {
                if (popupContainerControl.OwnerEdit != null)
                    popupContainerControl.OwnerEdit.CancelPopup();
            }
        }



        private void NestedListControlRepositoryItem_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // Whatever the inner control holds at close time becomes the editor's result.
            e.Value = _internalControl.EditValue;
        }

        private void Editor_Popup(object sender, EventArgs e)
        {
            // If the sender is not a PopupContainerEdit, the inner control keeps whatever it last
            // held.
            PopupContainerEdit edit = sender as PopupContainerEdit;

            // With a null EditValue, the inner control gets empty settings, so no earlier value carries over.
            if (edit != null)
                _internalControl.EditValue = (NestedListDPSettings) edit.EditValue ?? new NestedListDPSettings();
        }


        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
