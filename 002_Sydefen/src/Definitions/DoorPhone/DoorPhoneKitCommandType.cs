namespace Sydefen.Definitions.DoorPhone
{
    /// <summary>
    /// Commands between a door phone kit and its views.
    /// </summary>
    public enum DoorPhoneKitCommandType
    {
        SetStatus,
        // The door phone kit component's commands and notices.
        PlayLocalAudio,
        SetLight1On,
        SetLight1Off,
        DoorOpenerOn,
        DoorOpenerOff,
        ShowHideStateOn,
        ShowHideStateOff,
        StartLocalVideoOn,
        StartLocalVideoOff,
        ShowVideoOn,
        ShowVideoOff,
        ShowSettings,
        SpeakerLevel,
        MicrophoneLevel,
        HangupCall,
        ReRegister,
        NewCall,
        VoIPNumberToDial,
        AcceptCall,
        SpeakerOn,
        SpeakerOff,
        MicrophoneOn,
        MicrophoneOff,
        DTMFOn,
        DTMFOff,
        MicrophoneLevelChanged,
        SpeakerLevelChanged,
        Hangup = SetStatus,
        Action = DTMFOff + 3,
        ShowCaller,

        // The view's names of the same commands (component to view).
        PlayAudio = PlayLocalAudio,
        StartLightSequence = SetLight1On,
        StopLightSequence = SetLight1Off,
        StartOpenDoorSequence = DoorOpenerOn,
        StopOpenDoorSequence = DoorOpenerOff,
        ShowStatusText = ShowHideStateOn,
        HideStatusText = ShowHideStateOff,
        StartLocalVideo = StartLocalVideoOn,
        StopLocalVideo = StartLocalVideoOff,
        ShowIpVideo = ShowVideoOn,
        HideIpVideo = ShowVideoOff,
        ShowSettingsDialog = ShowSettings,
        SetSpeakerVolume = SpeakerLevel,
        SetMicroPhoneVolume = MicrophoneLevel,
        HangUpOrReject = HangupCall,
        ApplySettings = ReRegister,
        CallOrAccept = NewCall,
        Call = VoIPNumberToDial,
        Accept = AcceptCall,
        SetSpeakerUnmute = SpeakerOn,
        SetSpeakerMute = SpeakerOff,
        SetMicroUnmute = MicrophoneOn,
        SetMicroMute = MicrophoneOff,
        StartDTMF = DTMFOn,
        StopDTMF = DTMFOff,

        // The view's names of the same notices (view to component): the status text is the line
        // state, the incoming caller is shown.
        SetMicroPhoneLevel = MicrophoneLevelChanged,
        SetSpeakerLevel = SpeakerLevelChanged,
        LocalIncomingEstablishedShowVideo = ShowCaller
    }
}
