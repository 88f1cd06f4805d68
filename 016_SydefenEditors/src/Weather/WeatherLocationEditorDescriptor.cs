/*
 * Builds a popup-style editor for a weather location value: a DevExpress popup container edit
 * whose popup hosts a WeatherLocationEditorUserControl. When the popup is about to open, the
 * current value is handed to the control. When it closes, the control's value is read back,
 * written into the edit and, if ImmediateChange is on, posted to the editor container. The user
 * control is created lazily on the first popup and reused afterwards. Both event handlers are
 * detached in Dispose.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Weather;
using System;
using System.ComponentModel;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.Weather
{
    public class WeatherLocationEditorDescriptor : EditorDescriptor
    {
        #region Fields

        private PopupContainerControl popupControl;

        private RepositoryItemPopupContainerEdit _RepositoryItem;

        private WeatherLocationEditorUserControl valueEditorControl;

        #endregion

        #region Initialize
        protected override void Initialize(Type AType, object value, object data)
        {
            // ImmediateChange is assigned after base.Initialize returns, so this true value is the
            // one in effect once initialization finishes.
            base.Initialize(AType, value, data);
            ImmediateChange = true;
            _RepositoryItem = new RepositoryItemPopupContainerEdit();
            _RepositoryItem.QueryPopUp += ne_QueryPopUp;
            _RepositoryItem.QueryResultValue += ne_QueryResultValue;
            popupControl = new PopupContainerControl();
            // The popup closes when focus leaves it but stays open on clicks outside it.
            _RepositoryItem.CloseOnLostFocus = true;
            _RepositoryItem.CloseOnOuterMouseClick = false;
            _RepositoryItem.PopupControl = popupControl;
            _RepositoryItem.ValidateOnEnterKey = true;
            Editor = _RepositoryItem;
        }
        #endregion

        #region events
        /// <summary>
        /// Creates the user control on the first popup only. The popup is sized to the control plus
        /// the configured right and bottom margins. OwnerEdit is set so the control's Apply button
        /// can close this popup.
        /// </summary>
        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            if (valueEditorControl == null)
            {
                valueEditorControl = new WeatherLocationEditorUserControl();
                valueEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
                valueEditorControl.OwnerEdit = sender as PopupContainerEdit;
                popupControl.Width = valueEditorControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = valueEditorControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(valueEditorControl);
            }
            // The cast assumes the edit holds a WeatherLocactionData or null. The control's setter
            // clones it, so the edit's own value is untouched until QueryResultValue runs.
            valueEditorControl.EditValue = (WeatherLocactionData)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        /// <summary>
        /// Runs when the popup closes. It takes the control's working copy as the result, stores it
        /// in the edit, and marks the edit modified so the change is recognised.
        /// </summary>
        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            object value = valueEditorControl.EditValue;
            e.Value = value;
            ((BaseEdit)sender).EditValue = value;
            ((BaseEdit)sender).IsModified = true;
            // Exceptions from posting are logged as warnings and not rethrown, so the popup still
            // closes normally.
            try
            {
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Detaches both handlers and disposes the lazily created control before base disposal.
        /// </summary>
        public override void Dispose()
        {
            if (_RepositoryItem != null)
            {
                _RepositoryItem.QueryPopUp -= ne_QueryPopUp;
                _RepositoryItem.QueryResultValue -= ne_QueryResultValue;
            }
            if (valueEditorControl != null)
            {
                valueEditorControl.Dispose();
                valueEditorControl = null;
            }
            base.Dispose();
        }

        #endregion
    }
}
