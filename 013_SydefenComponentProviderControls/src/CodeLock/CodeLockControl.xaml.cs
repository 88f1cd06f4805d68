/*
 * Hosts the code lock view for a component view model, which serves as both the base control's
 * model and the data context of the XAML content.
 */
using Sydefen.ComponentModel;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.CodeLock
{
    /// <summary>
    /// Interaktionslogik für CodeLockControl.xaml
    /// </summary>
    public partial class CodeLockControl : SydefenControl
    {
        public CodeLockControl(SydefenComponentViewModel ecvm)
            : base(ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();
        }

        /// <summary>
        /// The base is disposed first, then the control template; clearing the data context
        /// detaches the bindings from the view model.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
            DataContext = null;
        }
    }
}
