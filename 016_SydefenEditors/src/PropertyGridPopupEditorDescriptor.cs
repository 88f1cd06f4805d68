using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors
{
    /// <summary>
    /// An editor of a settings object (a connection's settings): a popup with the settings in a
    /// property grid. It edits a copy; the copy becomes the cell's value when the popup closes with OK.
    /// </summary>
    public class PropertyGridPopupEditorDescriptor<T> : EditorDescriptor
        where T : class, ICloneable, new()
    {
        private PopupContainerControl popupControl;
        private PropertyGrid grid;
        private T config;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            RepositoryItemPopupContainerEdit ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;
            popupControl = new PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            Editor = ne;
        }

        private void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            if (grid == null)
            {
                grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
                SimpleButton ok = new SimpleButton { Text = "OK", Dock = DockStyle.Bottom };
                ok.Click += (s, a) => popupControl.OwnerEdit.ClosePopup();
                popupControl.Width = 420 + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = 360 + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(grid);
                popupControl.Controls.Add(ok);
            }
            T value = (sender as BaseEdit).EditValue as T;
            config = value != null ? (T)value.Clone() : new T();
            grid.SelectedObject = config;
            e.Cancel = false;
        }

        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            e.Value = config;
            (sender as BaseEdit).EditValue = config;
            (sender as BaseEdit).IsModified = true;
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

        public override void Dispose()
        {
            if (grid != null)
            {
                grid.Dispose();
                grid = null;
            }
            base.Dispose();
        }
    }
}
