/*
 * Tab content control whose DevExpress grid is grouped by the DeviceType column once the control
 * has been initialized. It also reports that grid to the base class, which uses it to find the
 * default focused view.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using Sydefen.ComponentProvider.ViewModelVisible.DaliManager;
using Sydefen.Definitions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Controls
{
    /// <summary>
    /// Interaktionslogik für HistoryTestGrid.xaml
    /// </summary>
    public partial class HistoryTestGrid : BaseTabContentControl
    {
        #region Constructors

        public HistoryTestGrid()
        {
            InitializeComponent();
        }

        #endregion Constructors


        #region Protected Methods

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            try
            {
                // This runs after base.OnInitialized, when InitializeComponent has already created
                // PART_Grid, so the grid can be grouped before it is first shown.
                PART_Grid.GroupBy("DeviceType", false);
            }
            catch(Exception exc)
            {
                // A failure is logged and swallowed, so initialization carries on and the grid
                // simply stays ungrouped.
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Return the evaluated GridControl in order to 
        ///  - find the TableView for DefaultFocusedView
        /// </summary>
        /// <returns></returns>
        protected override GridControl GetGridControl()
        {
            return PART_Grid;
        }

        #endregion Protected Methods
    }
}
