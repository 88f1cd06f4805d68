/*
 * Shows a drop-down panel for editing a SydefenTextFormatData value inside a grid cell. Initialize
 * builds a popup-container repository item with an empty panel. The first popup creates the
 * TextSettingsEditorUserControl and adds it to that panel, and the same control is reused for
 * every later popup. Each popup loads the cell's current value into the control. Each change the
 * control raises is written to the owning edit and posted to the EditorContainer. The cell shows
 * the value's ToString, and Dispose detaches the handlers and disposes the control.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;

namespace Sydefen.Editors.FontEditor
{
    /// <summary>
    /// Edits SydefenTextFormatData in a drop-down panel and posts each change to the grid right
    /// away.
    /// </summary>
    class SydefenTextSettingsEditorDescriptor : EditorDescriptor
    {


        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit _RepositoryItem;
        private TextSettingsEditorUserControl valueEditorControl = null;

        protected override void Initialize(System.Type AType, System.Object value, object data)
        {
            base.Initialize(AType, value, data);
            // This flag is checked in the change handler, and it is what lets each change be
            // posted to the EditorContainer at once.
            this.ImmediateChange = true;

            _RepositoryItem = new RepositoryItemPopupContainerEdit();
            _RepositoryItem.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            _RepositoryItem.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);
            _RepositoryItem.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(_RepositoryItem_QueryDisplayText);
            // The panel starts empty; its content is only added in ne_QueryPopUp.
            popupControl = new PopupContainerControl();
            _RepositoryItem.CloseOnLostFocus = true;
            // With these two settings the popup closes when focus leaves it, but not on a mouse
            // click outside it.
            _RepositoryItem.CloseOnOuterMouseClick = false;
            _RepositoryItem.ShowPopupCloseButton = false;
            _RepositoryItem.PopupControl = popupControl;
            _RepositoryItem.ValidateOnEnterKey = true;

            this.Editor = _RepositoryItem;
        }

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Because the control is created only once, the change handler is subscribed only
            // once, however many times the popup opens.
            if (valueEditorControl == null)
            {
                valueEditorControl = new TextSettingsEditorUserControl();
                valueEditorControl.Dock = DockStyle.Fill;
                // The panel takes the control's own size, and the control then fills the panel
                // because of the Fill dock.
                popupControl.Size = valueEditorControl.Size;
                popupControl.Controls.Add(valueEditorControl);
                valueEditorControl.OnSydefenTextFormatDataChanged += new TextFormatDataDelegate(valueEditorControl_OnSydefenTextFormatDataChanged);
            }

            // A direct cast: an EditValue that is not SydefenTextFormatData throws here, while
            // null passes through.
            valueEditorControl.EditValue = (SydefenTextFormatData)(sender as BaseEdit).EditValue;                
            // Leaving Cancel false lets the popup open.
            e.Cancel = false;
        }

        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            
        }

        private void _RepositoryItem_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            // Values of any other type, and null, keep the text the editor would show by default.
            if ((e.EditValue != null) && (e.EditValue is SydefenTextFormatData))
            {
                SydefenTextFormatData _Data = e.EditValue as SydefenTextFormatData;
                if (_Data != null)
                {
                    e.DisplayText = _Data.ToString();
                }
            }
        }

        void valueEditorControl_OnSydefenTextFormatDataChanged(SydefenTextFormatData sydefenTextFormatData)
        {
            try
            {
                // OwnerEdit is the edit that opened the popup. Setting its value and marking it
                // modified makes the grid treat the cell as changed before the post.
                popupControl.OwnerEdit.EditValue = sydefenTextFormatData;
                popupControl.OwnerEdit.IsModified = true;
                if ((EditorContainer != null) && (ImmediateChange))
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged as warnings and not passed back to the control that raised the
                // change.
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            if (_RepositoryItem != null)
            {
                // Removal matches the target object and the method, so these new delegates
                // unsubscribe the ones added in Initialize.
                _RepositoryItem.QueryPopUp -= new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
                _RepositoryItem.QueryResultValue -= new QueryResultValueEventHandler(ne_QueryResultValue);
                _RepositoryItem.QueryDisplayText -= new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(_RepositoryItem_QueryDisplayText);

            }
            if (valueEditorControl != null)
            {
                // Unsubscribing before disposing stops a late change event from reaching this
                // descriptor.
                valueEditorControl.OnSydefenTextFormatDataChanged -= new TextFormatDataDelegate(valueEditorControl_OnSydefenTextFormatDataChanged);
                valueEditorControl.Dispose();
                valueEditorControl = null;
            }
            base.Dispose();
        }
    }
}
