/*
 * Hosts a LibVLC media player inside a WPF control and drives it from two sources: the view
 * model's TriggerViewAction event, and the popup-menu buttons, playlist list box and mouse presses
 * on the video grid. Both sources end in Play, Pause, Stop, ChangeMediaAsync, ChangeVolumeAsync or
 * TriggerSnapshot, which share the one _mediaPlayer and _libVLC built in Init and released by
 * Dispose through OnDeInit. Media switches are serialized by _isMediaLoading: a request arriving
 * during a load is parked in _pendingUrl and started by WaitForPlayingAsync once playback begins.
 * Results go back to the view model through SetCurrentMedia, SendMediaEndedToModel and
 * SendSnapshotFileNameToModel.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.MediaViewer;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MediaViewer;
using LibVLCSharp.Shared;
using LibVLCSharp;
using System.IO;
using Sydefen.DataPackets.MediaPlayer;
using System.Diagnostics;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MediaViewer
{
    public partial class MediaViewerControl : SydefenControl
    {
        public MediaViewerControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
            // Removing before adding keeps exactly one subscription even if the same view model
            // was already wired to this handler.
            if (ecvm is MediaViewerViewModel vm)
            {
                vm.TriggerViewAction -= TriggerViewActionSave;
                vm.TriggerViewAction += TriggerViewActionSave;
            }
            // Init must follow InitializeComponent because it assigns the new player to the
            // XAML-created VideoView.
            this.Init();
        }
        /// <summary>
        /// Bridges the event to the Task-returning dispatcher; Vm_TriggerViewAction catches and
        /// logs everything, so no exception escapes this async void method.
        /// </summary>
        private async void TriggerViewActionSave(MediaViewerViewEventArg arg)
        {
            await Vm_TriggerViewAction(arg);
        }
        private async Task Vm_TriggerViewAction(MediaViewerViewEventArg obj)
        {
            try
            {
                if (obj == null) return;
                // ChangeMedia and Snapshot cast Parameter to string; a non-string becomes null,
                // which both targets reject by returning early. Actions not listed are ignored.
                switch (obj.Action)
                {
                    case MediaPlayerAction.Play: await this.Play(); break;
                    case MediaPlayerAction.Pause: await this.Pause(); break;
                    case MediaPlayerAction.Stop: await this.Stop(); break;
                    case MediaPlayerAction.Mute: await this.ChangeVolumeAsync(MediaPlayerAction.Mute, null); break;
                    case MediaPlayerAction.ChangeMedia: await this.ChangeMediaAsync(obj.Parameter as string); break;
                    case MediaPlayerAction.ChangeVolume: await this.ChangeVolumeAsync(MediaPlayerAction.ChangeVolume, obj.Parameter); break;
                    case MediaPlayerAction.ChangeVolumePlus: await this.ChangeVolumeAsync(MediaPlayerAction.ChangeVolumePlus, null); break;
                    case MediaPlayerAction.ChangeVolumeMinus: await this.ChangeVolumeAsync(MediaPlayerAction.ChangeVolumeMinus, null); break;
                    case MediaPlayerAction.Snapshot: await this.TriggerSnapshot(obj.Parameter as string); break;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError($"{ex}");
            }
        }
        private async Task ChangeVolumeAsync(MediaPlayerAction action, object parameter)
        {
            // Runs on a thread-pool thread; every branch re-checks _mediaPlayer and clamps the
            // volume to the range 0 to 100.
            await Task.Run(() =>
            {
                try
                {
                    if (_mediaPlayer != null)
                    {
                        switch (action)
                        {
                            case MediaPlayerAction.ChangeVolume:
                                if (_mediaPlayer != null)
                                {
                                    // Convert.ToInt32 turns a null parameter into 0 and throws on
                                    // a non-numeric string, which the catch below logs. Example:
                                    // 150 is stored as 100, and -20 as 0.
                                    Int32 volume = Convert.ToInt32(parameter);
                                    if (volume <= 0) volume = 0;
                                    if (volume >= 100) volume = 100;
                                    _mediaPlayer.Volume = volume;
                                }
                                break;
                            case MediaPlayerAction.ChangeVolumePlus:
                                if (_mediaPlayer != null)
                                {
                                    // Steps by 5 but stops at the limit: 97 becomes 100 rather
                                    // than 102.
                                    if (_mediaPlayer.Volume + 5 > 100) { _mediaPlayer.Volume = 100; }
                                    else { _mediaPlayer.Volume += 5; }
                                }
                                break;
                            case MediaPlayerAction.ChangeVolumeMinus:
                                if (_mediaPlayer != null)
                                {
                                    // Mirrors the plus case: 3 becomes 0 rather than -2.
                                    if (_mediaPlayer.Volume - 5 < 0) { _mediaPlayer.Volume = 0; }
                                    else { _mediaPlayer.Volume -= 5; }
                                }
                                break;
                            case MediaPlayerAction.Mute:
                                if (_mediaPlayer != null)
                                {
                                    // Toggles the current mute state without reading the
                                    // parameter, so a caller's requested value does not decide the
                                    // result.
                                    _mediaPlayer.Mute = !_mediaPlayer.Mute;
                                }
                                break;
                            default: break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError($"{ex}");
                }
            });
        }
        public async Task TriggerSnapshot(String snapshotPath)
        {
            // A snapshot is taken only while media is actually playing and a target folder was
            // given.
            if (_mediaPlayer == null || _mediaPlayer.Media == null || !_mediaPlayer.IsPlaying) return;
            if (String.IsNullOrEmpty(snapshotPath)) return;
            String filePath = String.Empty;
            if (!Directory.Exists(snapshotPath))
            {
                // A folder that does not exist is replaced by the shared Pictures folder instead
                // of aborting.
                snapshotPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonPictures);
            }
            filePath = SnapshotPathHelper.GetSnapshotFilePath(snapshotPath, _CurrentMediaUri);
            // In libVLC the first argument selects video output 0, and width and height 0 keep the
            // video's own size.
            _mediaPlayer.TakeSnapshot(0, filePath, 0, 0);
            // The file name is reported after a 5 ms pause, without waiting on any completion
            // signal from the player.
            await Task.Delay(5);
            if (this.DataContext is MediaViewerViewModel vm)
            {
                vm.SendSnapshotFileNameToModel(filePath);
            }
        }
        private LibVLC? _libVLC;
        private LibVLCSharp.Shared.MediaPlayer? _mediaPlayer;
        /// <summary>
        /// True from the start of a media switch until WaitForPlayingAsync finishes, an error event
        /// fires, or the switch throws; while true, new URLs are parked.
        /// </summary>
        private Boolean _isMediaLoading;
        /// <summary>
        /// Holds only the latest URL requested during a load; each newer request overwrites the
        /// previous one.
        /// </summary>
        private String? _pendingUrl = null;
        private DispatcherTimer? _hideMenuTimer;
        /// <summary>
        /// Measures how long the mouse is held on the video grid, to tell a short click from a long
        /// press.
        /// </summary>
        private Stopwatch _sw = new Stopwatch();
        /// <summary>
        /// Last non-blank URL passed to ChangeMediaAsync, kept so VideoView_Loaded can start it
        /// again once the view is attached.
        /// </summary>
        private String _CurrentMediaUrl = String.Empty;
        /// <summary>
        /// Stored so OnDeInit can remove the same delegate instance; a fresh lambda would not match
        /// and would stay subscribed.
        /// </summary>
        private EventHandler<EventArgs>? _EndReachedHandler;


        private Media? _CurrentMedia;
        private Uri? _CurrentMediaUri;
        Boolean _IsChanging;

        /// <summary>
        /// Reports whether the current media is opening, playing or buffering, so Play does not
        /// restart media that is still starting up.
        /// </summary>
        Boolean MediaIsRunning
        {
            get
            {
                Boolean isRunning = false;
                if (_mediaPlayer != null && _mediaPlayer.Media != null)
                {
                    isRunning = _mediaPlayer.Media.State == VLCState.Opening ||
                                _mediaPlayer.Media.State == VLCState.Opening ||
                                _mediaPlayer.Media.State == VLCState.Playing ||
                                _mediaPlayer.Media.State == VLCState.Buffering;
                }
                return isRunning;
            }
        }
        void Init()
        {
            try
            {
                // The timer is created only once, so a repeated Init keeps the existing timer.
                if (_hideMenuTimer == null)
                {
                    _hideMenuTimer = new DispatcherTimer();
                    _hideMenuTimer.Interval = TimeSpan.FromSeconds(7); // Menü nach 7 Sekunden verstecken
                    _hideMenuTimer.Tick -= _hideMenuTimer_Tick;
                    _hideMenuTimer.Tick += _hideMenuTimer_Tick;
                }
                _libVLC = new LibVLC(
                    "--avcodec-hw=dxva2", "--vout=direct3d11",      // DxVA2-Hardware-Decodierung aktivieren
                    "--no-video-title-show",
                    "--reset-plugins-cache",                        // Setze Caching zurück bei neu Initialisierung
                    "--quiet"                                       // Keine zusätzlichen Meldungen ausgeben
                );
                _mediaPlayer = new LibVLCSharp.Shared.MediaPlayer(_libVLC);
                VideoView.MediaPlayer = _mediaPlayer;
                // Each event is detached before being attached, which keeps handlers single even
                // if Init runs more than once.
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
                // Wraps the async handler in a stored delegate, because EndReached expects a
                // void-returning handler.
                _EndReachedHandler = async (sender, e) => await MediaPlayer_EndReached(sender, e);
                _mediaPlayer.EndReached -= _EndReachedHandler;
                _mediaPlayer.EndReached += _EndReachedHandler;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        private async Task MediaPlayer_EndReached(object? sender, EventArgs e)
        {
            // libVLC raises its events on its own thread, so the view-model calls and the replay
            // are moved onto the control's dispatcher.
            await this.Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    MediaViewerViewModel vm = this.DataContext as MediaViewerViewModel;
                    if (vm != null)
                    {
                        vm.SendMediaEndedToModel();
                    }
                    // Only local file media are replayed automatically; network streams that end
                    // are left stopped.
                    if (vm.AutomaticReplay && _CurrentMediaUri.IsFile)
                    {
                        await Task.Delay(50);
                        // After the end the media is no longer playing or opening, so Play's
                        // guards let it start again from the beginning.
                        await this.Play();
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }
            });
        }
        private void MediaPlayer_Stopped(object? sender, EventArgs e)
        {
        }
        private void MediaPlayer_MediaChanged(object? sender, EventArgs e)
        {
            Console.WriteLine("🔄 Media changed, start loading ...");
        }
        private void MediaPlayer_Buffering(object? sender, MediaPlayerBufferingEventArgs e)
        {
            Console.WriteLine($"💼 Buffering: {e.Cache:F2}%"); // Ladezustand
        }
        private void MediaPlayer_Playing(object? sender, EventArgs e)
        {
            Console.WriteLine("✅ New media playing started!");
        }
        private void MediaPlayer_Error(object? sender, EventArgs e)
        {
            Console.WriteLine("Error on loading stream!");
            // Clearing the flag lets the next ChangeMediaAsync start at once instead of being
            // parked behind a failed load.
            _isMediaLoading = false;
        }
        private void OnDeInit()
        {
            try
            {
                // VideoView is detached first, then the player is stopped, unsubscribed and
                // disposed before the LibVLC instance it was created from.
                VideoView.MediaPlayer = null;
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
                if (_libVLC != null) _libVLC.Dispose();
                _libVLC = null;
                _hideMenuTimer.Tick -= _hideMenuTimer_Tick;
                _hideMenuTimer = null;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public async Task Play()
        {
            try
            {
                // Without a PresentationSource the VideoView is not shown in any window yet, so
                // playback is not started.
                PresentationSource source = PresentationSource.FromVisual(VideoView);
                if (source == null) return;

                // Starts only when media is assigned and not already running, so repeated calls
                // such as from AfterSwitchPageCrtl do not restart it.
                if (_mediaPlayer != null && _mediaPlayer.Media != null && !_mediaPlayer.IsPlaying && !MediaIsRunning)
                {
                    await this.Dispatcher.InvokeAsync(() =>
                    {
                        _mediaPlayer.Play();
                    });
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        public async Task Pause()
        {
            try
            {
                if (_mediaPlayer == null) return;
                // LibVLC's Pause toggles, so the IsPlaying guard keeps this call from resuming
                // paused media.
                if (!_mediaPlayer.IsPlaying) return;
                if (!_mediaPlayer.CanPause) return;
                await this.Dispatcher.InvokeAsync(() =>
                {
                    _mediaPlayer.Pause();
                });
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        public async Task Stop()
        {
            try
            {
                if (_mediaPlayer == null) return;
                if (!_mediaPlayer.IsPlaying) return;
                await this.Dispatcher.InvokeAsync(() =>
                {
                    _mediaPlayer.Stop();
                });
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Switches playback to a new URL in stages: stop the old media off the UI thread, create
        /// and play the new media on the dispatcher, then wait for playback to start.
        /// </summary>
        public async Task ChangeMediaAsync(String newUrl)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(newUrl)) return;
                // The URL is stored before the visual check, so a request made before the view is
                // attached is retried by VideoView_Loaded.
                _CurrentMediaUrl = newUrl;

                PresentationSource source = PresentationSource.FromVisual(VideoView);
                if (source == null) return;

                _IsChanging = true;
                if (_mediaPlayer == null) { _IsChanging = false; return; }
                // A switch is already loading, so this URL is parked and started by
                // WaitForPlayingAsync once the current one plays.
                if (_isMediaLoading)
                {
                    // Neue Anfrage zwischenspeichern
                    _pendingUrl = newUrl;
                    _IsChanging = false;
                    return;
                }
                _isMediaLoading = true;
                _pendingUrl = null;
                await Task.Run(() =>
                {
                    // Stopping runs on a thread-pool thread with a 500 ms pause after pausing,
                    // keeping these blocking waits off the dispatcher.
                    if (_mediaPlayer.IsPlaying)
                    {
                        _mediaPlayer.Pause();
                        Task.Delay(500).Wait();
                    }
                    _mediaPlayer.Stop();
                });
                await Task.Delay(100);
                await this.GetCurrentDispatcher().InvokeAsync(() => // UI-Dispatcher für VLC-Operation
                {
                    // The previous Media is disposed before its replacement is created, so only
                    // one Media object is held at a time.
                    if (_CurrentMedia != null) { _CurrentMedia.Dispose(); _CurrentMedia = null; GC.Collect(); }
                    // new Uri throws on a relative or malformed string; the catch below then
                    // clears the loading flag and the parked URL.
                    _CurrentMediaUri = new Uri(newUrl);
                    _CurrentMedia = new Media(_libVLC, _CurrentMediaUri);
                    _mediaPlayer.Play(_CurrentMedia);
                    if (this.DataContext is MediaViewerViewModel vm)
                    {
                        vm.SetCurrentMedia(_CurrentMediaUri);
                    }
                });
                await WaitForPlayingAsync();
            }
            catch (Exception ex)
            {
                // Resetting both fields keeps later changes from being parked forever after a
                // failed switch.
                _isMediaLoading = false;
                _pendingUrl = null;
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                _IsChanging = false;
            }
        }
        private async Task WaitForPlayingAsync()
        {
            // Polls at most 25 times (5000 / 200) before treating the load as failed.
            Int32 timeout = 5000; // Max 5 Sekunden
            Int32 interval = 200; // Prüfe alle 200ms
            int elapsed = 0;
            while (_mediaPlayer != null && !_mediaPlayer.IsPlaying && elapsed < timeout)
            {
                await Task.Delay(interval);
                elapsed += interval;
            }

            if (_mediaPlayer != null && _mediaPlayer.IsPlaying)
            {
                SimpleTrace.DebugError("Media is playing ... ");
                // The flag is cleared before the parked URL is started, so the recursive
                // ChangeMediaAsync call is not parked again.
                _isMediaLoading = false;
                if (_pendingUrl != null)
                {
                    String urlPending = _pendingUrl;
                    _pendingUrl = null;
                    await ChangeMediaAsync(urlPending); // Neue Anfrage sofort auslösen
                }
            }
            else
            {
                SimpleTrace.DebugError("Error Could not load video");
                // On timeout the parked URL is not started; it remains until the next
                // ChangeMediaAsync that gets past the loading check clears it.
                _isMediaLoading = false;
            }
        }
        /// <summary>
        /// Picks the application dispatcher when AppFunctions.IsClient() is true, otherwise the
        /// control's own dispatcher, and falls back to the calling thread's dispatcher.
        /// </summary>
        private Dispatcher GetCurrentDispatcher()
        {
            Dispatcher dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            try
            {
                if (System.Windows.Application.Current?.Dispatcher != null && AppFunctions.IsClient())
                {
                    dispatcher = System.Windows.Application.Current.Dispatcher;
                }
                else if (base.Dispatcher != null)
                {
                    dispatcher = base.Dispatcher;
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return dispatcher;
        }
        public override void PrepareSwitchPage(PPCID PageID)
        {
            base.PrepareSwitchPage(PageID);
            // Removing the background while the page is left; AfterSwitchPageCrtl restores it.
            this.vlcGrid.Background = null;
        }
        public override async void AfterSwitchPageCrtl(PPCID PageID)
        {
            base.AfterSwitchPageCrtl(PageID);
            // A null Background makes a WPF panel ignore hit tests, while an alpha of 2 out of 255
            // keeps the grid nearly invisible yet able to receive mouse input.
            this.vlcGrid.Background = new SolidColorBrush(Color.FromArgb(2, 0, 0, 0));
            // Resumes playback when the page is shown again; Play's guards make this a no-op if
            // media is already running.
            await Play();
        }
        public override void Dispose()
        {
            // Releases the player first, then detaches from the view model so no further actions
            // reach the disposed player.
            OnDeInit();
            if (base.DataContext is MediaViewerViewModel vm)
            {
                vm.TriggerViewAction -= TriggerViewActionSave;
            }
            this.SydefenComponentControlTemplate.Dispose();
            this.SydefenComponentControlTemplate = null;
        }

        private void vlcGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _sw.Restart();
        }

        private void vlcGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _sw.Stop();
            // A press longer than 700 ms opens the menu; a shorter one sends the URL. Example: 900
            // ms shows the menu, 300 ms executes RelayCommandSendUrlToNet.
            if (_sw.ElapsedMilliseconds > 700)
            {
                this.ShowMenu();
            }
            else
            {
                try
                {
                    if (base.DataContext is MediaViewerViewModel vm)
                    {
                        vm.RelayCommandSendUrlToNet.Execute(null);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError($"Video View: {ex}");
                }
            }

        }
        // Steuerelemente für Start, Pause, Stop
        private async void btnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await Play();
                this.HideMenu();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private async void btnPause_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await this.Pause();
                this.HideMenu();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private async void btnStop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await Stop();
                this.HideMenu();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private async void listBoxUrls_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                PlayListItem item = listBoxUrls.SelectedItem as PlayListItem;
                // Items without a URL are skipped, and the menu is closed in every case by the
                // finally block.
                if (item == null || item.Url == null) return;
                Uri uri;

                // Only absolute URIs pass, as ChangeMediaAsync builds an absolute Uri.
                if (!System.Uri.TryCreate(item.Url, UriKind.Absolute, out uri)) return;
                await ChangeMediaAsync(item.Url);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                this.HideMenu();
            }
        }

        private async void btnMute_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_mediaPlayer == null) return;
                // The argument is passed along, but the Mute branch of ChangeVolumeAsync toggles
                // the current state itself.
                await ChangeVolumeAsync(MediaPlayerAction.Mute, !_mediaPlayer.Mute);
            }
            catch (Exception ex)
            {
            }
        }

        private async void btnVolumePlus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await ChangeVolumeAsync(MediaPlayerAction.ChangeVolumePlus, null);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private async void btnVolumeMinus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await ChangeVolumeAsync(MediaPlayerAction.ChangeVolumeMinus, null);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void ShowMenu()
        {
            VideoPopupMenu.IsOpen = true;
            // The 7-second timer fires _hideMenuTimer_Tick, which closes the menu through
            // HideMenu.
            _hideMenuTimer.Start();  // Timer zurücksetzen
        }

        private void HideMenu()
        {
            VideoPopupMenu.IsOpen = false;
            // Stopping the timer prevents a late tick from acting on a menu that was already
            // closed by a button.
            _hideMenuTimer.Stop();  // Timer stoppen, falls Menü manuell geschlossen wird
        }

        private void _hideMenuTimer_Tick(object sender, EventArgs e)
        {
            HideMenu();
        }

        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

        }



        private void btnOpenInWindow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (base.DataContext is MediaViewerViewModel vm)
                {
                    // Passes the URI of the media most recently set by ChangeMediaAsync.
                    vm.OpenCameraWindowFromView(_CurrentMediaUri.ToString());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError($"{ex}");
            }
        }

        private void VideoPopupMenu_Opened(object sender, EventArgs e)
        {
        }

        private async void VideoView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starts the last requested URL once the view is in the visual tree; an empty URL
                // returns at once inside ChangeMediaAsync.
                await ChangeMediaAsync(_CurrentMediaUrl);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error($"{ex}");
            }
        }
    }
}
