/*
 * Code-behind for a plain user control whose constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SimpleCalendar
{
    /// <summary>
    /// Interaction-Logik für SimpleCalendarMain.xaml
    /// </summary>
    public partial class SimpleCalendarMain : UserControl
    {
        public SimpleCalendarMain()
        {
            InitializeComponent();
        }
    }
}
