/*
 * Shows the sequence component's layout, bound to its view model, and lets items be dropped onto
 * the control.
 */
using Sydefen.Component.Definitions;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.Sequence
{
    /// <summary>
    /// Interaktionslogik für SequenceControl.xaml
    /// </summary>
    public partial class SequenceControl : UserControl
    {
        public SequenceControl(SydefenComponentViewModel ecvm)
        {
            // Assigned ahead of InitializeComponent, so the bindings resolve against this view
            // model from the first load.
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
