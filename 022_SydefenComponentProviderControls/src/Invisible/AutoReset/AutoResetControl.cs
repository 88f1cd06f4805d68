/*
 * Shows the auto-reset component's layout, with its bindings resolving against the supplied view
 * model. The control also accepts drag-and-drop.
 */
using Sydefen.Component.Definitions;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.AutoReset
{
    /// <summary>
    /// Interaktionslogik für AutoResetControl.xaml
    /// </summary>
    public partial class AutoResetControl : UserControl
    {
        public AutoResetControl(SydefenComponentViewModel ecvm)
        {
            // Set before InitializeComponent so the bindings find this view model as the layout
            // loads.
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
