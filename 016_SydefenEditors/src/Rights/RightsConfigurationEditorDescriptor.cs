/*
 * Provides a DevExpress popup container editor for RightsConfiguration values, with a
 * RightsEditorUserControl hosted in the popup. Initialize takes activation flags and user manager
 * info from the editor data's tag, builds the repository item and hooks its popup, result and
 * display-text events. Before each popup opens, the handler creates the user control on first use
 * and loads it with the edit's current value, or with the tag's user manager info if there is
 * none. When the popup returns a result, the control's value is written back into the edit and,
 * with ImmediateChange set, posted to the EditorContainer. Dispose removes the three handlers and
 * disposes the user control.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Rights;
using Sydefen.UI.Rights;


namespace Sydefen.Editors.Rights
{
    public class RightsConfigurationEditorDescriptor : EditorDescriptor
    {
        private PopupContainerControl popupControl;
        private RepositoryItemPopupContainerEdit _RepositoryItem;
        private RightsEditorUserControl valueEditorControl;

        public byte? ActivationFlags;
        public UserManagerInfo umi;


        protected override void Initialize( Type AType, object value, object data )
        {
            base.Initialize(AType, value, data);
            // The tag is used only when its runtime type is exactly RightsPropertyDescriptionTag,
            // because GetType is compared rather than tested with "is". Otherwise ActivationFlags
            // and umi stay null, and the popup later falls back to flag 0x00.
            if (data != null && (data as EditorData).Tag != null && (data as EditorData).Tag.GetType() == typeof(RightsPropertyDescriptionTag))
            {
                this.ActivationFlags = ((data as EditorData).Tag as RightsPropertyDescriptionTag).ActivationFlags;
                this.umi = ((data as EditorData).Tag as RightsPropertyDescriptionTag).UserManagerInf;
            }
          
            ImmediateChange = true;
            Editor = new RepositoryItemPopupContainerEdit();
            ImmediateChange = true;
            _RepositoryItem = new RepositoryItemPopupContainerEdit();
            _RepositoryItem.QueryPopUp += ne_QueryPopUp;

            _RepositoryItem.QueryResultValue += ne_QueryResultValue;

            _RepositoryItem.QueryDisplayText += _RepositoryItem_QueryDisplayText;
            this.popupControl = new PopupContainerControl();
            // With outside mouse clicks ignored and no close button, the popup closes through loss
            // of focus or through Enter, which also validates.
            this._RepositoryItem.CloseOnLostFocus = true;
            this._RepositoryItem.CloseOnOuterMouseClick = false;
            this._RepositoryItem.ShowPopupCloseButton = false;
            this._RepositoryItem.PopupControl = popupControl;
            this._RepositoryItem.ValidateOnEnterKey = true;
            this.Editor = _RepositoryItem;
        }

        private void _RepositoryItem_QueryDisplayText(object sender, QueryDisplayTextEventArgs e)
        {
            // Only RightsConfiguration values get their text from ToString(); any other value
            // keeps the display text the editor already produced.
            if (e.EditValue != null && e.EditValue is RightsConfiguration)
            {
                RightsConfiguration hSetting = e.EditValue as RightsConfiguration;
                if (hSetting != null)
                {
                    e.DisplayText = hSetting.ToString();
                }
            }
        }




        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // One user control per descriptor is built on the first popup and reused
                // afterwards, so the flags are applied only once. The popup takes the control's
                // size before docking makes it fill the popup.
                if (valueEditorControl == null)
                {
                    valueEditorControl = new RightsEditorUserControl();
                    valueEditorControl.ActivationFlag = ActivationFlags ?? 0x00;
                    valueEditorControl.Dock = DockStyle.Fill;

                    this.popupControl.Size = valueEditorControl.Size;
                    this.popupControl.Controls.Add(valueEditorControl);
                }

                // A RightsConfiguration in the edit provides its own user manager info. For a null
                // or other value, the umi from the tag is used instead and the control opens with
                // no value.
                RightsConfiguration hSetting = ((BaseEdit)sender).EditValue as RightsConfiguration;
                if (hSetting != null)
                {
                    valueEditorControl.OwnerEdit = sender as PopupContainerEdit;
                    valueEditorControl.UserManagerData = hSetting.UserManagerInf;
                    valueEditorControl.EditValue = hSetting;

                    e.Cancel = false;
                }
                else
                {
                    valueEditorControl.OwnerEdit = sender as PopupContainerEdit;
                    valueEditorControl.UserManagerData = umi;
                    valueEditorControl.EditValue = null;
                    e.Cancel = false;
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }

        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            if (this.valueEditorControl.EditValue == null)
                return;   //wir müssen hier abbrechen, denn sonst wird der Editor wieder geschlossen

            var val = valueEditorControl?.EditValue;

            // The value is written to the event args and to the edit, and the edit is flagged as
            // modified, so the container sees a change even if the same object comes back.
            e.Value = val;

            ((BaseEdit)sender).EditValue = val;

            ((BaseEdit)sender).IsModified = true;


            try
            {
                // PostEditor commits the value to the container right away only when
                // ImmediateChange is set. Exceptions it throws are logged as warnings.
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
                }
            }
            catch (Exception se)
            {
                SimpleTrace.Warning(se.ToString());
            }
        }


        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
                }
            }
            catch (Exception se)
            {
                SimpleTrace.Warning(se.ToString());
            }
        }

        public override void Dispose()
        {
            // Handlers are removed only if Initialize created the repository item; the user
            // control is disposed and cleared so it is not reused.
            if (_RepositoryItem != null)
            {
                this._RepositoryItem.QueryPopUp -= ne_QueryPopUp;
                this._RepositoryItem.QueryResultValue -= ne_QueryResultValue;
                this._RepositoryItem.QueryDisplayText -= _RepositoryItem_QueryDisplayText;
            }

            if (valueEditorControl != null)
            {
                valueEditorControl.Dispose();
                valueEditorControl = null;
            }
            base.Dispose();
        }
    }
}
