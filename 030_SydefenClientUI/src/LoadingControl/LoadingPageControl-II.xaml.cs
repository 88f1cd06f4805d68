/*
 * Code-behind for a loading page control whose constructor only builds the content declared in its
 * XAML.
 */
using System.Windows.Controls;


namespace Sydefen.Client.UI.LoadingControl
{
    /// <summary>
    /// Interaction logic for LoadingPageControl-II.xaml
    /// </summary>
    public partial class LoadingPageControl_II : UserControl
    {
        public LoadingPageControl_II()
        {
            InitializeComponent();
        }
    }
}
