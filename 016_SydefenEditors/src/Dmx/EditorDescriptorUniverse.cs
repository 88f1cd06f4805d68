/*
 * Edits a 16-bit unsigned value through a DevExpress popup container edit that hosts a
 * UniverseUserControl. Initialize builds the repository item, wires its popup-open and popup-close
 * events and hands it to the base as Editor. The hosted control is created on the first popup and
 * then reused. Each open loads the edit's current value into it, and each close copies the
 * control's value back and posts it to EditorContainer when ImmediateChange is set.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Editors.DMX;
using Sydefen.Utils.Settings;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.DMX
{
    public class EditorDescriptorUniverse : Definitions.EditorDescriptor
    {
        PopupContainerControl popupControl;
        RepositoryItemPopupContainerEdit ne;
        UniverseUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // With this set, every committed value is posted to EditorContainer at once rather
            // than left pending in the edit.
            ImmediateChange = true;

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;

            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            Editor = ne;
        }

        /// <summary>
        /// Writes a value into the owning edit, marks it modified and posts it; any exception is
        /// only logged as a warning, so the UI keeps running.
        /// </summary>
        private void valueEditorControl_OnDataChanged(ushort data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null)
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Raised when the popup closes: the control's value becomes the result and is also set on
        /// the edit, which is flagged modified before posting.
        /// </summary>
        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            var val = WinFormsControl.EditValue;
            e.Value = val;
            (sender as BaseEdit).EditValue = val;
            (sender as BaseEdit).IsModified = true;

            try
            {
                if (EditorContainer != null)
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The control is built once, so later popups keep the same instance and popup size.
            if (WinFormsControl == null)
            {
                WinFormsControl = new UniverseUserControl();
                WinFormsControl.Dock = DockStyle.Fill;
                
                // Popup size is the control's size plus the configured margins; a 300x200 control
                // with margins 10 and 20 gives a 310x220 popup.
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            // The owner is reassigned on every open because the one repository item can drive more
            // than one edit.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // Convert.ToUInt16 turns null into 0 and throws for values outside 0..65535 or ones
            // that cannot be converted.
            WinFormsControl.EditValue = Convert.ToUInt16(((BaseEdit)sender).EditValue);

            e.Cancel = false;
        }

        /// <summary>
        /// Clearing the field after disposal means a later popup would build a fresh control.
        /// </summary>
        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }

            base.Dispose();
        }
    }
}
