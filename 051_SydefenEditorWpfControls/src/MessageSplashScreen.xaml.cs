using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Media.Animation;

namespace Sydefen.Editor.WpfControls
{
    /// <summary>
    /// Interaction logic for MessageSplashScreen.xaml
    /// die folgenden Schritte sind notwendig für die Verwendung:
    //       Public MEssage as String mit dem Inhalt der Message globl setzen.
    //       Dann an geeigneter Stelle
    //       splashScr As SplashScreenManager = SplashScreenManager.Create(GetType(MessageSplashScreen), New DXSplashScreenViewModel With {.Status = "Initializing..."})
    //       splashScr.Show()
    //       beiPassendemAblauf
    //       splashScr.Close()
    /// </summary>
    public partial class MessageSplashScreen : Window, ISplashScreen
    {
        /// <summary>
        /// Sets the message, that will be shown in the fading message window - Default = empty string
        /// </summary>
        public static string Message = string.Empty;

        #region <<< Constructors >>>

        /// <summary>
        /// Message is read once, here in the constructor, so it must be set before the splash
        /// screen is created; changing it later does not update an open window.
        /// </summary>
        public MessageSplashScreen()
        {
            InitializeComponent();
            this.Label1.Content = Message;
            // The window closes only when the fade finishes, so Close is hooked to the
            // storyboard's Completed event rather than called directly.
            this.board.Completed += OnAnimationCompleted;
        }

        #endregion

        #region <<< ISplashScreen Members >>>

        /// <summary>
        /// Closing starts the one-second fade of Opacity from 1 to 0; the window itself closes in
        /// OnAnimationCompleted once the fade has run.
        /// </summary>
        public void CloseSplashScreen()
        {
            this.board.Begin(this);
        }

        /// <summary>
        /// The window shows only a message, so progress reports are ignored.
        /// </summary>
        public void Progress(double value)
        {
        }

        public void SetProgressState(bool isIndeterminate)
        {
        }

        #endregion

        #region <<< Private Methods >>>

        /// <summary>
        /// The handler is detached before closing so that a storyboard run again on this instance
        /// cannot call Close a second time.
        /// </summary>
        private void OnAnimationCompleted(object sender, System.EventArgs e)
        {
            this.board.Completed -= OnAnimationCompleted;
            this.Close();
        }

        #endregion
    }
}
