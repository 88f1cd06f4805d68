/*
 * Lets a property grid edit an astro-timer location through a drop-down panel. Initialize builds a
 * popup container editor and hooks two events to it. Before the drop-down opens, ne_QueryPopUp
 * creates the LocationUserControl once, sizes the container to it and loads a copy of the current
 * value. When the drop-down closes with a result, ne_QueryResultValue copies the panel's settings
 * back into the editor and posts them at once. The panel and container stay in fields and are
 * reused for every later popup until Dispose.
 */
using System;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Sydefen.Definitions;
using Sydefen.Definitions.AstroTimer;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.AstroTimer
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
                // OwnerEdit is taken from the sender of the first popup only; every later popup
                // reuses this same panel and owner.
                UserControl.OwnerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
                PopUpContainer.Width = UserControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                PopUpContainer.Height = UserControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                PopUpContainer.Controls.Add(UserControl);
            }
            // EditValue must hold an astro-timer LocationSettings: another type makes the cast
            // throw, and a null fails in the Settings setter when it calls Clone.
            UserControl.Settings = (Sydefen.Definitions.AstroTimer.LocationSettings)((BaseEdit)sender).EditValue;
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
                // Posting is skipped when no container is attached, and a failing post is only
                // traced as a warning, so EditValue keeps the new settings either way.
                if ((EditorContainer != null) && (ImmediateChange == true)) EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        override public void Dispose()
        {
            if (_RepositoryItem!=null)
            {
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
