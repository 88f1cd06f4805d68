namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// Whether a Modbus connection uses a serial port or the network.
    /// </summary>
    public enum ConnectionTypes
    {
        Serial,
        TCPUDP,
        TCP
    }
}
