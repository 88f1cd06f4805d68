/*
 * Shows the counter component's layout, bound to the given view model, and lets the control act as
 * a drop target.
 */
using Sydefen.Component.Definitions;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.Counter
{
    /// <summary>
    /// Interaktionslogik für CounterControl.xaml
    /// </summary>
    public partial class CounterControl : UserControl
    {
        public CounterControl(SydefenComponentViewModel ecvm)
        {
            // The view model comes first so that InitializeComponent's bindings see it at once.
            DataContext = ecvm;
            InitializeComponent();
            
            AllowDrop = true;
        }
    }
}
