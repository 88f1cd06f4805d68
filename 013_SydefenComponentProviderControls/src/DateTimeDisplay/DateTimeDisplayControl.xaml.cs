using System.Windows;

using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentModel;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DateTimeDisplay
{
    /// <summary>
    /// Interaction logic for DateTimeDisplayControl.xaml
    /// </summary>
    public partial class DateTimeDisplayControl : SydefenControl
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ecvm"></param>
        public DateTimeDisplayControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            // DataContext is set before InitializeComponent so bindings in the XAML see the view
            // model as they are created.
            DataContext = ecvm;

            //Initialize gui
            InitializeComponent();
        }

        public override void Dispose()
        {
            // Base cleanup comes first, then the template is released, and the DataContext is
            // cleared last.
            base.Dispose();
            
            // Dispose of bindings and resources
            SydefenComponentControlTemplate.Dispose();
            // Clearing the field drops the reference to the released template.
            SydefenComponentControlTemplate = null;

            // Dispose of the DataContext last
            DataContext = null;
        }
    }
}
