/*
 * Wraps the start-program view model in a WPF control; Dispose releases the base control, then
 * disposes the component control template and clears that reference.
 */
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.StartProgram
{
    /// <summary>
    /// Interaktionslogik für StartProgramControl.xaml
    /// </summary>
    public partial class StartProgramControl : BasicControls.WPF.SydefenControl
    {
        public StartProgramControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            this.InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
        }
    }
}
