using System;
using System.Windows;

namespace Sydefen.Utils.OSTools
{
    /// <summary>
    /// Brings the application's main window to the front (an alarm in the client).
    /// </summary>
    public static class SetWindowToForeground
    {
        public static void SetToForeground()
        {
            Application app = Application.Current;
            if (app == null)
            {
                return;
            }
            app.Dispatcher.BeginInvoke(new Action(() =>
            {
                Window window = app.MainWindow;
                if (window == null)
                {
                    return;
                }
                if (window.WindowState == WindowState.Minimized)
                {
                    window.WindowState = WindowState.Normal;
                }
                window.Activate();
                window.Topmost = true;
                window.Topmost = false;
                window.Focus();
            }));
        }
    }
}
