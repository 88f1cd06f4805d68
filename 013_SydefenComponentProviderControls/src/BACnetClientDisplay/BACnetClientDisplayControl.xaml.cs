using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.BACnetClientDisplay
{
    /// <summary>
    /// The control of the BACnet client display (its type info names it; it was not in the tree):
    /// the component frame of its view model, disabled while the view model locks the operation.
    /// </summary>
    public partial class BACnetClientDisplayControl : BasicControls.WPF.SydefenControl
    {
        public BACnetClientDisplayControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            this.InitializeComponent();
            this.DataContext = ecvm;
        }

        public override void Dispose()
        {
            base.Dispose();
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
        }
    }
}
