using Sydefen.Component.Definitions;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.CYTEZAFalcon
{
    /// <summary>
    /// Interaction logic for CYTEZAFalconControl.xaml
    /// </summary>
    public partial class CYTEZAFalconControl : UserControl
    {
        /// <summary>
        /// The view model is the DataContext before InitializeComponent, so the layout binds to it;
        /// then the panel accepts drops.
        /// </summary>
        public CYTEZAFalconControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
