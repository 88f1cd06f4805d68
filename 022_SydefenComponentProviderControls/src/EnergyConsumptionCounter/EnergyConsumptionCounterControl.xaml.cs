/*
 * WPF code-behind for a control built on SydefenControl; the view model goes to the base
 * constructor, then the XAML markup loads.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using System.Windows;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.EnergyConsumptionCounter
{
    public partial class EnergyConsumptionCounterControl : SydefenControl
    {
        public EnergyConsumptionCounterControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();          
        }

        /// <summary>
        /// Adds no cleanup of its own and only calls the base Dispose.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
