using Sydefen.Component.Definitions;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.PhillipsHue
{
    /// <summary>
    /// Interaction logic for PhillipsHueControl.xaml
    /// </summary>
    public partial class PhillipsHueControl : UserControl
    {
        /// <summary>
        /// The view model is the DataContext before InitializeComponent, so the layout binds to it;
        /// then the panel accepts drops.
        /// </summary>
        public PhillipsHueControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
