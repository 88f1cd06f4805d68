/*
 * Hosts the file picker view for a component view model. Disposal clears every binding on this
 * control before the base disposal runs, then disposes the template and drops the reference to it.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FilePicker
{
    /// <summary>
    /// Interaction logic for FilePickerControl.xaml
    /// </summary>
    public partial class FilePickerControl : SydefenControl
    {


        public FilePickerControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }

        public override void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
            base.Dispose();

            // Dispose of bindings and resources
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }
    }
}
