/*
 * Tab content control that hosts a DevExpress grid. It reports PART_PendingGrid to the base class
 * as its grid and lets every group row expand and collapse. When loaded, it asks a
 * DaliManagerViewModel in its DataContext to restore the saved layout onto that grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Sydefen.ComponentProvider.ViewModelVisible.DaliManager;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Controls
{
    /// <summary>
    /// Interaktionslogik für HistoryGridControl.xaml
    /// </summary>
    public partial class HistoryGridControl : BaseTabContentControl
    {
        #region Constructors

        public HistoryGridControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Return the evaluated GridControl in order to
        ///  - find the TableView for DefaultFocusedView
        /// </summary>
        /// <returns></returns>
        protected override GridControl GetGridControl()
        {
            return PART_PendingGrid;
        }

        #endregion Protected Methods


        #region Private Methods

        private void PART_Grid_OnGroupRowExpanding(object sender, RowAllowEventArgs e)
        {
            // Setting Allow to true approves each expand request with no condition; the collapse
            // handler below does the same.
            e.Allow = true;
        }

        private void PART_Grid_OnGroupRowCollapsing(object sender, RowAllowEventArgs e)
        {
            e.Allow = true;
        }

        private void HistoryGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The as-cast makes a null DataContext, or one of another type, skip the restore
                // instead of throwing.
                DaliManagerViewModel viewModel = DataContext as DaliManagerViewModel;
                if (viewModel != null)
                {
                    // The grid instance itself is the command parameter, so the view model applies
                    // the layout directly to this control's grid.
                    viewModel.RestorePendingGridLayoutCommand.Execute(this.PART_PendingGrid);
                }
            }
            catch (Exception exc)
            {
                // Any exception from the restore is logged and swallowed, so a failed layout
                // restore does not stop the control from loading.
                SimpleTrace.Error(exc.ToString());
            }
        }

        #endregion Private Methods


    }
}
