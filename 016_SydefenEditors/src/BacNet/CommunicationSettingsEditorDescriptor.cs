/*
 * Lets a user edit a BacNetCommunicationSettings value in a drop-down popup that hosts a
 * CommunicationSettingsUC control. Initialize builds the popup editor and hooks its events.
 * Opening the popup (ne_QueryPopUp) copies the cell's value into the control. Closing it
 * (ne_QueryResultValue) reads the control's value back into the editor and posts it to the
 * container. The control is created on the first popup, reused after that, and released in
 * Dispose.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetCommon;
using Sydefen.Definitions.Serializables.BacNet;
using Sydefen.Definitions.WPF.Editors;
using Sydefen.Editors.BacNetCommon;
using Sydefen.Utils.Settings;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.BacNet
{
    public class CommunicationSettingsEditorDescriptor : EditorDescriptor
    {
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // With ImmediateChange set, each handler below posts the new value to the container at
            // once instead of waiting for the cell to lose focus.
            ImmediateChange = true;

            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;

            popupControl = new PopupContainerControl();

            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            this.Editor = ne;
        }

        /// <summary>
        /// Pushes data straight into the owning editor and posts it. popupControl.OwnerEdit must
        /// already be bound, and failures are only logged as warnings.
        /// </summary>
        private void valueEditorControl_OnDataChanged(BacNetCommunicationSettings data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;

                if (EditorContainer != null && ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Warning(e.ToString());
            }
        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // WinFormsControl was filled in by ne_QueryPopUp, so this is the value the user left
            // in the control.
            object data = WinFormsControl.EditValue;

            e.Value = data;
            ((BaseEdit)sender).EditValue = data;
            ((BaseEdit)sender).IsModified = true;
            
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Warning(exp.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The control and the popup size are set up only once. The size is the control's own
            // size plus the configured right and bottom margins.
            if (WinFormsControl == null)
            {
                WinFormsControl = new CommunicationSettingsUC();
                WinFormsControl.Dock = DockStyle.Fill;

                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();

                popupControl.Controls.Add(WinFormsControl);
            }

            // The owner and the value are rebound on every popup, because one repository item can
            // serve the editors of many cells.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // A value of any other type makes this cast throw.
            WinFormsControl.EditValue = (BacNetCommunicationSettings)((BaseEdit)sender).EditValue;

            e.Cancel = false;
        }


        public override void Dispose()
        {
            // The control is disposed and cleared here, so a later popup would build a new one.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// Hosts WinFormsControl and is attached to ne as its drop-down.
        /// </summary>
        PopupContainerControl popupControl;
        RepositoryItemPopupContainerEdit ne;
        CommunicationSettingsUC WinFormsControl;

    }
}
