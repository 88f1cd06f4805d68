/*
 * Builds and owns the popup for the switch-text editor, with one NestedListSwitchTextEditPopup
 * docked into a PopupContainerControl for each repository item. When the popup opens, the owner
 * edit's value is loaded into it. The popup's OK or Cancel button reaches
 * _internalControl_ButtonClicked, which closes or cancels the owner's popup, and QueryResultValue
 * then supplies the edited settings as the new value. RegisterCustomEdit, also run from the static
 * constructor, adds the editor to the DevExpress editor registry under CustomPopupEditName.
 */
using Sydefen.Definitions.NestedList;
using System;
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Drawing;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.NestedList.SwitchTextEditor
{
    [UserRepositoryItem("RegisterCustomEdit")]
    public partial class NestedListSwitchTextRepositoryItem : RepositoryItemPopupContainerEdit
    {
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl = new DevExpress.XtraEditors.PopupContainerControl();
        /// <summary>
        /// Must match the name returned by the editor's EditorTypeName, since both refer to the
        /// same registry entry.
        /// </summary>
        public const string CustomPopupEditName = "NestedListSwitchTextRepositoryItem";
        private NestedListSwitchTextEditPopup _internalControl;

        public NestedListSwitchTextRepositoryItem() : base()
        {
            // The settings can only be edited through the popup; the text box cannot be typed
            // into.
            this.TextEditStyle = TextEditStyles.DisableTextEditor;
            this._internalControl = new NestedListSwitchTextEditPopup();
            this._internalControl.Dock = DockStyle.Fill;
            this._internalControl.ButtonClicked += new NestedListSwitchTextEditPopup.EventDelegate(_internalControl_ButtonClicked);
            this.QueryResultValue += new QueryResultValueEventHandler(NestedListControlRepositoryItem_QueryResultValue);
            // The container's size is the popup control's designed size plus the margins read from
            // the editor config settings; resizing is turned off below.
            this.popupContainerControl.Width = this._internalControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
            this.popupContainerControl.Height = this._internalControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
            this.popupContainerControl.Controls.Add(this._internalControl);
            this.PopupControl = this.popupContainerControl;
            this.PopupControl.PopupContainerProperties.PopupSizeable = false;

            //This disables the outside click being query close up 
            this.PopupControl.PopupContainerProperties.CloseOnOuterMouseClick = false;

            //This disable the drop down arrow being close up
            this.PopupControl.PopupContainerProperties.CloseOnLostFocus = false;


            this.PopupControl.PopupContainerProperties.QueryCloseUp += PopupContainerProperties_QueryCloseUp;
            // Outer clicks, lost focus and the close button are all disabled, so closing is left
            // to the popup's own OK and Cancel buttons.
            this.PopupControl.PopupContainerProperties.ShowPopupCloseButton = false;
            this.Popup += Editor_Popup;

            this.QueryCloseUp += NestedListSwitchTextRepositoryItem_QueryCloseUp;
        }

        private void PopupContainerProperties_QueryCloseUp(object sender, CancelEventArgs e)
        {
        }



        private void NestedListSwitchTextRepositoryItem_QueryCloseUp(object sender, CancelEventArgs e)
        {
        }



        static NestedListSwitchTextRepositoryItem()
        {
            RegisterCustomEdit();
        }
        
        public static void RegisterCustomEdit()
        {
            // Links the name, the editor class, the repository item class, the view info and a
            // button-edit painter, so DevExpress can create this editor by name.
            EditorRegistrationInfo.Default.Editors.Add(
                new EditorClassInfo(CustomPopupEditName, typeof(NestedListSwitchTextEditor), typeof(NestedListSwitchTextRepositoryItem),
                typeof(PopupContainerEditViewInfo), new ButtonEditPainter(), true)
            );
        }

        private void _internalControl_ButtonClicked(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs cuea)
        {
            if (cuea.AcceptValue)
            {
                cuea.Value = this._internalControl.EditValue;
                // OwnerEdit is the edit currently showing this container; when it is null there is
                // no open popup to close. ClosePopup keeps the result that QueryResultValue
                // supplies, while CancelPopup in the else branch discards the edits.
                if (this.popupContainerControl.OwnerEdit != null)
                    this.popupContainerControl.OwnerEdit.ClosePopup();
            }
            else
            {
                if (this.popupContainerControl.OwnerEdit != null)
                    this.popupContainerControl.OwnerEdit.CancelPopup();
            }
        }

        private void NestedListControlRepositoryItem_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // EditValue returns a clone, so the owner edit receives its own settings object.
            e.Value = this._internalControl.EditValue;
        }

        void Editor_Popup(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.PopupContainerEdit ownerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
            if (ownerEdit != null)
            {
                // A null value leaves the popup showing whatever it held from its last opening. A
                // non-null value must be a NestedListSwitchTextSettings, or the cast throws.
                if (ownerEdit.EditValue != null)
                {
                    _internalControl.EditValue = (NestedListSwitchTextSettings)ownerEdit.EditValue;
                }
            }
        }

    }
}
