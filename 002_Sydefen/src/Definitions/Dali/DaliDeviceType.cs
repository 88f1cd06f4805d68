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
        EmergencyLighting = EmergencyLuminaire,
        // The DALI component's and the DALI display's names of the same kinds.
        EmergencyLighingFitting = EmergencyLuminaire,
        UKemergencyLight = EmergencyLuminaire,
        EmergencySign = ExitSign,
        UKexitSign = ExitSign,
        EmergencyLightFittingConverter = EmergencyLightConverter,
        UKemergencyConverter = EmergencyLightConverter,
        DaliLightFitting = DaliLight,
        UKdaliLight = DaliLight
    }
}
