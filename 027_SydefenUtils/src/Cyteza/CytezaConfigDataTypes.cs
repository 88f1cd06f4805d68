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
        eConfigRouting,
        // the CYTEZA component's names of the connection kinds
        TunnelingConfigDefault = IPTunnelingDefault,
        TunnelingConfigFallback = IPTunnelingFallBack,
        RoutingConfig = IPRouting,
        GenericConfig = Generic,
        UsbConfig = Usb
    }
}
