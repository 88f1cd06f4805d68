using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Editor;
using Sydefen.ComponentUtils.AltbusProxy.XtraForms;
using Sydefen.Utils.Settings;
using Sydefen.ComponentUtils.FormIncludes;

namespace Sydefen.Editors.TTN
{
    /// <summary>
    /// Editor descriptor for the connection config editor (<c>Sydefen.Definitions.TTN.TTNConnectionConfig</c>).
    /// </summary>
    public class EditorDescriptorConnection : EditorDescriptor
    {
        // The control to embed in the popup/tooltip.
        // We re-use a single control. Otherwise there might be trouble with delegates attached to events.
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit ne;

        //The Windows-form user control
        private ConnectionUserControl WinFormsControl;


        /// <inheritdoc/>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // Changes on the WinForms control are given back immediately
            ImmediateChange = true;

            // Editor control
            ne = new RepositoryItemPopupContainerEdit();
            // QueryPopUp loads the current value into the control before showing. QueryResultValue
            // reads it back when the popup closes.
            ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);
            popupControl = new PopupContainerControl();
            // Closing by lost focus or outer click still raises QueryResultValue. Since the config
            // is written only on OK, such a close hands back the values unchanged.
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            Editor = ne;
        }

        /// <summary>
        /// Event handler for changes in the embedded control. 
        /// This event handler comes from the ValueEditorControl.OnDataChanged event.
        /// </summary>
        /// <param name="data">New data</param>
        private void valueEditorControl_OnDataChanged(Definitions.TTN.TTNConnectionConfig data)
        {
            try
            {
                // The edit is marked modified so the container treats the value as changed and
                // posts it.
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;

                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                // Disallow from propagating to user land
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <inheritdoc/>
        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            //get the object back from the popup
            object obj = WinFormsControl.EditValue;
            // EditValue returns the config object the control was filled with, as changed in place
            // by OK, or a new one when the edit value was null.
            e.Value = obj;

            //update the edit value, and make sure the editor 
            ((PopupContainerEdit)sender).EditValue = obj;
            ((PopupContainerEdit)sender).IsModified = true;

            // Failures while posting are traced rather than thrown into the host.
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                // Disallow from propagating to user land
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <inheritdoc/>
        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The control is created on first open only and reused afterwards. The popup size is
            // fixed from its designer size plus configured margins.
            if (WinFormsControl == null)
            {
                //Force the popup to preserve it's size.
                WinFormsControl = new ConnectionUserControl();
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            // The owner is bound again on every open because the repository item can serve several
            // editors.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;

            // A non-null edit value of any other type throws InvalidCastException here. A null
            // value starts from a new config.
            WinFormsControl.EditValue = (Definitions.TTN.TTNConnectionConfig)((BaseEdit)sender).EditValue;

            e.Cancel = false;
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            // The control exists only if the popup was opened at least once.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }
            base.Dispose();
        }
    }
}
