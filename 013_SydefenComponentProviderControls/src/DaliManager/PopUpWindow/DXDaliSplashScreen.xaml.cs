/*
 * Splash window whose text comes from the static Message field and which closes itself after a
 * fade-out storyboard ends.
 */
using DevExpress.Xpf.Core;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.PopUpWindow
{
    /// <summary>
    /// Interaction logic for DXDaliSplashScreen.xaml
    /// </summary>
    public partial class DXDaliSplashScreen : Window, ISplashScreen
    {
        /// <summary>
        /// Read only in the constructor, so it must be set before the window is created.
        /// </summary>
        public static string Message;
        public DXDaliSplashScreen()
        {
            InitializeComponent();

            board.Completed += OnAnimationCompleted;
            txtBlock.Text = Message;
        }

        /// <summary>
        /// Progress and SetProgressState do nothing, so progress reports have no visible effect.
        /// </summary>
        public void Progress(double value)
        {
        }
        public void CloseSplashScreen()
        {
            // Does not close at once; the window closes in OnAnimationCompleted.
            board.Begin(this);
        }

        public void SetProgressState(bool isIndeterminate)
        {
        }

        void OnAnimationCompleted(object sender, System.EventArgs e)
        {
            // Detaches first so the handler does not stay attached to the storyboard after the
            // window has closed.
            board.Completed -= OnAnimationCompleted;
            Close();
        }
    }
}
