namespace Sydefen.Definitions.CYTEZAFalcon
{
    /// <summary>
    /// How the Falcon bus component reaches the bus: KNXnet/IP tunnelling, KNXnet/IP routing,
    /// KNXnet/IP routing of a project's (ETS) routing interface, whose group values are taken as
    /// they come, or a USB interface.
    /// </summary>
    public enum CYTEZAFalconConfigType
    {
        IpTunneling,
        IpRouting,
        IpRoutingCytezaProj,
        Usb
    }
}
