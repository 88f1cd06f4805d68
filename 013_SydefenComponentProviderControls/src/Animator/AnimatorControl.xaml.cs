using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Animator
{
    /// <summary>
    /// Interaction logic for AnimatorControl.xaml: shows the view model's current picture.
    /// </summary>
    public partial class AnimatorControl : SydefenControl
    {
        public AnimatorControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            DataContext = ecvm;

            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
            DataContext = null;
        }
    }
}
