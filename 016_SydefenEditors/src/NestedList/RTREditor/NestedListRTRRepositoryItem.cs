using System;

using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.NestedList.RTREditor
{
    /// <summary>
    /// Repository
    /// </summary>
    /// 
    [UserRepositoryItem("RegisterCustomEdit")]
    public class NestedListRTRRepositoryItem : RepositoryItemPopupContainerEdit
    {
        
        #region Properties

        /// <summary>
        /// Registered name for this editor class; the static constructor adds it under this name.
        /// </summary>
        public const string CustomPopupEditName = "NestedListRTRRepositoryItem";
        
        private PopupContainerControl popupContainerControl = new PopupContainerControl();
        private NestedListRTREditPopup _internalControl;
        private System.ComponentModel.IContainer components;
    
        #endregion

        #region Init

        #region static

        /// <summary>
        /// Registers the editor once, when the type is first used, so the designer can create it by
        /// name.
        /// </summary>
        static NestedListRTRRepositoryItem() 
        {
            RegisterCustomEdit();
        }

        public static void RegisterCustomEdit()
        {
            // Maps the name to the editor, this repository item, the view info and a button
            // painter.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomPopupEditName,
                typeof(NestedListRTREditor), typeof(NestedListRTRRepositoryItem),
                typeof(PopupContainerEditViewInfo), new ButtonEditPainter(), true));
        }

        #endregion

        public NestedListRTRRepositoryItem()
        {
            // Only the drop-down button shows; the value is edited solely through the popup.
            this.TextEditStyle = TextEditStyles.HideTextEditor;
            _internalControl = new NestedListRTREditPopup();
            _internalControl.Dock = DockStyle.Fill;
            _internalControl.ButtonClicked += new NestedListRTREditPopup.EventDelegate(_internalControl_ButtonClicked);
            this.QueryResultValue += new QueryResultValueEventHandler(NestedListControlRepositoryItem_QueryResultValue);
            // The popup container is sized to the inner control plus margins from the editor
            // settings, so the control fits without clipping.
            popupContainerControl.Width = _internalControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
            popupContainerControl.Height = _internalControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin(); ;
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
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

        private void NestedListControlRepositoryItem_QueryResultValue(object sender, QueryResultValueEventArgs e)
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
                _internalControl.EditValue = (NestedListRTRSettings)editor.EditValue;
            }
        }
        #endregion
    }
}
