/*
 * Edits a Modbus Options value through a DevExpress popup container editor. Initialize builds the
 * repository item and hooks its popup and result events. The first popup lazily creates an
 * OptionsUserControl, sizes the popup to fit it, and reuses it afterwards; each popup loads the
 * editor's current value into it. When the popup closes, the control's value is written back and,
 * if ImmediateChange is set, the container is asked to post it. Dispose releases the lazily
 * created control.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.ViewInfo;
using Sydefen.Utils;
using Sydefen.Definitions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using Sydefen.Utils.Settings;


namespace Sydefen.Editors.ModbusGeneric
{
    public class EditorDescriptorOptions : EditorDescriptor
    {

        /// <summary>
        /// Shared by Initialize and ne_QueryPopUp; it hosts the user control once that control
        /// exists.
        /// </summary>
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;

        /// <summary>
        /// Anpassung der Basisklasse EditorDescriptor
        /// hier kann der Editor konfiguriert werden
        /// </summary>
        /// <param name="AType">Originaldatentype</param>
        /// <param name="value">Variablewerte</param>
        /// <param name="AData">optionale Editor-Konfiguration</param>
        protected override void Initialize(Type AType, object value, object AData)
        {
             base.Initialize( AType, value, AData);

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





        /// <summary>
        /// Pushes edited data into the owning editor and marks it modified, so posting commits it
        /// instead of discarding it.
        /// </summary>
        private void valueEditorControl_OnDataChanged(Sydefen.Definitions.Modbus.Options data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;

                // The container type is resolved at runtime, and failures are logged rather than
                // thrown.
                if ((dynamic)EditorContainer != null && ImmediateChange)
                    ((dynamic)EditorContainer).PostEditor();


            }
            catch (Exception e)
            {
                SimpleTrace.Warning(e.ToString());
            }
        }

        /// <summary>
        /// Stays null until the first popup, and again after Dispose.
        /// </summary>
        private OptionsUserControl WinFormsControl;


        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {


           var x = WinFormsControl.EditValue;
            e.Value = x;


            ((BaseEdit)sender).EditValue = x;
            ((BaseEdit)sender).IsModified = true;


            try
            {
                if ((dynamic)EditorContainer != null && ImmediateChange)
                    ((dynamic)EditorContainer).PostEditor();

            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            // For example, a control 300 wide with a right margin of 10 gives a popup 310 wide.
            if(WinFormsControl == null)
            {
                WinFormsControl = new OptionsUserControl();
                WinFormsControl.Dock = DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
 
                popupControl.Controls.Add(WinFormsControl);
 
 
            }
            // Rebound on every popup because the same control may serve different editor
            // instances.
            WinFormsControl.OwnerEdit = (sender as PopupContainerEdit);
            WinFormsControl.EditValue = (Sydefen.Definitions.Modbus.Options)((sender as BaseEdit).EditValue);


            e.Cancel = false;
        }

        public override void Dispose()
        {
            // Nulling it lets a later popup build a fresh control instead of reusing a disposed
            // one.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
