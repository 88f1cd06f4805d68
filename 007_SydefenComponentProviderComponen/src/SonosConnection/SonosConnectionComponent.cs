/*
 * Connects framework shared properties to a networked audio player driven through
 * _SonosControllerNeu. A command handler checks each incoming value and queues
 * SonosSendDataArguments on the thread pool. SendData then either invokes the named action on the
 * controller or, for the "StateChanged" marker, reads the player state and publishes it on the
 * output properties. _SonosInitializedEvent is the shared gate: SonosStart sets it once the client
 * is up, SonosStop resets it, and SendData drops work while it is reset. A 30-second heartbeat
 * pings the device, keeps the offline flag that every handler checks, and starts or stops the
 * client when that flag changes, while CurrentSource/LastSource remember what played so an
 * interrupting file can hand back to it.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Sonos;
using Sydefen.Utils.Conversion;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.SonosConnection
{
    /// <summary>
    /// Work runs on framework threads, thread-pool threads and two timer threads, and several of
    /// them touch fields such as bDeviceOffline, IsPlaying and the source fields; client start and
    /// stop are serialized, through _LockSonos.
    /// </summary>
    public class SonosConnectionComponent : SydefenComponent
    {
        #region private Method Name Konstants

        /// <summary>
        /// Every one of these names is passed as the action name to DoInvokeActions. Most are also
        /// registered as shared property names, and Mute, Volume, Pause and Play are also the keys
        /// matched in the player state dictionary, so renaming one changes all of its roles at
        /// once.
        /// </summary>
        private const String _JoinGroup = "JoinGroup";
        private const String _Mute = "Mute";
        private const String _Play = "Play";
        private const String _Stop = "Stop";
        private const String _Pause = "Pause";
        private const String _Next = "Next";
        private const String _Previous = "Previous";
        private const String _PlayRadioChannel = "PlayRadioChannel";
        private const String _PlayMediaFile = "PlayMediaFile";
        private const String _Volume = "Volume";
        private const String _VolumeUp = "VolumeUp";
        private const String _VolumeDown = "VolumeDown";
        private const String _PlayFromPlayList = "PlayFromPlayList";
        private const String _AddToPlayList = "AddToPlayList";
        private const String _ClearPlayList = "ClearPlayList";

        #endregion private Method Name Konstants

        #region private enum

        /// <summary>
        /// Kind of content the component last started. IntermediateMediaFile marks a file played
        /// over another source, which SendData replaces with LastSource once playback stops.
        /// </summary>
        private enum Source
        {
            None,
            Radio,
            MediaFile,
            IntermediateMediaFile
        }

        #endregion private enum

        /// <summary>
        /// Registered in InitStaticProperties. Those with a receive handler accept commands, and
        /// Mute, Volume, Pause, PlayRadioChannel and StartStop also echo the reported player state
        /// back; the rest are outputs written through SendValue.
        /// </summary>
        private SharedProperty _spInOutDriverOnOff,
        _spOutDebug,
        _SharedPropertyJoinToGroup,
        _SharedPropertyDeviceUID,
        _SharedPropertyMute,
        _SharedPropertyPlay,
        _SharedPropertyStop,
        _SharedPropertyPause,
        _SharedPropertyNext,
        _SharedPropertyPrevious,
        _SharedPropertyPlayRadioChannel,
        _SharedPropertyPlayMediaFile,
        _SharedPropertyPlayIntermediateMediaFile,
        _SharedPropertyVolume,
        _SharedPropertyVolumeUp,
        _SharedPropertyVolumeDim,
        _SharedPropertyVolumeDown,
        _SharedPropertyStartPlayList,
        _SharedPropertyAddToPlayList,
        _SharedPropertyClearPlayList,
        _SharedPropertyStartStop,
        _SharedPropertyStreamContent,
        _SharedPropertyAlbumArtist,
        _SharedPropertyAlbum,
        _SharedPropertyCreator,
        _SharedPropertyPlayerOnline,
        _SharedPropertyAvTransportUri;

        /// <summary>
        /// Two-slot history: Stop moves the current source into LastSource, Play moves it back, and
        /// an intermediate file pushes the current source into LastSource so it can be resumed.
        /// </summary>
        private Source LastSource = Source.None;
        private Source CurrentSource = Source.None;
        /// <summary>
        /// True after the heartbeat found the device unreachable; every command handler and
        /// SendState return early while it is set. It starts false, so commands pass before the
        /// first heartbeat tick.
        /// </summary>
        private bool bDeviceOffline = false;

        #region TriggerValueExclusive

        private SharedProperty _SPTriggerVoice;
        /// <summary>
        /// Updated only from the "Play" entry of a state report in SendData; StartStopRecieived
        /// reads it to choose between stopping and playing.
        /// </summary>
        public bool IsPlaying;

        #endregion TriggerValueExclusive

        #region Variablen

        /// <summary>
        /// Runtime driver switch. It starts true, but AfterLoad overwrites it from the DriverActive
        /// property and DriverOnOff changes it later; the heartbeat restarts the client only while
        /// it is set.
        /// </summary>
        private bool _DriverActivated = true;
        private readonly SonosControllerNeu _SonosControllerNeu = new SonosControllerNeu();
        /// <summary>
        /// Set at the end of a successful SonosStart or by the heartbeat, reset by SonosStop, and
        /// tested without waiting in SendData, so commands issued while it is reset are discarded
        /// rather than held back.
        /// </summary>
        private readonly ManualResetEvent _SonosInitializedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Created lazily by StartDimmTimer and disposed by StopDimmTimer(null); DimmInterval is
        /// read only when the timer is created.
        /// </summary>
        private System.Timers.Timer _DimmTimer;
        /// <summary>
        /// Dimming direction: true repeats VolumeUp, false repeats VolumeDown, and null makes each
        /// tick send nothing.
        /// </summary>
        private bool? DimIncrease;
        /// <summary>
        /// URL of what is playing now, set by the play handlers and refreshed from AVTransportURI
        /// reports; LastSourceUrl keeps the URL to resume after an intermediate file.
        /// </summary>
        private string CurrentSourceUrl = "";
        private string LastSourceUrl = "";

        /// <summary>
        /// One Ping instance reused by every heartbeat tick and disposed in Dispose.
        /// </summary>
        private Ping HeartBeatPing = new Ping();

        /// <summary>
        /// Configured by InitHeartBeatTimer but started only in InitSonos, so no heartbeat runs
        /// until the driver is first initialised.
        /// </summary>
        private readonly System.Timers.Timer HeartBeatTimer = new System.Timers.Timer();
        private readonly Object _Lock = new Object();
        /// <summary>
        /// Serializes SonosStart and SonosStop: start uses TryEnter and gives up if the lock is
        /// held, while stop waits for it.
        /// </summary>
        private readonly object _LockSonos = new object();
        /// <summary>
        /// Address returned by the controller's StartClient. It stays empty until the first
        /// successful start, and the heartbeat treats an empty address as offline and retries
        /// InitSonos.
        /// </summary>
        private string DeviceIP = string.Empty;

        #endregion Variablen

        public SonosConnectionComponent()
            : base()
        {
        }

        #region Initialization

        /// <summary>
        /// Declares the configurable settings with their defaults, then registers each shared
        /// property with its handler. The handlers run on framework threads and only queue work, so
        /// none of them waits on the network.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            this.AddProperty("IP", typeof(string), 0, "127.0.0.1");
            this.AddProperty("Port", typeof(int), 0, 1400);
            // DriverActive defaults to false, so a new component does not connect until it is
            // enabled; the dim step defaults to 300 ms and the port to 1400.
            this.AddProperty("DriverActive", typeof(bool), 0, false);
            this.AddProperty("DimmInterval", typeof(int), 0, 300);
            this.AddProperty("SonosPlayer", typeof(SonosPlayerProperty), 0, new SonosPlayerProperty());
            this.AddProperty("ShowPlayerState", typeof(bool), 0, true);
            this.AddProperty("StatePolling", typeof(bool), 0, false);

            // DriverOnOff accepts a plain bool or a DataPointBooleanValue; SPHandler_DriverOnOff
            // checks the value with SydefenValueChecker.IsBoolean before converting it.
            _spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(this.GetID, "DriverOnOff", typeof(DataPointBooleanValue), new Type[2] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spOutDebug = this.SharedProperties.AddSharedProperty(this.GetID, "Debug", typeof(string), null, true);

            _SharedPropertyJoinToGroup = this.SharedProperties.AddSharedProperty(this.GetID, _JoinGroup, null, new Type[] { typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(JoinGroupReceived), null, true, false);
            // Output only: the play handlers, play-state changes and
            // SendValuesAfterAllComponentsAreTurnedOn send the configured player's
            // UniqueDeviceName here.
            _SharedPropertyDeviceUID = this.SharedProperties.AddSharedProperty(this.GetID, "UUID", typeof(String), null, null, null, true, false);

            _SharedPropertyMute = this.SharedProperties.AddSharedProperty(this.GetID, _Mute, typeof(bool), new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(MuteReceived), null, true, false);
            _SharedPropertyStartStop = this.SharedProperties.AddSharedProperty(this.GetID, "StartStop", typeof(bool), new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(StartStopRecieived), null, true, false);
            _SharedPropertyPause = this.SharedProperties.AddSharedProperty(this.GetID, _Pause, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(PauseReceived), null, true, false);
            _SharedPropertyVolume = this.SharedProperties.AddSharedProperty(this.GetID, _Volume, typeof(int), new Type[] { typeof(int) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(VolumeReceived), null, true, false);
            _SharedPropertyStreamContent = this.SharedProperties.AddSharedProperty(this.GetID, "StreamContent", typeof(string), null, true);
            _SharedPropertyAlbumArtist = this.SharedProperties.AddSharedProperty(this.GetID, "AlbumArtist", typeof(string), null, true);
            _SharedPropertyAlbum = this.SharedProperties.AddSharedProperty(this.GetID, "Album", typeof(string), null, true);
            _SharedPropertyCreator = this.SharedProperties.AddSharedProperty(this.GetID, "Creator", typeof(string), null, true);
            // The heartbeat sends bDeviceOffline on this property, so true means the device is
            // unreachable.
            _SharedPropertyPlayerOnline = this.SharedProperties.AddSharedProperty(this.GetID, "PlayerOffline", typeof(bool), null, true);
            _SharedPropertyAvTransportUri = this.SharedProperties.AddSharedProperty(this.GetID, "AvTransportUri", typeof(string), null, true);

            _SharedPropertyPlay = this.SharedProperties.AddSharedProperty(this.GetID, _Play, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(PlayReceived), null, true, false);
            _SharedPropertyStop = this.SharedProperties.AddSharedProperty(this.GetID, _Stop, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(StopReceived), null, true, false);
            _SharedPropertyNext = this.SharedProperties.AddSharedProperty(this.GetID, _Next, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(NextReceived), null, true, false);
            _SharedPropertyPrevious = this.SharedProperties.AddSharedProperty(this.GetID, _Previous, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(PreviousReceived), null, true, false);
            _SharedPropertyPlayRadioChannel = this.SharedProperties.AddSharedProperty(this.GetID, _PlayRadioChannel, typeof(string), new Type[] { typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(PlayRadioChannelReceived), null, true, false);
            _SharedPropertyPlayMediaFile = this.SharedProperties.AddSharedProperty(this.GetID, _PlayMediaFile, new Type[] { typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(PlayMediaFileReceived), null, true, false);
            _SharedPropertyPlayIntermediateMediaFile = this.SharedProperties.AddSharedProperty(this.GetID, "PlayIntermediateMediaFile", new Type[] { typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(PlayIntermediateMediaFileReceived), null, true, false);

            // Only DataPoint3BitControlledValue is accepted; VolumeDimReceived ignores values of
            // any other type.
            _SharedPropertyVolumeDim = this.SharedProperties.AddSharedProperty(this.GetID, "VolumeDim", new Type[] { typeof(DataPoint3BitControlledValue) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(VolumeDimReceived), null, true, false);
            _SharedPropertyVolumeUp = this.SharedProperties.AddSharedProperty(this.GetID, _VolumeUp, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(VolumeUpReceived), null, true, false);
            _SharedPropertyVolumeDown = this.SharedProperties.AddSharedProperty(this.GetID, _VolumeDown, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(VolumeDownReceived), null, true, false);
            _SharedPropertyStartPlayList = this.SharedProperties.AddSharedProperty(this.GetID, "StartPlayList", new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(StartPlayListReceived), null, true, false);
            _SharedPropertyAddToPlayList = this.SharedProperties.AddSharedProperty(this.GetID, _AddToPlayList, new Type[] { typeof(string) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(AddToPlayListReceived), null, true, false);
            _SharedPropertyClearPlayList = this.SharedProperties.AddSharedProperty(this.GetID, _ClearPlayList, new Type[] { typeof(bool) }, new SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate(ClearPlayListReceived), null, true, false);
        }

        /// <summary>
        /// Copies the persisted DriverActive setting into the runtime flag, so later on/off
        /// comparisons start from the stored value rather than the field's initial true.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            this._DriverActivated = this._Property_DriverActive;
        }

        /// <summary>
        /// Acts only on a change. Turning on while inactive starts the client and heartbeat,
        /// turning off while active tears them down, and repeating the current value just reassigns
        /// the flag. Non-boolean values are ignored, and the DriverActive property itself is left
        /// unchanged.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Boolean bTurnOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (bTurnOn && !this._DriverActivated)
                {
                    this.InitSonos();
                }
                else if (!bTurnOn && this._DriverActivated)
                {
                    this.CleanUp();
                }
                this._DriverActivated = bTurnOn;
            }
        }

        /// <summary>
        /// Stops dimming and disposes its timer, stops the heartbeat and queues a client stop. The
        /// stop runs later on the thread pool, so CleanUp returns before the connection is closed.
        /// Elapsed time comes from Environment.TickCount, whose unchecked int subtraction stays
        /// correct across its wrap-around.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);

            Int32 nOld = Environment.TickCount;
            try
            {
                this.StopDimmTimer(null);
                this.HeartBeatTimer?.Stop();
                this.StopSonosAsync();
            }
            catch (Exception Ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + this.Name + " -> " + Ex.Message);
            }
            SimpleTrace.Info("Component CleanUp done: " + this.Name + " -> " + ((Int32)(Environment.TickCount - nOld)) + "ms");
        }

        /// <summary>
        /// Queues a client start and makes sure the heartbeat is running. Because the start is
        /// queued, connection failures are reported inside SonosStart; this catch only sees
        /// failures in queuing the work or starting the timer.
        /// </summary>
        private void InitSonos()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);

            Int32 nOld = Environment.TickCount;
            try
            {
                this.StartSonosAsync();

                if (!this.HeartBeatTimer.Enabled)
                {
                    this.HeartBeatTimer.Start();
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + Ex.Message);
            }
            SimpleTrace.Info("Component Init done: " + this.Name + " -> " + ((Int32)(Environment.TickCount - nOld)) + "ms");
        }

        #endregion Initialization

        #region Shared Properies

        /// <summary>
        /// Each command handler below follows the same pattern. It returns while the heartbeat
        /// marks the device offline, returns when neither an IP nor a configured player exists, and
        /// ignores null values. Otherwise it queues SendData with the action name and the converted
        /// argument, so the framework thread never waits on the network. If the client has not
        /// finished starting, SendData discards the item.
        /// </summary>
        private void JoinGroupReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                // The check passes when either value is present. For example, an empty IP with a
                // chosen player still sends the command.
                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    // The join target is passed as text produced by Convert.ToString.
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_JoinGroup, System.Convert.ToString(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void MuteReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    // Convert.ToBoolean throws for strings other than "true"/"false" (such as
                    // "yes"), which lands in the catch and queues nothing.
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_Mute, System.Convert.ToBoolean(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Besides sending Play, this swaps the source that Stop saved back into CurrentSource and
        /// clears LastSource, so the resume logic in SendData knows what is playing again.
        /// </summary>
        private void PlayReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    // Both true and false are forwarded to the controller, and the source
                    // bookkeeping below runs for either value.
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_Play, System.Convert.ToBoolean(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                    _SharedPropertyDeviceUID?.SendValue(this.SonosPlayer.UniqueDeviceName);
                    this.CurrentSource = this.LastSource;
                    this.LastSource = Source.None;
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Saves the current source into LastSource before clearing it, for PlayReceived to swap
        /// back. Example: with radio playing, Stop gives LastSource=Radio and CurrentSource=None; a
        /// later Play gives CurrentSource=Radio and LastSource=None.
        /// </summary>
        private void StopReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_Stop, System.Convert.ToBoolean(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                    this.LastSource = this.CurrentSource;
                    this.CurrentSource = Source.None;
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void NextReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_Next, System.Convert.ToBoolean(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void PreviousReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_Previous, System.Convert.ToBoolean(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// A radio channel is a fresh choice, so any saved source and URL are dropped. The channel
        /// URL is kept in CurrentSourceUrl so an intermediate file can later hand back to it.
        /// </summary>
        private void PlayRadioChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    // The channel value is forwarded as received, without conversion.
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_PlayRadioChannel, value);
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                    _SharedPropertyDeviceUID?.SendValue(this.SonosPlayer.UniqueDeviceName);
                    this.CurrentSource = Source.Radio;
                    this.CurrentSourceUrl = value != null ? value.ToString() : "";
                    this.LastSource = Source.None;
                    this.LastSourceUrl = "";
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same bookkeeping as a radio channel, except that the source is marked MediaFile.
        /// </summary>
        private void PlayMediaFileReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_PlayMediaFile, value);
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                    _SharedPropertyDeviceUID?.SendValue(this.SonosPlayer.UniqueDeviceName);
                    this.CurrentSource = Source.MediaFile;
                    this.CurrentSourceUrl = value != null ? value.ToString() : "";
                    this.LastSource = Source.None;
                    this.LastSourceUrl = "";
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Plays a file over whatever is running. The current source and URL are first pushed into
        /// LastSource and LastSourceUrl, and SendData replays them once a report shows playback
        /// stopped. Example: radio URL R playing, then file F arrives: Last=Radio/R and
        /// Current=IntermediateMediaFile/F; when F ends, PlayRadioChannelReceived(R) runs. A second
        /// intermediate file sent before the first ends saves IntermediateMediaFile as LastSource,
        /// which neither resume branch handles.
        /// </summary>
        private void PlayIntermediateMediaFileReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    // Sends the ordinary PlayMediaFile action; only the local bookkeeping differs
                    // from PlayMediaFileReceived.
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_PlayMediaFile, value);
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                    this.LastSource = this.CurrentSource;
                    this.LastSourceUrl = this.CurrentSourceUrl;
                    this.CurrentSource = Source.IntermediateMediaFile;
                    this.CurrentSourceUrl = value != null ? value.ToString() : "";
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void VolumeReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    // The volume value is forwarded as received, with no conversion or range check
                    // in this method.
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_Volume, value);
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void VolumeUpReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    // A single step. Repeated steps while dimming come from _DimmTimer_Elapsed
                    // with the same action.
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_VolumeUp, System.Convert.ToBoolean(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void VolumeDownReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_VolumeDown, System.Convert.ToBoolean(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void StartPlayListReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    // Registered as StartPlayList but sent to the controller as the
                    // PlayFromPlayList action.
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_PlayFromPlayList, System.Convert.ToBoolean(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void AddToPlayListReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    // The playlist entry is forwarded as received.
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_AddToPlayList, value);
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void ClearPlayListReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_ClearPlayList, System.Convert.ToBoolean(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void PauseReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_Pause, System.Convert.ToBoolean(value));
                    ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Toggles from the last reported IsPlaying rather than asking the player, so a toggle sent
        /// before any state report (IsPlaying false) always plays. The received value is ignored;
        /// even null toggles. The Play and Stop handlers are called directly with true and a null
        /// SharedProperty, so their own checks and source bookkeeping apply.
        /// </summary>
        private void StartStopRecieived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (this.IsPlaying)
                {
                    this.StopReceived(true, timestamp, null);
                }
                else
                {
                    this.PlayReceived(true, timestamp, null);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion Shared Properies

        /// <summary>
        /// Only prepares the heartbeat's interval and handler. The timer is started by InitSonos,
        /// which runs later if the driver is active.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            InitHeartBeatTimer();
        }

        /// <summary>
        /// CleanUp stops the heartbeat before the Ping it uses is disposed.
        /// </summary>
        public override void Dispose()
        {
            this.CleanUp();
            if (HeartBeatPing != null)
                this.HeartBeatPing.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Detaches the heartbeat handler before cleaning up; TurnOn re-runs InitHeartBeatTimer to
        /// attach it again.
        /// </summary>
        public override void TurnOff()
        {
            this.DeInitHeartBeatTimer();
            this.CleanUp();

            base.TurnOff();
        }

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription even when TurnOn runs
        /// more than once.
        /// </summary>
        private void InitHeartBeatTimer()
        {
            try
            {
                this.HeartBeatTimer.Interval = 30000;
                this.HeartBeatTimer.Elapsed -= new ElapsedEventHandler(HeartBeatTimer_Elapsed);
                this.HeartBeatTimer.Elapsed += new ElapsedEventHandler(HeartBeatTimer_Elapsed);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Runs every 30 s on a timer thread. A successful ping means online and may queue a state
        /// read; a failed ping, or no DeviceIP yet, means offline and re-runs InitSonos while the
        /// driver is active. The local bDeviceOffline holds this tick's result, and the field keeps
        /// the previous one until the transition block. If Send throws, for example for an
        /// unresolvable address, the catch logs it and neither the flag nor PlayerOffline changes
        /// this tick.
        /// </summary>
        private void HeartBeatTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                Boolean bDeviceOffline;
                if (!String.IsNullOrEmpty(this.DeviceIP))
                {
                    this.HeartBeatPing.Send(this.DeviceIP);
                    PingReply Reply = this.HeartBeatPing.Send(this.DeviceIP);
                    if (Reply.Status == IPStatus.Success)
                    {
                        // PollState needs both StatePolling and ShowPlayerState. In that mode
                        // state reports come from this tick, plus the single SendState in
                        // SonosStart, so they arrive at most every 30 s.
                        if (this.PollState)
                        {
                            this.SendState();
                        }
                        bDeviceOffline = false;
                        // While already online, a successful ping also unblocks sending, even if
                        // SonosStart has not yet set the event.
                        if (!this.bDeviceOffline && !this._SonosInitializedEvent.WaitOne(0, false))
                        {
                            this._SonosInitializedEvent.Set();
                        }
                    }
                    else
                    {
                        bDeviceOffline = true;
                        // While the driver is active, this retry runs on every failed tick and
                        // queues a new start each time; SonosStart's TryEnter discards a start
                        // that overlaps another.
                        if (this._DriverActivated)
                        {
                            this.InitSonos();
                        }
                    }
                }
                else
                {
                    bDeviceOffline = true;
                    if (this._DriverActivated)
                    {
                        this.InitSonos();
                    }
                }

                // Only the transition to offline stops the client. Coming back online queues a
                // new start.
                if (bDeviceOffline != this.bDeviceOffline)
                {
                    // Example: the device was online and the ping now fails. The local value is
                    // true and the field false, so StopSonosAsync runs and the field becomes true.
                    // When pings succeed again, the reverse transition queues a start.
                    if (bDeviceOffline)
                    {
                        this.StopSonosAsync();
                    }
                    else if (this._DriverActivated)
                    {
                        this.StartSonosAsync();
                    }
                    this.bDeviceOffline = bDeviceOffline;
                }
                // Sent on every tick, changed or not, so the output is refreshed every 30 s.
                this._SharedPropertyPlayerOnline.SendValue(this.bDeviceOffline);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Stops the timer and detaches its handler; the Ping and the client connection are left to
        /// Dispose and CleanUp.
        /// </summary>
        private void DeInitHeartBeatTimer()
        {
            try
            {
                this.HeartBeatTimer.Stop();
                this.HeartBeatTimer.Elapsed -= new ElapsedEventHandler(HeartBeatTimer_Elapsed);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sendet alle Werte
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            try
            {
                // The client start happens here, after every component is on, and not in TurnOn;
                // InitSonos starts the heartbeat along with it.
                if (this._DriverActivated)
                {
                    this.InitSonos();
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

            // Publishes the effective driver state and the configured player's device name whether
            // or not the queued start later succeeds.
            this._spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
            _SharedPropertyDeviceUID.SendValue(this.SonosPlayer.UniqueDeviceName);
        }

        public override void SimulationOff()
        {
            this.CleanUp();
            base.SimulationOff();
        }

        public String IP
        {
            get { return (String)this.GetValue("IP"); }
            set { this.SetValue("IP", value); }
        }

        public int Port
        {
            get { return (int)this.GetValue("Port"); }
            set { this.SetValue("Port", value); }
        }

        /// <summary>
        /// Runs on the thread pool via StartSonosAsync. TryEnter makes a start that overlaps
        /// another start or a stop return at once, so heartbeat retries never pile up. Without a
        /// configured player the client starts from IP and port, otherwise from the player's
        /// UniqueDeviceName. The returned address becomes DeviceIP for the heartbeat. Setting
        /// _SonosInitializedEvent last opens SendData only after the client has started.
        /// </summary>
        public void SonosStart(object SonosConnectionData)
        {
            try
            {
                // Any other argument type is ignored without a message.
                if (SonosConnectionData is SonosConnectionData data)
                {
                    if (Monitor.TryEnter(this._LockSonos))
                    {
                        try
                        {
                            if (this.SonosPlayer.IsEmpty())
                                this.DeviceIP = _SonosControllerNeu.StartClient(data.Ip, data.Port, out _);
                            else
                                this.DeviceIP = _SonosControllerNeu.StartClient(this.SonosPlayer.UniqueDeviceName);

                            // Live change events are subscribed only when state display is on and
                            // polling is off; remove-then-add keeps exactly one subscription
                            // across repeated starts.
                            if (ShowPlayerState && !StatePolling)
                            {
                                _SonosControllerNeu.OnStateVariableChanged -= _SonosControllerNeu_OnStateVariableChanged;
                                _SonosControllerNeu.OnStateVariableChanged += _SonosControllerNeu_OnStateVariableChanged;
                            }
                            this.SendState();
                            this._SonosInitializedEvent.Set();
                        }
                        finally
                        {
                            Monitor.Exit(this._LockSonos);
                        }
                    }
                }
            }
            catch (ThreadAbortException) { Thread.ResetAbort(); }
            catch (Exception ex)
            {
                // Failures are logged and reported on the Debug output. The event is not set here,
                // so SendData keeps dropping commands until a later start succeeds.
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                this._spOutDebug.SendValue("Error starting Sonos.");
            }
        }

        /// <summary>
        /// Each UPnP state variable change just queues a full state read through SendState; the
        /// event's own data is not used.
        /// </summary>
        private void _SonosControllerNeu_OnStateVariableChanged(object sender, ManagedUPnP.StateVariableChangedEventArgs e)
        {
            try
            {
                this.SendState();
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Worker for every queued item, running on thread-pool threads. WaitOne(0) tests the gate
        /// without blocking, so items that arrive before the client has started are dropped. The
        /// "StateChanged" marker in Arg reads the whole player state and sends its entries to the
        /// output properties. Any other item invokes args.SharedPropertyName as an action with
        /// args.Arg. Exceptions are logged and their message is echoed on the Debug output.
        /// </summary>
        public void SendData(object ThreadParams)
        {
            try
            {
                if (ThreadParams is SonosSendDataArguments args)
                {
                    Boolean bOnline = this._SonosInitializedEvent.WaitOne(0, false);
                    if (bOnline)
                    {
                        if (args.Arg == "StateChanged")
                        {
                            Dictionary<string, object> dictState = this._SonosControllerNeu?.GetPlayerState();
                            if (dictState != null)
                            {
                                // Iterates over a copy of the controller's dictionary, so the loop
                                // works on a snapshot.
                                Dictionary<string, object> pairs = new Dictionary<string, object>(dictState);
                                if (pairs != null)
                                {
                                    foreach (string key in pairs.Keys)
                                    {
                                        switch (key)
                                        {
                                            case _Mute:
                                                _SharedPropertyMute.SendValue(pairs[key]);
                                                break;
                                            case _Volume:
                                                _SharedPropertyVolume.SendValue(pairs[key]);
                                                break;
                                            case _Pause:
                                                _SharedPropertyPause.SendValue(pairs[key]);
                                                break;
                                            case _Play:
                                                // The UUID is republished only when the playing flag
                                                // changes. The (bool) cast throws if the entry is
                                                // not a bool, and that ends the rest of this report
                                                // in the catch.
                                                if (this.IsPlaying != (bool)pairs[key])
                                                {
                                                    _SharedPropertyDeviceUID?.SendValue(this.SonosPlayer.UniqueDeviceName);
                                                }
                                                this.IsPlaying = (bool)pairs[key];
                                                _SharedPropertyStartStop.SendValue(pairs[key]);

                                                // Resume after an interrupting file. When a report
                                                // shows playback stopped, the source is
                                                // IntermediateMediaFile and a previous URL was
                                                // saved, the saved channel or file starts again
                                                // through its normal handler. That handler resets
                                                // LastSource to None, so the resume happens once.
                                                // Example: LastSource=Radio, LastSourceUrl=R,
                                                // Play=false runs PlayRadioChannelReceived(R).
                                                if ((this.CurrentSource == Source.IntermediateMediaFile) && (!this.IsPlaying) && (!String.IsNullOrEmpty(this.LastSourceUrl)))
                                                {
                                                    if (this.LastSource == Source.Radio)
                                                    {
                                                        this.PlayRadioChannelReceived(this.LastSourceUrl, DateTime.Now, null);
                                                    }
                                                    else if (this.LastSource == Source.MediaFile)
                                                    {
                                                        this.PlayMediaFileReceived(this.LastSourceUrl, DateTime.Now, null);
                                                    }
                                                }
                                                break;
                                            case "RadioStation":
                                                _SharedPropertyPlayRadioChannel.SendValue(pairs[key]);
                                                break;
                                            case "StreamContent":
                                                _SharedPropertyStreamContent.SendValue(pairs[key]);
                                                break;
                                            case "Album":
                                                _SharedPropertyAlbum.SendValue(pairs[key]);
                                                break;
                                            case "Creator":
                                                _SharedPropertyCreator.SendValue(pairs[key]);
                                                break;
                                            case "AlbumArtist":
                                                _SharedPropertyAlbumArtist.SendValue(pairs[key]);
                                                break;
                                            case "AVTransportURI":
                                                // Every report overwrites CurrentSourceUrl, even
                                                // during an intermediate file; LastSourceUrl is
                                                // untouched, so the resume target survives.
                                                this.CurrentSourceUrl = (String)pairs[key];
                                                if (this.CurrentSource != Source.IntermediateMediaFile)
                                                {
                                                    // A URI containing either radio scheme marks the
                                                    // source as Radio. Other URIs leave the kind
                                                    // unchanged, so MediaFile stays MediaFile and None
                                                    // stays None.
                                                    if (this.CurrentSourceUrl.Contains("x-sonosapi-radio:") || this.CurrentSourceUrl.Contains("x-rincon-mp3radio://"))
                                                    {
                                                        this.CurrentSource = Source.Radio;
                                                    }
                                                }
                                                _SharedPropertyAvTransportUri.SendValue(this.CurrentSourceUrl);
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            _SonosControllerNeu?.DoInvokeActions(args.SharedPropertyName, args.Arg);
                        }
                    }
                    args = null;
                }
            }
            catch (ThreadAbortException) { Thread.ResetAbort(); }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                this._spOutDebug.SendValue("Error sending data: " + ex.Message);
            }
        }

        /// <summary>
        /// Queues a full state read unless the device is marked offline. SendData branches on the
        /// "StateChanged" argument before it would use the empty action name.
        /// </summary>
        private void SendState()
        {
            if (this.bDeviceOffline)
            {
                return;
            }

            SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(String.Empty, "StateChanged");
            ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
        }

        /// <summary>
        /// Uses a blocking lock, unlike SonosStart's TryEnter, so a stop waits for a start in
        /// progress to finish and then closes that client. Resetting the event afterwards makes
        /// SendData drop commands until the next successful start.
        /// </summary>
        private void SonosStop(object data)
        {
            try
            {
                lock (this._LockSonos)
                {
                    this._SonosControllerNeu.StopClient();
                    this._SonosInitializedEvent.Reset();
                }
            }
            catch (ThreadAbortException) { Thread.ResetAbort(); }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                this._spOutDebug.SendValue("Error stopping Sonos.");
            }
        }

        public bool _Property_DriverActive
        {
            get { return (bool)this.GetValue("DriverActive"); }
            set { this.SetValue("DriverActive", value); }
        }

        public int _Property_DimmInterval
        {
            get { return (int)this.GetValue("DimmInterval"); }
            set { this.SetValue("DimmInterval", value); }
        }

        public SonosPlayerProperty SonosPlayer
        {
            get { return (SonosPlayerProperty)this.GetValue("SonosPlayer"); }
            set { this.SetValue("SonosPlayer", value); }
        }

        public bool ShowPlayerState
        {
            get { return (bool)this.GetValue("ShowPlayerState"); }
            set { this.SetValue("ShowPlayerState", value); }
        }

        public bool StatePolling
        {
            get { return (bool)this.GetValue("StatePolling"); }
            set { this.SetValue("StatePolling", value); }
        }

        /// <summary>
        /// The two flags give three modes. With ShowPlayerState on and StatePolling off, the change
        /// event drives reports. With both on, the heartbeat polls. With ShowPlayerState off,
        /// neither happens.
        /// </summary>
        private bool PollState => this.StatePolling && this.ShowPlayerState;

        /// <summary>
        /// Returns without queuing when IP is null and no player is configured. Otherwise the
        /// current IP and Port are captured now, so later changes take effect only on the next
        /// start.
        /// </summary>
        private void StartSonosAsync()
        {
            if (this.IP == null && SonosPlayer.IsEmpty())
            {
                return;
            }

            SonosConnectionData data = new SonosConnectionData(this.IP, this.Port);
            ThreadPool.QueueUserWorkItem(this.SonosStart, data);
        }

        /// <summary>
        /// The change event is detached at once, while the client stop runs later on the thread
        /// pool, so controller change events stop queuing state reads before the client has closed.
        /// </summary>
        private void StopSonosAsync()
        {
            ThreadPool.QueueUserWorkItem(this.SonosStop, null);
            _SonosControllerNeu.OnStateVariableChanged -= _SonosControllerNeu_OnStateVariableChanged;
        }

        /// <summary>
        /// The base class handles the name first; only names it leaves unhandled are dispatched
        /// here, and an unknown name returns the base result, false.
        /// </summary>
        public override bool TriggerValue(String sInternalPropertyName, object value, ref String errorMessage)
        {
            Boolean bHandled = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!bHandled)
            {
                switch (sInternalPropertyName)
                {
                    case "IP":
                        bHandled = TriggerIP(value, ref errorMessage);
                        break;

                    case "Port":
                        bHandled = TriggerPort(value, ref errorMessage);
                        break;

                    case "DriverActive":
                        bHandled = this.TriggerDriverActive(value, ref errorMessage);
                        break;

                    case "DimmInterval":
                        bHandled = this.TriggerDimmInterval(value, ref errorMessage);
                        break;

                    case "SonosPlayer":
                        bHandled = this.TriggerSonosPlayer(value, ref errorMessage);
                        break;

                    case "ShowPlayerState":
                        bHandled = this.TriggerShowPlayerState(value, ref errorMessage);
                        break;

                    case "StatePolling":
                        bHandled = this.TriggerStatePolling(value, ref errorMessage);
                        break;

                    default:
                        break;
                }
            }
            return bHandled;
        }

        /// <summary>
        /// The (bool) cast throws for null or non-bool input, and the catch then returns false with
        /// the message. After storing the flag, the change-event subscription is recomputed from
        /// both flags, so the switch between polling and events takes effect without restarting the
        /// client.
        /// </summary>
        public bool TriggerStatePolling(object value, ref String errMsg)
        {
            Boolean ret = true;

            try
            {
                Boolean netState = (bool)value;
                this.StatePolling = netState;

                if (this._SonosControllerNeu != null)
                {
                    if (ShowPlayerState && !StatePolling)
                    {
                        _SonosControllerNeu.OnStateVariableChanged -= _SonosControllerNeu_OnStateVariableChanged;
                        _SonosControllerNeu.OnStateVariableChanged += _SonosControllerNeu_OnStateVariableChanged;
                    }
                    else
                    {
                        _SonosControllerNeu.OnStateVariableChanged -= _SonosControllerNeu_OnStateVariableChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                ret = false;
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Same subscription rule as TriggerStatePolling, recomputed after ShowPlayerState is
        /// stored.
        /// </summary>
        public bool TriggerShowPlayerState(object value, ref String errMsg)
        {
            Boolean ret = true;

            try
            {
                Boolean netState = (bool)value;
                this.ShowPlayerState = netState;

                if (this._SonosControllerNeu != null)
                {
                    if (ShowPlayerState && !StatePolling)
                    {
                        _SonosControllerNeu.OnStateVariableChanged -= _SonosControllerNeu_OnStateVariableChanged;
                        _SonosControllerNeu.OnStateVariableChanged += _SonosControllerNeu_OnStateVariableChanged;
                    }
                    else
                    {
                        _SonosControllerNeu.OnStateVariableChanged -= _SonosControllerNeu_OnStateVariableChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                ret = false;
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Values of any other type are ignored but still reported as handled. A new player is used
        /// from the next SonosStart onward; the running client is not restarted here.
        /// </summary>
        public bool TriggerSonosPlayer(object value, ref String errMsg)
        {
            Boolean ret = true;

            try
            {
                if(value is SonosPlayerProperty property)
                    SonosPlayer = property;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                ret = false;
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// A null value passes the cast and leaves IP null; a non-string throws
        /// InvalidCastException and the method returns false. StartSonosAsync reads the address
        /// only when it queues a start.
        /// </summary>
        public bool TriggerIP(Object Value, ref String ErrorMessage)
        {
            Boolean ret = false;
            try
            {
                IP = (String)Value;
                ret = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Any non-int value, such as a long or a numeric string, sets Port to 0 and still reports
        /// success. On failure the full exception text is returned, not just its message.
        /// </summary>
        public bool TriggerPort(Object Value, ref String ErrorMessage)
        {
            Boolean ret = false;
            try
            {
                int port = 0;
                if (Value is int) { port = (int)Value; }

                Port = port;
                ret = true;
            }
            catch (Exception Ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.ToString();
            }
            return ret;
        }

        /// <summary>
        /// Convert.ToInt16 limits the interval to the short range: 300 passes, while 40000 throws
        /// OverflowException and returns false. An existing dim timer keeps its old interval until
        /// it is recreated.
        /// </summary>
        public bool TriggerDimmInterval(object Value, ref string ErrorMessage)
        {
            Boolean ret = false;
            try
            {
                this._Property_DimmInterval = Convert.ToInt16(Value);
                ret = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Only stores the setting. The running driver follows DriverOnOff, and _DriverActivated is
        /// copied from this property only in AfterLoad.
        /// </summary>
        public bool TriggerDriverActive(object Value, ref string ErrorMessage)
        {
            Boolean ret = false;
            try
            {
                this._Property_DriverActive = Convert.ToBoolean(Value);
                ret = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// Drives stepwise dimming from a 3-bit controlled value. Commands 0 and 8 stop the timer.
        /// Commands 1 and 9 start it, with bit 0x08 choosing the direction: 9 &amp; 0x08 = 8 means
        /// increase (VolumeUp each tick), and 1 &amp; 0x08 = 0 means decrease (VolumeDown). Any
        /// other command value is ignored.
        /// </summary>
        private void VolumeDimReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (this.bDeviceOffline)
                {
                    return;
                }

                if (string.IsNullOrEmpty(this.IP) && this.SonosPlayer.IsEmpty())
                {
                    return;
                }
                if (value != null)
                {
                    if (SydefenValueChecker.IsDataPointValue(value) && (value.GetType() == typeof(DataPoint3BitControlledValue)))
                    {
                        DataPoint3BitControlledValue volumeDim = (DataPoint3BitControlledValue)SydefenValueConverter.ConvertToDataPointValue(value);
                        Boolean controlled = volumeDim.GetBit3ControlledIsControlled();
                        Byte command = volumeDim.GetBit3ControlledValue();
                        if ((command == 0) || (command == 8))
                        {
                            if (this._DimmTimer != null)
                            {
                                // Stopping only disables the timer; the instance is kept for reuse
                                // and DimIncrease keeps its value.
                                this._DimmTimer.Enabled = false; //stop
                            }
                        }
                        else if ((command == 1) || (command == 9))
                        {
                            this.StartDimmTimer((command & 0x08) == 8);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The direction is set before the start check, so switching from up to down while the
        /// timer runs only changes what the next tick sends, without restarting the timer.
        /// </summary>
        private void StartDimmTimer(Boolean increase)
        {
            this.DimIncrease = increase;
            if (this._DimmTimer == null)
            {
                this._DimmTimer = new System.Timers.Timer();
                // DimmInterval (default 300 ms) is read only here, at creation.
                this._DimmTimer.Interval = this._Property_DimmInterval;
                this._DimmTimer.Elapsed -= _DimmTimer_Elapsed;
                this._DimmTimer.Elapsed += _DimmTimer_Elapsed;
            }
            if (!this._DimmTimer.Enabled)
            {
                this._DimmTimer.Start();
            }
        }

        /// <summary>
        /// Each tick queues one volume step until the timer is disabled or disposed; with
        /// DimIncrease null nothing is sent. Steps pass through SendData's gate, so they are
        /// dropped while the client is not started.
        /// </summary>
        private void _DimmTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.DimIncrease == true)
            {
                SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_VolumeUp, true);
                ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
            }
            else if (this.DimIncrease == false)
            {
                SonosSendDataArguments sendDataArguments = new SonosSendDataArguments(_VolumeDown, true);
                ThreadPool.QueueUserWorkItem(SendData, sendDataArguments);
            }
        }

        /// <summary>
        /// Clears the direction. When called with null, it also detaches, stops and disposes the
        /// timer, so the next StartDimmTimer builds a fresh one with the current DimmInterval. With
        /// a non-null name only the direction is cleared.
        /// </summary>
        private void StopDimmTimer(string sensorChannelName)
        {
            Boolean AllClients = (sensorChannelName == null);
            this.DimIncrease = null;
            if (this._DimmTimer != null)
            {
                if (AllClients)
                {
                    this._DimmTimer.Elapsed -= _DimmTimer_Elapsed;
                    this._DimmTimer.Stop();
                    this._DimmTimer.Dispose();
                    this._DimmTimer = null;
                }
            }
        }
    }
}
