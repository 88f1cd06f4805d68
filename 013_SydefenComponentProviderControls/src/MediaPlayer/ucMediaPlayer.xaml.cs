/*
 * Wraps a media element (MediaPlayerElement) so bindings can control playback through dependency
 * properties. Each property's change callback pushes the new value into the element, and any
 * exception is traced rather than thrown. The boolean playback triggers act only when they change
 * to true, so a bound value must go back to false before it can trigger again. Direct UI events
 * cover the rest: the volume slider, a click that toggles the settings panel, rewinding when the
 * media ends, and stopping and closing the media on unload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Definitions;
using Sydefen.Utils.WpfUtils;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MediaPlayer
{
    /// <summary>
    /// Interaction logic for ucMediaPlayer.xaml
    /// </summary>
    public partial class ucMediaPlayer : UserControl, IDisposable
    {

        /// <summary>
        /// The default is string.Empty, and a callback runs only when the value actually changes,
        /// so the element has no source until a real path is bound.
        /// </summary>
        public static readonly DependencyProperty MediaSourceProperty = DependencyProperty.Register(
            nameof(MediaSource), typeof(string), typeof(ucMediaPlayer), new FrameworkPropertyMetadata
        (string.Empty, OnMediaSourceProperyChanged));

        public string MediaSource
        {
            get => (string)GetValue(MediaSourceProperty);
            set => SetValue(MediaSourceProperty, value);
        }
        private static void OnMediaSourceProperyChanged(DependencyObject source,
            DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Only a non-empty string that parses as a relative or absolute URI is applied;
                // for example "clip.mp4" is accepted as a relative URI. Null or an empty string
                // leaves the current source playing.
                if (source is ucMediaPlayer ucp && e.NewValue != null 
                                       && string.IsNullOrEmpty((e.NewValue as string)) is false
                                       && Uri.TryCreate((e.NewValue as string), UriKind.RelativeOrAbsolute, out var uri))

                {
                    ucp.MediaPlayerElement.Source = uri;
                    // Playback starts as soon as the source is set, without the Play property
                    // being set.
                    ucp.MediaPlayerElement.Play();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public static readonly DependencyProperty PlayProperty = DependencyProperty.Register(
            nameof(Play), typeof(bool), typeof(ucMediaPlayer), new FrameworkPropertyMetadata(
                false, OnPlayProperyChanged));

        public bool Play
        {
            get => (bool)GetValue(PlayProperty);
            set => SetValue(PlayProperty, value);
        }
        private static void OnPlayProperyChanged(DependencyObject source,
            DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Only the change from false to true plays. A change from true to false does
                // nothing, which re-arms the trigger.
                if (source is ucMediaPlayer ucp && (bool)e.NewValue)
                {
                    ucp.MediaPlayerElement.Play();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public static readonly DependencyProperty StopProperty = DependencyProperty.Register(
            nameof(Stop), typeof(bool), typeof(ucMediaPlayer), new FrameworkPropertyMetadata(
                false, OnStopProperyChanged));

        public bool Stop
        {
            get => (bool)GetValue(StopProperty);
            set => SetValue(StopProperty, value);
        }
        private static void OnStopProperyChanged(DependencyObject source,
            DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (source is ucMediaPlayer ucp && (bool)e.NewValue)
                {
                    ucp.MediaPlayerElement.Stop();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public static readonly DependencyProperty PauseProperty = DependencyProperty.Register(
            nameof(Pause), typeof(bool), typeof(ucMediaPlayer), new FrameworkPropertyMetadata(
                false, OnPauseProperyChanged));

        public bool Pause
        {
            get => (bool)GetValue(PauseProperty);
            set => SetValue(PauseProperty, value);
        }
        private static void OnPauseProperyChanged(DependencyObject source,
            DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (source is ucMediaPlayer ucp && (bool)e.NewValue)
                {
                    ucp.MediaPlayerElement.Pause();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The default of 0.0 is never pushed, because the callback runs only on a change, so the
        /// element keeps its own volume until Volume is set. WPF media volume runs from 0 to 1.
        /// </summary>
        public static readonly DependencyProperty VolumeProperty = DependencyProperty.Register(
            nameof(Volume), typeof(double), typeof(ucMediaPlayer), new FrameworkPropertyMetadata
                (0.0, OnVolumeProperyChanged));

        public double Volume
        {
            get => (double)GetValue(VolumeProperty);
            set => SetValue(VolumeProperty, value);
        }
        private static void OnVolumeProperyChanged(DependencyObject source,
            DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (source is ucMediaPlayer ucp)
                {
                    ucp.MediaPlayerElement.Volume = Convert.ToDouble((e.NewValue));
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public static readonly DependencyProperty EndedProperty = DependencyProperty.Register(
            nameof(Ended), typeof(bool), typeof(ucMediaPlayer), new FrameworkPropertyMetadata(
                false));

        public bool Ended
        {
            get => (bool) GetValue(EndedProperty);
            set => SetValue(EndedProperty, value);
        }

        public ucMediaPlayer()
        {
            InitializeComponent();
        }

        private void VolumeSlider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // The slider writes to the element directly and not through the Volume property,
                // so Volume can differ from the volume actually in use.
                MediaPlayerElement.Volume = e.NewValue;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void MediaPlayerElement_OnPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Each mouse press flips the panel; a Hidden panel counts as not collapsed and becomes
            // Collapsed.
            if (SettingsGrid.Visibility == Visibility.Collapsed)
            {
                SettingsGrid.Visibility = Visibility.Visible;
            }
            else
            {
                SettingsGrid.Visibility = Visibility.Collapsed;
            }
        }

        public void Dispose()
        {
        }

        private void UcMediaPlayer_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stops playback and closes the media when the control leaves the visual tree.
                MediaPlayerElement.Stop();
                MediaPlayerElement.Close();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void MediaPlayerElement_OnMediaEnded(object sender, RoutedEventArgs e)
        {
            // Stop rewinds to the start, so a later play begins from the beginning.
            MediaPlayerElement.Stop();
        }
    }
}
