/*
 * WPF code-behind that sets the given view model as data context, loads the XAML markup, then lets
 * items be dropped onto the control.
 */
using System.Windows;
using System.Windows.Controls;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.FaultManager
{
    /// <summary>
    /// Interaction logic for FaultManagerComponentControl.xaml
    /// </summary>
    public partial class FaultManagerComponentControl : UserControl
    {        
        public FaultManagerComponentControl(SydefenComponentViewModel ecvm)
        {
            // This is set before InitializeComponent, so bindings in the markup find the view
            // model as the elements are built.
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
