/*
 * Hosts a circular gauge view for a component view model: the model goes to the base control and
 * the XAML layout is loaded, and on disposal the base releases its state first, then the template
 * is disposed.
 */
using DevExpress.Xpf.Core.ConditionalFormatting;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.CircularGauge
{
    /// <summary>
    /// Interaction logic for CircularGaugeControl.xaml
    /// </summary>
    public partial class CircularGaugeControl : SydefenControl
    {
        public CircularGaugeControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();

            // Dispose of template
            this.SydefenComponentControlTemplate.Dispose();
        }
    }
}
