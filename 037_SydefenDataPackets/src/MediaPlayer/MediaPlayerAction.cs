 using Sydefen.Definitions; 

namespace Sydefen.DataPackets.MediaPlayer 
{ 
    /// <summary>
    /// None sits in the middle, so its value is 13, not 0, and an unset field reads as Play.
    /// </summary>
    public enum MediaPlayerAction{ 
        Play, 
        Pause, 
        Stop, 
        Mute, 
        Source, 
        Volume, 
        VolumePlus, 
        VolumeMinus, 
        TriggerSnapshot, 
        ReplayOn, 
        ReplayOff, 
        Init, 
        DeInit, 
        None, 
        SourceInWindow, 
        OpenWindow,

        /// <summary>
        /// The view's names of the same actions.
        /// </summary>
        PLAY = Play,
        PAUSE = Pause,
        STOP = Stop,
        MUTE = Mute,
        SRC = Source,
        VOLUME = Volume,

        // The media viewer's names of the same actions.
        SetVolume = Volume,
        ToggleMute = Mute,
        SetSource = Source,
        SetSourceInOtherWindow = SourceInWindow,
        OpenWindowWithSource = OpenWindow,
        SaveSnapshot = TriggerSnapshot,
        ReplayActive = ReplayOn,
        ReplayInActive = ReplayOff,

        /// <summary>
        /// Unmute, and back to the start of the media (the media viewer's view).
        /// </summary>
        UnMute,
        Rewind,

        // The media viewer view's names of the same actions.
        InitVLC = Init,
        DeInitVLC = DeInit,
        ChangeUrl = Source,
        OpenCameraWindow = SourceInWindow,
        OpenCameraWindow2 = OpenWindow,
        TakeSnapshot = TriggerSnapshot,
        EnableReplay = ReplayOn,
        DisableReplay = ReplayOff,

        // The media viewer control's names of the same actions.
        ChangeMedia = Source,
        ChangeVolume = Volume,
        ChangeVolumePlus = VolumePlus,
        ChangeVolumeMinus = VolumeMinus,
        Snapshot = TriggerSnapshot
    } 
} 
