/*
 * Provides a popup editor for a SwitchPageSolutionInfo value. The cell shows the selected page as
 * text, and opening the editor drops down a PageSelectUserControl hosted in a
 * PopupContainerControl. Before each popup, a helper implementing
 * ISwitchPageEditorDescriptorHelper fills the info object. The popup is refused when there is no
 * such helper or no value. When the popup closes, the control's value becomes the edit value, is
 * flagged as modified and is posted to the container at once.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Components;
using Sydefen.Definitions;
using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.Info;

namespace Sydefen.Editors.SwitchPage
{
    public class SwitchPageInfoEditorDescriptor : EditorDescriptor
    {
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit _RepositoryItem = null;
        private PageSelectUserControl valueEditorControl = null;

        protected override void Initialize(Type AType, Object value, Object data)
        {
            base.Initialize(AType, value, data);

            ImmediateChange = true;

            _RepositoryItem = new RepositoryItemPopupContainerEdit();

            _RepositoryItem.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            _RepositoryItem.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);
            _RepositoryItem.QueryDisplayText += _RepositoryItem_QueryDisplayText;

            popupControl = new PopupContainerControl();
            // The popup closes when focus leaves it, but not when the user clicks outside it.
            _RepositoryItem.CloseOnLostFocus = true;
            _RepositoryItem.CloseOnOuterMouseClick = false;
            _RepositoryItem.PopupControl = popupControl;

            _RepositoryItem.ValidateOnEnterKey = true;

            Editor = _RepositoryItem;
        }

        private void _RepositoryItem_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            // Display text is set only for SwitchPageSolutionInfo values; any other value keeps
            // its default text.
            if (e.EditValue != null && e.EditValue is SwitchPageSolutionInfo)
            {
                SwitchPageSolutionInfo sPInfo = e.EditValue as SwitchPageSolutionInfo;
                if (sPInfo != null)
                {
                    if (sPInfo.SelectedPage != null)
                    {
                        // With ProjectName "Main" and PageName "Start" the text is "Main.Start".
                        // With an empty ProjectName it is just "Start", and with no SelectedPage
                        // it is empty.
                        if (!string.IsNullOrEmpty(sPInfo.SelectedPage.ProjectName))
                        {
                            e.DisplayText = sPInfo.SelectedPage.ProjectName + "." + sPInfo.SelectedPage.PageName;
                            return;
                        }
                        else
                        {
                            e.DisplayText = sPInfo.SelectedPage.PageName;
                            return;
                        }
                    }
                    else
                    {
                        e.DisplayText = string.Empty;
                    }
                }
            }
        }

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The user control is created on the first popup and reused afterwards, and the popup
            // takes its size from it once.
            if (valueEditorControl == null)
            {
                valueEditorControl = new PageSelectUserControl();
                valueEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
                popupControl.Size = valueEditorControl.Size;
                popupControl.Controls.Add(valueEditorControl);
            }

            // The popup stays cancelled unless a switch-page helper exists and the edit value is
            // non-null.
            e.Cancel = true;
            if (_EditorHelper != null && _EditorHelper is ISwitchPageEditorDescriptorHelper)
            {
                ISwitchPageEditorDescriptorHelper iSPEDH = _EditorHelper as ISwitchPageEditorDescriptorHelper;

                // This is a direct cast, so the edit value must be a SwitchPageSolutionInfo or
                // null.
                SwitchPageSolutionInfo sPInfo = (SwitchPageSolutionInfo)((BaseEdit)sender).EditValue;
                if (sPInfo != null)
                {
                    // The helper fills the info before the control receives it.
                    iSPEDH.FillSwitchPageSolutionInfo(sPInfo);

                    // OwnerEdit and EditValue are assigned on every opening, because one control
                    // serves whichever edit raised the event.
                    valueEditorControl.OwnerEdit = (BaseEdit)sender as PopupContainerEdit;
                    valueEditorControl.EditValue = sPInfo;
                    e.Cancel = false;
                }
            }
        }

        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // valueEditorControl is non-null here, because the popup only opens after QueryPopUp
            // has created it. The result goes to both the event and the edit and is marked
            // modified before PostEditor pushes it to the container. Posting errors are logged as
            // warnings and not rethrown.
            object pI = valueEditorControl.EditValue;
            e.Value = pI;
            ((BaseEdit)sender).EditValue = pI;
            ((BaseEdit)sender).IsModified = true;

            try
            {
                if (EditorContainer != null && ImmediateChange) EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange) EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }
    }
}
