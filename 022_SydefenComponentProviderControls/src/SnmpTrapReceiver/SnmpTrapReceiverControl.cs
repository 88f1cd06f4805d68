using Sydefen.Component.Definitions;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.SnmpTrapReceiver
{
    /// <summary>
    /// Interaction logic for SnmpTrapReceiverControl.xaml
    /// </summary>
    public partial class SnmpTrapReceiverControl : UserControl
    {
        /// <summary>
        /// The view model is the DataContext before InitializeComponent, so the layout binds to it;
        /// then the panel accepts drops.
        /// </summary>
        public SnmpTrapReceiverControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
