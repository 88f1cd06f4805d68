/*
 * Picture control on the shared Sydefen base. Its disposal first clears the bindings set on the
 * control itself, then hands over to the base disposal.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using System.Windows;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Picture
{
    /// <summary>
    /// Interaction logic for PictureControl.xaml
    /// </summary>
    public partial class PictureControl : SydefenControl
    {
        public PictureControl(Component.Definitions.SydefenComponentViewModel ecvm) : base(ecvm)
        {
            this.InitializeComponent();
        }

        public override void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
            base.Dispose();
        }
    }
}
