/*
 * Edits an FtConnection value through a drop-down popup: Initialize builds a popup container
 * repository item whose popup hosts a ConnectionUserControl. The control is created on the first
 * popup request and is loaded with the edit's current value each time the popup opens. When the
 * popup asks for its result, the control's value is copied back into the edit. With
 * ImmediateChange set, each committed value is posted to the editor container at once.
 */
#region Usings

using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;
using Sydefen.Utils.Settings;

#endregion

namespace Sydefen.Editors.FTConnect
{
    public class EditorDescriptorConnection : Sydefen.Definitions.EditorDescriptor
    {
        #region Variables

        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;
        private ConnectionUserControl WinFormsControl;

        #endregion

        #region Overrides

        protected override void Initialize( Type AType, object value, object AData )
        {
            base.Initialize( AType, value, AData );
            // Makes the result handlers call PostEditor right away instead of leaving the value
            // pending in the edit.
            ImmediateChange = true;
            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new CancelEventHandler( ne_QueryPopUp );
            ne.QueryResultValue += ne_QueryResultValue;
            popupControl = new PopupContainerControl();
            // Closing on lost focus or an outside click still raises QueryResultValue, so these
            // also commit the control's value.
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        private void valueEditorControl_OnDataChanged( Sydefen.Definitions.FTConnect.FtConnection data )
        {
            try
            {
                // Writes the value into the edit that owns the popup and marks it modified so the
                // container treats it as changed; failures are only traced as warnings.
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if ( EditorContainer != null && ImmediateChange )
                    EditorContainer.PostEditor();
            }
            catch ( Exception ex )
            {
                Sydefen.Definitions.SimpleTrace.Warning( ex.ToString() );
            }
        }

        private void ne_QueryResultValue( object sender, QueryResultValueEventArgs e )
        {
            // The value goes both into the event result and directly onto the sender, so the edit
            // already holds it when PostEditor runs.
            object value = WinFormsControl.EditValue;
            e.Value = value;
            (sender as BaseEdit).EditValue = value;
            (sender as BaseEdit).IsModified = true;
            try
            {
                if ( EditorContainer != null && ImmediateChange )
                    EditorContainer.PostEditor();
            }
            catch ( Exception ex )
            {
                Sydefen.Definitions.SimpleTrace.Warning( ex.ToString() );
            }
        }

        private void ne_QueryPopUp( object sender, CancelEventArgs e )
        {
            if ( WinFormsControl == null ) {
                WinFormsControl = new ConnectionUserControl();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                // The popup size is the control's size plus configured margins, e.g. a 300×200
                // control with margins 10 and 20 gives a 310×220 popup.
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add( WinFormsControl );
            }
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // This is a direct cast, so a null EditValue passes through as null and any
            // non-FtConnection value throws InvalidCastException.
            WinFormsControl.EditValue = (Sydefen.Definitions.FTConnect.FtConnection)(sender as BaseEdit).EditValue;
            e.Cancel = false;
        }

        public override void Dispose()
        {
            // The field is set to null after disposal so that a later popup request builds a fresh
            // control.
            if ( WinFormsControl != null ) {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }

        #endregion
    }
}
