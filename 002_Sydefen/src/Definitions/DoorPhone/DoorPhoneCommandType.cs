namespace Sydefen.Definitions.DoorPhone
{
    /// <summary>
    /// Commands between a door phone and its views.
    /// </summary>
    public enum DoorPhoneCommandType
    {
        CallNumber
    }
}
