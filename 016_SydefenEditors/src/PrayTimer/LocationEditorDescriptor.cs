/*
 * Drop-down editor for the pray-timer location, built like the astro-timer one but over
 * Sydefen.Definitions.PrayTimer.LocationSettings. Initialize creates a popup container editor and
 * subscribes two handlers to it. Before the drop-down opens, ne_QueryPopUp builds the
 * LocationUserControl once, sizes the container to it plus configured margins and loads EditValue
 * into it. On close with a result, ne_QueryResultValue writes the control's settings into the
 * editor and posts them. Dispose detaches both handlers and frees the control.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.PrayTimer;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.PrayTimer
{
    public class LocationEditorDescriptor : EditorDescriptor
    {
        #region Implementation

        PopupContainerControl PopUpContainer;
        RepositoryItemPopupContainerEdit _RepositoryItem;
        LocationUserControl UserControl;

        protected override void Initialize(Type AType, Object value, Object data)
        {
            base.Initialize(AType, value, data);

            ImmediateChange = true;
            _RepositoryItem = new RepositoryItemPopupContainerEdit();
            _RepositoryItem.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
            _RepositoryItem.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);

            PopUpContainer = new PopupContainerControl();
            _RepositoryItem.CloseOnLostFocus = true;
            _RepositoryItem.CloseOnOuterMouseClick = false;
            _RepositoryItem.PopupControl = PopUpContainer;
            _RepositoryItem.ValidateOnEnterKey = true;

            Editor = _RepositoryItem;
        }

        void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            if (UserControl == null)
            {
                UserControl = new LocationUserControl();
                UserControl.Dock = System.Windows.Forms.DockStyle.Fill;
                UserControl.OwnerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
                // The container size is the control's designed size plus margins from
                // EditorConfigSettingsManager, computed once on the first popup.
                PopUpContainer.Width = UserControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                PopUpContainer.Height = UserControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                PopUpContainer.Controls.Add(UserControl);
            }
            // EditValue has to hold a PrayTimer LocationSettings; any other type makes the cast
            // throw.
            UserControl.Settings = (Sydefen.Definitions.PrayTimer.LocationSettings)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            Object value = UserControl.Settings;
            e.Value = value;
            ((BaseEdit)sender).EditValue = value;
            ((BaseEdit)sender).IsModified = true;

            try
            {
                // ImmediateChange is set true in Initialize, so the post happens whenever a
                // container is attached; errors are traced, not rethrown.
                if ((EditorContainer != null) && (ImmediateChange == true)) EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        override public void Dispose()
        {
            if (_RepositoryItem != null)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method, so these lines undo the subscriptions made in Initialize.
                _RepositoryItem.QueryPopUp -= new CancelEventHandler(ne_QueryPopUp);
                _RepositoryItem.QueryResultValue -= new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);
            }

            if (UserControl != null)
            {
                UserControl.Dispose();
                UserControl = null;
            }

            base.Dispose();
        }
        #endregion
    }
}
