/*
 * Code-behind for the output list editor. It builds its XAML content, closes itself through Close
 * when CloseWithCancel is called, and applies XpfThemeManager.CurrentTheme once base
 * initialization has finished.
 */
using DevExpress.Xpf.Grid;
using Sydefen.Utils;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmClockEditor.AlarmClockOutputListEditor
{
    /// <summary>
    /// Interaktionslogik für AlarmClockOutputListEditor.xaml
    /// </summary>
    public partial class AlarmClockOutputListEditor
    {
        public AlarmClockOutputListEditor()
        {
            InitializeComponent();
        }

        public void CloseWithCancel()
        {
            Close();
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            DevExpress.Xpf.Core.ThemeManager.SetTheme(this, XpfThemeManager.CurrentTheme);
        }
    }
}
