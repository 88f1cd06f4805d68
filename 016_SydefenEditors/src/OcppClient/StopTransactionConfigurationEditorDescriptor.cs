/*
 * Edits a StopTransactionConfiguration value through a DevExpress popup container edit. Initialize
 * builds the repository item and its empty popup container. The first popup creates, sizes and
 * adds the user control, and each popup loads the current edit value into it. When the popup
 * returns a result, the control's value is written back to the editor and, because ImmediateChange
 * is set, posted to the container. Dispose releases the control if it was ever created.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using DevExpress.Data;
using DevExpress.Utils;
using Sydefen.Definitions.Data;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors;
using Sydefen.Definitions.OcppClient;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.OcppClient
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class StopTransactionConfigurationEditorDescriptor : EditorDescriptor
    {
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;

        /// <summary>
        /// Created on the first popup and reused afterwards; null until then and again after
        /// Dispose.
        /// </summary>
        private StopTransactionConfigurationUC WinFormsControl;
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With this set, every result from the popup is posted to the editor container at
            // once.
            ImmediateChange = true;

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);
            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            Editor = ne;
        }

        private void valueEditorControl_OnDataChanged(StopTransactionConfiguration data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (System.Exception error)
            {
                SimpleTrace.Warning(error.ToString());
            }
            return;
        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // Reads the value the user edited in the control loaded by ne_QueryPopUp; this relies
            // on the popup having opened so WinFormsControl is not null.
            object data = WinFormsControl.EditValue;
            e.Value = data;
            ((BaseEdit)sender).EditValue = data;
            ((BaseEdit)sender).IsModified = true;
            try
            {
                // A failure while posting is only traced as a warning, so it does not escape the
                // event handler.
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (System.Exception error)
            {
                SimpleTrace.Warning(error.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            if (WinFormsControl == null)
            {
                WinFormsControl = new StopTransactionConfigurationUC();
                WinFormsControl.Dock = DockStyle.Fill;
                // Popup size is the control's size plus the configured margins, e.g. a 300x200
                // control with margins 10 and 20 gives a 310x220 popup.
                popupControl.Width = WinFormsControl.Width + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            // Rebound on every popup; the cast throws if EditValue holds another type, while null
            // passes through.
            WinFormsControl.OwnerEdit = (sender as PopupContainerEdit);
            WinFormsControl.EditValue = (StopTransactionConfiguration)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        public override void Dispose()
        {
            // The check covers a descriptor whose popup never opened, so no control was created.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
