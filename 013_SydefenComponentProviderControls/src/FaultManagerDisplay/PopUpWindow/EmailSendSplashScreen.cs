using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FaultManagerDisplay.PopUpWindow
{
    /// <summary>
    /// Shown while a message is mailed.
    /// </summary>
    public class EmailSendSplashScreen : Window
    {
        public EmailSendSplashScreen()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            Topmost = true;
            Content = new StackPanel
            {
                Margin = new Thickness(16),
                Children = { new TextBlock { Text = "E-mail ...", Margin = new Thickness(0, 0, 0, 8) }, new ProgressBar { IsIndeterminate = true, Width = 200, Height = 12 } }
            };
        }
    }
}
