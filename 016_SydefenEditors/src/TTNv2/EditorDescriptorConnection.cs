/*
 * Edits a TTNConnectionConfig value through a popup that hosts a ConnectionUserControl. Initialize
 * builds the repository item and an empty popup container and hooks their events. The user control
 * is created on the first popup request and reused after that. Each popup hands it the owning
 * editor and the current value. When the popup closes, the control's value is copied back, the
 * editor is marked modified and, with ImmediateChange set, posted to the container.
 */
using System;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.TTN;
using Sydefen.Editors.TTN;

namespace Sydefen.Editors.TTNv2
{
    public class EditorDescriptorConnection : EditorDescriptor
    {
        /// <summary>
        /// Shared by every editor created from ne, since it is assigned once as ne.PopupControl.
        /// </summary>
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        /// <summary>
        /// Stays null until the first QueryPopUp; Dispose sets it back to null.
        /// </summary>
        private ConnectionUserControl WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // The handlers below read this flag and call PostEditor right after writing a value.
            ImmediateChange = true;
            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);
            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            // The popup control is attached before Editor is assigned, so every editor built from
            // the item opens the same container.
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        /// <summary>
        /// Pushes data into the editor that owns the popup, marks it modified and posts it; a
        /// failure is logged as a warning rather than thrown.
        /// </summary>
        void valueEditorControl_OnDataChanged(TTNConnectionConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null && ImmediateChange) EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            // The result comes from the user control, not from e. It is written both to e.Value
            // and to the sender, and IsModified is forced so the change counts even if the same
            // object comes back.
            object v = WinFormsControl.EditValue;
            e.Value = v;
            ((BaseEdit)sender).EditValue = v;
            ((BaseEdit)sender).IsModified = true;
            try
            {
                if (EditorContainer != null && ImmediateChange) EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Sizing happens only once: the container is the control's size plus the configured
            // margins, e.g. a 300-wide control with a 12 right margin gives 312.
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUserControl();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + Utils.Settings.EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            // Reassigned on every popup because one control may serve several editors; a sender
            // that is not a PopupContainerEdit yields null.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // A null edit value passes through the cast; any other type throws
            // InvalidCastException.
            WinFormsControl.EditValue = (TTNConnectionConfig)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                // Only the user control is disposed here; nulling it means a later popup would
                // build a new one.
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
