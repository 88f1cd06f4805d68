/*
 * Hosts the smile component's view model in a WPF control; Dispose releases the base control
 * first, then disposes the component control template and clears that reference.
 */
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Smile
{
    /// <summary>
    /// SmileControl.xaml 的交互逻辑
    /// </summary>
    public partial class SmileControl : BasicControls.WPF.SydefenControl
    {
        public SmileControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
        }
    }
}
