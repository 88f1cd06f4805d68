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
        Hangup,
        Action,
        ShowCaller
    }
}
