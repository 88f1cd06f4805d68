/*
 * Provides a popup editor for a DisableConfiguration value, hosted in a DisableConfigurationUC
 * control. Initialize creates the repository editor, wires its QueryPopUp and QueryResultValue
 * events and attaches an empty popup container. Each open points the shared control at the calling
 * editor and loads that editor's value. Each result writes the control's value back and may post
 * it to the container. Both the control and the popup size are set up lazily on the first open.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.OCPP;
using Sydefen.Utils.Settings;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.OCPP
{
    public class DisableConfigurationEditorDescriptor : EditorDescriptor
    {
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        private DisableConfigurationUC WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // While true, the result and data-changed handlers post each new value to
            // EditorContainer immediately.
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
        /// Writes data to the popup's owning editor and flags it modified. Any exception from the
        /// assignment or the post is caught and traced as a warning.
        /// </summary>
        private void valueEditorControl_OnDataChanged(DisableConfiguration data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // Whatever the control holds is returned, so an unchanged control still marks the
            // sender as modified.
            object newValue = WinFormsControl.EditValue;
            e.Value = newValue;
            ((BaseEdit)sender).EditValue = newValue;
            ((BaseEdit)sender).IsModified = true;
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Sizing happens here, with the margins read from the settings singleton each time a
            // control is built. A 300-pixel-wide control plus a 12-pixel right margin yields a
            // 312-pixel popup.
            if (WinFormsControl == null)
            {
                WinFormsControl = new DisableConfigurationUC();
                WinFormsControl.Dock = DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            WinFormsControl.OwnerEdit = (sender as BaseEdit) as PopupContainerEdit;
            // A value of any type other than DisableConfiguration makes this cast throw, while
            // null loads as null.
            WinFormsControl.EditValue = (DisableConfiguration)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                // The control is released before base.Dispose runs.
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
