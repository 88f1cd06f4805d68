/*
 * Shows the DMX connection component's layout against its view model. The view model is assigned
 * before the layout loads, and the control accepts drops.
 */
using Sydefen.Component.Definitions;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.DmxConnection
{
    /// <summary>
    /// Interaktionslogik für DmxConnectionControl.xaml
    /// </summary>
    public partial class DmxConnectionControl : UserControl
    {
        public DmxConnectionControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            // Without this flag, WPF raises no drop events on this control.
            AllowDrop = true;
        }
    }
}
