/*
 * Edits a secure connection configuration through a popup that hosts a communication settings
 * control. Initialize builds the popup container item and hooks its two events. Opening the popup
 * creates the control on first use and loads the current value into it. Closing reads the secure
 * connection part back out, marks the editor modified and, when ImmediateChange is set and a
 * container exists, posts the value.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetCommon;
using Sydefen.Definitions.Settings;
using Sydefen.ComponentUtils.Utility;
using Sydefen.Utils.Settings;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors
{
    namespace BacNet
    {
        public class SecureConnectionEditorDescriptor : EditorDescriptor
        {
            private PopupContainerControl popupControl;
            private RepositoryItemPopupContainerEdit ne;
            private CommunicationSettingsUC WinFormsControl;

            protected override void Initialize(Type AType, object value, object AData)
            {
                base.Initialize(AType, value, AData);
                // With ImmediateChange true, both handlers below call PostEditor right after
                // setting a value, whenever an editor container exists.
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
            /// Writes a whole configuration straight into the owning editor and commits it; any
            /// exception, including one from a missing owner edit, is logged as a warning and not
            /// rethrown.
            /// </summary>
            private void valueEditorControl_OnDataChanged(SecureConnectionConfig data)
            {
                try
                {
                    popupControl.OwnerEdit.EditValue = data;
                    popupControl.OwnerEdit.IsModified = true;
                    if ((EditorContainer != null) && (ImmediateChange))
                    {
                        EditorContainer.PostEditor();
                    }
                }
                catch (System.Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
                }
            }

            /// <summary>
            /// Runs when the popup closes; copies the secure connection settings of the control's
            /// value into both the result and the editor, then commits.
            /// </summary>
            private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
            {
                // The control holds a whole BacNetCommunicationSettings object, so only its
                // SecureConnectionConfig is taken, which keeps the editor's value type a
                // SecureConnectionConfig.
                object v = WinFormsControl.EditValue.SecureConnectionConfig;
                e.Value = v;
                ((BaseEdit)sender).EditValue = v;
                ((BaseEdit)sender).IsModified = true;
                // An exception from posting is logged as a warning, so it does not escape the
                // event handler.
                try
                {
                    if ((EditorContainer != null) && (ImmediateChange))
                    {
                        EditorContainer.PostEditor();
                    }
                }
                catch (System.Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
                }
            }

            private void ne_QueryPopUp(object sender, CancelEventArgs e)
            {
                // The control is built once and kept; later openings reuse it and only refresh
                // OwnerEdit and EditValue. The popup size is the control's own size plus the right
                // and bottom margins from the editor settings singleton.
                if (WinFormsControl == null)
                {
                    WinFormsControl = new CommunicationSettingsUC();
                    WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                    popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                    popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                    popupControl.Controls.Add(WinFormsControl);
                }
                WinFormsControl.OwnerEdit = ((BaseEdit)sender as PopupContainerEdit);
                // The control edits communication settings: the edit value is handed over as their
                // secure connection settings, shown on the secure page; a null value gets defaults.
                WinFormsControl.EditValue = new BacNetCommunicationSettings { CommunicationType = CommunicationType.Secure, SecureConnectionConfig = (SecureConnectionConfig)((BaseEdit)sender).EditValue ?? new SecureConnectionConfig() };
                // Cancel stays false, so the popup always opens.
                e.Cancel = false;
            }

            public override void Dispose()
            {
                // The control exists only once the popup has been opened, hence the null check;
                // clearing the field keeps a second Dispose call from disposing it again.
                if (WinFormsControl != null)
                {
                    WinFormsControl.Dispose();
                    WinFormsControl = null;
                }
                base.Dispose();
            }

        }

    }
}
