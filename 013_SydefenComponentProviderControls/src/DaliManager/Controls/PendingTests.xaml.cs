/*
 * User control whose constructor only loads its XAML, with no code-behind logic or DataContext
 * setup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.Controls
{
    /// <summary>
    /// Interaktionslogik für PendingTests.xaml
    /// </summary>
    public partial class PendingTests : UserControl
    {
        public PendingTests()
        {
            InitializeComponent();
        }
    }
}
