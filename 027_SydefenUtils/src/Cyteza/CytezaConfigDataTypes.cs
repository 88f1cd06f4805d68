namespace Sydefen.Utils.Cyteza
{
    /// <summary>
    /// Kinds of CYTEZA connection configuration; Unknown is the zero default.
    /// </summary>
    public enum CytezaConfigDataTypes
    {
        Unknown,
        IPTunnelingDefault,
        IPTunnelingFallBack,
        IPRouting,
        Generic,
        Usb,
        // the connection a configuration's connector string describes
        eConfigTunneling,
        eConfigTunneling_2,
        eConfigRouting
    }
}
