namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// How the Modbus TCP component reaches its slaves: a TCP client, or a UDP client sending to
    /// one slave, as broadcast or to a multicast group.
    /// </summary>
    public enum ModbusTcpModes
    {
        TCP_CLIENT = 0,
        UDP_CLIENT = 1,
        UDP_CLIENT_BROADCAST = 2,
        UDP_CLIENT_MULTICAST = 3
    }
}
