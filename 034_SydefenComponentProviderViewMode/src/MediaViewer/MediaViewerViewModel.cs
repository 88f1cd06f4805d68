/*
 * View model for a media viewer component. It takes command and data packets from the component
 * model, decides whether they go to the embedded player or to separate camera windows, and passes
 * player actions to the view by raising TriggerViewAction on the UI dispatcher. OpenInWindow picks
 * the route: when it is false, play, stop, pause, URL and other player actions go to the embedded
 * view; when it is true, data packets open a CameraWindow instead. Leaving the component's page
 * stops the embedded player and remembers its state, and returning restores it. On clients, camera
 * window placements are loaded in TurnOn and saved in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MediaViewer;
using Sydefen.DataPackets;
using Sydefen.DataPackets.MediaViewer;
using Sydefen.Utils.NetworkTools;
using Sydefen.DataPackets.MediaPlayer;

namespace Sydefen.ComponentProvider.ViewModelVisible.MediaViewer
{
    public class MediaViewerViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// The setter raises no property-change notification, unlike IsBusy.
        /// </summary>
        private string _VideoSource = string.Empty;
        private bool _IsBusy;
        /// <summary>
        /// Set by InitDispatcher during InitStaticProperties. InitVLC, DeInitVLC and
        /// RaiseMediaViewerViewEvent all call CheckAccess on it, so it must be set before any of
        /// them runs.
        /// </summary>
        private Dispatcher dispatcher = null;
        private MediaViewerAction _PlayerState;
        /// <summary>
        /// Extra camera windows, each with its own name. Dispose closes them, and CloseCameraWindow
        /// removes them by VmName. The single main window is kept apart in CameraWindow.
        /// </summary>
        private List<CameraWindow> _CamWindows = new List<CameraWindow>();        
        /// <summary>
        /// Set when simulation is switched off and cleared when the player reports Playing.
        /// </summary>
        private bool bStopTriggered = false;
        private bool bDeInitialize = false;
        /// <summary>
        /// True while another page is shown. PageSwitchOccurs sets it when a different page appears
        /// and clears it when this component's page returns.
        /// </summary>
        private bool bStoppedByPageSwitch = false;
        /// <summary>
        /// Player state captured on leaving the page and replayed on return.
        /// </summary>
        private MediaViewerState _PageSwitchMediaViewerState;
        /// <summary>
        /// Last state reported by the player events: Play, Pause or Stop.
        /// </summary>
        private MediaViewerState _ViewModelMediaViewerState;

        /// <summary>
        /// Copied from Replay in AfterLoad and TriggerReplay, and changed directly by the
        /// Enable/DisableReplay commands. Events_MediaEnded reads it to decide whether to restart
        /// playback.
        /// </summary>
        public bool AutomaticReplay = false;

        #region ObservableCollections
        /// <summary>
        /// Mirrors the items of PlayList; CreatePlayList rebuilds it from scratch.
        /// </summary>
        public ObservableCollection<PlayListItem> ObcPlayList { get; } = new ObservableCollection<PlayListItem>();

        #endregion

        #region routedEvents

        /// <summary>
        /// Every player action reaches the view only through this event, invoked on the dispatcher
        /// thread. With no subscriber, actions are silently dropped.
        /// </summary>
        public event Action<MediaViewerViewEventArg> TriggerViewAction;

        #endregion        

        #region RelayCommands

        /// <summary>
        /// Assigned in InitStaticProperties.
        /// </summary>
        public ICommand RelayCommandSendUrlToNet { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set 
            {
                this._IsBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }
        /// <summary>
        /// true wenn ein Screenshot erfolgen soll
        /// </summary>
        public bool TriggerSnapshot { get; set; }

        /// <summary>
        /// die aktuelle Videoquelle
        /// </summary>
        public string VideoSource
        {
            get
            {
                return this._VideoSource;
            }
            set
            {
                this._VideoSource = value;
            }
        }
        /// <summary>
        /// Defaults to the common Pictures folder. It is sent to the view together with
        /// TakeSnapshot.
        /// </summary>
        public string SnapshotPath
        {
            get
            {
                return (string)GetValue("SnapshotPath");
            }
            set
            {
                SetValue("SnapshotPath", value);
            }
        }
        public string LastSnapshotPath
        {
            get
            {
                return (string)GetValue("LastSnapshotPath");
            }
            set
            {
                SetValue("LastSnapshotPath", value);
            }
        }
        /// <summary>
        /// False sends player commands to the embedded view. True sends data packets to camera
        /// windows and turns most player commands into no-ops.
        /// </summary>
        public bool OpenInWindow
        {
            get { return (bool)GetValue("OpenInWindow"); }
            set { SetValue("OpenInWindow", value); }
        }

        /// <summary>
        /// Replay of Video when finished playing
        /// </summary>
        public bool Replay
        {
            get { return (bool)GetValue("Replay"); }
            set { SetValue("Replay", value); }
        }
        public MediaViewerPlayList PlayList
        {
            get { return (MediaViewerPlayList)GetValue("PlayList"); }
            set { SetValue("PlayList", value); }
        }

        /// <summary>
        /// Passed to each CameraWindow when it is created.
        /// </summary>
        public bool CameraWindowTopmost
        {
            get { return (bool)GetValue("CameraWindowTopmost"); }
            set { SetValue("CameraWindowTopmost", value); }
        }

        #endregion

        /// <summary>
        /// Registers the persisted properties with their defaults and creates the command. It then
        /// sets up the dispatcher before InitVLC, because InitVLC marshals through it.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("Replay", typeof(bool), (ushort)512, false);
            // SnapshotPath and LastSnapshotPath start out as the same folder.
            AddProperty("SnapshotPath", typeof(string), (ushort)0, Environment.GetFolderPath(Environment.SpecialFolder.CommonPictures));
            AddProperty("LastSnapshotPath", typeof(string), (ushort)0, Environment.GetFolderPath(Environment.SpecialFolder.CommonPictures));
            AddProperty("OpenInWindow", typeof(bool), (ushort)0, false);
            AddProperty("CameraWindowTopmost", typeof(bool), (ushort)0, true);
            AddProperty("PlayList", typeof(MediaViewerPlayList), (ushort)0, new MediaViewerPlayList());
            // The command ignores its parameter; see HandleCommandSendUrlToNet.
            this.RelayCommandSendUrlToNet = new DelegateCommand<object>(this.HandleCommandSendUrlToNet);            

            // Must come before InitVLC. A null dispatcher would make CheckAccess throw a
            // NullReferenceException.
            InitDispatcher();
            // If the view has not subscribed yet, the null-conditional invoke does nothing; TurnOn
            // raises InitVLC again later.
            InitVLC();
            Initialize();
        }

        /// <summary>
        /// Sets the default text alignment, corner radius, border thickness and border brush once,
        /// during property initialisation.
        /// </summary>
        private void Initialize()
        {
            TextFormat.FontAlignment = TextAlignment.Center;
            SetValue("CornerRadius", 5);
            SetValue("BorderThicknessSurrogateValue", 2);
            SetValue("BorderBrush", SydefenBrushes.Black);            

        }

        /// <summary>
        /// Stops playback whether or not OpenInWindow is set, unlike the Stop command.
        /// </summary>
        public override void SimulationOff()
        {
            base.SimulationOff();
            bStopTriggered = true;
            StopCurrentMedia();            
        }

        /// <summary>
        /// The packet carries only this component's ID and the SendUrlToModel action. A failure to
        /// send is traced as an error.
        /// </summary>
        private void HandleCommandSendUrlToNet(object param)
        {
            try
            {
                MediaViewerCommandPacket pack = new MediaViewerCommandPacket(this.ID);
                pack.Action = MediaViewerAction.SendUrlToModel;                
                SendCommandToModel(pack);
            }
            catch (System.Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        /// <summary>
        /// Asks the view to set up its player. It runs during initialisation and again in TurnOn.
        /// </summary>
        private void InitVLC()
        {
            void act() { TriggerViewAction?.Invoke(new MediaViewerViewEventArg(MediaPlayerAction.InitVLC, null)); }
            // Runs inline when already on the UI thread. Otherwise Dispatcher.Invoke blocks the
            // caller until the handler finishes.
            if (dispatcher.CheckAccess())
            {
                act();
            }
            else
            {
                dispatcher.Invoke(new Action( act ));
            }
        }
        /// <summary>
        /// Wraps the action and its parameter in a MediaViewerViewEventArg and raises
        /// TriggerViewAction synchronously on the dispatcher thread.
        /// </summary>
        void RaiseMediaViewerViewEvent(MediaPlayerAction action, object param)
        {
            void act() { TriggerViewAction?.Invoke(new MediaViewerViewEventArg(action, param)); }
            if (dispatcher.CheckAccess())
            {
                act();
            }
            else
            {
                dispatcher.Invoke(new Action( act ));
            }
        }        
        /// <summary>
        /// Reports end of media to the model and stops the player. If AutomaticReplay is set, it
        /// waits 50 ms on the calling thread and then plays again.
        /// </summary>
        void Events_MediaEnded(object sender, EventArgs e)
        {
            base.SendCommandToModel(new MediaViewerCommandPacket(base.ID) { Action = MediaViewerAction.EndOfMedia });
            StopCurrentMedia();
            if ( AutomaticReplay )           
            {
                // Blocks for 50 ms between the Stop and Play events sent to the view.
                System.Threading.Thread.Sleep(50);
                PlayCurrentMedia();
            }            
        }
        /// <summary>
        /// Sends only the EndOfMedia packet, without stopping or replaying.
        /// </summary>
        public void SendMediaEndedToModel()
        {
            base.SendCommandToModel(new MediaViewerCommandPacket(base.ID) { Action = MediaViewerAction.EndOfMedia });
        }
        void Events_PlayerEncounteredError(object sender, EventArgs e)
        {
            SimpleTrace.Info("======== Player Encountered Error ========");
        }

        void Events_PlayerOpening(object sender, EventArgs e)
        {
            SimpleTrace.Info("======== Player Opening Event ========");            
        }

        /// <summary>
        /// The player events keep _ViewModelMediaViewerState current. PageSwitchOccurs takes a copy
        /// of it when the page is left.
        /// </summary>
        void Events_PlayerPaused(object sender, EventArgs e)
        {
            _ViewModelMediaViewerState = MediaViewerState.Pause;
            SimpleTrace.Info("======== PlayerPaused Event ========");
        }

        void Events_PlayerPlaying(object sender, EventArgs e)
        {
            // A Playing event clears the flag set by SimulationOff.
            bStopTriggered = false;
            _ViewModelMediaViewerState = MediaViewerState.Play;
            // Each start of playback asks the model for network statistics.
            base.SendCommandToModel(new MediaViewerCommandPacket(base.ID) { Action = MediaViewerAction.RequestNetworkStatistics });
            SimpleTrace.Info("======== PlayerPlaying Event ========");
        }

        void Events_PlayerStopped(object sender, EventArgs e)
        {
            _ViewModelMediaViewerState = MediaViewerState.Stop;
            SimpleTrace.Info("======== PlayerStopped Event ========");                   
        }        

        /// <summary>
        /// Falls back to the facade's dispatcher when no WPF Application object exists.
        /// </summary>
        void InitDispatcher()
        {
            if (System.Windows.Application.Current == null)
            {
                dispatcher = ComponentModelFacade.Singleton.dispatcher;
            }
            else
            {
                this.dispatcher = System.Windows.Application.Current.Dispatcher;
            }
        }

        /// <summary>
        /// Asks the view to release its player. Dispose calls it first, before any window is
        /// closed.
        /// </summary>
        private void DeInitVLC()
        {
            void act() { TriggerViewAction?.Invoke(new MediaViewerViewEventArg(MediaPlayerAction.DeInitVLC, null)); }
            if (dispatcher.CheckAccess())
            {
                act();
            }
            else
            {
                dispatcher.Invoke(new Action(act));
            }
        }

        /// <summary>
        /// Wird eine PageSwitch-Anforderung bearbeitet
        /// </summary>
        /// <param name="ppcid">Die gewünschte PageID</param>
        /// <param name="WithLogin">Noch nicht 100% klar</param>
        /// <param name="ID">Die ID der Komponente</param>
        /// <param name="RespectVisibleRight">Wird das Visible-Recht der Komponente auf der Page respektiert</param>
        /// <returns>wahr wenn das Anliegen berechtigt ist</returns>
        public override bool PageSwitchOccurs(PPCID ppcid, bool WithLogin = true, PPCID ID = default, bool RespectVisibleRight = false)
        {
            // Only ppcid is forwarded to the base, and the base's result is returned unchanged.
            bool bRet = base.PageSwitchOccurs(ppcid);

            // This component's page is shown again. If it was left earlier, the remembered state
            // is replayed to the embedded player. For example, a player paused before leaving gets
            // PauseCurrentMedia now.
            if (base.ID.PageID .Equals( ppcid.PageID))
            {
                if (bStoppedByPageSwitch)
                {
                    switch( _PageSwitchMediaViewerState )
                    {
                        case MediaViewerState.Play:                            
                            {
                                if (!OpenInWindow)
                                {
                                    PlayCurrentMedia();
                                }
                                break;
                            }
                        case MediaViewerState.Pause:
                            {
                                if (!OpenInWindow)
                                {
                                    PauseCurrentMedia();
                                }
                                break;
                            }
                        case MediaViewerState.Stop:
                            {
                                if (!OpenInWindow)
                                {
                                    StopCurrentMedia();
                                }
                                break;
                            }
                    }                   
                    // Cleared even when OpenInWindow skipped the restore, so the next departure
                    // captures a fresh state.
                    bStoppedByPageSwitch = false;
                }                
            }
            else
            {
                // The state is captured only on the first switch away. Moving between other pages
                // keeps that first copy, since the tracked state may already reflect the stop
                // issued below.
                if (!bStoppedByPageSwitch)
                {
                    _PageSwitchMediaViewerState = _ViewModelMediaViewerState;
                }
                if (!OpenInWindow)
                {
                    StopCurrentMedia();
                }
                // Set in window mode too. It stays set until this page is shown again.
                bStoppedByPageSwitch = true;
            }
            return bRet;
        }

        /// <summary>
        /// Copies Replay into AutomaticReplay and rebuilds ObcPlayList from PlayList. A failure is
        /// only traced.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            try
            {
                AutomaticReplay = Replay;
                CreatePlayList(this.PlayList);
            }
            catch (System.Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// Reopens one named extra window with its saved position, size and style, and tracks it in
        /// _CamWindows. TurnOn uses it for stored states.
        /// </summary>
        void OpenCameraWindow(CameraWindowState camState)
        {
            ///Kamerafensterchen öffnen
            var newWnd = new CameraWindow(this, camState.Url, this.PlayList, camState.Name, null, CameraWindowTopmost)
            {
                Top = camState.Top,
                Left = camState.Left,
                Width = camState.Width,
                Height = camState.Height,
                WindowStyle = camState.WindowStyle
            };
            newWnd.Show();
            // Tracked so that Dispose can save its state and close it.
            _CamWindows.Add(newWnd);
        }

        /// <summary>
        /// Opens an additional window for a URL supplied by the view. Null or invalid URLs are
        /// ignored, and exceptions are traced.
        /// </summary>
        public void OpenCameraWindowFromView(string url)
        {
            try
            {
                if (url == null)
                {
                    return;
                }
                if (!NetworkTools.IsValidUri(url))
                {
                    return;
                }
                // False selects the extra-window branch, so each call adds a new window even for a
                // URL that is already shown.
                OpenCameraWindow(url, false);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// URL last given to the embedded player or the main window. ChangeUrl compares against it
        /// to skip repeats, and OpenCameraWindow2 prefers it over the packet's URL. Every
        /// assignment checks for null first, so it is never null.
        /// </summary>
        string _CurrentUrl = string.Empty;

        /// <summary>
        /// With nullCheck true, it opens the main window only if none is open, and on clients it
        /// uses the placement in _CamWndState when one exists. With false, it always opens an extra
        /// window named by a new GUID. Null or invalid URLs do nothing.
        /// </summary>
        public void OpenCameraWindow(string url, bool nullCheck = true)
        {
            try
            {
                if (url != null && NetworkTools.IsValidUri(url))
                {
                    if (nullCheck)
                    {
                        if (this.CameraWindow == null)
                        {
                            if (AppFunctions.IsClient())
                            {
                                if ( _CamWndState != null )
                                {
                                    ///Kamerafensterchen öffnen
                                    this.CameraWindow = new CameraWindow(this, url, this.PlayList, "", null, CameraWindowTopmost)
                                    {
                                        Top = _CamWndState.Top,
                                        Left = _CamWndState.Left,
                                        Width = _CamWndState.Width,
                                        Height = _CamWndState.Height,
                                        WindowStyle = _CamWndState.WindowStyle
                                    };
                                }
                                else
                                {
                                    ///Kamerafensterchen öffnen
                                    this.CameraWindow = new CameraWindow(this, url, this.PlayList, "", null, CameraWindowTopmost);
                                }
                            }
                            else
                            {
                                ///Kamerafensterchen öffnen
                                this.CameraWindow = new CameraWindow(this, url, this.PlayList, "", null, CameraWindowTopmost);
                            }
                            this.CameraWindow.Show();
                            _CurrentUrl = url;
                            // Clearing the flag lets data packets open the main window again after
                            // it is later closed and reset.
                            bCameraWindowWasClosed = false;
                        }
                    }
                    else
                    {
                        // The GUID gives each extra window a distinct, non-empty name. As TurnOn
                        // shows, an empty name marks the main window's saved state.
                        CameraWindow newWnd = new CameraWindow(this, url, this.PlayList, Guid.NewGuid().ToString(), null, CameraWindowTopmost);
                        newWnd.Show();
                        _CamWindows.Add(newWnd);
                    }                        
                }
            }
            catch (System.Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }
        /// <summary>
        /// Set when CloseCameraWindow is called with an empty name. While it is true, data packets
        /// do not reopen the main window.
        /// </summary>
        bool bCameraWindowWasClosed = false;
        /// <summary>
        /// The single main camera window; null when none is open.
        /// </summary>
        CameraWindow CameraWindow = null;

        /// <summary>
        /// Records the URL only; nothing is sent to the view.
        /// </summary>
        public void SetCurrentMedia(Uri uri)
        {
            try
            {
                if (uri == null)
                {
                    return;
                }
                _CurrentUrl = uri.ToString();
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }            
        }

        /// <summary>
        /// Handles only MediaPlayerCommandPacket; other packets stop after the base handling. Most
        /// actions reach the embedded player only while OpenInWindow is false.
        /// </summary>
        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);

            MediaPlayerCommandPacket pack = value as MediaPlayerCommandPacket;
            if (pack == null)
                return;
            
            try
            {
                switch (pack.Action)
                {
                    case MediaPlayerAction.OpenCameraWindow:
                        {
                            // Always opens an extra window. A parameter that is not a string
                            // becomes null and is ignored.
                            OpenCameraWindow(pack.Parameter as string, false);
                            break;
                        }
                    case MediaPlayerAction.OpenCameraWindow2:
                        {
                            // Prefers the URL already in use. If _CurrentUrl is empty and the
                            // parameter is null, ToString throws, and the catch below traces it.
                            string _url = string.IsNullOrEmpty(_CurrentUrl) ? pack.Parameter.ToString() : _CurrentUrl;
                            // nullCheck defaults to true, so this opens the main window only if
                            // none is open.
                            OpenCameraWindow(_url);
                            break;
                        }
                    case MediaPlayerAction.Play:                        
                        {
                            if (!OpenInWindow)
                            {
                                PlayCurrentMedia();
                            }
                            break;
                        }
                    case MediaPlayerAction.Stop:
                        {
                            if (!OpenInWindow)
                            {
                                StopCurrentMedia();
                            }
                            break;
                        }
                    case MediaPlayerAction.Pause:
                        {
                            if (!OpenInWindow)
                            {
                                PauseCurrentMedia();
                            }
                            break;
                        }
                    case MediaPlayerAction.ChangeUrl:
                        {
                            if (!OpenInWindow)
                            {
                                string newUrl = pack.Parameter as string;                                
                                ChangeUrl(newUrl);
                            }
                            else
                            {
                                // In window mode the new source goes to the main window, and only
                                // if that window is open.
                                if (this.CameraWindow != null)
                                {
                                    if ( pack.Parameter != null )
                                    {
                                        // A parameter that is not a string becomes null and fails
                                        // TryCreate. RelativeOrAbsolute also accepts relative
                                        // strings.
                                        if (Uri.TryCreate(pack.Parameter as string, UriKind.RelativeOrAbsolute, out Uri uri))
                                        {
                                            this.CameraWindow.ChangeMediaSource(pack.Parameter as string);
                                        }
                                    }                                    
                                }  
                            }
                            break;
                        }
                    case MediaPlayerAction.TakeSnapshot:
                        {
                            if (!OpenInWindow)
                            {
                                // The view receives the snapshot folder as the parameter.
                                RaiseMediaViewerViewEvent(MediaPlayerAction.TakeSnapshot, SnapshotPath);
                            }                            
                            break;
                        }
                    case MediaPlayerAction.Rewind:
                        {
                            if (!OpenInWindow)
                            {
                                RaiseMediaViewerViewEvent(MediaPlayerAction.Rewind, null);
                            }                            
                            break;
                        }
                    case MediaPlayerAction.SetVolume:
                        {
                            if (!OpenInWindow)
                            {
                                // Convert.ToInt32 accepts numbers or numeric strings, and null
                                // converts to 0. The result is clamped to 0–100, so 150 becomes
                                // 100 and -5 becomes 0. A non-numeric string throws, and the catch
                                // below traces it.
                                int volume = Convert.ToInt32(pack.Parameter);
                                if (volume <= 0)
                                {
                                    volume = 0;
                                }
                                if (volume >= 100)
                                {
                                    volume = 100;                                    
                                }
                                RaiseMediaViewerViewEvent(MediaPlayerAction.SetVolume, volume);
                            }
                            break;
                        }
                    case MediaPlayerAction.Mute:
                        {
                            if (!OpenInWindow)
                            {
                                RaiseMediaViewerViewEvent(MediaPlayerAction.Mute, null);
                            }                            
                            break;
                        }
                    case MediaPlayerAction.UnMute:
                        {
                            if (!OpenInWindow)
                            {
                                RaiseMediaViewerViewEvent(MediaPlayerAction.UnMute, null);
                            }                            
                            break;
                        }
                    // The replay commands change AutomaticReplay only. The persisted Replay
                    // property stays unchanged.
                    case MediaPlayerAction.DisableReplay:
                        {
                            this.AutomaticReplay = false;
                            break;
                        }
                    case MediaPlayerAction.EnableReplay:
                        {
                            this.AutomaticReplay = true;
                            break;
                        }
                }
            }
            catch ( Exception e1 )
            {
                SimpleTrace.Error(e1.ToString());
            }                        
        }

        /// <summary>
        /// Each MediaViewerPacket carries the current video source. In window mode it opens the
        /// main window unless that window was closed. Otherwise it loads the URL into the embedded
        /// player, restarting even when the URL is unchanged.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            try
            {
                MediaViewerPacket pack = value as MediaViewerPacket;
                if ( pack == null)
                { return; }

                if (OpenInWindow)
                {
                    if (!bCameraWindowWasClosed)
                    {
                        // Does nothing while the main window is already open, because nullCheck is
                        // true.
                        OpenCameraWindow(pack.CurrentVideoSource, true);
                    }                    
                    return;
                }
                
                // While another page is shown, incoming URLs are not applied to the embedded
                // player.
                if (bStoppedByPageSwitch)
                {
                    if (_PageSwitchMediaViewerState == MediaViewerState.Play)
                    {
                        if (!this.bStoppedByPageSwitch)
                        {
                            PlayCurrentMedia();
                        }
                    }
                }
                else
                {
                    // Restart true sends the URL again even when it equals _CurrentUrl.
                    ChangeUrl(pack.CurrentVideoSource, true);
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
            }
        }

        /// <summary>
        /// An empty vmName means the main window. Its placement is kept in _CamWndState for the
        /// next open, and the closed flag stops data packets from reopening it. Otherwise the extra
        /// window with that VmName is dropped from _CamWindows. The window itself is not closed
        /// here.
        /// </summary>
        public void CloseCameraWindow( string vmName, CameraWindowState wndState = null )
        {
            try
            {
                ///for who show immer auf dem gleichen Fenster
                if (String.IsNullOrEmpty(vmName))                
                {
                    if( this.CameraWindow == null )
                    {
                        return;
                    }
                    _CamWndState = wndState;
                    bCameraWindowWasClosed = true;
                    this.CameraWindow = null;
                }
                ///fullscreenable window
                else
                {                 
                    // Matches ordinally; only the first window with that name is removed.
                    CameraWindow wnd = _CamWindows.FirstOrDefault(camWnd => camWnd.VmName.Equals(vmName));
                    if (wnd != null)
                    {
                        _CamWindows.Remove(wnd);
                        wnd = null;
                    }
                }
            }
            catch ( Exception e )
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        

        /// <summary>
        /// Ignores blank strings, repeats of _CurrentUrl unless Restart is set, and URLs that
        /// NetworkTools.IsValidUri rejects. An accepted URL updates _CurrentUrl before the view is
        /// told.
        /// </summary>
        private void ChangeUrl(string NewUrl, bool Restart = false)
        {
            if ( string.IsNullOrWhiteSpace(NewUrl))
            {
                return;
            }

            if ( _CurrentUrl.Equals(NewUrl ) &&  !Restart )
            {
                return;
            }

            if ( NetworkTools.IsValidUri(NewUrl) )
            {
                _CurrentUrl = NewUrl;
                RaiseMediaViewerViewEvent(MediaPlayerAction.ChangeUrl, _CurrentUrl);
            }
        }
        /// <summary>
        /// Play, Stop and Pause only raise view events. The tracked state changes later, when the
        /// player reports back through the Events_ handlers.
        /// </summary>
        private void PlayCurrentMedia()
        {
            RaiseMediaViewerViewEvent(MediaPlayerAction.Play, null);
        }
        private void StopCurrentMedia()
        {
            RaiseMediaViewerViewEvent(MediaPlayerAction.Stop, null);

        }
        private void PauseCurrentMedia()
        {
            RaiseMediaViewerViewEvent(MediaPlayerAction.Pause, null);
        }       
        /// <summary>
        /// The base handles the value first. For the six properties below, its result is replaced
        /// by the specific handler's result. Names are compared case-sensitively.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool ret =base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if ( sInternalPropertyName.Equals("Replay") )
            {
                ret = (TriggerReplay( Value, ref ErrorMessage ));
            }
            else if (sInternalPropertyName.Equals("SnapshotPath"))
            {
                ret = (TriggerSnapshotPath( Value, ref ErrorMessage ));
            }
            else if (sInternalPropertyName.Equals("LastSnapshotPath"))
            {
                ret = (TriggerLastSnapshotPath( Value, ref ErrorMessage ));
            }
            else if (sInternalPropertyName.Equals("OpenInWindow"))
            {
                ret = (TriggerOpenInWindow( Value, ref ErrorMessage ));
            }
            else if (sInternalPropertyName.Equals("PlayList"))
            {
                ret = (TriggerPlayList( Value, ref ErrorMessage ));
            }
            else if ( sInternalPropertyName.Equals("CameraWindowTopmost"))
            {
                ret = (TriggerCameraWindowTopmost(Value, ref ErrorMessage));
            }
            return ret;
        }

        /// <summary>
        /// A Value that is not a bool, including null, throws on the cast. The method then returns
        /// false and puts the exception message in errMsg.
        /// </summary>
        private bool TriggerCameraWindowTopmost(object Value, ref string errMsg)
        {
            bool bRet = true;
            try
            {
                this.CameraWindowTopmost = (bool)Value;
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                bRet = false;
                errMsg = e.Message;
            }
            return bRet;
        }

        /// <summary>
        /// Values that are not a MediaViewerPlayList are ignored and still report success. A new
        /// list also rebuilds ObcPlayList.
        /// </summary>
        private bool TriggerPlayList(object Value, ref string errMsg)
        {
            bool bRet = true;
            try
            {
                if (Value is MediaViewerPlayList mediaViewerPlayList)
                {
                    this.PlayList = mediaViewerPlayList;
                    CreatePlayList(this.PlayList);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                bRet = false;
                errMsg = e.Message;
            }
            return bRet;
        }

        private bool TriggerOpenInWindow(object Value, ref string errMsg)
        {
            bool bRet = true;
            try
            {
                // Changing the mode does not open or close any window here; the next data packet
                // acts on it.
                this.OpenInWindow = (bool)Value;
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                bRet = false;
                errMsg = e.Message;
            }
            return bRet;
        }

        /// <summary>
        /// Null or non-string values are ignored and still return true.
        /// </summary>
        private bool TriggerLastSnapshotPath(object Value, ref string errMsg)
        {
            bool bRet = true;
            try
            {
                bRet = true;
                string path = Value as string;
                if (path != null)
                {
                    this.LastSnapshotPath = path;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                errMsg = e.Message;
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Same rules as TriggerLastSnapshotPath: only string values are applied.
        /// </summary>
        private bool TriggerSnapshotPath(object Value, ref string errMsg)
        {
            bool bRet = true;
            try
            {
                bRet = true;
                string path = Value as string;
                if (path != null)
                {
                    this.SnapshotPath = path;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                errMsg = e.Message;
                bRet = false;
            }
            return bRet;
        }

        private bool TriggerReplay(object Value, ref string errMsg)
        {
            bool bRet = true;
            try
            {
                this.Replay = (bool)Value;
                // Keeps AutomaticReplay in step with the persisted Replay.
                this.AutomaticReplay = this.Replay;
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                errMsg = e.Message;
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Sends the file name of a saved snapshot to the model, tagged with this component's ID.
        /// </summary>
        public void SendSnapshotFileNameToModel(string FileName)
        {
            MediaViewerCommandPacket pack = new MediaViewerCommandPacket(this.ID) { Action = MediaViewerAction.SendSnapshotPath, parameter = FileName };
            SendCommandToModel(pack);
        }

        /// <summary>
        /// Raises InitVLC again, now that the view may be subscribed. On clients it restores the
        /// saved windows for this component's ID.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            try
            {
                InitVLC();

                if (AppFunctions.IsClient())
                {
                    List<CameraWindowState> camStates = CameraWindowStateStorage.Load(ComponentModelFacade.Singleton.SolutionPath, this.ID.ToString());

                    
                    
                    foreach (CameraWindowState camState in camStates)
                    {
                        if ( string.IsNullOrEmpty( camState.Name) )
                        {
                            // The entry with an empty Name holds the main window's placement. It
                            // is kept for the next OpenCameraWindow rather than opened now.
                            _CamWndState = camState;
                        }
                        else
                        {
                            // Each named entry reopens at once as an extra window.
                            OpenCameraWindow(camState);
                        }                        
                    }                    
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        public override void TurnOff()
        {
            base.TurnOff();
        }
        /// <summary>
        /// Replaces ObcPlayList's content with the items of playList, in order. A null list or a
        /// failure during enumeration leaves the collection cleared or partly filled, with nothing
        /// traced.
        /// </summary>
        private void CreatePlayList(MediaViewerPlayList playList)
        {
            try
            {
                this.ObcPlayList.Clear();
                foreach( PlayListItem plItem in playList)
                {
                    this.ObcPlayList.Add(plItem);
                }                
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Placement for the main window, taken from TurnOn's storage or from CloseCameraWindow.
        /// Null means default placement.
        /// </summary>
        CameraWindowState _CamWndState = null;
        /// <summary>
        /// Releases the player, closes every window, and on clients saves their states (main window
        /// first, then extras) to the per-ID storage that TurnOn reads.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                DeInitVLC();                

                List<CameraWindowState> camState = new List<CameraWindowState>();

                if (this.CameraWindow != null)
                {
                    if (AppFunctions.IsClient())
                    {
                        // The state is read before Close, while the window is still open.
                        camState.Add(CameraWindow.GetWindowState());
                    }
                    this.CameraWindow.Close();
                    this.CameraWindow = null;
                }
                // States for all extra windows are collected before any of them is closed.
                foreach (CameraWindow wnd in _CamWindows)
                {
                    if (AppFunctions.IsClient())
                    {
                        camState.Add(wnd.GetWindowState());
                    }
                }
                // The count is taken once, before the closing loop starts.
                int count = _CamWindows.Count;
                for ( int i = 0; i < count; i++ )
                {
                    _CamWindows[i].CloseOnDispose();
                    _CamWindows[i].Close();
                }
                
                if (AppFunctions.IsClient())
                {
                    // Saved even when no window was open, in which case the list is empty.
                    CameraWindowStateStorage.Save(camState, ComponentModelFacade.Singleton.SolutionPath, this.ID.ToString());
                }
            }
            catch ( Exception e )
            {
                SimpleTrace.DebugError(e.ToString());
            }
            // Runs even if the cleanup above threw, because that exception is caught and traced
            // first.
            base.Dispose();
        }
    }
}
