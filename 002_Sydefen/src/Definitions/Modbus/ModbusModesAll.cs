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
        EthernetASCII
    }
}
