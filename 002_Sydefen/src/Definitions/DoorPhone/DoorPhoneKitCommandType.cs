namespace Sydefen.Definitions.DoorPhone
{
    /// <summary>
    /// Commands between a door phone kit and its views.
    /// </summary>
    public enum DoorPhoneKitCommandType
    {
        SetStatus
    }
}
