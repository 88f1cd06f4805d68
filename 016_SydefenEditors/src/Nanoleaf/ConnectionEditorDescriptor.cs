/*
 * Lets a ConnectionConfig value be edited in a DevExpress popup that hosts a ConnectionUC.
 * Initialize builds the popup repository item and hooks QueryPopUp and QueryResultValue. On the
 * first popup the ConnectionUC is created and kept for later openings, and each opening loads it
 * with the cell's current value. When the popup closes with a result, QueryResultValue copies the
 * control's config into the editor, marks it modified and posts it to the container at once.
 * Dispose releases the kept control.
 */
using System;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Nanoleaf;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.Nanoleaf
{
    public class ConnectionEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        PopupContainerControl popupControl;
        RepositoryItemPopupContainerEdit ne;

        ConnectionUC WinFormsControl;
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // With ImmediateChange set, the handlers below call PostEditor as soon as a value
            // comes back from the popup.
            ImmediateChange = true;
            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);
            popupControl = new PopupContainerControl();
            // The popup closes when focus leaves or the user clicks outside it, as well as through
            // the control's own buttons.
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            this.Editor = ne;
        }


        void valueEditorControl_OnDataChanged(ConnectionConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                ((BaseEdit)popupControl.OwnerEdit).IsModified = true;
                if (EditorContainer != null && ImmediateChange == true)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The control returns its working Config instance. The next opening replaces it with a
            // clone, so the value stored here is not changed by later popup edits.
            object value = WinFormsControl.EditValue;
            e.Value = value;
            ((BaseEdit)sender).EditValue = value;
            ((BaseEdit)sender).IsModified = true;
            // A failed post is only logged as a warning; the value set above stays in the editor.
            try
            {
                if (EditorContainer != null && ImmediateChange == true)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The control is built once and reused. The popup is sized from the control's design
            // size plus the configured right and bottom margins.
            if (WinFormsControl == null)
            { 
                WinFormsControl = new ConnectionUC();
                WinFormsControl.Dock = DockStyle.Fill;

                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            // OwnerEdit is refreshed on every opening so that OK and Cancel in the control close
            // the editor that opened the popup.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // A null value passes the cast, and the control substitutes a new ConnectionConfig for
            // it. A value of any other type throws here.
            WinFormsControl.EditValue = (ConnectionConfig)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        public override void Dispose()
        {
            // The control is set to null so that a later popup on this descriptor would build a
            // new one.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
