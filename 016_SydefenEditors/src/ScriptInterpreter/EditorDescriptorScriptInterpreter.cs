/*
 * Edits ScriptInterpreterConfig values through a DevExpress popup-container editor. Initialize
 * builds the repository item and wires its popup and result events. The first popup creates the
 * ScriptInterpreterUserControl, and each popup hands it the owning edit and the current value.
 * When a result is requested, the control's value is copied back to the edit, which is marked
 * modified and posted to the container. The control is reused across popups and disposed with the
 * descriptor.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.Lua;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.ScriptInterpreter
{
    public class EditorDescriptorScriptInterpreter : EditorDescriptor
    {
        private ScriptInterpreterUserControl WinFormsControl;
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With this set, the result handler posts the edit to the container straight away.
            ImmediateChange = true;

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += Ne_QueryPopUp;
            ne.QueryResultValue += Ne_QueryResultValue;
            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(ScriptInterpreterConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void Ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // The result always comes from the shared control and ignores the value already in the
            // event args.
            var editValue = WinFormsControl.EditValue;

            e.Value = editValue;
            (sender as BaseEdit).EditValue = editValue;
            (sender as BaseEdit).IsModified = true;
            // Posting failures are only logged as warnings, so a failed post does not escape the
            // DevExpress event.
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void Ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Built only on the first popup and reused afterwards, so popup size and contents are
            // set once.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ScriptInterpreterUserControl();
                WinFormsControl.Dock = DockStyle.Fill;
                // Popup size is the control's size plus configured margins, for example width 400
                // plus a right margin of 10 gives 410.
                popupControl.Width = WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            WinFormsControl.OwnerEdit = (sender as BaseEdit) as PopupContainerEdit;            
            // A null value passes the cast, but a non-null value of another type throws here.
            WinFormsControl.EditValue = (ScriptInterpreterConfig)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        public override void Dispose()
        {
            // Null when the popup was never opened.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
