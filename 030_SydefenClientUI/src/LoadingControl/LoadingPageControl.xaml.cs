/*
 * Code-behind for the loading page control: it adds no behaviour of its own, and its constructor
 * only calls InitializeComponent to build its XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;


namespace Sydefen.Client.UI.LoadingControl
{
    /// <summary>
    /// Interaction logic for LoadingPageControl.xaml
    /// </summary>
    public partial class LoadingPageControl : UserControl
    {
        public LoadingPageControl()
        {
            InitializeComponent();
        }
    }
}
