/*
 * Edits a ModeConfig value through a DevExpress popup container editor. Initialize builds the
 * repository item and an empty popup container. The ModeUserControl inside the container is
 * created on the first QueryPopUp and reused for later popups. Opening the popup copies the edit's
 * current value into that control. Closing it through QueryResultValue copies the control's value
 * back, marks the edit modified and, because ImmediateChange is set, posts it to the editor
 * container at once. Dispose releases the user control.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Editors.HCL;
using Sydefen.Definitions.HCL;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.HCL
{
    #region EditorDescriptorMode

     public class EditorDescriptorMode : EditorDescriptor
     {
        PopupContainerControl popupControl;
        DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;

        /// <summary>
        /// Stays null until the first popup opens; Dispose resets it to null, so a later popup
        /// would build a new control.
        /// </summary>
        ModeUserControl WinFormsControl = null; 
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            this.ImmediateChange = true;

            // Both handlers are attached before the item becomes Editor, so opening and closing
            // the popup run through them.
            ne = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);
            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            
            Editor = ne;
        }

        void valueEditorControl_OnDataChanged(ModeConfig data)
        {
            try
            {
                // Writes data into the edit that owns the popup and marks it modified. When
                // ImmediateChange is set and a container exists, it posts the value; any exception
                // is only logged as a warning.
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if ((EditorContainer != null) && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
           }

        void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The value goes to both e.Value and the sending edit, so the edit already holds it
            // when PostEditor is called below.
            object result = WinFormsControl.EditValue;
            e.Value = result;
            ((BaseEdit)sender).EditValue = result;
            ((BaseEdit)sender).IsModified = true;
            try
            {
                if ((EditorContainer != null) && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        void ne_QueryPopUp(object sender, CancelEventArgs e)
        {

            if (WinFormsControl == null)
            {
                WinFormsControl = new ModeUserControl();
                WinFormsControl.Dock = DockStyle.Fill;

                // Size is set only when the control is created: its own width and height plus the
                // right and bottom margins from the editor settings.
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }

            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;

            // The edit value is cast directly, so it has to be null or a ModeConfig.
            WinFormsControl.EditValue = (ModeConfig)((BaseEdit)sender).EditValue;

            e.Cancel = false;
        }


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
     #endregion
}
