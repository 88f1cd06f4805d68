using System;
using System.Collections.Generic;
using System.Drawing;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Drawing;
using Sydefen.Editors.FaultManager.PopupEditors;
using Sydefen.Definitions.FaultManager;
using Sydefen.Definitions;

namespace Sydefen.Editors.FaultManager.CustomEditors
{
    /// <summary>
    /// Custom popup editor repository item
    /// </summary>
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemRTFEditor : RepositoryItemPopupContainerEdit
    {
        /// <summary>
        /// Runs once per type, so the registry already knows this name before any grid creates the
        /// editor.
        /// </summary>
        static RepositoryItemRTFEditor()
        {
            RegisterCustomEdit();
        }

        // This static method registers the custom editor
        public static void RegisterCustomEdit()
        {
            // Registers the name with RTFEditor, this item class, the popup view info and a button
            // painter so the pair can be created by name.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomPopupEditName,
                typeof(RTFEditor),
                typeof(RepositoryItemRTFEditor),
                typeof(PopupContainerEditViewInfo),
                new ButtonEditPainter(), true));
        }



        // This is the custom popup editor
        private DetailInfoEditPopup _internalControl;

        // The service windows form containine the custom popup editor
        private PopupContainerControl popupContainerControl = new PopupContainerControl();

        // constant
        public const string CustomPopupEditName = "RepositoryItemRTFEditor";




        /// <summary>
        /// overwriting the type name, so that the editor can identify the control
        /// registered by the RegisterCustomEdit method
        /// </summary>
        public override string EditorTypeName
        {
            get
            {
                // Must match the registered name, or the framework cannot find RTFEditor for this
                // item.
                return CustomPopupEditName;
            }
        }



        public RepositoryItemRTFEditor() : base()
        {
            this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;

            _internalControl = new DetailInfoEditPopup();
            _internalControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // Removing first leaves exactly one subscription.
            _internalControl.ButtonClicked -= _internalControl_ButtonClicked;
            _internalControl.ButtonClicked += _internalControl_ButtonClicked;
            QueryResultValue -= RepositoryItemRangeEditor_QueryResultValue;
            QueryResultValue += RepositoryItemRangeEditor_QueryResultValue;
            // The container is sized from the panel only here; the popup cannot be resized later.
            popupContainerControl.Size = _internalControl.Size;
            popupContainerControl.Controls.Add(_internalControl);
            this.PopupControl = popupContainerControl;
            PopupControl.PopupContainerProperties.PopupSizeable = false;
            // Outer clicks, focus loss and the close button are all disabled, so only the panel's
            // buttons end editing.
            PopupControl.PopupContainerProperties.CloseOnOuterMouseClick = false;
            PopupControl.PopupContainerProperties.CloseOnLostFocus = false;
            PopupControl.PopupContainerProperties.ShowPopupCloseButton = false;
            Popup -= Editor_Popup;
            Popup += Editor_Popup;
        }

        private void RepositoryItemRangeEditor_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The value taken when the popup closes comes from the panel, not from the cell text.
            e.Value = _internalControl.EditValue;
        }


        private void _internalControl_ButtonClicked(object sender, CloseUpEventArgs cuea)
        {
            if (cuea.AcceptValue)
            {
                cuea.Value = _internalControl.EditValue;
                // OwnerEdit stays null until a cell editor opens the popup.
                if (popupContainerControl.OwnerEdit != null) ((PopupContainerEdit)popupContainerControl.OwnerEdit).ClosePopup();
            }
            else
            {
                if (popupContainerControl.OwnerEdit != null) ((PopupContainerEdit)popupContainerControl.OwnerEdit).CancelPopup();
            }
        }

        private void Editor_Popup(object sender, EventArgs e)
        {
            PopupContainerEdit ositionpicker = sender as PopupContainerEdit;
            if (ositionpicker != null)
            {
                // Get the value from the editor, and set the same value to the custom editor
                _internalControl.EditValue = (FaultManagerDetailedInfoContainerDefinition)ositionpicker.EditValue;
            }
        }

        public void MyDispose()
        {
            // You need to make sure that every resource used is freed here in a Dispose method
            // This because the current item is the template and keeps its instance resource, so only
            // freeing it in the Dispose event of the editor won't guarantee garbage collection.
            try
            {
                // The container is disposed before the handler is removed, so the panel is
                // detached from its parent first.
                popupContainerControl.Controls.Remove(_internalControl);
                popupContainerControl.Dispose();
                popupContainerControl = null;
                _internalControl.ButtonClicked -= _internalControl_ButtonClicked;
                _internalControl.Dispose();
                _internalControl = null;
                QueryResultValue -= RepositoryItemRangeEditor_QueryResultValue;
            }
            catch (Exception ex)
            {
                // Teardown errors are only traced, so Dispose below always runs.
                SimpleTrace.DebugError(ex.ToString());
            }
            Dispose();
        }
    }
}
