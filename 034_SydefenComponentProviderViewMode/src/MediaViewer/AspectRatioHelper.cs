/*
 * Keeps a WPF window's width matched to the aspect ratio of a LibVLC video, using 16:9 until a
 * media's video track has been parsed. The constructor hooks the window's SizeChanged event, and
 * AttachToMedia starts network parsing; once parsing is done, the track's width-to-height ratio
 * replaces the default and the window is resized on the UI dispatcher. Each later size change
 * recomputes the width from the current height.
 */
using LibVLCSharp.Shared;
using LibVLCSharp.WPF;
using System;
using System.Linq;
using System.Windows;

namespace Sydefen.ComponentProvider.ViewModelVisible.MediaViewer
{
    public class AspectRatioHelper
    {
        private readonly VideoView _videoView;
        private readonly Window _window;
        /// <summary>
        /// Width divided by height; 16/9 is about 1.778.
        /// </summary>
        private double _aspectRatio = 16.0 / 9.0; // Default aspect ratio
        private bool _autoAdjustEnabled = true;

        public AspectRatioHelper(VideoView videoView, Window window)
        {
            _videoView = videoView ?? throw new ArgumentNullException(nameof(videoView));
            _window = window ?? throw new ArgumentNullException(nameof(window));

            // Removing before adding leaves a single subscription even if the handler is already
            // attached; removing a handler that is absent does nothing.
            _window.SizeChanged -= OnWindowSizeChanged;
            _window.SizeChanged += OnWindowSizeChanged;
        }

        public void AttachToMedia(Media media)
        {
            if (media == null)
                return;

            // The same remove-then-add pattern keeps one handler per media when AttachToMedia is
            // called more than once.
            media.ParsedChanged -= OnMediaParsedChanged;
            media.ParsedChanged += OnMediaParsedChanged;

            // Parse asynchronously to get video dimensions
            media.Parse(MediaParseOptions.ParseNetwork);
        }

        private void OnMediaParsedChanged(object sender, MediaParsedChangedEventArgs e)
        {
            // Intermediate statuses are ignored; only Done carries track data.
            if (e.ParsedStatus != MediaParsedStatus.Done)
                return;

            var media = sender as Media;
            if (media?.Tracks == null)
                return;

            var videoTrack = media.Tracks.FirstOrDefault(t => t.TrackType == TrackType.Video);

            // A zero width or height keeps the previous ratio and avoids dividing by zero.
            if (videoTrack.Data.Video.Width > 0 && videoTrack.Data.Video.Height > 0)
            {
                // Calculate aspect ratio
                _aspectRatio = (double)videoTrack.Data.Video.Width / (double)videoTrack.Data.Video.Height;

                // Adjust window size after parsing
                Application.Current.Dispatcher.Invoke(() => AdjustWindowSize());
            }
        }

        private void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!_autoAdjustEnabled)
                return;

            AdjustWindowSize();
        }

        /// <summary>
        /// Example: an ActualHeight of 720 with a 16/9 ratio gives a width of 1280, and a result
        /// below MinWidth leaves Width unchanged. The flag is cleared during the assignment so that
        /// a SizeChanged handled in that time returns early instead of re-entering.
        /// </summary>
        private void AdjustWindowSize()
        {
            _autoAdjustEnabled = false;


            double index = _window.ActualHeight * _aspectRatio;

            if (index >= _window.MinWidth)
            {
                _window.Width = index;
            }

            _autoAdjustEnabled = true;
        }

        /// <summary>
        /// Runs the resize whatever the state of _autoAdjustEnabled.
        /// </summary>
        public void ForceAdjust()
        {
            AdjustWindowSize();
        }

        public void Dispose()
        {
        }
    }
}
