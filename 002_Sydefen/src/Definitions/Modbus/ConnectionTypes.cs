namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// Whether a Modbus connection uses a serial port or the network.
    /// </summary>
    public enum ConnectionTypes
    {
        Serial,
        TCPUDP,

        /// <summary>
        /// The network connection, as the WAGO PFC, M4M components and the master component wrapper
        /// name it (the master opens TCP or UDP by IpMode).
        /// </summary>
        TCP = TCPUDP,

        /// <summary>
        /// The network connection (TCP or UDP), as the Tesla energy component names it.
        /// </summary>
        Ethernet = TCPUDP,

        /// <summary>
        /// The network connection, as the generic Modbus device component names it.
        /// </summary>
        ModbusTCP = TCPUDP,

        /// <summary>
        /// The network connection, as the M2M meter component names it.
        /// </summary>
        Tcp = TCPUDP,

        /// <summary>
        /// The network connection, as the connection editor names it.
        /// </summary>
        TCP_UDP = TCPUDP,
        /// <summary>
        /// The network connection, as the WAGO PFC (first version) component names it.
        /// </summary>
        TcpUdp = TCPUDP
    }
}
