/*
 * Wraps a culture-change component view model in a WPF view. The constructor passes the view model
 * to the SydefenControl base before loading the XAML. Dispose runs the base teardown first and
 * then releases SydefenComponentControlTemplate.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.ChangeCulture;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ChangeCulture
{ 
    public partial class ChangeCultureControl : SydefenControl
    {
        public ChangeCultureControl(SydefenComponentViewModel ecvm)
            : base(ecvm)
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
