/*
 * Edits a ConnectionConfig value through a drop-down popup that hosts a ConnectionUserControl.
 * Initialize builds the repository item and an empty popup container. The first popup query
 * creates the user control, sizes the container around it and adds it. Every popup query then
 * loads the owning edit's current value into that control. When the popup closes, the control's
 * value is written back to the edit and, if immediate change is on, posted to the editor
 * container.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.FrogBlue;
using Sydefen.Editor.WpfControls;
using Sydefen.Utils.Settings;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Sydefen.Editors.FrogBlue
{
    public class EditorDescriptorConnection : EditorDescriptor
    {
        private PopupContainerControl popupControl = null;
        private RepositoryItemPopupContainerEdit ne = null;
        private ConnectionUserControl WinFormsControl = null;

        /// <summary>
        /// Sets ImmediateChange to true, so both close paths below post the value at once. The
        /// repository item keeps these handlers and the one popup container for as long as the
        /// descriptor lives.
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            this.ne = new RepositoryItemPopupContainerEdit();
            this.ne.QueryPopUp += new CancelEventHandler(this.ne_QueryPopUp);
            this.ne.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.ne_QueryResultValue);
            popupControl = new PopupContainerControl();

            // The popup closes when focus leaves it or the user clicks outside it, and both cases
            // still go through QueryResultValue.
            this.ne.CloseOnLostFocus = true;
            this.ne.CloseOnOuterMouseClick = true;

            this.ne.PopupControl = this.popupControl;
            this.Editor = ne;        
        }

        /// <summary>
        /// Writes the given data into the edit that owns the popup and flags it as modified. It
        /// posts only when a container exists and immediate change is on. Any exception is traced
        /// as a warning and not rethrown.
        /// </summary>
        private void valueEditorControl_OnDataChanged(ConnectionConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;

                if (EditorContainer != null)
                {
                    if (ImmediateChange == true)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }

        }

        /// <summary>
        /// The value returned to the grid is the user control's current EditValue. It is also set
        /// on the sending edit and flagged as modified, so a following PostEditor commits it.
        /// </summary>
        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            object param = WinFormsControl.EditValue;
            e.Value = param;
            (sender as DevExpress.XtraEditors.PopupContainerEdit).EditValue = param;
            (sender as DevExpress.XtraEditors.PopupContainerEdit).IsModified = true;
            
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange == true)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The user control is built once and reused on later popups. Only the first popup sets
            // the container size, which is the control's width and height plus the configured
            // right and bottom margins.
            if (this.WinFormsControl == null)
            {
                this.WinFormsControl = new ConnectionUserControl();
                this.WinFormsControl.Dock = DockStyle.Fill;
                popupControl.Width = this.WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = this.WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(this.WinFormsControl);
            }
            WinFormsControl.OwnerEdit = (sender as DevExpress.XtraEditors.PopupContainerEdit) as PopupContainerEdit;
            // The direct cast accepts null but throws if the edit holds a value of another type.
            WinFormsControl.EditValue = (ConnectionConfig)((sender as DevExpress.XtraEditors.PopupContainerEdit).EditValue);

            // Cancel is always cleared, so the popup is never blocked.
            e.Cancel = false;
        }
        public override void Dispose()
        {
            // Disposes the lazily created control only if a popup was ever opened, then clears it
            // before the base cleanup.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                this.WinFormsControl = null;
            }
            base.Dispose();
        }  
    }
}
