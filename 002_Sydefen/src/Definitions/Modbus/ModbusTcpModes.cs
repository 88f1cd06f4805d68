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
        UDP_CLIENT_MULTICAST = 3,

        // The WAGO PFC (first version) component's modes: a master over TCP talking to a
        // controller of the kind each names (its own register layout); the first is the plain one.
        TCP_Master_XML = TCP_CLIENT,
        TCP_Master_SVA = 4,
        TCP_Master_Twincat = 5,
        TCP_Master_Phoenix = 6
    }
}
