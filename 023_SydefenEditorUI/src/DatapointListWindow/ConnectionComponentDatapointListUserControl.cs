/*
 * Hosts a datapoint grid user control and forwards the presenter's view calls to it, disabling
 * itself during simulation. Calls that show or delete datapoints log and swallow exceptions from
 * the grid, while BeginUpdate, EndUpdate and Clear let them pass through.
 */
using System;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Editor.Definitions.ItemInfos;
using Sydefen.Editor.UI.CustomizedDevExpress;
using System.Windows.Forms;
using System.ComponentModel;
using Sydefen.Definitions.WcfService;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.ApplicationLifeCycle;

namespace Sydefen.Editor.UI.DatapointListWindow
{
    public partial class ConnectionComponentDatapointListUserControl
        : NonTransparentXtraUserControl, IConnectionComponentDatapointListView
    {
        public ConnectionComponentDatapointListUserControl()
        {
            InitializeComponent();
        }

        #region IConnectionComponentDatapointListView Members

        public DevExpress.XtraEditors.XtraUserControl UControl
        {
            get { return this; }
        }

        public void UpdateUI(Sydefen.Definitions.UIUpdateCommand uuc, object Value)
        {
        }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            // The whole control, grid included, is disabled while simulation is active and enabled
            // again when it ends.
            Enabled = !bSimulationActive;
        }

        public void ShowComponentDatapoints(ConnectionComponentInfo cci, bool bRefresh)
        {
            // Swallowing the error here lets InternalLoadComponentsDatapoints go on with the next
            // component when one fails to display.
            try
            {
                _DatapointListViewUserControl.ShowDatapoints(cci, bRefresh);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        
        public void DeleteComponent(PPCID ComponentID)
        {
            try
            {
                _DatapointListViewUserControl.DeleteComponent(ComponentID);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void BeginUpdate()
        {
            _DatapointListViewUserControl.BeginUpdate();
        }

        public void EndUpdate()
        {
            _DatapointListViewUserControl.EndUpdate();
        }

        /// <summary>
        /// Unlike the calls above, errors here reach the presenter, whose finally block still ends
        /// the update.
        /// </summary>
        public void Clear()
        {
            _DatapointListViewUserControl.Clear();
        }

        #endregion

    }
}
