using Sydefen.Component.Definitions;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.ChargeHistoryBridge
{
    /// <summary>
    /// Interaction logic for ChargeHistoryBridgeControl.xaml
    /// </summary>
    public partial class ChargeHistoryBridgeControl : UserControl
    {
        /// <summary>
        /// The view model is the DataContext before InitializeComponent, so the layout binds to it;
        /// then the panel accepts drops.
        /// </summary>
        public ChargeHistoryBridgeControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
