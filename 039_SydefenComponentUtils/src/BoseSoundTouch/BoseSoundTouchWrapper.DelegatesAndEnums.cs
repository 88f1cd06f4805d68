namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    using System;

#if REPEATED_DEFINITIONS // BoseSoundTouchEvents.cs declares these delegates
    public delegate void BoseSoundTouchEventDebugDelegate(BoseSoundTouchEventDebugEventArgs Args);
    public delegate void BoseSoundTouchEventDelegate(BoseSoundTouchEventReceivedEventArgs Args);
    public delegate void BoseSoundTouchWebsocketBassChangedDelegate(BoseSoundTouchWebsocketBassChangedEventArgs Args);
    public delegate void BoseSoundTouchWebsocketConnectionChangedDelegate(BoseSoundTouchWebsocketConnectionChangedEventArgs Args);
    public delegate void BoseSoundTouchWebsocketErrorDelegate(BoseSoundTouchWebsocketErrorEventArgs Args);
    public delegate void BoseSoundTouchWebsocketInfoChangedDelegate(BoseSoundTouchWebsocketInfoChangedEventArgs Args);
    public delegate void BoseSoundTouchWebsocketNowPlayingUpdatedDelegate(BoseSoundTouchWebsocketNowPlayingUpdatedEventArgs Args);
    public delegate void BoseSoundTouchWebsocketPresetSelectedDelegate(BoseSoundTouchWebsocketPresetSelectedEventArgs Args);
    public delegate void BoseSoundTouchWebsocketPresetsUpdatedDelegate(BoseSoundTouchWebsocketPresetsUpdatedEventArgs Args);
    public delegate void BoseSoundTouchWebsocketVolumeChangedDelegate(BoseSoundTouchWebsocketVolumeChangedEventArgs Args);
    public delegate void BoseSoundTouchWebsocketZonesChangedDelegate(BoseSoundTouchWebsocketZonesChangedEventArgs Args);
#endif
    
    public enum PlayStates
    {
        /// <summary>
        /// Default and show no icon
        /// </summary>
        Unknown = 0,

        Play = 1,
        Pause = 2,
        Stop = 3,
        Buffering = 4,
        // The names the component gives the states (as the device sends them).
        PLAY_STATE = Play,
        PAUSE_STATE = Pause,
        STOP_STATE = Stop,
        BUFFERING_STATE = Buffering,
    }
    /// <summary>
    /// Unknown is the value used when the device sends no repeat tag.
    /// </summary>
    public enum RepeatModes
    {
        /// <summary>
        /// Default without REPEAT-Tag, Repeat = all (Playlists = continues; Single = loop)
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// BOSE: TRACK_ONCE
        /// </summary>
        RepeatOff = 1,

        /// <summary>
        /// BOSE: TRACK_ONE
        /// </summary>
        RepeatOne = 2,

        /// <summary>
        /// BOSE: ALL
        /// </summary>
        RepeatAll = 3,
    }
    
    /// <summary>
    /// Appreviations see https://developer.bose.com/soundtouch/api-documentation#/v1documentation/botr/35724800000000000034
    /// </summary>
    public enum Sources
    {
        Unknown = 0,
        Invalid = 1,
        Slave = 2,
        InternetRadio = 3,
        Pandora = 4,
        Airplay = 5,
        StoredMusic = 6,

        /// <summary>
        /// Auxiliary-Input enabled by service menu
        /// </summary>
        Aux = 7,

        OffSource = 8,
        CurratedRadio = 9,
        Standby = 10,
        Update = 11,
        Deezer = 12,
        Spotify = 13,
        Iheart = 14,
        Blootooth = 15,
        TuneIn = 16,
        // The names the component gives the sources (as the device sends them).
        INVALID_SOURCE = Invalid,
        SLAVE_SOURCE = Slave,
        INTERNET_RADIO_SOURCE = InternetRadio,
        PANDORA_SOURCE = Pandora,
        AIRPLAY_SOURCE = Airplay,
        STORED_MUSIC_SOURCE = StoredMusic,
        AUX_SOURCE = Aux,
        OFF_SOURCE = OffSource,
        CURRATED_RADIO_SOURCE = CurratedRadio,
        STANDBY_SOURCE = Standby,
        UPDATE_SOURCE = Update,
        DEEZER_SOURCE = Deezer,
        SPOTIFY_SOURCE = Spotify,
        IHEART_SOURCE = Iheart,
        BLUETOOTH_SOURCE = Blootooth,
        TUNEIN_SOURCE = TuneIn,
    }

    public enum StreamStates
    {
        /// <summary>
        /// Default and any other Media
        /// </summary>
        Unknown = 0,

        TrackOnDemand = 1,
        RadioStreaming = 2,
        RadioTracks = 3,
        NoTransportControls = 4,
    }
    
}
