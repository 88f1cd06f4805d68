using Sydefen.Component.Definitions;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.CanBus
{
    /// <summary>
    /// Interaction logic for CanBusControl.xaml
    /// </summary>
    public partial class CanBusControl : UserControl
    {
        /// <summary>
        /// The view model is the DataContext before InitializeComponent, so the layout binds to it;
        /// then the panel accepts drops.
        /// </summary>
        public CanBusControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
