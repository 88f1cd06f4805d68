namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Kind of DALI emergency-lighting device.
    /// </summary>
    public enum DaliDeviceType
    {
        EmergencyLuminaire,
        DaliLight,
        Luminaire,
        ExitSign,
        EmergencyLightConverter,
        // The DALI manager's name of an emergency luminaire.
        EmergencyLighting = EmergencyLuminaire
    }
}
