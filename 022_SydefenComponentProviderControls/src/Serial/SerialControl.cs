using Sydefen.Component.Definitions;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.Serial
{
    /// <summary>
    /// Interaction logic for SerialControl.xaml
    /// </summary>
    public partial class SerialControl : UserControl
    {
        /// <summary>
        /// The view model is the DataContext before InitializeComponent, so the layout binds to it;
        /// then the panel accepts drops.
        /// </summary>
        public SerialControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
