/*
 * Code-behind for the detail-info edit popup; it only builds the window's content from its XAML.
 */
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.PopUpWindow
{
    /// <summary>
    /// Interaction logic for DetailInfoEditPopupWindow.xaml
    /// </summary>
    public partial class DetailInfoEditPopupWindow
    {
        public DetailInfoEditPopupWindow()
        {
            InitializeComponent();
        }
    }
}
