/*
 * Concrete tab control that supplies its XAML grid to the base class, so the base's re-sorting and
 * custom sort logic act on it.
 */
using Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Helper;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Controls
{
    /// <summary>
    /// Interaction logic for BatchHistoryGridControl.xaml
    /// </summary>
    public partial class BatchHistoryGridControl : BaseTabContentControl
    {
        public BatchHistoryGridControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets the base class's property-change callback reach PART_Grid.
        /// </summary>
        protected override DevExpress.Xpf.Grid.GridControl GetGridControl()
        {
            return this.PART_Grid;
        }
    }
}
