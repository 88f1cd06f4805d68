using System.Windows;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FlipDateTimeDisplay
{
    /// <summary>
    /// Interaction logic for FlipDateTimeDisplayControl.xaml
    /// </summary>
    public partial class FlipDateTimeDisplayControl : SydefenControl
    {
        /// <summary>
        /// constructor 
        /// </summary>
        /// <param name="ecvm"></param>
        public FlipDateTimeDisplayControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            // DataContext is set before InitializeComponent so bindings created while loading the
            // XAML resolve against the view model at once.
            DataContext = ecvm;

            //Initialize gui
            InitializeComponent();
        }

        public override void Dispose()
        {
            // Base cleanup runs first; the template is released after it and the DataContext is
            // cleared last.
            base.Dispose();
            
            // Dispose of bindings and resources
            SydefenComponentControlTemplate.Dispose();
            // Clearing the field drops the reference to the released template so it is not reached
            // again.
            SydefenComponentControlTemplate = null;

            // Dispose of the DataContext last
            DataContext = null;
        }
    }
}
