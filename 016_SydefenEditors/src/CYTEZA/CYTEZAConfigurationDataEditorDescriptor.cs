using System;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Sydefen.Definitions;
using Sydefen.CYTEZA.Configuration;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.CYTEZA
{
    /// <summary>
    /// Property-grid editor for the CYTEZA component's ConfigurationData: it shows the
    /// CYTEZAConfigurationDataEditorUserControl in a drop-down and writes the control's
    /// CYTEZAInterfaceConfigurationData back when the drop-down closes with OK.
    /// </summary>
    public class CYTEZAConfigurationDataEditorDescriptor : EditorDescriptor
    {
        #region Implementation

        PopupContainerControl PopUpContainer;
        RepositoryItemPopupContainerEdit _RepositoryItem;
        CYTEZAConfigurationDataEditorUserControl UserControl;

        protected override void Initialize(Type AType, Object value, Object data)
        {
            base.Initialize(AType, value, data);

            ImmediateChange = true;
            _RepositoryItem = new RepositoryItemPopupContainerEdit();
            _RepositoryItem.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
            _RepositoryItem.QueryResultValue += new QueryResultValueEventHandler(ne_QueryResultValue);

            PopUpContainer = new PopupContainerControl();
            // The control closes the drop-down itself through its OK and Cancel buttons.
            _RepositoryItem.CloseOnLostFocus = false;
            _RepositoryItem.CloseOnOuterMouseClick = false;
            _RepositoryItem.PopupControl = PopUpContainer;
            _RepositoryItem.ValidateOnEnterKey = true;

            Editor = _RepositoryItem;
        }

        void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            if (UserControl == null)
            {
                UserControl = new CYTEZAConfigurationDataEditorUserControl();
                UserControl.Dock = System.Windows.Forms.DockStyle.Fill;
                UserControl.OwnerEdit = sender as PopupContainerEdit;
                PopUpContainer.Width = UserControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                PopUpContainer.Height = UserControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                PopUpContainer.Controls.Add(UserControl);
            }
            // Each open reloads the control from the cell's current value.
            UserControl.EditValue = (CYTEZAInterfaceConfigurationData)((BaseEdit)sender).EditValue;
            e.Cancel = false;
        }

        void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // Reading EditValue rebuilds the configuration data from the control's fields.
            Object value = UserControl.EditValue;
            e.Value = value;
            ((BaseEdit)sender).EditValue = value;
            ((BaseEdit)sender).IsModified = true;

            try
            {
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
                _RepositoryItem.QueryPopUp -= new CancelEventHandler(ne_QueryPopUp);
                _RepositoryItem.QueryResultValue -= new QueryResultValueEventHandler(ne_QueryResultValue);
            }

            if (UserControl != null)
            {
                UserControl.Uninitialize();
                UserControl.Dispose();
                UserControl = null;
            }

            base.Dispose();
        }
        #endregion
    }
}
