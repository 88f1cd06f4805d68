/*
 * Switch text control on the shared Sydefen base. On disposal it clears its own bindings, disposes
 * the base, then disposes the template element and drops the reference to it.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.Controler;
using Sydefen.Definitions.IDs;
using System.Windows;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SwitchText
{
    /// <summary>
    /// Interaction logic for SwitchTextControl.xaml
    /// </summary>
    public partial class SwitchTextControl : SydefenControl
    {
        public SwitchTextControl(Component.Definitions.SydefenComponentViewModel ecvm) : base(ecvm)
        {
            this.InitializeComponent();
        }

        public override void Dispose()
        {
            // Bindings are cleared before the base disposal so the control stops taking source
            // updates while it is being torn down.
            BindingOperations.ClearAllBindings(this);
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }
    }
}
