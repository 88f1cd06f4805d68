namespace Sydefen.Definitions.DoorPhone
{
    /// <summary>
    /// Commands between a door phone and its views.
    /// </summary>
    public enum DoorPhoneCommandType
    {
        CallNumber,
        // The door phone component's commands and notices.
        ReRegister,
        MaxVideoWindow,
        MinVideoWindow,
        StartWebcamVideo,
        StopWebcamVideo,
        ShowSettings,
        RingingChanged,

        // The view's names of the same commands: the IP camera window is the video window, the
        // local video the webcam.
        ShowConfiguration = ShowSettings,
        ShowIpCamVideo = MaxVideoWindow,
        HideIpCamVideo = MinVideoWindow,
        StartLocalVideo = StartWebcamVideo,
        StopLocalVideo = StopWebcamVideo,
        UpdateRegistration = ReRegister,
        SendRingingState = RingingChanged
    }
}
