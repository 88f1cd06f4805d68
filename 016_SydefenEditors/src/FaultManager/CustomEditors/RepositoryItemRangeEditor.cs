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
    public class RepositoryItemRangeEditor : RepositoryItemPopupContainerEdit
    {
        /// <summary>
        /// Runs once per type, before the first item is created, so the name is known to the editor
        /// registry before any grid asks for it.
        /// </summary>
        static RepositoryItemRangeEditor()
        {
            RegisterCustomEdit();
        }

        // This static method registers the custom editor
        public static void RegisterCustomEdit()
        {
            // Ties the name to the grid editor class, this item class, the stock popup view info
            // and a button painter, so the designer and grid can create the pair by name.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomPopupEditName,
                typeof(RangeEditor),
                typeof(RepositoryItemRangeEditor),
                typeof(PopupContainerEditViewInfo),
                new ButtonEditPainter(), true));
        }



        // This is the custom popup editor
        private RangeEditPopup _internalControl;

        // The service windows form containine the custom popup editor
        private PopupContainerControl popupContainerControl = new PopupContainerControl();

        // constant
        public const string CustomPopupEditName = "RepositoryItemRangeEditor";




        /// <summary>
        /// overwriting the type name, so that the editor can identify the control
        /// registered by the RegisterCustomEdit method
        /// </summary>
        public override string EditorTypeName
        {
            get
            {
                // Must equal the name passed to EditorClassInfo, or the framework cannot pair this
                // item with RangeEditor.
                return CustomPopupEditName;
            }
        }



        public RepositoryItemRangeEditor() : base()
        {
            this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;

            _internalControl = new RangeEditPopup();
            _internalControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // Removing before adding keeps a single subscription even if this code runs again on
            // the same control.
            _internalControl.ButtonClicked -= _internalControl_ButtonClicked;
            _internalControl.ButtonClicked += _internalControl_ButtonClicked;
            QueryResultValue -= RepositoryItemRangeEditor_QueryResultValue;
            QueryResultValue += RepositoryItemRangeEditor_QueryResultValue;
            // The container takes the panel's size once, here; with sizing turned off below, later
            // changes to the panel size do not reach the popup.
            popupContainerControl.Size = _internalControl.Size;
            popupContainerControl.Controls.Add(_internalControl);
            this.PopupControl = popupContainerControl;
            PopupControl.PopupContainerProperties.PopupSizeable = false;
            // With outer clicks, focus loss and the close button all disabled, the popup closes
            // only through the panel's own buttons.
            PopupControl.PopupContainerProperties.CloseOnOuterMouseClick = false;
            PopupControl.PopupContainerProperties.CloseOnLostFocus = false;
            PopupControl.PopupContainerProperties.ShowPopupCloseButton = false;
            Popup -= Editor_Popup;
            Popup += Editor_Popup;
        }

        private void RepositoryItemRangeEditor_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The committed value is whatever the panel holds when the popup closes, not the text
            // in the cell.
            e.Value = _internalControl.EditValue;
        }


        private void _internalControl_ButtonClicked(object sender, CloseUpEventArgs cuea)
        {
            if (cuea.AcceptValue)
            {
                cuea.Value = _internalControl.EditValue;
                // OwnerEdit is null until the popup has been opened by a cell editor, so there is
                // nothing to close before that.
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
                if (ositionpicker.EditValue != null) _internalControl.EditValue = (FaultManagerMessageRangeEditorContainerDefinition)ositionpicker.EditValue;
            }
        }

        public void MyDispose()
        {
            // You need to make sure that every resource used is freed here in a Dispose method
            // This because the current item is the template and keeps its instance resource, so only
            // freeing it in the Dispose event of the editor won't guarantee garbage collection.
            try
            {
                // Handlers are detached before the controls are disposed so no event reaches a
                // disposed panel.
                _internalControl.ButtonClicked -= _internalControl_ButtonClicked;
                QueryResultValue -= RepositoryItemRangeEditor_QueryResultValue;
                Popup -= Editor_Popup;
                popupContainerControl.Controls.Remove(_internalControl);
                _internalControl.Dispose();
                _internalControl = null;
                popupContainerControl.Dispose();
                popupContainerControl = null;
            }
            catch (Exception ex) 
            { 
                // Errors during teardown are only traced, so the base Dispose below still runs.
                SimpleTrace.DebugError(ex.ToString()); 
            };
            Dispose();
        }
    }
}
