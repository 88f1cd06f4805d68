/*
 * Code-behind for a plotter control that hands its component view model to the SydefenControl
 * base, accepts drops, and tears down its named template on disposal.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Plotter
{
    /// <summary>
    /// Interaction logic for PlotterControl.xaml
    /// </summary>
    public partial class PlotterControl : SydefenControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PlotterControl(Component.Definitions.SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
            // Makes the control a WPF drop target.
            this.AllowDrop = true;
        }

        public override void Dispose()
        {
            SydefenComponentControlTemplate.Dispose();
            // Runs while the field still holds the template, before it is nulled and the base
            // disposes.
            SydefenComponentControlTemplate.UnregisterName("SydefenComponentControlTemplate");
            SydefenComponentControlTemplate = null;
            base.Dispose();
        }
    }
}
