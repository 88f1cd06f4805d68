/*
 * Shows the random generator component's layout. The supplied view model becomes the binding
 * source before the layout is built, and drops are enabled.
 */
using Sydefen.Component.Definitions;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.RandomGenerator
{
    /// <summary>
    /// Interaktionslogik für RandomGeneratorControl.xaml
    /// </summary>
    public partial class RandomGeneratorControl : UserControl
    {
        public RandomGeneratorControl(SydefenComponentViewModel ecvm)
        {
            DataContext = ecvm;
            InitializeComponent();

            // Drops reach this control only while AllowDrop is true.
            AllowDrop = true;
        }
    }
}
