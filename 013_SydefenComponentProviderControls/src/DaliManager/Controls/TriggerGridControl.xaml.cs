using DevExpress.Xpf.Grid;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Controls
{
    /// <summary>
    /// Interaktionslogik für TriggerGridControl.xaml
    /// </summary>
    public partial class TriggerGridControl : BaseTabContentControl
    {
        public TriggerGridControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls only the base implementation, so initialization here matches the base class.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// Return the evaluated GridControl in order to
        ///  - find the TableView for DefaultFocusedView
        /// </summary>
        /// <returns></returns>
        protected override GridControl GetGridControl()
        {
            // The base class uses this grid to find the TableView that receives default focus.
            return this.PART_GridTrigger;
        }
    }
}
