using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.Editor.UI.DatapointListWindow
{
    /// <summary>
    /// The data point list of the connection components: a choice of the components shown and the
    /// table of the chosen one's data points (one row a data point, its columns as the component's
    /// ColumnList shows them).
    /// </summary>
    public class DatapointListViewUserControl : XtraUserControl
    {
        #region Attributes
        private readonly ComboBox _Components = new ComboBox();
        private readonly DataGridView _Grid = new DataGridView();
        private readonly Dictionary<PPCID, ConnectionComponentInfo> _Infos = new Dictionary<PPCID, ConnectionComponentInfo>();
        #endregion Attributes

        #region Constructors
        public DatapointListViewUserControl()
        {
            _Components.Dock = DockStyle.Top;
            _Components.DropDownStyle = ComboBoxStyle.DropDownList;
            _Components.DisplayMember = "DisplayName";
            _Components.SelectedIndexChanged += (sender, e) => ShowSelected();
            _Grid.Dock = DockStyle.Fill;
            _Grid.ReadOnly = true;
            _Grid.AllowUserToAddRows = false;
            _Grid.AllowUserToDeleteRows = false;
            _Grid.RowHeadersVisible = false;
            _Grid.DataBindingComplete += (sender, e) => ApplyColumns();
            Controls.Add(_Grid);
            Controls.Add(_Components);
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Shows the data points of a component: a new component joins the choice; bRefresh (or the
        /// component being the chosen one) shows its table at once.
        /// </summary>
        public void ShowDatapoints(ConnectionComponentInfo cci, bool bRefresh)
        {
            if (cci == null)
            {
                return;
            }
            ConnectionComponentInfo old;
            if (_Infos.TryGetValue(cci.ComponentID, out old))
            {
                _Components.Items[_Components.Items.IndexOf(old)] = cci;
            }
            else
            {
                _Components.Items.Add(cci);
            }
            _Infos[cci.ComponentID] = cci;
            if (bRefresh || _Components.SelectedItem == null || _Components.SelectedItem == cci)
            {
                _Components.SelectedItem = cci;
                ShowSelected();
            }
        }

        public void DeleteComponent(PPCID ComponentID)
        {
            ConnectionComponentInfo cci;
            if (_Infos.TryGetValue(ComponentID, out cci))
            {
                _Infos.Remove(ComponentID);
                _Components.Items.Remove(cci);
                ShowSelected();
            }
        }

        public void BeginUpdate()
        {
            SuspendLayout();
            _Grid.SuspendLayout();
        }

        public void EndUpdate()
        {
            _Grid.ResumeLayout();
            ResumeLayout();
        }

        public void Clear()
        {
            _Infos.Clear();
            _Components.Items.Clear();
            _Grid.DataSource = null;
        }

        private void ShowSelected()
        {
            ConnectionComponentInfo cci = _Components.SelectedItem as ConnectionComponentInfo;
            _Grid.DataSource = cci != null ? cci.DPs : null;
        }

        /// <summary>
        /// Hides the columns the component's ColumnList marks invisible and names the others.
        /// </summary>
        private void ApplyColumns()
        {
            ConnectionComponentInfo cci = _Components.SelectedItem as ConnectionComponentInfo;
            if (cci == null)
            {
                return;
            }
            foreach (ColumnInfo ci in cci.ColumnList)
            {
                if (ci.Index >= 0 && ci.Index < _Grid.Columns.Count)
                {
                    _Grid.Columns[ci.Index].Visible = ci.Visible;
                    _Grid.Columns[ci.Index].HeaderText = ci.Name;
                }
            }
        }
        #endregion Methods
    }
}
