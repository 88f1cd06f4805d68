/*
 * Hosts the server's settings window, bound to the view model passed in. Closing or minimizing
 * only hides the window, so the application keeps running in the background. The Settings and Exit
 * menu items read their headers from the resources at start and again on each UI culture change.
 * Only the Exit item ends the program: it disposes the notify icon, detaches from the culture
 * event and shuts the application down.
 */
using Infralution.Localization.Wpf;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.Webserver.UI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow(Sydefen.WebServer.Definitions.AViewModelBase DataContext)
        {
            this.DataContext = DataContext;
            InitializeComponent();
            _cmiSettings.Header = Properties.Resources.ResourceManager.GetString("cmSettings");
            _cmiExit.Header = Properties.Resources.ResourceManager.GetString("cmExit");
            // The event is static, so it keeps this window reachable until MenuExit_Click removes
            // the handler.
            Infralution.Localization.Wpf.CultureManager.UICultureChanged += CultureManager_UICultureChanged;
        }
        private void CultureManager_UICultureChanged(Object sender, EventArgs e)
        {
            _cmiSettings.Header = Properties.Resources.ResourceManager.GetString("cmSettings");
            _cmiExit.Header = Properties.Resources.ResourceManager.GetString("cmExit");
        }
        /// <summary>
        /// InTaskbar only matters when hiding; showing always restores the taskbar button and
        /// brings the window to the front.
        /// </summary>
        private void ChangeWindowState(bool WindowVisible, bool InTaskbar)
        {
            if (WindowVisible)
            {
                this.ShowInTaskbar = true;
                this.WindowState = System.Windows.WindowState.Normal;
                Activate();
            }
            else
            {
                this.WindowState = System.Windows.WindowState.Minimized;
                this.ShowInTaskbar = InTaskbar;
            }
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling the close keeps the window object alive, so MenuSettings_Click can show
            // it again later.
            e.Cancel = true;
            ChangeWindowState(false, false);
        }
        private void MenuSettings_Click(object sender, RoutedEventArgs e)
        {
            ChangeWindowState(true, true);
        }
        private void MenuExit_Click(object sender, RoutedEventArgs e)
        {
            SydefenStreamingServerNotifyIcon.Dispose();
            Infralution.Localization.Wpf.CultureManager.UICultureChanged -= CultureManager_UICultureChanged;
            Application.Current.Shutdown();
        }
        private void btnMinimizeWindow_Click(object sender, RoutedEventArgs e)
        {
            ChangeWindowState(false, true);
        }

        private void btnCloseWindow_Click(object sender, RoutedEventArgs e)
        {
            ChangeWindowState(false, false);
        }
    }
}
