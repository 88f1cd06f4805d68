namespace Sydefen.Definitions.VoIP
{
    /// <summary>
    /// The SIP transport of a door phone. Stored in the settings by name (see 027's
    /// DoorPhoneComponentSettingsManager), so each name keeps its own value.
    /// </summary>
    public enum EibTransportType
    {
        Udp,
        Tcp,
        Connectionless,
        ConnectionOriented,
        All,
        Tls,
        Sctp,
        Sips,
        Auto,
        UdpAndTcp,
        UDPPreferred,
        UDP,
        TCP,
        TLS,
        SSL
    }
}
