/*
 * Code behind for the settings panel. It forwards the start button to the bound view model, lets
 * Enter move out of a text box, and shows or hides a group of advanced runtime fields when a key
 * chord is pressed. The chord is read in the control's KeyDown handler, so the control or one of
 * its children must have keyboard focus for it to work.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sydefen.WebServer.ApplicationManager;

namespace Sydefen.Webserver.UI
{
    /// <summary>
    /// Interaction logic for SettingsUC.xaml
    /// </summary>
    public partial class SettingsUC : UserControl
    {
        private bool _IsCompositionEnabled = true;
        public SettingsUC()
        {
            InitializeComponent();
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // The chord is completed by pressing S while left Shift, left Ctrl and P are already
            // held; the right-hand Shift and Ctrl keys don't count.
            if (e.Key == Key.S)
            {
                if (Keyboard.IsKeyDown(Key.LeftShift) && Keyboard.IsKeyDown(Key.LeftCtrl) &&
                    Keyboard.IsKeyDown(Key.P))
                {
                    // The tab item's current visibility decides the direction, and all eleven
                    // controls are set to match it, so pressing the chord again flips the whole
                    // group back.
                    if (tbiRuntime.Visibility == Visibility.Visible)
                    {
                        tbiRuntime.Visibility = Visibility.Collapsed;
                        lWebServerRootPath.Visibility = Visibility.Collapsed;
                        tbWebServerRootPath.Visibility = Visibility.Collapsed;
                        lClientApplicationPath.Visibility = Visibility.Collapsed;
                        tbClientApplicationPath.Visibility = Visibility.Collapsed;
                        lStreamingApplicationStartParameter.Visibility = Visibility.Collapsed;
                        tbStreamingApplicationStartParameter.Visibility = Visibility.Collapsed;
                        lQualityLevel.Visibility = Visibility.Collapsed;
                        tbQualityLevel.Visibility = Visibility.Collapsed;
                        tbFramerate.Visibility = Visibility.Collapsed;
                        lFramerate.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        tbiRuntime.Visibility = Visibility.Visible;
                        lWebServerRootPath.Visibility = Visibility.Visible;
                        tbWebServerRootPath.Visibility = Visibility.Visible;
                        lClientApplicationPath.Visibility = Visibility.Visible;
                        tbClientApplicationPath.Visibility = Visibility.Visible;
                        lStreamingApplicationStartParameter.Visibility = Visibility.Visible;
                        tbStreamingApplicationStartParameter.Visibility = Visibility.Visible;
                        lQualityLevel.Visibility = Visibility.Visible;
                        tbQualityLevel.Visibility = Visibility.Visible;
                        tbFramerate.Visibility = Visibility.Visible;
                        lFramerate.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// The start button starts the server, or stops it while it runs, through the view model
        /// the page is bound to.
        /// </summary>
        private void btnStartServer_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindowViewModel)DataContext).StartStopServerEvent_FromUI(sender, e);
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox tb = sender as TextBox;
                // Moving focus off the box lets Enter commit its text, for example when its Text
                // binding uses the TextBox default of updating on lost focus; the second move then
                // puts focus on the last focusable element.
                if (e.Key == Key.Return)
                {
                    tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Last));
                }
            }
        }
    }
}
