// Stand-in for LibVLCSharp.WPF.VideoView, written from the project's calls: a content control whose video area is a
// WinForms panel in a WindowsFormsHost; the handle of that panel is given to MediaPlayer (Hwnd), where VLC draws.
// Content set in XAML lies in a grid beside the video area.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Markup;
using LibVLCSharp.Shared;

namespace LibVLCSharp.WPF
{
    [ContentProperty("Content")]
    public class VideoView : ContentControl
    {
        public static readonly DependencyProperty MediaPlayerProperty = DependencyProperty.Register("MediaPlayer", typeof(MediaPlayer), typeof(VideoView), new PropertyMetadata(null, (d, e) => ((VideoView)d).Attach(e.OldValue as MediaPlayer, e.NewValue as MediaPlayer)));

        private readonly System.Windows.Forms.Panel _Panel = new System.Windows.Forms.Panel { BackColor = System.Drawing.Color.Black };
        private readonly ContentPresenter _Overlay = new ContentPresenter();

        public VideoView()
        {
            var grid = new Grid();
            grid.Children.Add(new WindowsFormsHost { Child = _Panel });
            grid.Children.Add(_Overlay);
            base.Content = grid;
        }

        public new object Content { get { return _Overlay.Content; } set { _Overlay.Content = value; } }

        public MediaPlayer MediaPlayer { get { return (MediaPlayer)GetValue(MediaPlayerProperty); } set { SetValue(MediaPlayerProperty, value); } }

        private void Attach(MediaPlayer oldPlayer, MediaPlayer newPlayer)
        {
            if (oldPlayer != null) oldPlayer.Hwnd = System.IntPtr.Zero;
            if (newPlayer != null) newPlayer.Hwnd = _Panel.Handle;
        }
    }
}
