using System;
using System.Windows;
using DevExpress.Xpf.Core;

namespace Sydefen.Utils.WpfUtils
{
    /// <summary>
    /// Window of the application's dialogs that shows the current theme of XpfThemeManager and
    /// follows a change of theme while it is open.
    /// </summary>
    public class ThemeAwareWindow : Window
    {
        public ThemeAwareWindow()
        {
            ApplyTheme(XpfThemeManager.CurrentTheme);
            XpfThemeManager.OnThemeChanged += ApplyTheme;
        }

        protected override void OnClosed(EventArgs e)
        {
            XpfThemeManager.OnThemeChanged -= ApplyTheme;
            base.OnClosed(e);
        }

        private void ApplyTheme(Theme theme)
        {
            ThemeManager.SetTheme(this, theme);
        }
    }
}
