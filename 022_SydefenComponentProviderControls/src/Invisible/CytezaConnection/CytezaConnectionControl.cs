using Sydefen.Component.Definitions;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.CytezaConnection
{
    /// <summary>
    /// Interaktionslogik für CytezaConnectionControl.xaml
    /// </summary>
    public partial class CytezaConnectionControl : UserControl
    {
        /// <summary>
        /// Setting DataContext ahead of InitializeComponent lets the CYTEZA layout's bindings resolve
        /// against this view model when created. Drops allowed.
        /// </summary>
        public CytezaConnectionControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            AllowDrop = true;
        }
    }
}
