/*
 * Shows one video stream in a WPF window through a LibVLC media player, with a popup menu for
 * play, pause, stop, volume, mute, border toggling, snapshots and switching to another entry of a
 * URL list. The constructor fills the list and creates the aspect-ratio helper. Init then creates
 * the hide-menu timer, the LibVLC instance and the player, wires the player events and starts the
 * first URL. ChangeMediaAsync and WaitForPlayingAsync share _isMediaLoading and _pendingUrl, so a
 * switch requested during a load is queued and run once the player reports playing. On close the
 * window passes its geometry and player state to vm and releases the player, and CameraWindowState
 * with CameraWindowStateStorage writes such states to and reads them from an XML file.
 */
using Sydefen.DataPackets.MediaViewer;
using Sydefen.Definitions;
using Sydefen.Definitions.MediaViewer;
using Sydefen.Components.Resources;
using Sydefen.Utils.WpfUtils;
using LibVLCSharp.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace Sydefen.ComponentProvider.ViewModelVisible.MediaViewer
{
    using MediaPlayer = LibVLCSharp.Shared.MediaPlayer;

    /// <summary>
    /// Interaction logic for CameraWindow.xaml
    /// </summary>
    public partial class CameraWindow : Window
    {
        /// <summary>
        /// LibVLC instance created in Init and disposed in DeInit; the player and every Media built
        /// in this class come from it.
        /// </summary>
        private LibVLC _libVLC;
        /// <summary>
        /// Player bound to videoView. It is null before Init and after DeInit, which is why most
        /// handlers test it before use.
        /// </summary>
        private MediaPlayer _mediaPlayer;
        /// <summary>
        /// Closes the popup menu 7 seconds after ShowMenu starts it; HideMenu stops it.
        /// </summary>
        private DispatcherTimer _hideMenuTimer;
        /// <summary>
        /// Address of the media now shown. The constructor sets it and each ChangeMediaAsync
        /// replaces it, and it feeds the title, snapshot file names, the saved state and the
        /// local-file test for automatic replay.
        /// </summary>
        private Uri _CurrentMediaUri;
        private MediaViewerViewModel vm;
        /// <summary>
        /// URL requested while another load was still running. Only the latest request is kept, and
        /// WaitForPlayingAsync loads it after the current load starts playing.
        /// </summary>
        private string _pendingUrl;
        /// <summary>
        /// Media created by ChangeMediaAsync, disposed there before its successor is made; the
        /// first media from Init is not stored here.
        /// </summary>
        private Media _CurrentMedia;
        private MediaViewerPlayList _MediaViewerPlayList;
        private AspectRatioHelper _aspectRatioHelper;
        /// <summary>
        /// Copy of the given play list, used as the ItemsSource of listBoxUrls.
        /// </summary>
        private ObservableCollection<PlayListItem> PlayList;
        /// <summary>
        /// Runs vlcGridDoubleClickExecute, which opens the popup menu.
        /// </summary>
        public ICommand VlcGridDoubleClickCommand { get; }
        /// <summary>
        /// True from the start of a media switch until WaitForPlayingAsync sees playback or gives
        /// up, or the player raises an error; while it is true, new switch requests only go to
        /// _pendingUrl.
        /// </summary>
        private bool _isMediaLoading;
        /// <summary>
        /// Set on entry to ChangeMediaAsync and cleared on each of its exits, including the
        /// exception path.
        /// </summary>
        private bool _IsChanging;
        /// <summary>
        /// Held in a field so DeInit can remove the same delegate instance that Init subscribed.
        /// </summary>
        private EventHandler<EventArgs> _EndReachedHandler;
        /// <summary>
        /// Name handed back to vm on close and stored in CameraWindowState.Name.
        /// </summary>
        public string VmName = string.Empty;

        #region C'Tor
        /// <summary>
        /// Only the window style is read from wndState here; without it the window starts
        /// borderless. url must form an absolute URI, or the Uri constructor throws before any
        /// control is created.
        /// </summary>
        public CameraWindow(MediaViewerViewModel vm, string url, MediaViewerPlayList playList, string vmName = "", CameraWindowState wndState = null, bool TopMost = true)
        {
            this.vm = vm;
            VmName = vmName;
            _CurrentMediaUri = new Uri(url);
            _MediaViewerPlayList = playList;

            // Bindings in the markup resolve against the window itself.
            DataContext = this;

            InitializeComponent();

            VlcGridDoubleClickCommand = new RelayCommand(vlcGridDoubleClickExecute);
            WindowStyle = wndState != null ? wndState.WindowStyle : WindowStyle.None;
            Topmost = TopMost;

            // Removing before adding leaves exactly one subscription.
            Closed -= CameraWindow_Closed;
            Closed += CameraWindow_Closed;
            CreatePlayList(_MediaViewerPlayList);
            // The helper has to exist before Init, because Init attaches the first media to it.
            _aspectRatioHelper = new AspectRatioHelper(videoView, this);
            // Init is async void, so the constructor returns before playback starts, and Init
            // handles its own exceptions.
            Init();
        }

        private void vlcGridDoubleClickExecute(object parameter)
        {
            try
            {
                ShowMenu();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void CreatePlayList(MediaViewerPlayList playList)
        {
            try
            {
                // A null list makes the ObservableCollection constructor throw; the catch leaves
                // the list box without items.
                PlayList = new ObservableCollection<PlayListItem>(playList);
                listBoxUrls.ItemsSource = PlayList;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens the popup and starts its 7-second hide timer.
        /// </summary>
        private void OnMouseClick(object sender, MouseButtonEventArgs e)
        {
            ShowMenu();
            VideoPopupMenu.IsOpen = true;
        }

        /// <summary>
        /// Lets the left button drag the window, which is the only way to move it while it has no
        /// border.
        /// </summary>
        private void OnMouseDownMoveWindow(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        #endregion

        #region Popup Actions
        /// <summary>
        /// Play returns early while the media is opening, buffering or playing, so a repeated click
        /// has no effect.
        /// </summary>
        private async void btnStart_Click(object sender, RoutedEventArgs e)
        {
            await Play();
            HideMenu();
        }

        private async void btnPause_Click(object sender, RoutedEventArgs e)
        {
            await Pause();
            HideMenu();
        }

        /// <summary>
        /// Calls the player directly on the UI thread, whereas the Stop method skips when nothing
        /// is playing.
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            _mediaPlayer.Stop();
            HideMenu();
        }

        /// <summary>
        /// Only an entry with an absolute URL starts a switch; the finally block closes the menu in
        /// every case, even when the switch throws.
        /// </summary>
        private async void listBoxUrls_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                var Item = listBoxUrls.SelectedItem as PlayListItem;

                if (Item == null)
                    return;

                if (Item.Url == null)
                    return;

                if (!Uri.TryCreate(Item.Url, UriKind.Absolute, out Uri validatedUri))
                    return;

                await ChangeMediaAsync(Item.Url);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                HideMenu();
            }
        }

        /// <summary>
        /// Switches between no border and a single border; GetWindowState saves the current choice.
        /// </summary>
        private void ToggleBorder(object sender, RoutedEventArgs e)
        {
            WindowStyle = WindowStyle == WindowStyle.None ? WindowStyle.SingleBorderWindow : WindowStyle.None;
            HideMenu();
        }

        /// <summary>
        /// Sets the mute caption each time the menu opens, so it matches the player's current mute
        /// flag.
        /// </summary>
        private void VideoPopupMenu_Opened(object sender, EventArgs e)
        {
            try
            {
                btnMute.Content = _mediaPlayer.Mute == true ? ResourceCache.Instance.GetString("MEDIAVIEWER", "POPUP_MUTE_ON") : ResourceCache.Instance.GetString("MEDIAVIEWER", "POPUP_MUTE_OFF");
            }
            catch (Exception ex)
            {
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Toggles mute and updates the caption from the resource strings under MEDIAVIEWER.
        /// </summary>
        private void btnMute_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_mediaPlayer == null)
                    return;

                _mediaPlayer.Mute = !_mediaPlayer.Mute;
                btnMute.Content = _mediaPlayer.Mute == true ? ResourceCache.Instance.GetString("MEDIAVIEWER", "POPUP_MUTE_ON") : ResourceCache.Instance.GetString("MEDIAVIEWER", "POPUP_MUTE_OFF");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Raises the volume by 5 up to 100: at 97 the sum 102 exceeds 100, so 100 is set instead.
        /// </summary>
        private void btnVolumePlus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_mediaPlayer != null)
                {
                    if (_mediaPlayer.Volume + 5 > 100)
                    {
                        _mediaPlayer.Volume = 100;
                        return;
                    }

                    _mediaPlayer.Volume = _mediaPlayer.Volume + 5;
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Lowers the volume by 5 down to 0: at 3 the result -2 is below 0, so 0 is set.
        /// </summary>
        private void btnVolumeMinus_Click(object sender, RoutedEventArgs e)
        {
            if (_mediaPlayer != null)
            {
                if (_mediaPlayer.Volume - 5 < 0)
                {
                    _mediaPlayer.Volume = 0;
                    return;
                }

                _mediaPlayer.Volume = _mediaPlayer.Volume - 5;
            }
        }
        #endregion

        #region Mediaplayer Events
        /// <summary>
        /// This handler, Buffering and Stopped are subscribed in Init and removed in DeInit but
        /// take no action.
        /// </summary>
        private void MediaPlayer_MediaChanged(object sender, EventArgs e)
        {
        }

        private void MediaPlayer_Buffering(object sender, MediaPlayerBufferingEventArgs e)
        {
        }

        /// <summary>
        /// LibVLC raises its events on its own threads, so the title change is posted to a
        /// dispatcher.
        /// </summary>
        private void MediaPlayer_Playing(object sender, EventArgs e)
        {
            GetCurrentDispatcher()?.InvokeAsync(() =>
            {
                Title = _CurrentMediaUri?.ToString() ?? string.Empty;
            });
        }

        /// <summary>
        /// Ends the loading phase, so later switch requests run at once instead of being queued.
        /// </summary>
        private void MediaPlayer_Error(object sender, EventArgs e)
        {
            _isMediaLoading = false;
        }

        private void MediaPlayer_Stopped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Tells vm that the media ended, then restarts playback only for a local file when
        /// vm.AutomaticReplay is set; streams are not replayed. The outer await finishes once the
        /// inner async lambda reaches its first await, not when the replay is done. Play proceeds
        /// here because an ended media is not opening, buffering or playing.
        /// </summary>
        private async Task MediaPlayer_EndReached(object sender, EventArgs e)
        {
            await this.Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    var vm = this.vm;
                    vm?.SendMediaEndedToModel();

                    if (vm != null && vm.AutomaticReplay && _CurrentMediaUri.IsFile)
                    {
                        await Task.Delay(50);
                        await Play();
                    }
                }
                catch (Exception ex)
                {
                }
            });
              
        }


        #endregion

        #region MediaPlayer Methods
        /// <summary>
        /// True while the current media is opening, buffering or playing. It is false with no
        /// player or no media, and for paused, stopped, ended or error states.
        /// </summary>
        private bool MediaIsRunning
        {
            get
            {
                bool isRunning = false;

                if (_mediaPlayer != null)
                    if (_mediaPlayer.Media != null)
                        isRunning = _mediaPlayer.Media.State == VLCState.Opening ||
                                    _mediaPlayer.Media.State == VLCState.Buffering ||
                                    _mediaPlayer.Media.State == VLCState.Playing;

                return isRunning;
            }
        }

        /// <summary>
        /// Does nothing when no media is set or playback is already running. A media argument
        /// replaces the current media; without one the current media starts again. The player call
        /// runs on the window's dispatcher.
        /// </summary>
        public async Task Play(Media media = null)
        {
            try
            {
                if (_mediaPlayer == null || _mediaPlayer.Media == null || _mediaPlayer.IsPlaying || MediaIsRunning)
                    return;

                await this.Dispatcher.InvokeAsync(() =>
                {
                    if (media != null)
                    {
                        _mediaPlayer.Play(media);
                        return;
                    }

                    _mediaPlayer.Play();
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Pauses only while playing and only when the media reports that it can pause; media that
        /// cannot pause keeps playing.
        /// </summary>
        public async Task Pause()
        {
            try
            {
                if (_mediaPlayer == null)
                    return;

                if (!_mediaPlayer.IsPlaying)
                    return;

                if (!_mediaPlayer.CanPause)
                    return;

                await this.Dispatcher.InvokeAsync(() =>
                {
                    _mediaPlayer.Pause();
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stops only while playing, on the window's dispatcher.
        /// </summary>
        public async Task Stop()
        {
            try
            {
                if (_mediaPlayer == null)
                    return;

                if (!_mediaPlayer.IsPlaying)
                    return;

                await this.Dispatcher.InvokeAsync(() =>
                {
                    _mediaPlayer.Stop();
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Selects the branch of ChangeVolumeAsync; only Volume reads the parameter, as an absolute
        /// level.
        /// </summary>
        private enum VolumeAction
        {
            Mute,
            VolumePlus,
            VolumeMinus,
            Volume
        }

        /// <summary>
        /// Runs on a thread-pool thread. Volume clamps the converted parameter to 0 through 100, so
        /// 130 becomes 100 and -5 becomes 0; the plus and minus branches step by 5 within the same
        /// limits; Mute toggles the flag. Errors, including a failed conversion, are caught inside
        /// the task.
        /// </summary>
        private async Task ChangeVolumeAsync(VolumeAction action, object parameter)
        {
            await Task.Run(() =>
            {
                try
                {
                    if (_mediaPlayer != null)
                    {
                        switch (action)
                        {
                            case VolumeAction.Volume:
                                {
                                    if (_mediaPlayer == null)
                                        return;

                                    // Convert.ToInt32 accepts numbers and numeric strings and
                                    // turns null into 0, which sets the volume to 0.
                                    int newVolume = Convert.ToInt32(parameter);
                                    if (newVolume <= 0)
                                        newVolume = 0;

                                    if (newVolume >= 100)
                                        newVolume = 100;

                                    _mediaPlayer.Volume = newVolume;
                                    break;
                                }

                            case VolumeAction.VolumePlus:
                                {
                                    if (_mediaPlayer == null)
                                        return;

                                    if (_mediaPlayer.Volume + 5 > 100)
                                    {
                                        _mediaPlayer.Volume = 100;
                                        break;
                                    }

                                    _mediaPlayer.Volume = _mediaPlayer.Volume + 5;
                                    break;
                                }
                            case VolumeAction.VolumeMinus:
                                {
                                    if (_mediaPlayer == null)
                                        return;

                                    if (_mediaPlayer.Volume - 5 < 0)
                                    {
                                        _mediaPlayer.Volume = 0;
                                        break;
                                    }

                                    _mediaPlayer.Volume = _mediaPlayer.Volume - 5;
                                    break;
                                }
                            case VolumeAction.Mute:
                                {
                                    if (_mediaPlayer != null)
                                        _mediaPlayer.Mute = !_mediaPlayer.Mute;

                                    break;
                                }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            });
        }

        /// <summary>
        /// Switches the player in stages. First the current media is stopped off the UI thread,
        /// then there is a 100 ms pause. Next, on the dispatcher, the old media is disposed and the
        /// new one is played, and finally the method waits for playback. During a load a new URL is
        /// only stored: for quick requests A, B and C, A loads, C overwrites B in _pendingUrl, and
        /// C loads after A plays.
        /// </summary>
        public async Task ChangeMediaAsync(string newUrl)
        {
            _IsChanging = true;
            if (_mediaPlayer == null)
            {
                _IsChanging = false;
                return;
            }

            if (_isMediaLoading)
            {
                _pendingUrl = newUrl;
                _IsChanging = false;
                return;
            }

            _isMediaLoading = true;
            _pendingUrl = null;

            // A playing media is paused and given 500 ms before Stop. The wait blocks a pool
            // thread, not the UI thread.
            await Task.Run(() =>
            {
                if (_mediaPlayer.IsPlaying)
                {
                    _mediaPlayer.Pause();

                    Task.Delay(500).Wait();
                }

                _mediaPlayer.Stop();
            });

            await Task.Delay(100); // kleine Pause für VLC

            try
            {
            // Disposing, creating and starting the media run on the dispatcher chosen by
            // GetCurrentDispatcher.
            await GetCurrentDispatcher().InvokeAsync(() =>
            {
                if (_CurrentMedia != null)
                {
                    _CurrentMedia.Dispose();
                    _CurrentMedia = null;
                    GC.Collect();
                }

                // A newUrl that is not an absolute URI throws here. The catch below clears both
                // flags so later requests are not queued forever, then rethrows to the caller.
                _CurrentMediaUri = new Uri(newUrl);
                _CurrentMedia = new Media(_libVLC, _CurrentMediaUri);
                // The new media is attached to the aspect-ratio helper before Play, as Init does
                // for the first media.
                _aspectRatioHelper.AttachToMedia(_CurrentMedia);

                _mediaPlayer.Play(_CurrentMedia);
            });
            }
            catch
            {
                _isMediaLoading = false;
                _IsChanging = false;
                throw;
            }


            // Loading stays flagged until this wait ends, so requests arriving meanwhile are
            // queued.
            await WaitForPlayingAsync();
            _IsChanging = false;
        }

        /// <summary>
        /// Polls IsPlaying every 200 ms for up to 5000 ms, which is at most 25 delays. Loading ends
        /// either way, but the queued URL is loaded only when playback started; after a timeout it
        /// stays stored until the next ChangeMediaAsync clears it.
        /// </summary>
        private async Task WaitForPlayingAsync()
        {
            int timeout = 5000; // max. 5 Sekunden warten
            int interval = 200;
            int elapsed = 0;

            while (_mediaPlayer != null && !_mediaPlayer.IsPlaying && elapsed < timeout)
            {
                await Task.Delay(interval);
                elapsed += interval;
            }

            if (_mediaPlayer != null && _mediaPlayer.IsPlaying)
            {
                _isMediaLoading = false;

                if (_pendingUrl != null)
                {
                    string url = _pendingUrl;
                    _pendingUrl = null;
                    // The queued URL is cleared before the recursive call so it loads once, and
                    // the nested call can queue a newer one.
                    await ChangeMediaAsync(url);
                }
            }
            else
            {
                _isMediaLoading = false;
            }
        }

        /// <summary>
        /// Starts from the calling thread's dispatcher. It uses the application dispatcher when one
        /// exists and AppFunctions.IsClient() returns true, otherwise the window's own dispatcher.
        /// On an exception the first choice is kept.
        /// </summary>
        private Dispatcher GetCurrentDispatcher()
        {
            Dispatcher Dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            try
            {
                if (System.Windows.Application.Current?.Dispatcher != null && AppFunctions.IsClient())
                    Dispatcher = System.Windows.Application.Current.Dispatcher;
                else if (this.Dispatcher != null)
                    Dispatcher = this.Dispatcher;
            }
            catch(Exception ex)
            {
            }

            return Dispatcher;
        }

        /// <summary>
        /// Works only while playing. It writes a snapshot of video output 0 at the video's own
        /// size, since width and height are 0, then reports the file path to vm after a 5 ms delay.
        /// </summary>
        public async Task TriggerSnapshot()
        {
            try
            {
                if (_mediaPlayer == null || _mediaPlayer.Media == null || !_mediaPlayer.IsPlaying)
                    return;

                var SnapshotPath = vm?.SnapshotPath ?? string.Empty;

                //Falls Verzeichnis von VM noch nicht gesetzt sein sollte, Standardverzeichnis der Bilder benutzen.
                if (string.IsNullOrEmpty(SnapshotPath))
                    SnapshotPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonPictures);

                // SnapshotPathHelper builds the file name from the folder and the current media
                // URI.
                var filePath = SnapshotPathHelper.GetSnapshotFilePath(SnapshotPath, _CurrentMediaUri);

                _mediaPlayer.TakeSnapshot(0, filePath, 0, 0);
                await Task.Delay(5);

                if (vm != null)
                    vm.SendSnapshotFileNameToModel(filePath);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        #region View/Media
        /// <summary>
        /// Opens the popup and starts the timer whose tick calls HideMenu; a failure is logged.
        /// </summary>
        private void ShowMenu()
        {
            try
            {
                VideoPopupMenu.IsOpen = true;
                 _hideMenuTimer.Start();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void HideMenu()
        {
            VideoPopupMenu.IsOpen = false;
            _hideMenuTimer.Stop();
        }

        /// <summary>
        /// Runs once from the constructor, in this order: timer, LibVLC instance, player bound to
        /// videoView, event handlers, then the first media. Any exception is swallowed, and a
        /// failure before the player exists leaves _mediaPlayer null.
        /// </summary>
        private async void Init()
        {
            try
            {
                if (_hideMenuTimer == null)
                {
                    _hideMenuTimer = new DispatcherTimer();
                    _hideMenuTimer.Interval = TimeSpan.FromSeconds(7);
                    _hideMenuTimer.Tick -= _hideMenuTimer_Tick;
                    _hideMenuTimer.Tick += _hideMenuTimer_Tick;
                }
                // Options for hardware decoding, the Direct3D 11 video output, no title overlay on
                // the video, a rebuilt plugin cache and quiet logging.
                _libVLC = new LibVLC(
                       "--avcodec-hw=dxva2",
                       "--vout=direct3d11",
                       "--no-video-title-show",
                       "--reset-plugins-cache",
                        "--quiet"
                    );

                _mediaPlayer = new MediaPlayer(_libVLC);
                videoView.MediaPlayer = _mediaPlayer;

                _mediaPlayer.MediaChanged -= MediaPlayer_MediaChanged;
                _mediaPlayer.MediaChanged += MediaPlayer_MediaChanged;

                _mediaPlayer.Buffering -= MediaPlayer_Buffering;
                _mediaPlayer.Buffering += MediaPlayer_Buffering;

                _mediaPlayer.Playing -= MediaPlayer_Playing;
                _mediaPlayer.Playing += MediaPlayer_Playing;

                _mediaPlayer.EncounteredError -= MediaPlayer_Error;
                _mediaPlayer.EncounteredError += MediaPlayer_Error;

                _mediaPlayer.Stopped -= MediaPlayer_Stopped;
                _mediaPlayer.Stopped += MediaPlayer_Stopped;

                // EndReached expects a plain EventHandler, so the Task-returning handler is
                // wrapped in an async lambda, and the wrapper is kept so DeInit can remove it.
                _EndReachedHandler = async (sender, e) =>
                {
                    await MediaPlayer_EndReached(sender, e);
                };

                _mediaPlayer.EndReached -= _EndReachedHandler;
                _mediaPlayer.EndReached += _EndReachedHandler;

                // The first media is built from the location string, while ChangeMediaAsync builds
                // later ones from a Uri.
                var media = new Media(_libVLC, _CurrentMediaUri.ToString(), FromType.FromLocation);

                _aspectRatioHelper.AttachToMedia(media);

                // Setting Media first passes Play's test that the player has media; Play then
                // starts this media.
                _mediaPlayer.Media = media;
                await Play(media);
            }
            catch (Exception ex)
            {
            }
        }

        private void _hideMenuTimer_Tick(object sender, EventArgs e)
        {
            HideMenu();
        }

        /// <summary>
        /// Detaches the view, stops the player, removes every handler Init added, and disposes the
        /// player before the LibVLC instance it was created from. Then it drops the timer.
        /// Exceptions are swallowed.
        /// </summary>
        private void DeInit()
        {
            try
            {
                // Detached first, so the view no longer uses a player that is about to be
                // disposed.
                videoView.MediaPlayer = null;

                if (_mediaPlayer != null)
                {
                    _mediaPlayer.Stop();
                    _mediaPlayer.MediaChanged -= MediaPlayer_MediaChanged;
                    _mediaPlayer.Buffering -= MediaPlayer_Buffering;
                    _mediaPlayer.Playing -= MediaPlayer_Playing;
                    _mediaPlayer.EncounteredError -= MediaPlayer_Error;
                    _mediaPlayer.Stopped -= MediaPlayer_Stopped;
                    _mediaPlayer.EndReached -= _EndReachedHandler;
                    _mediaPlayer.Dispose();
                    _mediaPlayer = null;
                }

                _libVLC?.Dispose();
                _libVLC = null;

                _hideMenuTimer.Tick -= _hideMenuTimer_Tick;
                _hideMenuTimer = null;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Collects geometry, window style, URL, audio settings and playback state. With no player,
        /// mute is false and volume is 50. On an exception the method returns the empty state
        /// created first, never null.
        /// </summary>
        public CameraWindowState GetWindowState()
        {
            var wndState = new CameraWindowState();
            try
            {
                wndState = new CameraWindowState()
                {
                    Name = VmName,
                    Url = _CurrentMediaUri?.ToString(),
                    Top = this.Top,
                    Left = this.Left,
                    Height = this.Height,
                    Width = this.Width,
                    WindowStyle = this.WindowStyle,
                    Mute = _mediaPlayer?.Mute ?? false,
                    Volume = _mediaPlayer != null ? _mediaPlayer.Volume : 50,
                    MediaViewerState = GetCurrentMediaState()
                };
            }
            catch (Exception ex)
            {
            }

            return wndState;
        }

        /// <summary>
        /// Maps only playing, paused and stopped. Opening, buffering, ended, error and a missing
        /// player all give Undefined.
        /// </summary>
        private MediaViewerState GetCurrentMediaState()
        {
            MediaViewerState state = MediaViewerState.Undefined;

            try
            {
                if (_mediaPlayer == null)
                    return state;

                if (_mediaPlayer.State == VLCState.Playing)
                {
                    state = MediaViewerState.Playing;
                }
                else if (_mediaPlayer.State == VLCState.Paused)
                {
                    state = MediaViewerState.Paused;
                }
                else if (_mediaPlayer.State == VLCState.Stopped)
                {
                    state = MediaViewerState.Stopped;
                }
            }
            catch (Exception ex)
            {
            }

            return state;
        }

        /// <summary>
        /// Reports the final state to vm before Dispose, because GetWindowState reads the player
        /// that Dispose releases.
        /// </summary>
        private void CameraWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                vm?.CloseCameraWindow(VmName, GetWindowState());
                Dispose();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Removes the Closed handler first, so a later close of the window no longer reports to vm
        /// or runs Dispose again. The player is released here without closing the window.
        /// </summary>
        public void CloseOnDispose()
        {
            try
            {
                this.Closed -= CameraWindow_Closed;
                Dispose();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// async void entry point: the caller gets no Task and cannot observe when the switch
        /// finishes or whether it failed.
        /// </summary>
        public async void ChangeMediaSource(string url)
        {
            await ChangeMediaAsync(url);
        }

        /// <summary>
        /// Private; only the Closed handler and CloseOnDispose reach it.
        /// </summary>
        private void Dispose()
        {
            DeInit();
        }

        /// <summary>
        /// Errors from the snapshot are logged instead of escaping this async void handler.
        /// </summary>
        private async void btnSnapshot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await TriggerSnapshot();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion
    }

    #region MediaViewerState (XMLSerializable)
    /// <summary>
    /// Written as a Camera element with every property as an XML attribute. XmlSerializer needs the
    /// public parameterless constructor.
    /// </summary>
    [XmlType("Camera")]
    public class CameraWindowState
    {
        [XmlAttribute]
        public string Name { get; set; } = string.Empty;

        [XmlAttribute]
        public string Url { get; set; }

        [XmlAttribute]
        public double Top { get; set; }

        [XmlAttribute]
        public double Left { get; set; }

        [XmlAttribute]
        public double Height { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        /// <summary>
        /// Stored as the enum member name; the constructor of CameraWindow reads only this property
        /// from a state.
        /// </summary>
        [XmlAttribute]
        public WindowStyle WindowStyle { get; set; }

        /// <summary>
        /// Comes from GetCurrentMediaState, so only Playing, Paused, Stopped or Undefined are
        /// produced by this code.
        /// </summary>
        [XmlAttribute]
        public MediaViewerState MediaViewerState { get; set; }

        [XmlAttribute]
        public bool Mute { get; set; }

        [XmlAttribute]
        public int Volume { get; set; }

        public CameraWindowState()
        {
        }
    }

    /// <summary>
    /// Keeps all window states for one id in a single XML file. Save and Load each pass
    /// CameraWindowStates as the root name to the serializer, so both must keep the same name.
    /// </summary>
    [XmlRoot("CameraWindowStates")]
    public static class CameraWindowStateStorage
    {
        private const string FILENAME = "MediaViewer_CameraStates";
        /// <summary>
        /// Replaces any existing file. A missing folder or a failed write throws to the caller.
        /// </summary>
        public static void Save(List<CameraWindowState> states, string solutionPath, string ppcid)
        {
            // For example, solutionPath S and ppcid 7 give S\MediaViewer_CameraStates_7.xml.
            string path = Path.Combine(solutionPath, FILENAME + "_" + ppcid+".xml");
            var serializer = new XmlSerializer(typeof(List<CameraWindowState>), new XmlRootAttribute("CameraWindowStates"));
            using (var writer = new StreamWriter(path))
            {
                serializer.Serialize(writer, states);
            }
        }

        /// <summary>
        /// A missing file gives an empty list. A malformed file makes Deserialize throw
        /// InvalidOperationException, which reaches the caller.
        /// </summary>
        public static List<CameraWindowState> Load(string solutionPath, string ppcid)
        {
            string path = Path.Combine(solutionPath, FILENAME + "_" + ppcid + ".xml");
            if (!File.Exists(path))
                return new List<CameraWindowState>();

            var serializer = new XmlSerializer(typeof(List<CameraWindowState>), new XmlRootAttribute("CameraWindowStates"));
            using (var reader = new StreamReader(path))
            {
                return (List<CameraWindowState>)serializer.Deserialize(reader);
            }
        }
    }
    #endregion
}
