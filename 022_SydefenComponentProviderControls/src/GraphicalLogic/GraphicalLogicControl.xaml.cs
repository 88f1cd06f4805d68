/*
 * WPF code-behind for a control built on SydefenControl that passes ecvm to the base and loads its
 * markup.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using System.Windows;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.GraphicalLogic
{
    public partial class GraphicalLogicControl : SydefenControl
    {
        public GraphicalLogicControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only calls the base Dispose; it holds nothing of its own to release.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
