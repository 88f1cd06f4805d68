/*
 * Provides a DevExpress popup-container repository item whose popup hosts an OcppExtendedEditPopup
 * control for editing OcppExtendedSettings values. The static constructor adds the item to the
 * editor registry, and each instance builds a popup that cannot be resized, sized from the control
 * plus configured margins. When the popup opens, the owner editor's value is copied into the
 * control. The control's ButtonClicked event then closes or cancels the popup, and
 * QueryResultValue returns the control's EditValue as the editor's new value.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils.Settings;
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace Sydefen.Editors.OCPP.ExtendedControlEditor
{
    [UserRepositoryItem("RegisterCustomEdit")]
    public class OcppExtendedRepositoryItem : DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit
    {
        public const string CustomPopupEditName = "NestedListControlRepositoryItem";
        private OcppExtendedEditPopup _internalControl;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Runs once per type before first use, so the registration exists before any instance is
        /// created.
        /// </summary>
        static OcppExtendedRepositoryItem()
        {
            RegisterCustomEdit();
        }

        private PopupContainerControl popupContainerControl = new PopupContainerControl();

        public OcppExtendedRepositoryItem()
        {
            // With the text box hidden, the editor shows only its button, so values are entered
            // through the popup.
            TextEditStyle = TextEditStyles.HideTextEditor;
            _internalControl = new OcppExtendedEditPopup();
            _internalControl.Dock = DockStyle.Fill;

            _internalControl.ButtonClicked += _internalControl_ButtonClicked;
            base.QueryResultValue += NestedListControlRepositoryItem_QueryResultValue;
            // The size comes from the control's size at construction plus the configured margins,
            // so later size changes of the control do not resize the container.
            popupContainerControl.Width = _internalControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
            popupContainerControl.Height = _internalControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
            popupContainerControl.Controls.Add(_internalControl);
            this.PopupControl = popupContainerControl;
            PopupControl.PopupContainerProperties.PopupSizeable = false;
            // Outer clicks, focus loss and the close button are all turned off, leaving the
            // control's ButtonClicked event as the way the popup is closed here.
            PopupControl.PopupContainerProperties.CloseOnOuterMouseClick = false;
            PopupControl.PopupContainerProperties.CloseOnLostFocus = false;
            PopupControl.PopupContainerProperties.ShowPopupCloseButton = false;
            this.Popup += Editor_Popup;
        }


        public static void RegisterCustomEdit()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomPopupEditName, typeof(OcppExtendedEditor), typeof(OcppExtendedRepositoryItem), typeof(DevExpress.XtraEditors.ViewInfo.PopupContainerEditViewInfo), new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true));
        }

        private void _internalControl_ButtonClicked(object sender, CloseUpEventArgs cuea)
        {
            // ClosePopup commits the result, which QueryResultValue then supplies, while
            // CancelPopup discards any edits. OwnerEdit is null when the container is not attached
            // to an editor.
            if (cuea.AcceptValue)
            {

                cuea.Value = _internalControl.EditValue;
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
            e.Value = _internalControl.EditValue;
        }

        private void Editor_Popup(object sender, EventArgs e)
        {

            PopupContainerEdit editor = (sender as PopupContainerEdit);
            if (editor != null)
            {
                // A null value leaves the control showing whatever it held from the previous
                // popup. A value of another type makes the cast throw InvalidCastException.
                if (editor.EditValue != null)
                {
                    _internalControl.EditValue = (OcppExtendedSettings)editor.EditValue;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
