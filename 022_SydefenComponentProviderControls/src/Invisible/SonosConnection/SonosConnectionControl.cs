/*
 * Shows the Sonos connection component's layout. Its bindings resolve against the given view
 * model, and the control accepts drag-and-drop.
 */
using Sydefen.Component.Definitions;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.SonosConnection
{
    /// <summary>
    /// Interaktionslogik für SonosConnectionControl.xaml
    /// </summary>
    public partial class SonosConnectionControl : UserControl
    {
        public SonosConnectionControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            // WPF delivers drop events to this control only while this is set.
            AllowDrop = true;
        }
    }
}
