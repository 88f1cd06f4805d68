/*
 * Edits a WallbeConnectionConfig through a DevExpress popup container edit that hosts a
 * ConnectionUC control. Initialize creates the repository item, subscribes to its popup-open and
 * popup-close events and sets it as the descriptor's Editor. The hosted control is built on the
 * first open, sized from configured margins and reused afterwards. Opening hands it the edit's
 * current config, and closing writes the control's config back and posts it at once while
 * ImmediateChange is true. Dispose releases the hosted control before the base class cleans up.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Utils.Settings;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Wallbe;

namespace Sydefen.Editors.Wallbe
{
    public class ConnectionEditorDescriptor : Definitions.EditorDescriptor
    {
        PopupContainerControl popupControl;
        RepositoryItemPopupContainerEdit ne;
        ConnectionUC WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // Every value taken from the popup is pushed to EditorContainer immediately instead of
            // waiting for the container to commit.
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
        /// Copies a config into the owning edit and posts it; failures from posting are logged as
        /// warnings instead of propagating.
        /// </summary>
        private void valueEditorControl_OnDataChanged(WallbeConnectionConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null)
                    if (ImmediateChange) EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// On popup close, the control's config is returned as the result and also stored on the
        /// edit, and IsModified is set so the change is committed when posted.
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
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Created only once; each later open reuses this control with its first computed size.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUC();
                WinFormsControl.Dock = DockStyle.Fill;

                // Width is control width plus right margin, and height is control height plus
                // bottom margin; a 400x250 control with margins 8 and 12 gives 408x262.
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            // The owner is set on each open since the same repository item may serve several
            // edits.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // This is a direct cast, so an EditValue of any other type throws InvalidCastException
            // here.
            WinFormsControl.EditValue = (WallbeConnectionConfig) ((BaseEdit)sender).EditValue;

            e.Cancel = false;
        }

        /// <summary>
        /// Setting the field to null after disposal lets a later popup rebuild the control.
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
