namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Kind of DALI emergency-lighting device.
    /// </summary>
    public enum DaliDeviceType
    {
        EmergencyLuminaire
    }
}
