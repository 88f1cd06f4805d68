using System.Windows.Media.Animation;

namespace Sydefen.Editor.WpfControls
{
    public partial class MessageSplashScreen
    {
        /// <summary>
        /// The fade-out storyboard of the window's resources (x:Name in a resource gets no field).
        /// </summary>
        private Storyboard board
        {
            get { return (Storyboard)Resources["board"]; }
        }
    }
}
