using System;
using System.IO.Ports;

namespace Sydefen.Definitions.Modbus
{
    /// <summary>
    /// The connection property of a Modbus component: the serial port settings or the network
    /// settings (with the TLS options of Modbus/TCP Security), and the mode for each.
    /// </summary>
    [Serializable]
    public class Connection : ICloneable
    {
        public ConnectionTypes ConnectionType { get; set; } = ConnectionTypes.TCPUDP;

        public ModbusModesAll SerialMode { get; set; } = ModbusModesAll.RTU;

        public ModbusModesAll IpMode { get; set; } = ModbusModesAll.TCP;

        public string Serial_ComPort { get; set; } = "";

        public BaudRates Serial_BaudRate { get; set; } = BaudRates.Baud19200;

        public Parity Serial_Parity { get; set; } = Parity.Even;

        public StopBits Serial_StopBits { get; set; } = StopBits.One;

        public string TcpUdp_IpAddress { get; set; } = "127.0.0.1";

        public ushort TcpUdp_Port { get; set; } = 502;

        public bool TcpUdp_PingCheck { get; set; }

        /// <summary>
        /// In seconds.
        /// </summary>
        public ushort TcpUdp_PingCheckInterval { get; set; } = 30;

        public bool Tcp_Secure { get; set; }

        public bool Tcp_AcceptAllCertificates { get; set; }

        /// <summary>
        /// The certificate file: the slave's own (slave side) or the one the slave must present
        /// (master side).
        /// </summary>
        public string Tcp_SlaveCertificate { get; set; } = "";

        public string Tcp_SlaveCertificatePassword { get; set; } = "";

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
