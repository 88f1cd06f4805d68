namespace Sydefen.Definitions.BacNet
{
    /// <summary>
    /// The link a BACnet component speaks over: BACnet/IP (UDP), BACnet Ethernet on a network
    /// adapter, or BACnet Secure Connect. The editors name them UDP, TCP and Secure, and BACNET_IP, BACNET_MSTP and
    /// BACNET_IP_SECURE.
    /// </summary>
    public enum CommunicationType
    {
        Ip = 0,
        UDP = 0,
        Ethernet = 1,
        TCP = 1,
        UdpIp = 0,
        BACNET_IP = 0,
        BACNET_MSTP = 1,
        BACNET_IP_SECURE = 2,
        SecureConnect = 2,
        Secure = 2
    }
}
