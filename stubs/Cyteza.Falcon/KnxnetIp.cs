// Stand-in for the KNX SDK (Cyteza.Falcon.KnxnetIp): KNXnet/IP transport and service families.
namespace Cyteza.Falcon.KnxnetIp
{
    /// <summary>Transport of a tunneling connection. Ip4 is UDP over IPv4 (this stand-in speaks UDP only).</summary>
    public enum IpProtocol
    {
        Udp = 0,
        Ip4 = 0,
        Tcp = 1
    }

    /// <summary>KNXnet/IP service families (the numbers of the supported-families DIB).</summary>
    public enum ServiceFamily : byte
    {
        Core = 2,
        DeviceManagement = 3,
        Tunneling = 4,
        Routing = 5,
        RemoteLogging = 6,
        RemoteConfiguration = 7,
        ObjectServer = 8,
        Security = 9
    }
}
