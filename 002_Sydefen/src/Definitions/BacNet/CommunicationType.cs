namespace Sydefen.Definitions.BacNet
{
    /// <summary>
    /// The link a BACnet component speaks over: BACnet/IP (UDP), BACnet Ethernet on a network
    /// adapter, or BACnet Secure Connect. The editor names them UDP, TCP and Secure.
    /// </summary>
    public enum CommunicationType
    {
        Ip = 0,
        UDP = 0,
        Ethernet = 1,
        TCP = 1,
        UdpIp = 0,
        SecureConnect = 2,
        Secure = 2
    }
}
