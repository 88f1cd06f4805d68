using Sydefen.Component.Definitions;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.CYTEZADataPointPlayer
{
    /// <summary>
    /// Interaction logic for CYTEZADataPointPlayerControl.xaml
    /// </summary>
    public partial class CYTEZADataPointPlayerControl : UserControl
    {
        /// <summary>
        /// The view model is the DataContext before InitializeComponent, so the layout binds to it;
        /// then the panel accepts drops.
        /// </summary>
        public CYTEZADataPointPlayerControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
