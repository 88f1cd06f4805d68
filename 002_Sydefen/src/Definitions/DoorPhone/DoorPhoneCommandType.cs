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
        RingingChanged
    }
}
