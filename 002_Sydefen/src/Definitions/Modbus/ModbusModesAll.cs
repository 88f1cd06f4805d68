namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// The ways a Modbus connection runs. Master side: RTU and ASCII on a serial port; TCP, UDP and
    /// RTU/ASCII framing over TCP or UDP. Slave side (the Master… names are the modes a slave
    /// serves a master in): RTU/ASCII on a serial port, TCP listener, TCP or UDP client sockets
    /// with RTU/ASCII framing, UDP. The Ethernet… modes name the framing of a gateway.
    /// </summary>
    public enum ModbusModesAll
    {
        RTU,
        ASCII,
        TCP,
        UDP,
        RTUOVERTCP,
        ASCIIOVERTCP,
        RTUOVERUDP,
        ASCIIOVERUDP,
        MasterRTU,
        MasterASCII,
        MasterTCP,
        MasterTcpClientRTU,
        MasterTcpClientASCII,
        SlaveUDP,
        MasterUdpClientRTU,
        MasterUdpClientASCII,
        EthernetTCP,
        EthernetUDP,
        EthernetRTU,
        EthernetASCII,

        // The connection editor's names: a master on the serial line (RTU), a slave on it
        // (serving a master over RTU), a master connecting as TCP client, a slave listening as
        // TCP server, a slave connecting as TCP client, and a master listening for its slaves.
        Master = RTU,
        Slave = MasterRTU,
        ClientMaster = TCP,
        ServerSlave = MasterTCP,
        ClientSlave = MasterTcpClientRTU,
        ServerMaster,

        // The WAGO PFC (first version) component's masters over TCP (the master connects as TCP client).
        TCP_Master_XML = TCP,
        TCP_Master_SVA = TCP,
        TCP_Master_Twincat = TCP,
        TCP_Master_Phoenix = TCP
    }
}
