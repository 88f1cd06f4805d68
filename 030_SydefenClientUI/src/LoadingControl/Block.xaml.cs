/*
 * Code-behind for a user control that only builds its XAML-declared content in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace Sydefen.Client.UI.LoadingControl
{
    public partial class Block : UserControl
    {
        public Block()
        {
            InitializeComponent();
        }
    }
}
