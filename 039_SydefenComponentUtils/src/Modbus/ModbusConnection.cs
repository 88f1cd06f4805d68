/*
 * Two plain settings holders that implement IModbusConnection, one for a serial link and one for
 * an IP link. Callers fill the public fields through object initializers, and the slave code casts
 * back to the concrete type chosen by the Modbus mode.
 */
using System.IO.Ports;
using Sydefen.Definitions.Modbus;

namespace Sydefen.ComponentUtils.Modbus
{
    public class SerialConnection : IModbusConnection
    {
        public Parity Parity;
        public StopBits StopBits = StopBits.One;
        public int DataBits = 8;
        public int BaudRate = 9600;
        /// <summary>
        /// On the slave side, ComPort becomes the key of the shared slave network, so slaves
        /// configured with the same port name share one opened port.
        /// </summary>
        public string ComPort = "";
        public int Timeout = 2000;
        public ModbusModesAll Mode = ModbusModesAll.MasterRTU;

        public SerialConnection() { }
    }

    public class IPConnection : IModbusConnection
    {
        public string Ip;
        public int Port;
        public ushort PingCheckInterval = 30;
        public int Timeout = 2000;
        public ModbusModesAll Mode;
        public bool PingCheck = false;

        // tcp master secure communication properties
        public bool Secure = false;
        public bool AcceptAllCertificates = false;
        public string SlaveCertificate = "";
        public string Tcp_SlaveCertificatePassword = "";

        public IPConnection() { }
    }
}
